/*
 * Sets up a third-person camera that takes touches from the whole screen through TouchManager. It
 * keeps a direction offset that points behind the target when enabled and shrinks to a tenth on
 * any trigger contact.
 */
using UnityEngine;

public class ATPSCamera : TouchRecorder
{
    public Transform target;

    bool Forward = false;
    bool Back = false;
    bool Left = false;
    bool Right = false;

    Transform cachedTrans;
    Camera cacheCamera;
    Transform cameraTrans;

    Vector3 offset =  -Vector3.forward;

    public void Awake()
    {
        cachedTrans=this.transform;
        cacheCamera = this.camera;
        cacheCamera.eventMask = 0;
        cameraTrans=cacheCamera.transform;
    }
    public void Start()
    {
        TouchManager.Instance.RegisterIntestRect(ScreenAligner.GetScreeenRect(RectType.wholeScreen),base.gameObject,true);
    }
    public void OnEnable()
    {
        // target must be assigned before the component is enabled, because its forward vector is
        // read here.
        offset = -target.forward;
        cacheCamera.useOcclusionCulling = false;
    }
    public void OnTriggerEnter(Collider c)
    {
        offset = -target.forward*0.1f;
    }

    protected override void _OnTouchMove(TouchInfo touchInfo)
    {
        Vector2 touchMoveOffset = touchInfo.deltaMove;
        float dpi = Time.deltaTime*Util.Dpi;


        // Both values grow with the square of the per-frame drag, divided by frame time: rot = 100
        // * |d / (dt * Dpi)| * d / Dpi.
        float rotY = 100.0f*Mathf.Abs(touchMoveOffset.x/dpi)*touchInfo.deltaMove.x/Util.Dpi;
        float rotX = 100.0f*Mathf.Abs(touchMoveOffset.y/dpi)*touchInfo.deltaMove.y/Util.Dpi;
    }
}
