/*
 * Shows the monthly honor limit: 3000 with a white icon while a month card has time left,
 * otherwise 300 with a gray icon. Awake hides the icon during review and shows the limit view
 * instead of the infinite one.
 */
using System.Globalization;
using UnityEngine;

public class HonorLimitMonth : MonoBehaviour
{
    public UISprite icon;
    public GameObject limit;
    public GameObject infinite;
    public UILabel honorLimit;
    public UILabel honorInfinite;

    public void Awake()
    {
        if (GlobalConfigs.isInReview)
        {
            icon.gameObject.SetActive(false);
        }

        limit.SetActive(true);
        infinite.SetActive(false);
        honorInfinite.text = TextPool.Get(400);
    }

    public void OnEnable()
    {
        bool arrival = ActivityManager.leftMonthCardTime() > 0;
        icon.color = arrival ? Color.white : Color.gray;
        honorLimit.text = (arrival ? 3000 : 300).ToString(CultureInfo.InvariantCulture);
    }
}
