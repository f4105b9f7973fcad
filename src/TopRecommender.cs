/*
 * Sliding top banner with a single live instance. Notice sets the message for a type and slides it
 * in. The tween's forward finish schedules a slide-out after 5 seconds, and the backward finish
 * deactivates the object. Clicking hides it and opens the window for the stored type.
 */
using System.Collections;
using UnityEngine;

public class TopRecommender : TweenPanel
{
    public enum Type
    {
        Mail,
    }

    private static TopRecommender instance = null;
    private static Type type;

    public GameObject panel;
    public UILabel notice;

    protected override void  Awake()
    {
        base.Awake();
        instance = this;
        UIEventListener.Get(panel).onClick += OnClicked;
    }

    protected void OnDestroy()
    {
        // Clearing the instance makes later Notice calls do nothing.
        instance = null;
    }

    public static void Notice(Type t)
    {
        if (instance != null)
        {
            type = t;
            switch (type)
            {
                case Type.Mail:
                    instance.notice.text = TextPool.Get(737);
                    break;
            }

            instance.Show(true);
            instance.panel.SetActive(true);
        }
    }

    protected override void OnFinished(UITweener tweener)
    {
        tween.onFinished -= OnFinished;
        if (!tween.isForward)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(DelayHide(5f));
        }
    }

    IEnumerator DelayHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        Show(false);
    }

    void OnClicked(GameObject go)
    {
       Show(false);

       switch (type)
       {
           case Type.Mail:
                WindowMgr.LoadWindow("MailBoxWindow");
               break;
       }
    }
}
