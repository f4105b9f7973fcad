/*
 * Base class that keeps an id set in `Synch` and offers empty virtual hooks for subclasses.
 */
using UnityEngine;

public abstract class AObject : MonoBehaviour
{
	public int id;
    
    public virtual void Attack(object data = null)
    {
    }

	protected virtual void Synch(int id)
	{
		this.id = id;
	}

    protected virtual void Awake()
    {
    }

	protected virtual void PlayEffects()
	{
	}

	protected virtual void StopEffects()
	{
	}
}
