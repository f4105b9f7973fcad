/*
 * Shows one equipment set's score as a star value and three slider bars, filled from
 * EquipManager.getEquipScore. OnDisable resets everything to zero so a reopened view starts empty.
 */
using System.Globalization;

using UnityEngine;

using com.syvanex.equip;
using com.syvanex.data;

public class BattleEquipDetail : MonoBehaviour
{
	public UILabel starScore;
	public UISlider defbar;
	public UISlider firebar;
	public UISlider movebar;

	public void Render(int tab)
	{
		EquipManager.EquipScore score = EquipManager.getEquipScore(tab);
		starScore.text = score.score.ToString (CultureInfo.InvariantCulture);
		defbar.sliderValue = score.def;
		firebar.sliderValue = score.fire;
		movebar.sliderValue = score.move;
	}

	public void OnDisable()
	{
		starScore.text = "0";
		defbar.sliderValue = 0;
		firebar.sliderValue = 0;
		movebar.sliderValue = 0;
	}
}
