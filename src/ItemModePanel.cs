using System.Collections;
using UnityEngine;
using com.syvanex.data;

/// <summary>
/// Prop-mode HUD: the buff the hero runs (with its time left) and up to two skills to use, each
/// a button; a hunter's skill shows its cooldown on the skill slider.
/// </summary>
public class ItemModePanel : MonoBehaviour
{
	public static ItemModePanel Instance { get; private set; }

	public UISprite buf;
	public UILabel bufTime;
	public UISprite[] skillIcons;
	public SkillSlider skillSlider;

	private int bufIndex;

	public void Awake()
	{
		Instance = this;
		for (int i = 0; i < skillIcons.Length; i++)
		{
			int index = i;
			UIEventListener.Get(skillIcons[i].gameObject).onClick += go => ItemModeLogic.UseSkill(index);
		}
		Hide();
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Hide()
	{
		RemoveCurrentBuf();
		for (int i = 0; i < skillIcons.Length; i++)
		{
			NGUITools.SetActive(skillIcons[i].gameObject, false);
		}
	}

	public void AddBuf(Prop prop, float leftTime)
	{
		buf.spriteName = "Prop_" + prop.id;
		NGUITools.SetActive(buf.gameObject, true);
		StartCoroutine(BufTask(++bufIndex, leftTime));
	}

	private IEnumerator BufTask(int index, float leftTime)
	{
		while (index == bufIndex && leftTime > 0f)
		{
			bufTime.text = Mathf.CeilToInt(leftTime).ToString();
			yield return 0;
			leftTime -= Time.deltaTime;
		}
		if (index == bufIndex) RemoveCurrentBuf();
	}

	public void RemoveCurrentBuf()
	{
		++bufIndex;
		NGUITools.SetActive(buf.gameObject, false);
	}

	/// <summary>
	/// Skills fill the first free slot.
	/// </summary>
	public void AddSkill(Prop prop)
	{
		for (int i = 0; i < skillIcons.Length; i++)
		{
			if (!skillIcons[i].gameObject.activeSelf)
			{
				skillIcons[i].spriteName = "Prop_" + prop.id;
				NGUITools.SetActive(skillIcons[i].gameObject, true);
				return;
			}
		}
	}

	/// <summary>
	/// The used skill leaves its slot; the second one moves up into the first, as in
	/// ItemModeLogic.skills.
	/// </summary>
	public void OnSkillUsed(int index, Prop prop)
	{
		if (index == 0 && skillIcons.Length > 1 && skillIcons[1].gameObject.activeSelf)
		{
			skillIcons[0].spriteName = skillIcons[1].spriteName;
			NGUITools.SetActive(skillIcons[1].gameObject, false);
		}
		else if (index < skillIcons.Length)
		{
			NGUITools.SetActive(skillIcons[index].gameObject, false);
		}
	}
}

/// <summary>
/// A cooldown bar: Setup(elapsed, duration) fills it and it empties as the time runs out.
/// </summary>
public class SkillSlider : MonoBehaviour
{
	public UISlider slider;

	public void Setup(float elapsed, float duration)
	{
		StopAllCoroutines();
		StartCoroutine(Run(elapsed, duration));
	}

	private IEnumerator Run(float elapsed, float duration)
	{
		while (elapsed < duration)
		{
			slider.sliderValue = 1f - elapsed / duration;
			yield return 0;
			elapsed += Time.deltaTime;
		}
		slider.sliderValue = 0f;
	}
}
