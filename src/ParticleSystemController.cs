using UnityEngine;

/// <summary>
/// Plays the particle systems under it at a point of the screen.
/// </summary>
public class ParticleSystemController : MonoBehaviour
{
	private ParticleSystem[] Systems
	{
		get { return GetComponentsInChildren<ParticleSystem>(true); }
	}

	public void Play(Vector3 position, bool loop = false)
	{
		transform.position = position;
		gameObject.SetActive(true);
		foreach (ParticleSystem ps in Systems)
		{
			ps.loop = loop;
			ps.Clear();
			ps.Play();
		}
	}

	public void Stop(bool clear)
	{
		foreach (ParticleSystem ps in Systems)
		{
			ps.Stop();
			if (clear)
				ps.Clear();
		}
	}

	public void Pause(bool pause)
	{
		foreach (ParticleSystem ps in Systems)
		{
			if (pause)
				ps.Pause();
			else
				ps.Play();
		}
	}
}
