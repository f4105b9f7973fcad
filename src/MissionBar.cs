using UnityEngine;

/// <summary>
/// First-win task of one kind: its reward button is enabled, and glows, while the reward waits
/// to be taken (state 1); state 2 means taken.
/// </summary>
public class MissionBar : MonoBehaviour
{
	public UIButton btn;
	public ParticleSystemController effect;

	int state;

	public void UpdateState(int state)
	{
		this.state = state;
		btn.isEnabled = state == 1;
		PauseEffect(false);
	}

	public void PauseEffect(bool pause)
	{
		if (state == 1 && !pause)
		{
			effect.Play(effect.transform.position, true);
		}
		else
		{
			effect.Stop(true);
		}
	}
}
