/*
 * Computes the top height of its box collider once, then sends it in a "Floor" message to the root
 * object of anything colliding with it, on contact and every step the contact lasts.
 */
using UnityEngine;

[RequireComponent( typeof(BoxCollider) )]
public class PFloor : MonoBehaviour 
{
	private float y;
    public PFloor()
    {
    }
	
	public void Awake ()
    {
		BoxCollider boxCollider = (BoxCollider)collider;
		// Top of the box in world y; e.g. position 2, center 0.5 and size 1 give 3.
		this.y = transform.position.y + boxCollider.center.y + boxCollider.size.y * 0.5f;
	}

	public void OnCollisionEnter (Collision collision) 
    {
		this.NotifyActivator(collision);
	}

	public void OnCollisionStay (Collision collision) 
    {
		this.NotifyActivator(collision);
	}

	private void NotifyActivator (Collision collision) 
    {
		GameObject root = NGUITools.GetRoot(collision.gameObject);
		// DontRequireReceiver lets roots without a Floor handler ignore the message.
		root.SendMessage("Floor", this.y, SendMessageOptions.DontRequireReceiver);
	}
}
