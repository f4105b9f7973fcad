using UnityEngine;

/// <summary>
/// Fires a one-shot effect's particle emitters, and puts the effect back in its pool when they
/// are done.
/// </summary>
public class ParticleEmitController : MonoBehaviour
{
	public float lifeTime = 1f;

	public void Emit()
	{
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>())
		{
			emitter.Emit();
		}
		CancelInvoke("Recycle");
		Invoke("Recycle", lifeTime);
	}

	void Recycle()
	{
		Spawner.Destroy(gameObject);
	}
}
