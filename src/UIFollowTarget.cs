using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it follow the specified target in screen coordinates.
/// </summary>

[AddComponentMenu("NGUI/Examples/Follow Target")]
public class UIFollowTarget : MonoBehaviour
{
    /// <summary>
    /// When set, this replaces Camera.main for every follower.
    /// </summary>
    static public Camera ExtraCamera = null;

    /// <summary>
    /// Target that this object will be following.
    /// </summary>

    public Transform target;

    /// <summary>
    /// Game camera to use.
    /// </summary>

    public Camera gameCamera;

    /// <summary>
    /// UI camera to use.
    /// </summary>

    public Camera uiCamera;

    /// <summary>
    /// Whether the children will be disabled when this object is no longer visible.
    /// </summary>

    public bool disableIfInvisible;

    /// <summary>
    /// Object's local offset.
    /// </summary>

    public Vector3 offset;

    /// <summary>
    /// Whether the object is currently visible.
    /// </summary>

    public bool IsVisible { get { return mIsVisible; } }


    bool mIsVisible;
    Transform mTrans;


    float mainCameraA;
    float mainCameraB;
    float uiCameraA;
    float uiCameraB;

    /// <summary>
    /// Initialize the camera and target reference.
    /// </summary>
    void Awake() { mTrans = transform; }

    bool UpdateGameCamera()
    {
        if (ExtraCamera != null)
        {
            gameCamera = ExtraCamera;
        }
        else
        {
            gameCamera = Camera.main;
        }

        if (gameCamera == null)
        {
            return false;
        }
        // These are the perspective depth-mapping terms that turn a view distance into a [-1,1]
        // depth. For example, near=1 and far=101 give A=1.02 and B=2.02.
        mainCameraA = (gameCamera.farClipPlane + gameCamera.nearClipPlane) / (gameCamera.farClipPlane - gameCamera.nearClipPlane);
        mainCameraB = (gameCamera.nearClipPlane * gameCamera.farClipPlane * 2) / (gameCamera.farClipPlane - gameCamera.nearClipPlane);
        return true;
    }
    /// <summary>
    /// Validate the properties.
    /// </summary>

    void Start()
    {
        if (target != null)
        {
            if (uiCamera == null)
            {
                uiCamera = NGUITools.FindInParents<Camera>(gameObject);
            }

            // Children start hidden until the first LateUpdate finds the target on screen.
            SetVisible(false);

            // Maps depth [-1,1] back onto the UI camera's clip range in LateUpdate.
            uiCameraA = 0.5f * (uiCamera.farClipPlane - uiCamera.nearClipPlane);
            uiCameraB = uiCamera.nearClipPlane;

            UpdateGameCamera();
        }
        else
        {
            Debug.LogError("Expected to have 'target' set to a valid transform", this);
            enabled = false;
        }
    }

    void SetVisible(bool val)
    {
        mIsVisible = val;

        for (int i = 0, cnt = mTrans.childCount; i < cnt; ++i)
            NGUITools.SetActive(mTrans.GetChild(i).gameObject, val);
    }

    /// <summary>
    /// Follow the target.
    /// </summary>

    void LateUpdate()
    {
        // A camera that was missing or deactivated, for example after a camera switch, triggers a
        // lookup again.
        if (gameCamera == null || !gameCamera.gameObject.activeSelf)
        {
            if (!UpdateGameCamera())
            {
                return;
            }
        }

        Vector3 pos = gameCamera.WorldToViewportPoint(target.position + offset);
        // Keeps relative depth, so nearer targets draw in front of farther ones in the UI camera.
        float z = mainCameraA - mainCameraB / pos.z;

        // Targets behind a perspective camera are never shown; the viewport bounds apply only when
        // disableIfInvisible is set.
        bool visible = (gameCamera.isOrthoGraphic || pos.z > 0f) &&
            (!disableIfInvisible || (pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f));

        if (mIsVisible != visible)
            SetVisible(visible);

        if (visible)
        {
            pos.z = (z + 1) * uiCameraA + uiCameraB;
            transform.position = uiCamera.ViewportToWorldPoint(pos);
        }
    }
}
