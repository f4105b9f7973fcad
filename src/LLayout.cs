using UnityEngine;

/// <summary>
/// The player's battle button layout. The fire button's region is saved in PlayerPrefs (screen
/// fractions) and defaults to the lower right of the screen.
/// </summary>
public static class LLayout
{
	public static Rect TriggerRect;

	public static void Initialize()
	{
		float x = PlayerPrefs.GetFloat("Layout.Trigger.x", 0.75f);
		float y = PlayerPrefs.GetFloat("Layout.Trigger.y", 0.1f);
		float w = PlayerPrefs.GetFloat("Layout.Trigger.w", 0.2f);
		float h = PlayerPrefs.GetFloat("Layout.Trigger.h", 0.3f);
		TriggerRect = new Rect(x * Screen.width, y * Screen.height, w * Screen.width, h * Screen.height);
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteKey("Layout.Trigger.x");
		PlayerPrefs.DeleteKey("Layout.Trigger.y");
		PlayerPrefs.DeleteKey("Layout.Trigger.w");
		PlayerPrefs.DeleteKey("Layout.Trigger.h");
		PlayerPrefs.Save();
		Initialize();
	}
}
