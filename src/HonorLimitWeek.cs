/*
 * Shows the per-win honor bonus and the daily reward progress for the weekly cards, refreshed each
 * time the object is enabled.
 */
using System.Globalization;
using UnityEngine;

public class HonorLimitWeek : MonoBehaviour
{
    public UISprite icon;
    public UILabel honorLimit;
    public UILabel numReward;

    public void Awake()
    {
        if (GlobalConfigs.isInReview)
        {
            icon.gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        // These are the values used without a card: id -1, 20 per win, 5 rewards. Card A is
        // checked before card B, so when both are active card 2's values are shown.
        int cardId = -1;
        int incr = 20;
        int numHonor = 5;

        if (ActivityManager.leftWeekCardATime() > 0)
        {
            cardId = 2;
            numHonor = LimitData.NumInWeekCardA;
            incr = GameData.instance.GetCard(cardId).winAddHonor;
        }
        else if (ActivityManager.leftWeekCardBTime() > 0)
        {
            cardId = 3;
            numHonor = LimitData.NumInWeekCardB;
            incr = GameData.instance.GetCard(cardId).winAddHonor;
        }

        honorLimit.text = incr.ToString(CultureInfo.InvariantCulture);
        // The day's count is clamped into 0..numHonor, so 7 of 5 is shown as 5 of 5.
        numReward.text = TextPool.Get(401, Mathf.Clamp(LimitData.numOneDay, 0, numHonor), numHonor);
        icon.spriteName = ActivityManager.GetCardIcon(cardId);
        // The icon is gray when neither card is active.
        icon.color = (cardId != -1) ? Color.white : Color.gray;
    }
}
