using UnityEngine;

/// <summary>
/// Panel that slides in and out by playing the tween on its object forward or in reverse.
/// </summary>
public class TweenPanel : MonoBehaviour
{
    protected UITweener tween;

    protected virtual void Awake()
    {
        tween = GetComponent<UITweener>();
    }

    public void Show(bool show)
    {
        tween.onFinished += OnFinished;
        tween.Play(show);
    }

    protected virtual void OnFinished(UITweener tweener)
    {
        tween.onFinished -= OnFinished;
    }
}
