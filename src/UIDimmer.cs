/// <summary>
/// The dimmer behind dialogs, also shown with its waiting sign while lists and joins load.
/// </summary>
public class UIDimmer : BaseDimmer
{
	public static UIDimmer instance;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}

	public void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
