/*
 * Shows either a preseason view or a tabbed plan view with three tabs (team, eight, final), chosen
 * by MatchManager.HasPan. Render makes one tab button selected and pressed and activates its
 * panel, after ClearSelected has undone the previous one. It then slides the filter panel back.
 * The filter panel tween runs one play at a time, and its finished handler removes itself after
 * each play. Disabling the panel clears the selection, and the next OnShow re-renders the last
 * chosen tab.
 */
using UnityEngine;

public class MatchDrawPanel : MonoBehaviour
{
    public enum PanelType
    { 
        Team,
        Eight,
        Final
    }

    public GameObject preseason;
    public GameObject againstPlan;
    public UILabel ruleDesc;
    public UILabel againstTime;
    public UILabel gameTime;
    public UILabel rewards;
    public UIImageButton btnTeam;
    public UIImageButton btnEight;
    public UIImageButton btnFinal;
    public GameObject tabTeam;
    public GameObject tabEight;
    public GameObject tabFinal;
    public GameObject filterControl;
    public TweenTransform tweenPanel;
    public GameObject eightUp;
    public GameObject eightDown;
    public UITexture bgTexture;

    /// <summary>
    /// Remembers the last tab across shows; its default is Team, the first enum value.
    /// </summary>
    PanelType panelType;
    UIImageButton selected;
    GameObject curPanel;

    protected void Awake()
    {
        // openSelect is set on all three buttons so they can stay in a selected state between
        // presses.
        btnTeam.openSelect = btnEight.openSelect = btnFinal.openSelect = true;
        // The tab handlers listen to onPress and act only on press-down (press true), not on
        // release.
        UIEventListener.Get(btnTeam.gameObject).onPress += OnTeam;
        UIEventListener.Get(btnEight.gameObject).onPress += OnEight;
        UIEventListener.Get(btnFinal.gameObject).onPress += OnFinal;
        UIEventListener.Get(filterControl).onClick += OnFilterControl;
        UIEventListener.Get(eightUp).onClick += OnEightUp;
        UIEventListener.Get(eightDown).onClick += OnEightDown;
    }

    public void OnShow()
    {
        bool hasPan = MatchManager.HasPan;
        preseason.SetActive(!hasPan);
        againstPlan.SetActive(hasPan);
        if (hasPan)
        {
            Render(panelType);
        }
        else
        {
            gameTime.text = TextPool.Get(767);
        }
    }

    protected void OnDisable()
    {
        ClearSelected();
    }

    void OnTeam(GameObject go, bool press)
    {
        if (press)
        {
            Render(PanelType.Team);
        }        
    }

    void OnEight(GameObject go, bool press)
    {
        if (press)
        {
            Render(PanelType.Eight);
        }        
    }

    void OnFinal(GameObject go, bool press)
    {
        if (press) 
        {
            Render(PanelType.Final);
        }
    }

    void OnFilterControl(GameObject go)
    {
        // Flips the panel's current direction, so each click opens or closes it.
        TweenPlay(!tweenPanel.isForward);
    }

    void TweenPlay(bool forward)
    {
        // A running tween is enabled, so a request made mid-play is dropped rather than queued.
        if (tweenPanel.enabled)
            return;

        tweenPanel.onFinished += OnFinished;
        tweenPanel.Play(forward);
    }

    void OnFinished(UITweener tweener)
    {
        // Unsubscribing here keeps TweenPlay from stacking a new handler on every play.
        tweener.onFinished -= OnFinished;
    }

    void OnEightUp(GameObject go)
    {

    }

    void OnEightDown(GameObject go)
    {

    }

    void ClearSelected()
    {
        if (selected != null)
        {
            // Both flags are reset because Render sets both, so the old button returns fully to
            // normal.
            selected.isSelected = selected.isPressed = false;
            selected = null;
        }

        if (curPanel != null)
        {
            curPanel.gameObject.SetActive(false);
            curPanel = null;
        }
    }

    void Render(PanelType type)
    {
        ClearSelected();
        panelType = type;
        switch (type)
        { 
            case PanelType.Team:
                selected = btnTeam;
                curPanel = tabTeam;
                break;
            case PanelType.Eight:
                selected = btnEight;
                curPanel = tabEight;
                break;
            case PanelType.Final:
                selected = btnFinal;
                curPanel = tabFinal;
                break;
        }

        selected.isSelected = selected.isPressed = true;
        curPanel.SetActive(true);
        // Choosing a tab always plays the filter panel backward.
        TweenPlay(false);
    }
}
