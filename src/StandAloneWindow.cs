/*
 * Menu for the offline modes. The robot button opens the robot level list window and the range
 * button dispatches the range-mode event. The survival button may be unassigned and is hooked up
 * only when present.
 */
using UnityEngine;

public class StandAloneWindow : Window
{
    public UIImageButton robotButton;
    public UIImageButton rangeButton;
    public UIImageButton survivalButton;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(robotButton.gameObject).onClick += OnRobot;
        UIEventListener.Get(rangeButton.gameObject).onClick += OnRange;
        if (survivalButton != null)
        {
            UIEventListener.Get(survivalButton.gameObject).onClick += OnSurvival;
        }
    }

    private void OnRobot(GameObject sender)
    {
        WindowMgr.LoadWindow("BotLevelWindow");
    }

    private void OnRange(GameObject sender)
    {
        EventManager.Dispatch(OfflineEvents.RangeMode);
    }

    private void OnSurvival(GameObject sender)
    {
    }
}
