/*
 * Each physics step, turns a mark to the camera's rotation and grows its particles' start size
 * with distance from the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using client.data;

public class ABaseMark : MonoBehaviour {
    protected Transform cachedTrans;
    protected float time;
    protected ParticleSystem particle;
    protected float startsize = 0.5f;

    public virtual void Awake()
    {
        cachedTrans = transform;
    }
    public void FixedUpdate()
    {
        if (Lod.LodCamera != null)
        {
            cachedTrans.rotation = Lod.cacheCameraTrans.rotation;
            var camera_dis = Vector3.Distance(cachedTrans.position, Lod.cacheCameraTrans.position);

            camera_dis = Mathf.Clamp(camera_dis, 0.1f, 30);
            // The distance is clamped to 0.1–30, so the scale runs from about 1 to 1.48; at 20 it
            // is 1.4, giving size 0.7.
            var scale = 1 + 0.8f * camera_dis / (camera_dis + 20);
            particle.startSize = startsize * scale;
        }
    }
}
