/*
 * Draws one row of the battle result list from a BattleRecordItemData. RenderTask first sets every
 * text, color, background and badge synchronously through RenderCommon, then loads the rank and
 * head icons one after another through an AssetLoader. Awake resolves optional child widgets,
 * records the MVP and mark scales that the pop-in tweens end on, and wires the add-friend and
 * report buttons, which act only on rows that are not the owner's.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗结果列表列表项
/// </summary>
public class BattleRecordListItem : BaseListItem<BattleRecordItemData>
{
    public UISprite bg;             // 背景

    public UITexture head;          // 头像
    public UILabel deaths;          // 死亡次数
    public UILabel kills;           // 击杀数
    public UILabel playerName;      // 玩家名
    public UITexture rank;          // 头衔
    public UILabel score;           // 分数
    public UILabel star;            // 星数
    public UIButton add;             // 加为好友
    public UIButton report;          // 举报

    public UISprite mark;           // 胜利标识
    /// <summary>
    /// Captured in Awake so each tween ends at the authored size even if an earlier tween is still
    /// running.
    /// </summary>
    private Vector3 markScale;

    const string BG_Alliance = "BG_ScoreList_Blue";
    const string BG_Rebel = "BG_ScoreList_Red";
    const string BG_Hero = "BG_ScoreList_Blue";
    const string BG_Other = "BG_ScoreList_Red";
    const string BG_Cyan = "BG_ScoreList_Green";

    const string BG_Biochem = "BG_ScoreList_Zombie";

    UISprite mvp;
    Vector3 mvpScale;

    public VipLevel vipStatus;

    /// <summary>
    /// 根据模式和阵营获取背景底纹
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="roleid"></param>
    /// <param name="side"></param>
    /// <returns></returns>
    static string SideBG(int mode, int roleid, int side)
    {
        // 生化只有一种背景，人和僵尸用字颜进行区别
        if ( Judger.IsBiochemistry(mode) )
            return BG_Biochem;

        // Modes 4 and 11 use the green background whatever the side; side is checked only after
        // this.
        if ( mode == 4 || 11 == mode )
            return BG_Cyan;

        // 阵营
        if ( side == 1 )
            return BG_Alliance;
        if ( side == 2 )
            return BG_Rebel;

        // Any side other than 1 or 2, such as 0, falls back to the red background.
        return BG_Other;
    }
    /// <summary>
    /// 根据模式和阵营获取玩家名字颜色
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="side"></param>
    /// <returns></returns>
    static Color SideColor(int mode, int side)
    {
        if ( Judger.IsBiochemistry(mode) )
            return Colors.Zombie;
        return Colors.GetSideColor(side);
    }

    protected override IEnumerator RenderTask()
    {
        RenderCommon();

        // A record without its own loader uses the current window's loader; BattleRecordPanel sets
        // it from its optional argument.
        AssetLoader loader = data.loader ?? WindowMgr.current.loader;
        string path = CsRankMgr.instance.getRankIconPath(data.rank);
        // The rank icon is assigned only after its load finishes, and the head load waits for
        // that.
        yield return loader.Load(path, true);
        rank.mainTexture = AssetLoader.getResource<Texture2D>(path);

        path = CsUserLogoMgr.instance.GetIconPath(data.head);
        yield return loader.Load(path, true);
        head.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    public void OnDisable()
    {
        // Textures are dropped on disable so a reused row does not show the previous player's
        // icons while new ones load.
        head.mainTexture = null;
        rank.mainTexture = null;
    }

    public override void Awake()
    {
        // bg falls back to a child named "bg" when not assigned in the inspector; mark and the MVP
        // child are optional.
        if ( bg == null ) {
            bg = transform.FindChild("bg").GetComponent<UISprite>();
        }
        if ( mark != null ) {
            markScale = mark.transform.localScale;
        }

        var t = transform.FindChild("MVP");
        if ( t != null ) {
            mvp = t.GetComponent<UISprite>();
        }
        if ( mvp != null ) {
            mvpScale = mvp.transform.localScale;
        }

        if (add != null) {
            UIEventListener.Get(add.gameObject).onClick += OnAdd;
        }
        if (report != null) {
            UIEventListener.Get(report.gameObject).onClick += OnReport;
        }
    }

    void OnAdd(GameObject go)
    {
        if (!UserManager.isOwner(data.roleid))
        {
            FriendManager.Request(data.roleid);
        }
    }
    void OnReport(GameObject go)
    {
        if (!UserManager.isOwner(data.roleid))
        {
            // The report dialog calls OnReported on confirm, which disables this row's report
            // button.
            InputModal modal = (InputModal)ModalMgr.Load("Input");
            if (modal != null)
            {
                modal.Confirm = OnReported;
                modal.SetCriminal(data.roleid, data.playerName);
            }
        }
    }

    private void OnReported(string info)
    {
        report.isEnabled = false;
    }

    /// <summary>
    /// rank(积分)、head(头像) 异步更新
    /// </summary>
    protected void RenderCommon()
    {
        if ( bg != null )
            bg.spriteName = SideBG(data.mode, data.roleid, data.side);

        if(vipStatus != null)
            vipStatus.SetLevel(data.vipLevel, false, true);
        deaths.text = data.deaths.ToString(System.Globalization.CultureInfo.InvariantCulture);
        kills.text = data.kills.ToString(System.Globalization.CultureInfo.InvariantCulture);
        playerName.text = data.playerName;
        if ( star != null )
            star.text = data.star.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if ( score != null )
            score.text = data.score.ToString(System.Globalization.CultureInfo.InvariantCulture);
        SetColor();
        // The owner's own row cannot add or report itself, so both buttons are disabled.
        if (UserManager.isOwner(data.roleid))
        {
            if (add != null)
            {
                add.isEnabled = false;
            }
            if (report != null)
            {
                report.isEnabled = false;
            }
        }

        // The MVP sprite is shown only on items whose data.ismvp is set.
        if ( mvp != null ) {
            mvp.gameObject.SetActive(data.ismvp);
            if ( data.ismvp )
                TweenScale.Begin(mvp.gameObject, 0.5f, mvpScale * 3f, mvpScale);
        }

        if ( mark != null) {
            // Biochemistry modes never show a grade mark; otherwise a grade of 1 to 4 picks the
            // sprite Icon_BotReward1 to Icon_BotReward4 and zero hides the mark.
            if (Judger.IsBiochemistry(data.mode)){
                mark.gameObject.SetActive(false);
            } else {
                int grade = Grade(data.kills, data.deaths);
                if ( grade > 0 ) {
                    mark.gameObject.SetActive(true);
                    mark.spriteName = Mark(grade);
                    TweenScale.Begin(mark.gameObject, 0.5f, markScale * 3f, markScale);
                } else {
                    mark.gameObject.SetActive(false);
                }
            }
        }
    }

    void SetColor()
    {
        // When the record is online, the hero color marks only the owner's row; otherwise it marks
        // the row whose roleid is 10000. All other rows take the mode or side color.
        bool online = this.data.online ? UserManager.isOwner(data.roleid) : (10000 == this.data.roleid);
        Color c = online ? Colors.Hero : SideColor(data.mode, data.side);
        playerName.color = c;
        if ( star != null )
            star.color = c;
        if ( score != null )
            score.color = c;
        kills.color = c;
        deaths.color = c;
    }

    static string Mark(int grade)
    {
        return string.Format("Icon_BotReward{0}", grade);
    }

    /// <summary>
    /// 获取称号星级
    /// </summary>
    /// <param name="kills">击杀数</param>
    /// <param name="deads">死亡数</param>
    /// <returns></returns>
    static int Grade(int kills, int deads)
    {
        // Example: 30 kills and 3 deaths passes 3 <= 3.0, so grade 3; 25 kills and 3 deaths fails
        // 3 <= 2.5, so grade 0; 25 kills and 2 deaths gives grade 1. Zero-death checks come first
        // so they win over the ratio checks.
        if (kills >= 30 && deads <= 0)
            return 4;
        if (kills >= 30 && deads <= kills * 0.1f)
            return 3;
        if (kills >= 20 && deads <= 0)
            return 2;
        if (kills >= 20 && deads <= kills * 0.1f)
            return 1;
        return 0;
    }
}
