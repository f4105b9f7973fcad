using UnityEngine;

/// <summary>
/// A glow on a button: Attach puts a copy of the effect on it, Detach takes it away. normlized
/// keeps the copy at its own size whatever the button's scale.
/// </summary>
public class EffectCharger : MonoBehaviour
{
	public GameObject effect;
	public bool normlized;

	private GameObject attached;

	public static void Changed(EffectCharger charger, bool on)
	{
		if (charger == null)
			return;
		if (on)
			charger.Attach();
		else
			charger.Detach();
	}

	public void Attach()
	{
		if (attached == null)
		{
			attached = NGUITools.AddChild(gameObject, effect);
			if (normlized)
			{
				Vector3 scale = transform.lossyScale;
				attached.transform.localScale = new Vector3(
					scale.x != 0 ? 1f / scale.x : 1f,
					scale.y != 0 ? 1f / scale.y : 1f,
					scale.z != 0 ? 1f / scale.z : 1f);
			}
		}
		attached.SetActive(true);
	}

	public void Detach()
	{
		if (attached != null)
		{
			Destroy(attached);
			attached = null;
		}
	}
}
