/*
 * Post-match results dialog with two tabs, battle record and equipment loss, plus reward and
 * repair panels. On enable it renders at once if the player's fight detail already exists;
 * otherwise it waits for FightManager's detail event. Rendering sets the title, fills the active
 * tab, then renders the reward and repair panels and finally plays effects. Disabling releases
 * loaded assets, restores the default tab, clears the room's stored result data and calls
 * FightManager.CountDown.
 */
using System.Collections;
using com.syvanex.fight;
using UnityEngine;

/// <summary>
/// View.
/// 大结算界面
/// </summary>
public class RewardDialog : Dialog
{
    public UILabel mode;
    public CountAnimation score;
    public BattleRecordPanel recordPanel;
    public BattleRewardPanel rewardPanel;
    public EquipLossPanel equipLossPanel;
    public RewardRepairPanel repairPanel;

    public UIImageButton record;
    public UIImageButton equipLoss;
    public UIImageButton back;
    public UIImageButton repair;

    public ParticleSystemController effects;
    public GameObject effectPosProvider;

    public UISprite resultIcon;
    public UIButton btnBeVip;

    public TabEffectHolder EffectHolder;

    public GameObject winHuman;
    public GameObject winZombie;

    private static readonly Color InVisible = new Color(1f, 1f, 1f, 0.01f);

    public override void Awake()
    {
        UIEventListener.Get(record.gameObject).onClick += OnRecord;
        UIEventListener.Get(equipLoss.gameObject).onClick += OnEquipLoss;
        UIEventListener.Get(back.gameObject).onClick += OnClose;
        UIEventListener.Get(repair.gameObject).onClick += OnRepair;
        UIEventListener.Get(btnBeVip.gameObject).onClick += OnBeVip;

        // Both tabs keep their pressed look, so the selected tab stays highlighted.
        record.holdPressed = equipLoss.holdPressed = true;

        // Reuses an AssetLoader already on the object or adds one. It is released on disable and
        // again on destroy.
        loader = gameObject.GetComponent<AssetLoader>()
               ?? gameObject.AddComponent<AssetLoader>();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Stays true while the dialog is shown and is reset in OnDisable.
        GlobalStatus.rewarding = true;
        equipLoss.isPressed = false;
        // Each opening starts on the record tab, which matches the panel state that OnDisable
        // restores.
        record.isPressed = true;

        if (CurrentRoom.selfFightDetail != null)
        {
            StartCoroutine(RenderTask());
        }
        else
        {
            // This handler is removed in OnDisable whichever branch ran; removing a handler that
            // was never added has no effect.
            FightManager.onSelfFightDetail += onSelfDetail;
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        loader.Release();
        NGUITools.SetActive(recordPanel.gameObject, true);
        NGUITools.SetActive(equipLossPanel.gameObject, false);
        FightManager.onSelfFightDetail -= onSelfDetail;
        // Clearing these makes the next opening wait for new fight detail instead of reusing this
        // match's data.
        CurrentRoom.fightResult = null;
        CurrentRoom.selfFightDetail = null;
        CurrentRoom.equipRepairCost.Clear();

        if (effects != null)
            effects.gameObject.SetActive(false);
        EffectHolder.Active(false);

        rewardPanel.rendered = false;
        recordPanel.Clear();

        GlobalStatus.rewarding = false;
        FightManager.CountDown();
    }

    public void OnDestroy()
    {
        loader.Release();
        loader = null;
    }

    void onSelfDetail()
    {
        StartCoroutine(RenderTask());
    }

    void SetTitle()
    {
        if (CurrentRoom.instance.IsBiochemMode)
        {
            // In biochem mode, winside 1 shows the human win art and any other value shows the
            // zombie art; the result icon is hidden.
            bool win = CurrentRoom.fightResult.winside == 1;
            winHuman.SetActive(win);
            winZombie.SetActive(!win);
            resultIcon.gameObject.SetActive(false);
        }
        else
        {
            winHuman.SetActive(false);
            winZombie.SetActive(false);
            resultIcon.gameObject.SetActive(true);
            bool win = CurrentRoom.instance.isMyWin;
            resultIcon.spriteName = win ? "Icon_Victory" : "Icon_Defeat";
            // The icon is nearly invisible (alpha 0.01) only for a loss in single mode. A
            // single-mode win, or any result outside single mode, stays white.
            resultIcon.color = win || !CurrentRoom.instance.IsSingle
                             ? Color.white : InVisible;
        }

        mode.text = EquipCondition.GetModeName(
            CurrentRoom.instance.gamemode,
            CurrentRoom.instance.equiplimitid);

        var info = CurrentRoom.selfFightDetail;
        // Without detail the title still shows, but the score animation isn't started.
        if (info == null)
            return;
        score.startValue = 0;
        score.valueToChange = info.score;
    }

    IEnumerator RenderTask()
    {
        // Waits one frame before touching the UI.
        yield return 0;
        SetTitle();
        // Only the tab that is currently visible is rendered here; the other renders when its
        // button is clicked.
        if (recordPanel.gameObject.activeInHierarchy) {
            yield return recordPanel.StartCoroutine(recordPanel.Render(loader));
        } else if (equipLossPanel.gameObject.activeInHierarchy) {
            yield return equipLossPanel.StartCoroutine(equipLossPanel.Render(-1));
        }
        yield return StartCoroutine(rewardPanel.Render());
        yield return StartCoroutine(repairPanel.Render());
        // Effects play only after every panel has rendered, and only when no modal is open.
        if (effects != null && effectPosProvider != null && ModalMgr.IsEmpty)
        {
            if (!effects.gameObject.activeInHierarchy) {
                effects.gameObject.SetActive(true);
            }
            effects.Play(effectPosProvider.transform.position);
        }
    }

    void OnRecord(GameObject go)
    {
        equipLoss.isPressed = false;
        record.isPressed = true;

        NGUITools.SetActive(equipLossPanel.gameObject, false);
        NGUITools.SetActive(recordPanel.gameObject, true);
        recordPanel.StartCoroutine(recordPanel.Render(loader));

        EffectHolder.Play(go);
    }

    void OnEquipLoss(GameObject go)
    {
        record.isPressed = false;
        equipLoss.isPressed = true;

        NGUITools.SetActive(recordPanel.gameObject, false);
        NGUITools.SetActive(equipLossPanel.gameObject, true);
        equipLossPanel.StartCoroutine(equipLossPanel.Render(-1));

        EffectHolder.Play(go);
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
        RepairListDialog.TryRepair();
    }

    void OnRepair(GameObject go)
    {
        var info = CurrentRoom.selfFightDetail;
        if (info == null)
            return;
        
        // A zero cost shows message 317 and skips the affordability check.
        if (info.reparecost == 0) {
            Callboard.Show(317);
            return;
        }
        
        // The repair request is made only when the user can pay the cost.
        if (UserManager.CanRepair(info.reparecost)) {
            FightManager.RepairLastEquips();
        }
    }

    void OnBeVip(GameObject go)
    {
        ModalMgr.Load("GoToBuy");
    }
}
