/*
 * Death panel for PvP and observers: shows HP, armour and team info for a watched player and lets
 * the viewer cycle through living players. It also offers a gem-paid reborn and, in hide-and-seek,
 * a one-time praise. While enabled it listens for death, injury and appearance events to refresh
 * the watched player's info. viewObj holds that player and is cleared on disable. CountDownDead
 * starts the reborn timer and shows the hero's own data first.
 */
using System.Collections.Generic;
using System.Globalization;

using client;
using client.data;
using com.syvanex.gclient;
using UnityEngine;
using com.syvanex.data;

public class PvPDeathPanel : MonoBehaviour
{
    public UILabel hp;
    public UILabel ac;
	public UISlider acSlider;
	public UISlider hpSlider;
    public GameObject rebornTip;
	public Countdown rebornTime;
	public TeamViewItem playerInfo;
    public GameObject backBtn;
    public GameObject forwardBtn;
    public GameObject rebornBtn;
    public UIButton praiseBtn;
    public UISprite seekerHider;

	EffectCharger rebornEffect;

    /// <summary>
    /// Player currently displayed; null until UpdateInfo runs, and FindAlive starts its search from
    /// it.
    /// </summary>
    PlayerData viewObj = null;

    protected void Awake()
    {
        UIEventListener.Get(forwardBtn).onClick += onForward;
        UIEventListener.Get(backBtn).onClick += onBack;
        UIEventListener.Get(rebornBtn).onClick += onReborn;
        UIEventListener.Get(praiseBtn.gameObject).onClick += OnPraise;

        // The seeker/hider icon exists only in hide-and-seek mode; UpdateInfo changes its sprite
        // only while it is active.
        seekerHider.gameObject.SetActive(DataPool.IsHideSeek);
    }

    protected void OnEnable()
    {
		EventManager.AddListener(BattleEvent.Player_Dead, OnPlayerUpdate);
		EventManager.AddListener(BattleEvent.Player_Injure, OnPlayerUpdate);
        ClientManager.Appear += OnTargetAppear;

        // Reborn is offered only with relive available, and never to observers or in biochem mode.
        bool hasRelive = DataPool.HasRelive && !DataPool.IsObserver && !DataPool.IsBiochemMode;
        rebornTip.SetActive(hasRelive);
        rebornBtn.SetActive(hasRelive);
		praiseBtn.gameObject.SetActive(DataPool.IsHeroHider);
		praiseBtn.isEnabled = true;

		if(hasRelive)
		{
            // The EffectCharger is looked up once and reused on later enables.
            if (null == rebornEffect)
            {
                rebornEffect = rebornBtn.GetComponent<EffectCharger>();
            }
			rebornEffect.Attach();
			Indicators.Instance.IndicateRelive(rebornBtn);
		}
    }

    protected void OnDisable()
    {
        // Forgetting the watched player makes the next FindAlive start from the ends of the list.
        viewObj = null;
        ClearIndicators();

		EventManager.RemoveListener(BattleEvent.Player_Dead, OnPlayerUpdate);
		EventManager.RemoveListener(BattleEvent.Player_Injure, OnPlayerUpdate);
        ClientManager.Appear -= OnTargetAppear;
    }

    public void Reborn()
    {
        onReborn(null);
    }

    public void View(bool forward)
    {
        var next = FindAlive(forward);
        // When no navigable player is alive, the view stays unchanged.
        if(null != next)
        {
            GameUIFacade.onViewPlayer(next.roleid);
            UpdateInfo(next);
        }
    }

    public void CountDownDead(int waittime)
    {
        if(gameObject.activeInHierarchy)
        {
            rebornTime.Reset(waittime);
            if(rebornTime.time < 0)
            {
                rebornTime.time = 0;
            }

            // The timer is reset and shown in every case but runs only when relive is available.
            if (DataPool.HasRelive)
            {
                rebornTime.StartJob();
            }

            // The panel opens on the hero's own data.
            UpdateInfo(DataPool.HeroData);
        }
    }

    void onBack(GameObject sender)
    {
        View(false);
    }

    void onForward(GameObject sender)
    {
        View(true);
    }

    void OnTargetAppear(Warrior warrior)
    {
        // Sends the view request again when the watched player reappears.
        if(null != viewObj && warrior.roleid == viewObj.roleid)
        {
            GameUIFacade.onViewPlayer(viewObj.roleid);
        }
    }

    PlayerData FindAlive(bool forward)
    {
        var players = DataPool.NavigablePlayers();

        if(players.Count < 1)
        {
            return null;
        }

        var dir = forward ? 1 : -1;

        // Starts one step past the watched player. With 4 players and index 3 watched, forward
        // gives 4, which wraps to 0. With no watched player, or one missing from the list, forward
        // starts at 0 and back at -2, which wraps to 3.
        int current = dir + (null == viewObj ? -1 : players.IndexOf(viewObj.roleid));
        
        int count = 0;
        if(current < 0)              { current = players.Count - 1; }
        else if(current >= players.Count) { current = 0; }

        // Visits each player at most once, so the search ends even when nobody is alive; the
        // watched player itself is checked last.
        while(count++ < players.Count)
        {
            var user = DataPool.GetPlayerData(players[current]);
            if(null != user && user.Alive)
            {
                return user;
            }

            current += dir;

            if(current < 0)              { current = players.Count - 1; }
            else if(current >= players.Count) { current = 0; }
        }

        return null;
    }

    void onReborn(GameObject sender)
    {
        Price rebornPrice = GameData.instance.getPrice(BattleDeath.Reborn_Price_ID);

        // Charges only when gems cover the price plus ReliveGems; indicators are cleared whether
        // or not the revive happens.
        if (UserManager.GetGem() >= ExpenseData.ReliveGems + rebornPrice.gem)
        {
            GameUIFacade.onRecover();
            ExpenseData.CostGems(rebornPrice.gem);
            TalkingDataGA.OnEvent("relive", "true");
        }
		ClearIndicators();
    }

	void OnPraise(GameObject go)
	{
        // Praise can be sent once, tracked by HideSeek.Praised, and only while a player is in
        // view.
        if(null != viewObj && !HideSeek.Praised)
        {
		    HideSeek.Praised = true;
            praiseBtn.isEnabled = false;
		    AudioTools.PlayAudio(132, true);
		    RoomServer.Instance.Send(new CsAdmire(UserManager.GetUserId(), viewObj.roleid));
        }
	}

    void UpdateInfo(PlayerData data)
    {
        if(null == data)
        {
            return;
        }

        viewObj = data;

        // Praise stays off for the player's own role and after a praise has been sent.
        praiseBtn.isEnabled = !HideSeek.Praised && !UserManager.isOwner(data.roleid);

        UpdateHPAC(data);
        TeammateInfo info = new TeammateInfo()
        {
            roleid = data.roleid,
            propid = data.propid,
            name = data.name,
            head = data.head,
            rank = data.rank,
            weaponid = data.weaponid,
        };

        // Starts empty so a player without medal data shows no medals.
        Dictionary<int, int> medals = new Dictionary<int, int>();
        // Online, medals come from the room's user info; offline, only the hero's own medals are
        // filled in.
        if (Status.online)
        {
            BattleSidePlayer player = CurrentRoom.instance.getUserInfo(data.roleid);
            if (null != player)
            {
				medals = player.playerInfo.prop.medals;
                info.medalCount = UserManager.GetMetalCount(medals);
            }

            if(seekerHider.gameObject.activeSelf)
            {
                seekerHider.spriteName = DataPool.IsHider(data.roleid) ? "Icon_Hider" : "Icon_Seeker";
            }
        }
        else if(DataPool.IsHero(data.roleid))
        {
			medals = UserManager.userInfo.pro.medals;
            info.medalCount = UserManager.GetMetalCount(medals);
        }
		info.medalsshow = medals;

        playerInfo.data = info;
        playerInfo.ForceRender();
    }

    void UpdateHPAC(PlayerData data)
    {
        ac.text = data.ac.ToString(CultureInfo.InvariantCulture);
        // HP is rounded up, so a player with a fraction left shows 1 rather than 0.
        hp.text = Mathf.CeilToInt(data.hp).ToString(CultureInfo.InvariantCulture);

        // A zero maximum gives an empty bar instead of dividing by zero; for example, hp 30 of
        // hpmax 120 fills the bar to 0.25.
        acSlider.sliderValue = data.acmax == 0 ? 0 : (float)data.ac / (float)data.acmax;
        hpSlider.sliderValue = data.hpmax <= 0 ? 0 : (float)data.hp / (float)data.hpmax;
    }

    void OnPlayerUpdate(GameEvent e)
    {
        if (enabled && gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            var data = (PlayerData)e.data;

            // Events about any player other than the watched one are ignored.
            if (null != viewObj && viewObj == data)
            {
                UpdateInfo(data);
            }
        }
    }

    void ClearIndicators()
    {
        if (null != rebornEffect)
        {
            rebornEffect.Detach();
        }
        // Guards against Indicators.Instance being null.
        if (null != Indicators.Instance)
        {
            Indicators.Instance.Close();
        }
    }
}
