using client;

/// <summary>
/// Event keys of the scene and the sights.
/// </summary>
public static class Events
{
	public static readonly IndexedString LoadLevelSuccess = "LoadLevelSuccess";
	public static readonly IndexedString RangeLevelSuccess = "RangeLevelSuccess";
	public static readonly IndexedString Sight_Light = "Sight_Light";
	public static readonly IndexedString Sight_Telescope = "Sight_Telescope";
}
