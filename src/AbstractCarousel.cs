/*
 * Base for swipeable carousels: Press keeps the UI camera's hit point on press and, on release,
 * measures the movement along the chosen axis, calling the subclass's OnSwipe when it passes
 * minSwapDistance.
 */
using UnityEngine;

public abstract class AbstractCarousel : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    abstract protected void OnSwipe(float swipeVelocity);

    const float minSwapDistance = 0.003f;

    Vector3 mFirstTouch;
    bool mPressed = false;
    protected bool hasDrag = false;
    public void Press(bool pressed)
    {
      
        mPressed = pressed;
        if (pressed)
        {
            mFirstTouch = UICamera.lastHit.point;
        }
        else
        {
            Vector3 lastTouch = UICamera.lastHit.point;
            float offsetX = lastTouch.x - mFirstTouch.x;
            float offsetY = lastTouch.y - mFirstTouch.y;

            float disMove = arrangement == Arrangement.Horizontal ? offsetX : offsetY;
            // The signed offset, not a speed, is passed on: horizontal with press at x 0.100 and
            // release at 0.095 gives -0.005, past 0.003, so OnSwipe(-0.005) runs and hasDrag is
            // cleared.
            if (Mathf.Abs(disMove) > minSwapDistance)
            {
                OnSwipe(disMove);
                hasDrag = false;
            }
        }
    }

    public void Drag()
    {
        if (mPressed && NGUITools.GetActive(gameObject))
        {
            hasDrag = true;
        }
    }
}
