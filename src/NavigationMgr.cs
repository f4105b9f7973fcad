/*
 * Runs a toolbar whose button names map to windows. Pressing a button moves the selection and
 * spawns a highlight effect, and releasing it loads the window named after the button plus
 * "Window". On start it selects the button matching the current window, falling back to Battle for
 * windows listed in WindowBattles. While enabled it follows dimmer, form, discount, sale and
 * social request events to toggle the effect, the sale badge and the social flag, and OnDisable
 * removes the same handlers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class NavigationMgr : IToolbar
{
    public GameObject effect;
    private GameObject createdEffect;

    public GameObject onSale;

    public FlagHolder socialFlag;
    public string[] WindowBattles;

    public override void OnAction(GameObject sender)
    {
        // A button named Shop opens ShopWindow.
        StringBuilder winName = new StringBuilder(sender.name);
        WindowMgr.LoadWindow(winName.Append("Window").ToString());
    }

    public void Show(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void Start()
    {
        Window wnd = WindowMgr.current;
        if (wnd == null)
            wnd = WindowMgr.LoadWindow("MainWindow");
        string winName = wnd.name;
        // Keeps the text before the first "Window", so MainWindow gives Main.
        string winSimplyName = winName.Substring(0, winName.IndexOf("Window", StringComparison.Ordinal));
        // Battle is chosen only when no button matches and the full window name is listed in
        // WindowBattles.
        if (!TrySelectButton(winSimplyName) && WindowBattles != null && Array.IndexOf(WindowBattles, winName) != -1)
        {
            TrySelectButton("Battle");
        }
    }

    public void OnEnable()
    {
        BaseDimmer.dimmerShow += OnDimmerShow;
        FormMgr.FormShow += OnDimmerShow;
        RechargeData.DiscountChanged += OnDiscountChanged;
        RechargeManager.SaleNoticed += OnDiscountChanged;
        RechargeManager.SaleChanged += OnSaleChanged;
        // Runs once so the badge is correct without waiting for an event.
        OnDiscountChanged();

        FlagHolder.Changed(socialFlag, FriendManager.HasRequest || SocietyManager.HasRequest);
        FriendManager.onRequestListChanged += OnFriendRequestChanged;
        SocietyManager.onRequestChanged += OnClanRequestChanged;
    }

    /// <summary>
    /// The Shop and UpgradeList buttons are gated by Deblocker checks, the latter under the name
    /// Enhance. OnPressed passes the button's press state as prompt.
    /// </summary>
    private bool IsOpen(GameObject sender, bool prompt)
    {
        if ("Shop" == sender.name && !Deblocker.CheckOpen(sender.name, prompt))
        {
            return false;
        }
        if (sender.name.Equals("UpgradeList") && !Deblocker.CheckOpen("Enhance", prompt))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Marks the named button pressed and makes it the selection without opening anything.
    /// </summary>
    private bool TrySelectButton(string btnName)
    {
        UIImageButton button;
        if (ToolbarButtons.TryGetValue(btnName, out button))
        {
            lastSelected = button;
            button.isPressed = true;
            return true;
        }
        return false;
    }

    private void OnDiscountChanged()
    {
        // The badge shows when DiscountStatus is 1 or any sale item exists.
        onSale.SetActive(RechargeData.DiscountStatus == 1 || RechargeManager.containsSaleItems());
    }

    private void OnSaleChanged(int shopitemid)
    {
        OnDiscountChanged();
    }

    /// <summary>
    /// Hides the effect when a dimmer or form pauses. On unpause, the effect stays hidden while any
    /// dimmer or form is still shown.
    /// </summary>
    private void OnDimmerShow(bool pause)
    {
        if (!pause)
        {
            if (UIDimmer.instance != null && UIDimmer.instance.isShowed ||
                ModalDimmer.instance != null && ModalDimmer.instance.isShowed ||
                !FormMgr.IsEmpty)
                return;
        }
        if (createdEffect != null)
            createdEffect.SetActive(!pause);
    }

    /// <summary>
    /// Nothing happens before user info exists or when IsOpen refuses the button.
    /// </summary>
    public override void OnPressed(GameObject sender)
    {
        if (UserManager.userInfo == null)
            return;

        UIImageButton button = sender.GetComponent<UIImageButton>();

        if (!IsOpen(sender, button.isPressed))
        {	        
            return;
        }

        // On press, does nothing while a window animation plays or when the held selection is
        // pressed again. Otherwise it releases the old selection and moves the effect to this
        // button.
        if (button.isPressed)
        {
            if (WindowMgr.isAnimationPlaying)
            {
                button.isPressed = false;
                return;
            }
            if (lastSelected == sender && button.holdPressed)
                return;

            if (lastSelected != null)
            {
                lastSelected.isPressed = false;
            }
            lastSelected = button;

            if (createdEffect != null)
                Destroy(createdEffect);

            // Places the effect at the button, offset by Vector3.back.
            createdEffect = (GameObject)Instantiate(effect, sender.transform.position + Vector3.back, sender.transform.rotation);
        }
        else
        {
            // On release, keeps the selected button drawn pressed and opens the window.
            if (WindowMgr.isAnimationPlaying)
            {
                button.isPressed = false;
                return;
            }
            if (lastSelected != null)
            {
                lastSelected.isPressed = true;
            }
            OnAction(sender);
        }
    }

    public void SetEnableState(bool state)
    {
        foreach (KeyValuePair<string, UIImageButton> pair in ToolbarButtons)
        {
            pair.Value.isEnabled = state;
        }
    }

    public void OnDisable()
    {
        BaseDimmer.dimmerShow -= OnDimmerShow;
        FormMgr.FormShow -= OnDimmerShow;
        RechargeData.DiscountChanged -= OnDiscountChanged;
        RechargeManager.SaleNoticed -= OnDiscountChanged;
        RechargeManager.SaleChanged -= OnSaleChanged;
        if (createdEffect != null)
            DestroyImmediate(createdEffect);

        // Clears the social flag while hidden. OnEnable recomputes it.
        FlagHolder.Changed(socialFlag, false);
        FriendManager.onRequestListChanged -= OnFriendRequestChanged;
        SocietyManager.onRequestChanged -= OnClanRequestChanged;
    }

    private void OnFriendRequestChanged(FriendStatus status, bool add)
    {
        FlagHolder.Changed(socialFlag, FriendManager.HasRequest || SocietyManager.HasRequest);
    }

    private void OnClanRequestChanged()
    {
        FlagHolder.Changed(socialFlag, (SocietyManager.HasRequest || FriendManager.HasRequest));
    }
}
