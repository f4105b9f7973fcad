/*
 * Hides itself when third-party sharing is disabled; on each enable, shows a gem icon during SNS
 * rewarding and the share icon otherwise.
 */
using UnityEngine;

public class ShareBtn : MonoBehaviour 
{
    public UISprite shareReward;
    public void Awake()
    {
        if (!ThirdPartyDelegate.Instance.enableShare())
        {
            gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (shareReward != null)
        {
            shareReward.spriteName = UserManager.isSnsRewarding ? "Icon_whitegem" : "Icon_Share";
        }
    }
}
