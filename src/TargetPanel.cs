/*
 * Keeps one panel that shows the name, side colour and health fraction of a role looked up in
 * DataPool; roleid is -1 while the panel is hidden.
 */
using UnityEngine;
using client;
using client.data;

/// <summary>
/// Names the warrior under the crosshair, with its health.
/// </summary>
public class TargetPanel : MonoBehaviour
{
	public static TargetPanel Instance { get; private set; }

	public UILabel targetName;
	public UISlider hp;

	public int roleid { get; private set; }

	public void Awake()
	{
		Instance = this;
		roleid = -1;
		// The panel starts hidden and stays so until Show finds data.
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		// Clears the static only if it still points here, so a newer panel is kept.
		if (Instance == this) Instance = null;
	}

	public void Show(int roleid)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data == null)
		{
			// An unknown role hides the panel instead of showing stale text.
			Hide();
			return;
		}
		this.roleid = roleid;
		targetName.text = data.name;
		targetName.color = Colors.GetSideColor(data.side);
		if (hp != null)
		{
			// An hpmax of 0 or less shows an empty bar.
			hp.sliderValue = data.hpmax > 0 ? Mathf.Clamp01(data.hp / data.hpmax) : 0f;
		}
		if (!gameObject.activeSelf) gameObject.SetActive(true);
	}

	public void Hide()
	{
		roleid = -1;
		if (gameObject.activeSelf) gameObject.SetActive(false);
	}
}
