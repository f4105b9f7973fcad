/// <summary>
/// Opens the social windows; before loading the clan window it picks the info panel when the player
/// is in a clan, otherwise the hall.
/// </summary>
public class SocialToolbar : IToolbar {
	public void onClan(){
		ClanWindow.panelType = SocietyManager.HasJoin() ? ClanWindow.PanelType.Info : ClanWindow.PanelType.Hall;
		WindowMgr.LoadWindow("NewClanWindow");
	}
	public void onFriend(){
		WindowMgr.LoadWindow("FriendWindow");
	}
	public void onMyCard(){
		WindowMgr.LoadWindow("MyCardWindow");
	}
	public void onRanking(){
		WindowMgr.LoadWindow("RankingWindow");
	}
}
