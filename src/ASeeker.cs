/*
 * A camera that follows one warrior from a fixed offset in that warrior's own axes. The static
 * Target setter stores the warrior and caches its transform, and Update reads that transform each
 * frame to place and turn the camera. Awake fixes the view settings and culling layers and
 * publishes the camera through the static SeekerCamera. Disabling or destroying the component
 * clears the target.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ASeeker : MonoBehaviour
{
    /// <summary>
    /// 偏移量（目标方位）
    /// </summary>
    public Vector3 offset;
    /// <summary>
    /// 哨兵镜头偏移角度
    /// </summary>
    public float angle = 30f;
    private static Warrior target;
    /// <summary>
    /// 镜头跟随的逻辑
    /// </summary>
    public static Warrior Target
    {
        get { return target; }
        set
        {
            target = value;
            if (target != null)
            {
                targetTransform = target.transform;
            }
        }
    }
    private static Transform targetTransform;
    public static Camera SeekerCamera;

    private Vector3 angles;
    /// <summary>
    /// Update compares this with the target's position, and its float.MaxValue x differs from any
    /// ordinary position, so the camera is moved.
    /// </summary>
    private Vector3 position = new Vector3(float.MaxValue, 0, 0);
    private Transform cameraTransform;
    private static int Bit(int n)
    {
        return 1 << n;
    }
    public void Awake()
    {
        // This overrides the inspector value, so the camera always pitches to 10 degrees.
        angle = 10;
        cameraTransform = camera.transform;
        angles = cameraTransform.eulerAngles;

        // The offset is in the target's local axes: 0.2 to its right, 1.7 up and 0.5 behind.
        offset = new Vector3(0.2f, 1.7f, -0.5f);

        camera.clearFlags = CameraClearFlags.Skybox;
        camera.cullingMask = Bit(0) |
                            Bit(1) |
                            Bit(2) |
                            Bit(4) |
                            Bit(8) |
                            Bit(12) |
                            Bit(13) |
                            Bit(17);
        camera.fieldOfView = 45f;
        camera.nearClipPlane = 0.01f;
        camera.farClipPlane = 1000f;
        SeekerCamera = camera;
        // An event mask of 0 lets no layer receive mouse events through this camera.
        SeekerCamera.eventMask = 0;

        gameObject.AddComponent<CameraBlock>();
    }
    public void OnEnable()
    {
        Lod.LodCamera = camera;
    }
    public void OnDestroy()
    {
        Target = null;
        targetTransform = null;
        SeekerCamera = null;
    }
    public void Update()
    {
        // A missing or dead target also drops the cached transform, so a later living target is
        // read again from target.transform.
        if (target == null || !target.alive)
        {
            targetTransform = null; return;
        }
        if (targetTransform == null)
        {
            targetTransform = target.transform;
        }

        if (!position.Equals(targetTransform.position))
        {
            // Example: a target at the origin with no rotation puts the camera at (0.2, 1.7,
            // -0.5).
            Vector3 pos = targetTransform.position + targetTransform.right * offset.x + targetTransform.up * offset.y + targetTransform.forward * offset.z;
            cameraTransform.position = pos;
        }
        if (!angles.Equals(targetTransform.eulerAngles))
        {
            angles = targetTransform.eulerAngles;
            // Pitch is fixed at angle, yaw trails the target's yaw by 5 degrees and roll copies
            // the target's roll; all of this is recomputed only when the target's angles change.
            cameraTransform.eulerAngles = new Vector3(angle, angles.y - 5f, angles.z);
        }
    }

    public void OnDisable()
    {
        Target = null;
        targetTransform = null;
    }
}
