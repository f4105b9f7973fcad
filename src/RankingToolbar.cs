/*
 * Switches the ranking window's sub-panels from toolbar buttons: each button's GameObject name
 * plus "Panel" names the panel to show, and TotalKill is the default on first enable.
 */
using UnityEngine;

public class RankingToolbar : IToolbar
{
    public RankingWindow rankingWindow;
    public TabEffectHolder effectHolder;
	public override void OnAction (GameObject sender)
	{
        rankingWindow.ShowSubPanel(sender.name+"Panel");
	}

    public void OnEnable()
    {
        if (lastSelected != null)
        {
            rankingWindow.ShowSubPanel(lastSelected.gameObject.name + "Panel");
            SetSelectedState(lastSelected, true);
        }
        else
        {
            lastSelected = GetButton("TotalKill");
            SetSelectedState(lastSelected, true);
            rankingWindow.ShowSubPanel("TotalKillPanel");
        }
        BaseDimmer.dimmerShow += OnDimmerShow;
    }

    public void OnDisable()
    {
        effectHolder.Active(false);
        BaseDimmer.dimmerShow -= OnDimmerShow;
    }

    /// <summary>
    /// Pressing down only moves the selection, and it is undone while a window animation plays.
    /// Releasing plays the tab effect, reselects the recorded button and opens its panel.
    /// </summary>
    public override void OnPressed(GameObject sender)
    {
        UIImageButton btn = sender.GetComponent<UIImageButton>();
        if (btn.isPressed)
        {
            if (WindowMgr.isAnimationPlaying)
            {
                SetSelectedState(btn, false);
                return;
            }
            if (lastSelected == sender && btn.holdPressed)
                return;
            if (lastSelected != null)
                SetSelectedState(lastSelected, false);
            lastSelected = btn;
            return;
        }
        effectHolder.Play(sender);
        SetSelectedState(lastSelected, true);
        OnAction(sender);
    }
    void OnDimmerShow(bool isShow)
    {
        // The tab effect is turned off whenever a dimmer, the modal dimmer or an open form covers
        // the toolbar.
        if (isShow || UIDimmer.instance.isShowed || ModalDimmer.instance.isShowed || !FormMgr.IsEmpty)
        {
            effectHolder.Active(false);
        }
    }
}
