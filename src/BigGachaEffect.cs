using UnityEngine;

/// <summary>
/// The effect around the big gacha draw.
/// </summary>
public class BigGachaEffect : MonoBehaviour
{
	public ParticleSystemController effect;

	public void Play()
	{
		effect.Play(effect.transform.position, true);
	}

	public void Stop()
	{
		effect.Stop(true);
	}
}
