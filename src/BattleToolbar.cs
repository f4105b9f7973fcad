public class BattleToolbar : IToolbar
{
    public void onLine()
    {
		// With at most one line there is nothing to choose, so line 0 is set and the lobby opens
		// directly.
		if (FightManager.lineItemData == null || FightManager.lineItemData.Length <= 1) {
            FightManager.currentLine = 0;
			WindowMgr.LoadWindow("LobbyWindow");
		}
		else
			WindowMgr.LoadWindow("LineWindow");
    }

    public void onQualifying()
    {
        RankManager.Create(0);
        WindowMgr.LoadWindow("QualifyingWindow");
    }

    public void onOffline()
    {
        WindowMgr.LoadWindow("OfflineWindow");
    }

    public void onMatch()
    {
        DialogMgr.Load("MatchModeCreate");
    }
}
