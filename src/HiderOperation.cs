/*
 * Drives the hider's in-battle controls and status: jump, taunt, free-camera and lock buttons, a
 * health readout with a low-health glitter, and a row of praise icons. Awake wires the button
 * clicks once and sets the static Instance. OnEnable subscribes to praise, lock, round and HP
 * events, and OnDisable removes the same subscriptions, so the two must stay paired. A praise
 * update first plays the fly animation, and its completion callback recolours the icons; isGolden
 * records whether the row currently shows gold. After each taunt the taunt button stays disabled
 * for GapTaunt seconds, and a delayed OnRoundingChanged turns it back on.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using client;

public class HiderOperation : MonoBehaviour {
    /// <summary>
    /// Taunt cooldown in seconds. It is added to realtimeSinceStartup, so it runs on unscaled real
    /// time.
    /// </summary>
    private const float GapTaunt = 20;

    public static HiderOperation Instance { get; private set; }

    public UITexture head;
    public UILabel hp;
    public UISlider hpslider;
    public GlitterControl glitter;
    public UIImageButton btnCamera;
    public UIImageButton btnLocked;
    public UISprite[] praises;

    public GameObject jump;
    public UIButton laugh;
    public PraiseFly praisefly;

    /// <summary>
    /// True while the praise row shows gold sprites. OnFlyComplete compares against it so sprites
    /// are swapped only when the gold state flips.
    /// </summary>
    bool isGolden;
    /// <summary>
    /// Earliest real time at which the next taunt is allowed. MinValue lets the first taunt through
    /// at once.
    /// </summary>
    float tauntTime = float.MinValue;

    protected void Awake() {
        Instance = this;
        UIEventListener.Get(jump).onClick += OnJump;
        UIEventListener.Get(laugh.gameObject).onClick += OnLaugh;
        UIEventListener.Get(btnCamera.gameObject).onClick += OnCamera;
        UIEventListener.Get(btnLocked.gameObject).onClick += OnLocked;
        glitter.gap = 0.3f;

        // The fly animation reports back here, so icon colours change only after it finishes.
        praisefly.Complete = OnFlyComplete;
    }

    protected void OnDestroy() {
        Instance = null;
    }

	protected void OnEnable() {
        InitPraises();

        HideSeek.PraiseChanged += OnPraiseChanged;
        // Refreshes HP once now, because the listeners below fire only on later data changes.
        // OnUpdateHP ignores its event argument.
        OnUpdateHP(IndexedString.Default);
        EventManager.AddListener(BattleEvent.Data_User_All, OnUpdateHP);
		EventManager.AddListener(BattleEvent.Data_User_HpAc, OnUpdateHP);

        OnLockedChanged();
        HideSeek.LockedChanged += OnLockedChanged;

        // Sets the taunt button from the round state 0.1 s after enabling. Later changes arrive
        // through RoundingChanged.
        Invoke("OnRoundingChanged", 0.1f);
        Status.RoundingChanged += OnRoundingChanged;

        StartCoroutine(LoadPropHead());
	}

    protected void OnDisable() {
		// Drops the head texture so that LoadPropHead sets it again on the next enable.
		head.mainTexture = null;

        HideSeek.PraiseChanged -= OnPraiseChanged;

        HideSeek.LockedChanged -= OnLockedChanged;

        Status.RoundingChanged -= OnRoundingChanged;

		EventManager.RemoveListener(BattleEvent.Data_User_All, OnUpdateHP);
		EventManager.RemoveListener(BattleEvent.Data_User_HpAc, OnUpdateHP);
	}

	public void Show(bool visible) {
		gameObject.SetActive(visible);
	}

    void OnJump(GameObject go) {
		GameUIFacade.onJump();
    }

    void OnLaugh(GameObject go) {
		// A taunt is sent only during a round and after the cooldown. For example, a taunt at real
		// time 100 sets tauntTime to 120, and clicks before 120 do nothing.
		if (Status.Rounding && tauntTime < Time.realtimeSinceStartup) {
            RoomServer.Instance.Send(new com.syvanex.gclient.CsTaunt(UserManager.GetUserId()));
            tauntTime = Time.realtimeSinceStartup + GapTaunt;
            laugh.isEnabled = false;
            // After the cooldown the button is re-enabled by reapplying the round state, so if the
            // round has ended by then it stays disabled.
            Invoke("OnRoundingChanged", GapTaunt);
		}
    }

    void OnCamera(GameObject go) {
        // Toggles between the main camera and the free camera. The button shows as pressed while
        // the free camera is on.
        if (Level.Instance.IsMainCameraOn) {
            btnCamera.isPressed = true;
            Level.Instance.EnableFreeCamera(true);
        }
        else {
            btnCamera.isPressed = false;
            Level.Instance.EnableMainCamera();
        }
    }

    void OnLocked(GameObject go) {
        // Only flips the flag. The visible change comes back through LockedChanged, which is
        // handled in OnLockedChanged.
        HideSeek.Locked = !HideSeek.Locked;
    }

    void OnPraiseChanged(int doerid, int roleid) {
        // Reacts only to praise aimed at the local player. The doer's name is announced only when
        // that player's data is found. The fly is marked gold once the count reaches the number of
        // icons.
        if (UserManager.isOwner(roleid)) {
            int praiseCount = HideSeek.GetPraise(roleid);
            client.data.PlayerData doer = DataPool.GetPlayerData(doerid);
            if (doer != null) {
                Callboard.Show(748, doer.name);
            }
            praisefly.Fly(praiseCount, praiseCount >= praises.Length);
        }
    }

    /// <summary>
    /// Sets the icons from the stored count without animation. With 5 icons and 2 praises, icons
    /// 0–1 are white silver and icons 2–4 are silver tinted Colors.Deep. A count of 5 or more turns
    /// every icon gold and white.
    /// </summary>
    void InitPraises() {
        int praiseCount = HideSeek.GetPraise(UserManager.GetUserId());
        isGolden = praiseCount >= praises.Length; // Gold medal = max.length

        if (isGolden) {
            for (int i = 0; i < praises.Length; i++) {
                praises[i].spriteName = "Icon_GoldCheer";
                praises[i].color = Color.white;
            }
        }
        else {
            int i = 0;
            for (; i < praiseCount; i++) {
                praises[i].spriteName = "Icon_SilverCheer";
                praises[i].color = Color.white;
            }
            for (; i < praises.Length; i++) {
                praises[i].spriteName = "Icon_SilverCheer";
                praises[i].color = Colors.Deep;
            }
        }
    }

    /// <summary>
    /// Swaps every sprite between gold and silver only when the gold state changes. It then whitens
    /// the first praiseCount icons, clamped to the array length; icons past the count keep their
    /// previous colour.
    /// </summary>
    void OnFlyComplete(int praiseCount, bool isGold) {
        if (isGolden != isGold) {
            isGolden = isGold;
            if (isGold) {
                for (int i = 0; i < praises.Length; i++) {
                    praises[i].spriteName = "Icon_GoldCheer";
                }
            }
            else {
                for (int i = 0; i < praises.Length; i++) {
                    praises[i].spriteName = "Icon_SilverCheer";
                }
            }
        }
        for (int i = 0, count = Mathf.Min(praiseCount, praises.Length); i < count; i++) {
            praises[i].color = Color.white;
        }
    }

    void OnLockedChanged() {
        // Locking hides the jump button and shows the camera button. The camera button's pressed
        // look is reset, but the camera itself is not switched here.
        jump.SetActive(!HideSeek.Locked);
        btnCamera.gameObject.SetActive(HideSeek.Locked);
        btnLocked.isPressed = HideSeek.Locked;
        btnCamera.isPressed = false;
    }

    void OnRoundingChanged() {
        laugh.isEnabled = Status.Rounding;
    }

    void OnUpdateHP(GameEvent e) {
		client.data.PlayerData data = DataPool.HeroData;
		if (data != null) {
            // HP is shown rounded up, so 0.3 HP displays as 1. The slider divides by hpmax only
            // when it is positive and shows 0 otherwise.
            hp.text = Mathf.CeilToInt(data.hp).ToString(CultureInfo.InvariantCulture);
			hpslider.sliderValue = data.hpmax <= 0 ? 0 : data.hp / data.hpmax;
			// Glitter is started by every update that finds HpRate under 0.2.
			if (data.HpRate < 0.2f) {
				glitter.Begin();
			}
		}
	}

	IEnumerator LoadPropHead() {
		// Waits one frame before reading the hero data and the current window's loader.
		yield return 0;
		client.data.PlayerData data = DataPool.HeroData;
		if (data != null) {
            AssetLoader loader = WindowMgr.current.loader;
			if (loader != null) {
				// Loads the image for the hero's prop id and applies it once the load completes.
				// Nothing is loaded when the hero data or the loader is null.
				string path = GameData.instance.GetSeekPropPath(data.propid);
				yield return loader.Load(path, true);
				head.mainTexture = AssetLoader.getResource<Texture2D>(path);
			}
		}
	}
}
