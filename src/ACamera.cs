/*
 * Orbits a third-person camera around a target from one-finger drags and holds it at a set
 * distance, pulling it in when a collider in blockMask lies behind the target. The distance is
 * static, so all instances share it, and it is set through ViewDistnace, which Awake resets to
 * DisAway. Update does nothing until target is assigned, and OnDisable clears target along with
 * the touch state.
 */
using UnityEngine;

public class ACamera : MonoBehaviour
{
    public Transform target;
    public const float DisAway = 2.5f;

    private static float ConstAway = ACamera.DisAway;
    private static float ConstMax = 3f;
    private Vector3 mousePos = Vector3.zero;
    public Vector3 ConstOffset;
    public static float ViewDistnace
    {
        get {
            return ACamera.ConstAway;
        }
        set {
            // Distance is held within 2 to 6; for example, setting 10 stores 6 and makes ConstMax
            // 6.5.
            ACamera.ConstAway = Mathf.Clamp(value, 2f, 6f);
            ACamera.ConstMax = ACamera.ConstAway + 0.5f;
        }
    }

    private Transform cachedTrans;
    private Vector2 deltaMove = Vector2.zero;
    private bool staying;
    private bool moving;
    private static int Bit(int n)
    {
        return 1 << n;
    }

    public Vector3 offset;
    private int layerMask;
    private int playerMask;
    private int blockMask;
    private bool touching;
 
    public void Awake()
    {
        this.cachedTrans = base.transform;
        NGUITools.SetLayer(base.gameObject, 2);
        this.layerMask = -5;
        this.playerMask = 2171136;
        this.blockMask = 1048577;
        // Renders only layers 0, 1, 2, 4, 8, 12, 13, 17 and 21.
        base.camera.cullingMask = Bit(0) | Bit(1) | Bit(2) | Bit(4) | Bit(8) | Bit(12) | Bit(13) | Bit(17) | Bit(21);
        base.gameObject.AddComponent<AudioListener>();
        this.ConstOffset = new Vector3(-0.05f, 0.15f, -1.5f);
        ACamera.ViewDistnace = ACamera.DisAway;
        if (base.collider != null) {
            base.collider.enabled = false;
        }
        TpCamera = base.camera;
        TpCamera.eventMask = 0;
        
    }

    public static Camera TpCamera;
    public void Start()
    {
        Level.Instance.DisableCamera();
    }
    public void OnEnable()
    {
        Lod.LodCamera = base.camera;
    }
    public void OnDisable()
    {
        target = null;
        staying = false;
        moving = false;
        deltaMove = Vector2.zero;
        touching = false;
    }
    public void OnDestroy()
    {
        TpCamera = null;
    }
    public void Update()
    {
        if (target == null) {
            return;
        }
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                deltaMove = Input.GetTouch(0).deltaPosition;
                touching = true;
            }
            else {
                touching = false;
            }
        }
        else{
            touching = false;
        }
        if (touching) {
            float dpi = Util.Dpi;
            // The pixel drag becomes degrees scaled by screen density: a 32 pixel drag at 160 dpi
            // gives 48 degrees.
            float x = deltaMove.x * 240f / dpi;
            float y = deltaMove.y * 240f / dpi;

            Vector3 er = cachedTrans.localEulerAngles;
            // Pitch moves freely within 30 degrees of level; beyond that, only a drag that turns
            // back toward level is applied, which keeps pitch near the range -30 to 30.
            if (er.x < 30f || er.x > 330f) {
                cachedTrans.RotateAround(target.position, cachedTrans.right, -y);
            }
            else if(30f <= er.x && er.x < 180f && y > 0) {
                cachedTrans.RotateAround(target.position, cachedTrans.right, -y);
            }
            else if (180f <= er.x && er.x <= 330f && y < 0) {
                cachedTrans.RotateAround(target.position, cachedTrans.right, -y);
            }
            cachedTrans.RotateAround(target.position, Vector3.up, x);
            // The orbited local position becomes the new rest offset, which the distance step
            // below rescales.
            offset = cachedTrans.localPosition;
            moving = true;
        }

        RaycastHit hitInfo;
        // Casts from the target back along the view direction to just past the current distance; a
        // hit places the camera slightly in front of the blocking surface.
        if (Physics.Raycast(target.position, -cachedTrans.forward, out hitInfo, ACamera.ConstAway + 0.05f, this.blockMask)) {
            
            cachedTrans.position = hitInfo.point + cachedTrans.forward * 0.05f;
            cachedTrans.LookAt(target);
        }
        else {
            // The offset is rescaled to exactly ConstAway length, and each frame the camera closes
            // about 2.5 times the frame time of the remaining gap.
            offset *= ((ConstAway) / offset.magnitude);
            this.cachedTrans.localPosition = Vector3.Slerp(this.cachedTrans.localPosition, offset, 2.5f * Time.deltaTime);
            base.transform.LookAt(this.target);
        }

    }






}
