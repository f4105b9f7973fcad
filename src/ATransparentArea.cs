/*
 * A base for trigger areas. Awake puts the object on layer 2, makes its collider a trigger, and
 * gives it a kinematic rigidbody with gravity off and all motion frozen. The empty virtual trigger
 * handlers are meant for subclasses to override, and GetActivator decides which colliders count as
 * a warrior.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ATransparentArea : MonoBehaviour
{
    protected virtual void Awake()
    {
        NGUITools.SetLayer(gameObject, 2);
        collider.isTrigger = true;
        if (rigidbody == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }
        // This is a separate check so that a rigidbody just added above is configured as well.
        if (rigidbody != null)
        {
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    public virtual void OnTriggerEnter(Collider c)
    { }

    public virtual void OnTriggerStay(Collider c)
    { }

    public virtual void OnTriggerExit(Collider c)
    { }

    protected Warrior GetActivator(Collider c, bool limitFP = true)
    {
        // With limitFP the warrior must sit on the collider's own object, be alive and be the
        // user; otherwise any living warrior found among the collider's parents counts.
        if (limitFP)
        {
            var user = c.gameObject.GetComponent<Warrior>();
            if (user != null && user.alive && user.isUser)
            {
                return user;
            }
        }
        else
        {
            var user = NGUITools.FindInParents<Warrior>(c.gameObject);
            if (user != null && user.alive)
            {
                return user;
            }
        }
        return null;
    }
}
