/// <summary>
/// A score panel of a room that shows the room's chat by its players.
/// </summary>
public abstract class TablePanel : TableBasePanel
{
	protected override void OnEnable()
	{
		base.OnEnable();
		FightManager.onTeamMessage += onRoomMessage;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		FightManager.onTeamMessage -= onRoomMessage;
	}

	protected abstract void onRoomMessage(int roleid, string content);
}
