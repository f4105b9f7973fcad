/*
 * Gives UI objects a fade-and-scale entrance: Show fades alpha from 0 to 1 while growing from
 * fadeScale to full size over fadeIn seconds, and Hide deactivates at once. TweenGameObject
 * activates the object before showing it and deactivates it once a FadeOut finishes.
 */
using UnityEngine;

/// <summary>
/// common interface provide in/out animation
/// </summary>
public class TweenAnimation : MonoBehaviour
{
    protected float fadeIn = 0.3f;
    protected float fadeOut = 0.3f;
    protected float fadeScale = 0.9f;

    public virtual void Show()
    {
        FadeIn();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void FadeIn()
    {
        TweenAlpha ta = TweenAlpha.Begin(gameObject, fadeIn, 0, 1);
        ta.onFinished += TriggerIn;
        TweenScale.Begin(gameObject, fadeIn, Vector3.one * fadeScale, Vector3.one);
    }

    protected virtual void FadeOut()
    {
        TweenAlpha ta = TweenAlpha.Begin(gameObject, fadeOut, 1, 0);
        ta.onFinished += TriggerOut;

        TweenScale.Begin(gameObject, fadeOut, Vector3.one, Vector3.one * fadeScale);
    }

    protected virtual void TriggerIn(UITweener tweener)
    {
        // Each handler unsubscribes itself, so later fades do not call it again.
        tweener.onFinished -= TriggerIn;
    }

    protected virtual void TriggerOut(UITweener tweener)
    {
        tweener.onFinished -= TriggerOut;
    }
}

public class TweenGameObject : TweenAnimation
{
    public override void Show()
    {
        gameObject.SetActive(true);
        base.Show();
    }

    protected override void TriggerOut(UITweener tweener)
    {
        base.TriggerOut(tweener);
        // Deactivation waits for the alpha tween to end, so the fade-out stays visible.
        gameObject.SetActive(false);
    }
}
