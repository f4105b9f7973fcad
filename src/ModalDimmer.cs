/// <summary>
/// The dimmer behind modals, over the dialogs.
/// </summary>
public class ModalDimmer : BaseDimmer
{
	public static ModalDimmer instance;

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
