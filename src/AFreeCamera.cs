/*
 * Links a free-flying camera to its mover and rotator, makes it the LOD camera while enabled, and
 * reports its position to ClientManager.Filter with id 1 and range 30 on each physics step,
 * releasing that id when disabled.
 */
using UnityEngine;
using com.syvanex.data;

public class AFreeCamera : MonoBehaviour {

    public AFreeCameraMover mover;
    public AFreeCameraRotater rotator;

    protected const float FilterRange = 30f;

    Transform cachTrans = null;

    public void Invalidate()
    {
        if (rotator!=null)
        {
            rotator.Invalidate();
        }
    }

    protected void Awake()
    {
        cachTrans = this.transform;
    }

    protected void OnEnable()
    {
        Lod.LodCamera = base.camera;
    }
    protected void OnDisable()
    {
        ClientManager.UnFilter(1);
    }

    protected void FixedUpdate()
    {
        ClientManager.Filter(cachTrans.position,1,FilterRange);
    }

}
