/*
 * Turns the free camera from drags on the right half of the screen, keeping its own pitch and yaw
 * so they can be clamped. Invalidate must be called after something else rotates the camera, or
 * the next drag snaps back to the stored angles.
 */
using UnityEngine;

public class AFreeCameraRotater : TouchRecorder
{
    public Transform cachTrans;

    Vector3 curentRotation;

    public void Invalidate()
    {
        curentRotation = this.cachTrans.localRotation.eulerAngles;
    }

    protected void OnEnable()
    {
        curentRotation = this.cachTrans.localRotation.eulerAngles;
        Rect screenRect = ScreenAligner.GetScreeenRect(RectType.rightHalf);
        TouchManager.Instance.RegisterIntestRect(screenRect,base.gameObject,false);
    }
    protected void OnDisable()
    {
        Rect screenRect = ScreenAligner.GetScreeenRect(RectType.rightHalf);
        TouchManager.Instance.UnRegisterIntestRect(screenRect,base.gameObject);
    }


    protected override void _OnTouchMove(TouchInfo touchInfo)
    {
        base._OnTouchMove(touchInfo);
        Vector2 touchMoveOffset = touchInfo.deltaMove;
        float dpi = Util.Dpi;
        // The drag is scaled by density, so 16 pixels at 160 dpi turns 10 degrees; dragging up
        // lowers pitch, and roll is always set to zero.
        touchMoveOffset.x = 100.0f*touchMoveOffset.x/dpi;
        touchMoveOffset.y = 100.0f*touchMoveOffset.y/dpi;

        curentRotation.x = Util.NormlizeAnge(curentRotation.x);
        curentRotation.y = Util.NormlizeAnge(curentRotation.y);

        curentRotation.x = RotatorLimit.ClampPitch(curentRotation.x - touchMoveOffset.y);
        curentRotation.y = RotatorLimit.ClampYaw(curentRotation.y + touchMoveOffset.x);

        curentRotation.z=0f;
        cachTrans.localRotation = Quaternion.Euler(curentRotation);
    }
}
