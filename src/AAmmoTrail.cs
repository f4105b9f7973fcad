/*
 * Moves a trail object in a straight line from a start point towards an end point at 200 units per
 * second. After its travel time it returns the object to the Spawner.
 */
using UnityEngine;

/// <summary>
/// 子弹弹道
/// </summary>
[RequireComponent(typeof(TrailRenderer))]
public class AAmmoTrail : MonoBehaviour {
    private const float TrailTime = 0.5f;
    private const float TrailSpeed = 200f;

    private Vector3 dir;
    private float trailTime;
    private bool triggered;
    private Transform cachedtrans;

    public void Awake()
    {
        cachedtrans = transform;
    }

    protected void FixedUpdate()
    {
        if (!triggered) return;
        
        trailTime -= Time.deltaTime;
        if (trailTime < 0f)
        {
            triggered = false;
            Spawner.Destroy(gameObject, false);
            return;
        }

        cachedtrans.position += TrailSpeed * dir * Time.deltaTime;
    }

    /// <summary>
    /// Places the trail at f facing e and normalises the direction. Lifetime is travel time plus
    /// 0.1 s, capped at 0.5 s: 25 units gives 0.125 + 0.1 = 0.225 s, and 100 units gives 0.6,
    /// capped to 0.5.
    /// </summary>
    public void Trigger(Vector3 f, Vector3 e)
    {
        dir = e - f;
        cachedtrans.position = f;
        cachedtrans.rotation = Quaternion.LookRotation(dir);
        float length = dir.magnitude;
        dir /= length;
        trailTime = Mathf.Min(TrailTime, length/TrailSpeed+0.1f);
        triggered = true;
    }
}
