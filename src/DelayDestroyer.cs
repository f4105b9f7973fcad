using UnityEngine;

/// <summary>
/// Removes its object after a delay (a timed effect on a warrior).
/// </summary>
public class DelayDestroyer : MonoBehaviour
{
	private float destroyTime = float.MaxValue;

	public void SetDelay(float delay)
	{
		destroyTime = Time.time + delay;
	}

	public void Update()
	{
		if (Time.time >= destroyTime)
		{
			destroyTime = float.MaxValue;
			transform.parent = null;
			Spawner.Destroy(gameObject);
		}
	}
}
