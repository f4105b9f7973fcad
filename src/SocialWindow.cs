/*
 * Keeps the friend and clan flags in step with waiting requests while the window is enabled, and
 * plays PrintMessage from render until the window is disabled, when both flags are cleared.
 */
using System.Collections;

public class SocialWindow : Window {
	public FlagHolder friend;
	public FlagHolder clan;

	protected override IEnumerator RenderTask ()
	{
		PrintMessage.Play( true );
		yield break;
	}
	
	public void OnEnable()
	{
		FlagHolder.Changed( friend, FriendManager.HasRequest );
		FlagHolder.Changed( clan, SocietyManager.HasRequest );
		FriendManager.onRequestListChanged += OnFriendRequestChanged;
		SocietyManager.onRequestChanged += OnClanRequestChanged;
	}
	
	public override void OnDisable()
	{
		PrintMessage.Play( false );
		FlagHolder.Changed( friend, false );
		FlagHolder.Changed( clan, false );
		// Removing the handlers here pairs with OnEnable, so the static manager events stop
		// calling a hidden window and each enable adds only one handler.
		FriendManager.onRequestListChanged -= OnFriendRequestChanged;
		SocietyManager.onRequestChanged -= OnClanRequestChanged;
	}
	
	private void OnFriendRequestChanged(FriendStatus status, bool add)
	{
		FlagHolder.Changed( friend, FriendManager.HasRequest );
	}
	
	private void OnClanRequestChanged()
	{
		FlagHolder.Changed( clan, SocietyManager.HasRequest );
	}
}
