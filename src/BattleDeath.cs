/*
 * Chooses which death panel to show and forwards reborn, view-switching and countdown requests to
 * it. OnEnable turns on the PvE panel only in PvE mode for a non-observer, and the PvP panel
 * otherwise. Awake publishes the window through Instance and OnDestroy clears it, so callers must
 * check Instance for null.
 */
using client;
using client.data;

using com.syvanex.equip;
using com.syvanex.data;

using UnityEngine;


public class BattleDeath : Window
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no window exists.
    /// </summary>
    public static BattleDeath Instance{get; private set;}

    /// <summary>
    /// Price id passed to GameData.getPrice; PvPDeathPanel reads this constant when charging for a
    /// reborn.
    /// </summary>
    public const int Reborn_Price_ID = 5;

    public PvPDeathPanel pvpPanel;
    public PvEDeathPanel pvePanel;

    protected void OnEnable()
    {
        if (DataPool.IsPvEMode && !DataPool.IsObserver)
        {
            pvePanel.gameObject.SetActive(true);
            pvpPanel.gameObject.SetActive(false);
        }
        else
        {
            pvpPanel.gameObject.SetActive(true);
            pvePanel.gameObject.SetActive(false);
        }
    }

    public void Reborn()
    {
        if (DataPool.HasRelive)
        {
            if (DataPool.IsPvEMode)
            {
                pvePanel.Reborn();
            }
            else
            {
                pvpPanel.Reborn();
            }
        }
    }

    public void View(bool forward)
    {
        // Routes by which panel is actually active rather than by mode, so an observer in PvE mode
        // cycles through the PvP panel.
        if (pvpPanel.gameObject.activeInHierarchy)
        {
            pvpPanel.View(forward);
        }
        else if (pvePanel.gameObject.activeInHierarchy)
        {
            pvePanel.View(forward);
        }
    }

    public override void Awake()
    {      
        base.Awake();
        Instance = this;
    }

    public void CountDownDead(int waittime)
    {
        if (DataPool.IsPvEMode)
        {
            pvePanel.CountDownDead(waittime);
        }
        else
        {
            pvpPanel.CountDownDead(waittime);
        }
    }

    public override void OnDestroy()
    {
        Instance = null;
    }

}
