/*
 * A scope that zooms the main camera, and the friend-mark camera when one exists, as the Sight
 * property toggles. Its zoom values come from the inspector or from SynchData, which copies them
 * from a GameData sight record, and Start clamps them into range. Setting Sight either snaps the
 * field of view or starts SightingTask, which eases it over time. Each run of SightingTask is
 * tagged with sightIndex, so a newer toggle cancels an older one. DataPool.isSighting is raised
 * while an ease runs and cleared when it ends or the component is disabled.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;
public class ASight : MonoBehaviour
{
    public float zoom = 1f;
    public float zoomTime = 0;
    /// <summary>
    /// 开镜过后的缩放
    /// </summary>
    public float openingZoom;
    public float zoomDuration = 0f;
    public float fireSpeedDown = 0f;

    private bool sight;
    private Warrior player;
    protected int sightIndex;
    public void Awake()
    {
        player = ClientManager.GetUser();
    }
    public void Start()
    {
        if (zoom < 1) zoom = 1;

        if (openingZoom < 1) { openingZoom = 1f; }
        // After these checks 1 <= openingZoom <= zoom, so the opening field of view is never
        // narrower than the full-zoom one.
        if (openingZoom > zoom) { openingZoom = zoom; }
    }

    public void SynchData(int id)
    {
        Sight sight = GameData.instance.GetSight(id);
        if (sight != null)
        {
            zoom = sight.zoom;
            zoomTime = sight.zoomTime;
            openingZoom = sight.openingZoom;
            zoomDuration = sight.zoomDuration;
            fireSpeedDown = sight.fireSpeedDown;
        }
    }
    public void OnDisable()
    {
        client.DataPool.isSighting = false;
    }
    public bool Sight
    {
        get { return sight; }
        set
        {
            if (sight == value)
            {
                return;
            }

            sight = value;
            #region 使用渐变
            // With no zoom time, or a zoom of at most 1, the field of view changes at once.
            if (zoomTime <= 0 || zoom <= 1)
            {
                Camera.main.fieldOfView = DestFOV;
                if (Warrior.FriendMarkCamera != null)
                {
                    Warrior.FriendMarkCamera.fieldOfView = DestFOV;
                }
            }
            else
            {
                StartCoroutine(SightingTask());
            }
            #endregion
        }
    }

    /// <summary>
    /// Example: zoom 2 gives atan(0.5), about 26.57 degrees, and zoom 1 gives 45 degrees.
    /// </summary>
    protected float ZoomFOV { get { return Mathf.Atan(1 / zoom) * Mathf.Rad2Deg; } }
    /// <summary>
    /// The unzoomed view is 45 degrees, or 50 when the player's skillSpeedPlus is not near zero.
    /// </summary>
    protected float DestFOV { get { return sight ? ZoomFOV : (System.Math.Abs(player.skillSpeedPlus) < 0.01f ? 45f : 50f); } }
    protected float OpeningZoomFOV { get { return Mathf.Atan(1 / openingZoom) * Mathf.Rad2Deg; } }
    protected IEnumerator SightingTask()
    {
        // This is the full span of the ease measured from 45 degrees: zooming in uses the opening
        // zoom's field of view and zooming out uses the full zoom's.
        float gapFOV = Mathf.Abs((sight ? OpeningZoomFOV : ZoomFOV) - 45);
        if (Mathf.Abs(gapFOV) < 0.001f)
        {
            Camera.main.fieldOfView = DestFOV;
            if (Warrior.FriendMarkCamera != null)
            {
                Warrior.FriendMarkCamera.fieldOfView = DestFOV;
            }
            yield break;
        }
        // Each run takes a new index; any later run increments it, which stops this loop and
        // blocks the final snap below.
        int tmpSight = ++sightIndex;
        float destFOV = sight ? OpeningZoomFOV : 45f;
        // The duration scales zoomTime by the share of the span still left. Example: zoomTime 0.3,
        // openingZoom 2 (about 26.57 degrees) and the camera at 45 give a gap of 18.43 and 0.3 s,
        // while the camera at 35 gives about 0.14 s.
        float duration = Mathf.Abs(Camera.main.fieldOfView - destFOV) * zoomTime / gapFOV;
        float surplusTime = duration;
        client.DataPool.isSighting = true;
        TweenFOV tween = Camera.main.GetComponent<TweenFOV>();
        if (tween != null)
        {
            tween.enabled = false;
        }
        tween = Warrior.FriendMarkCamera != null ? Warrior.FriendMarkCamera.GetComponent<TweenFOV>() : null;
        if (tween != null)
        {
            tween.enabled = false;
        }
        while (tmpSight == sightIndex && surplusTime >= 0)
        {
            // Each frame lerps from the current value, not from the start value, by the elapsed
            // fraction, so the change is not linear.
            float fov = Mathf.Lerp(Camera.main.fieldOfView, destFOV, 1 - surplusTime / duration);
            Camera.main.fieldOfView = fov;
            if (Warrior.FriendMarkCamera != null)
            {
                Warrior.FriendMarkCamera.fieldOfView = fov;
            }
            yield return 0;
            surplusTime -= Time.deltaTime;
        }
        if (tmpSight == sightIndex)
        {
            // Zooming in eases only as far as the opening zoom, and this jumps on to the full
            // zoom's field of view at the end.
            Camera.main.fieldOfView = DestFOV;
            if (Warrior.FriendMarkCamera != null)
            {
                Warrior.FriendMarkCamera.fieldOfView = DestFOV;
            }
        }
        client.DataPool.isSighting = false;
    }
}
