/*
 * Shows the honor cap title, icon and amount only when LimitData.honorPrompted is set. Awake hides
 * them first, and each enable refreshes the amount from HonorUpper.
 */
using System.Globalization;
using UnityEngine;

public class HonorLimitArrival : MonoBehaviour
{
    public UILabel title;
    public UISprite honor;
    public UILabel amount;

    public void Awake()
    {
        title.text = TextPool.Get(437);
        Show(false);
    }

    public void OnEnable()
    {
        amount.text = LimitData.HonorUpper.ToString(CultureInfo.InvariantCulture);
        Show(LimitData.honorPrompted);
    }

    private void Show(bool visible)
    {
        title.gameObject.SetActive(visible);
        honor.gameObject.SetActive(visible);
        amount.gameObject.SetActive(visible);
    }
}
