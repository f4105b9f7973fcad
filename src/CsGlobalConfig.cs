using com.syvanex.data;

/// <summary>
/// The game's single-valued settings: the one row of the GlobalConfig table.
/// </summary>
public class CsGlobalConfig
{
	private static GlobalConfig _instance;

	public static GlobalConfig instance
	{
		get {
			if (_instance == null) {
				_instance = Config.getCfgData<GlobalConfigMgr>().GlobalConfig[0];
			}
			return _instance;
		}
	}
}
