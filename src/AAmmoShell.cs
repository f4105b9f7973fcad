/*
 * Ejected shell casing: Awake moves it to layer 1 and makes its collider a trigger. Trigger gives
 * it an upward-biased velocity and starts a timer, and after lifeTime seconds FixedUpdate returns
 * it to the Spawner.
 */
using UnityEngine;

/// <summary>
/// Bullet Shell
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AAmmoShell : MonoBehaviour {
    public float lifeTime = 1f;
    public float forceValue = 10f;
    private bool triggered;
    private float elapse;

    protected void Awake()
    {
        NGUITools.SetLayer(gameObject, 1);
        collider.isTrigger = true;
    }
    protected void FixedUpdate()
    {
        if (!triggered) return;
        elapse += Time.deltaTime;
        if (elapse >= lifeTime)
        {
            triggered = false;
            Spawner.Destroy(gameObject, false);
        }
    }
    public void Trigger(Vector3 up, Vector3 right)
    {
        triggered = true;
        elapse = 0f;
        // The up vector is doubled, so the shell arcs upward more than it moves sideways.
        rigidbody.velocity = right + up*2;
    }
    public void Trigger(Vector3 right)
    {
        triggered = true;
        elapse = 0f;
        var trans = transform;
        rigidbody.velocity = trans.right + trans.up * 2;
    }
}
