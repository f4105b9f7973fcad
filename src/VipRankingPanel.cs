/// <summary>
/// VIP ranking panel: on each enable it fills in the user's name, a rank text made with a dash, and
/// the badge sprite for his VIP level.
/// </summary>
public class VipRankingPanel : BaseRankingPanel {
	public UILabel Name;
	public UILabel Rank;
	public UISprite Vip;
	protected override string getShareStr(int rank)
	{
		return TextPool.Get(208, "VIP", rank);
	}
	protected override void RequestRank()
	{
		requesting = true;
	}
	public void OnEnable()
	{
		Name.text = UserManager.userInfo.pro.name;
		Rank.text = TextPool.Get(177, "-");
		// A status of zero or below hides the badge instead of showing a level-zero sprite.
		if(UserManager.VipStatus > 0) {
			Vip.gameObject.SetActive(true);
			Vip.spriteName = VipLevel.GetVipLevel( UserManager.VipStatus );
		}else{
			Vip.gameObject.SetActive(false);
		}
	}
	public override void OnDisable()
	{
		base.OnDisable();
	}
}
