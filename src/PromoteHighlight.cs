/*
 * Makes a widget pulse between two colours. Twincle attaches or reuses the component and starts a
 * loop that tweens to 'to' over one second, waits interval, tweens back to 'from' and waits again,
 * for as long as the component stays enabled.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// highlight when widget appears
/// new item, level promote, etc.
/// </summary>
public class PromoteHighlight : MonoBehaviour
{
	public Color32 from;
	public Color32 to;
    public float interval;
	private IEnumerator AnimatedColor()
	{
	    while (enabled)
	    {
	        tween = TweenColor.Begin(gameObject, 1f, to);
            yield return new WaitForSeconds(interval);
            tween = TweenColor.Begin(gameObject, 1f, from);
            yield return new WaitForSeconds(interval);
        }
	}

    public void OnDisable()
    {
        // Clearing enabled ends the colour loop at its next check, so reactivating the object does
        // not resume it.
        enabled = false;
    }

	private TweenColor tween;

    public static void Twincle(GameObject go, Color from, Color to, float interval = 1f)
	{
		PromoteHighlight ph = go.GetComponent<PromoteHighlight>() ?? go.AddComponent<PromoteHighlight>();
	    if (!go.activeInHierarchy) return;
        ph.from = from;
        ph.to = to;
        ph.interval = interval;
		ph.enabled = true;
        ph.StartCoroutine(ph.AnimatedColor());
	}

    public static void Stop(GameObject go)
    {
        Stop(go, Color.white);
    }

    public static void Stop(GameObject go, Color color)
    {
        PromoteHighlight hl = go.GetComponent<PromoteHighlight>();
        if (hl != null)
        {
            // Turning the object off and on stops its coroutines and, through OnDisable, leaves
            // the highlight disabled; the last tween then gets the resting colour.
            hl.gameObject.SetActive(false);
            if (hl.tween != null)
            {
                hl.tween.color = color;
            }
            hl.gameObject.SetActive(true);
        }
    }
}
