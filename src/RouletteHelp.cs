using UnityEngine;

/// <summary>
/// The roulette's help: one page per plate type, showing the page of the plate the roulette shows
/// (type, set before it opens).
/// </summary>
public class RouletteHelp : HelpDialog
{
	public static RoulettePlate.Type type = RoulettePlate.Type.Normal;

	/// <summary>The pages, in the order of RoulettePlate.Type.</summary>
	public GameObject[] pages;

	public override void OnEnable()
	{
		base.OnEnable();
		for (int i = 0; i < pages.Length; i++)
			pages[i].SetActive(i == (int)type - 1);
	}
}
