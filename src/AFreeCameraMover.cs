/*
 * Moves the free camera from drags on the left half of the screen, mirrors each drag on
 * RockerPanel as a virtual stick, and keeps the camera inside the current map's bounds when the
 * map gives them.
 */
using UnityEngine;
using com.syvanex.data;

public class AFreeCameraMover : TouchRecorder
{
    public Transform cachTrans;
    Map curMap = null;

    protected void Awake()
    {
        curMap = client.DataPool.CurrentMap;
        // Each axis range needs both a minimum and a maximum; if any list is shorter, no bounds
        // are applied at all.
        if (curMap.rangeX.Count<2
            || curMap.rangeY.Count<2
            || curMap.rangeZ.Count<2)
        {
            curMap = null;
        }
    }

    protected void OnEnable()
    {
        Rect screenRect = ScreenAligner.GetScreeenRect(RectType.leftHalf);
        TouchManager.Instance.RegisterIntestRect(screenRect,base.gameObject,false);
    }
    protected void OnDisable()
    {
        Rect screenRect = ScreenAligner.GetScreeenRect(RectType.leftHalf);
        TouchManager.Instance.UnRegisterIntestRect(screenRect,base.gameObject);
    }

    protected override void _OnTouchMove(TouchInfo touchInfo)
    {
        base._OnTouchMove(touchInfo);
        Vector2 touchMoveRelativeOffset = this.currentTouchPos - this.firstTouchPos;

        RockerPanel.Instance.Drag(touchMoveRelativeOffset.x, touchMoveRelativeOffset.y);

        // The drag sets only the direction: screen x maps to local x and screen y to local z, at a
        // steady 7 units per second no matter how far the finger is from where it started.
        Vector3 localMoveOffset = new Vector3(touchMoveRelativeOffset.x,0,touchMoveRelativeOffset.y).normalized*7*Time.deltaTime;
        cachTrans.Translate(localMoveOffset);
        if (curMap!=null)
        {
            Vector3 final = cachTrans.position;
            final.x=Mathf.Clamp(final.x,curMap.rangeX[0],curMap.rangeX[1]);
            final.y=Mathf.Clamp(final.y,curMap.rangeY[0],curMap.rangeY[1]);
            final.z=Mathf.Clamp(final.z,curMap.rangeZ[0],curMap.rangeZ[1]);
            cachTrans.position=final;
        }
    }
    protected override void _OnTouchEnd(TouchInfo touchInfo)
    {
        base._OnTouchEnd(touchInfo);
        RockerPanel.Instance.Drop();
    }
}
