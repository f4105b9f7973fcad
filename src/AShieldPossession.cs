/*
 * While the object has a parent, each physics step copies the parent's local rotation onto this
 * object's local rotation; the static warmup method has an empty body.
 */
using UnityEngine;

public class AShieldPossession : MonoBehaviour
{

    private Transform cachedTrans;

    public void Awake()
    {
        cachedTrans = transform;
    }

    public void FixedUpdate()
    {
        if (cachedTrans.parent != null)
        {
            cachedTrans.localRotation = cachedTrans.parent.localRotation;
        }
    }

    public static void warmup() { }

}
