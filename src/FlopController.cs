/*
 * Plays a timed flip effect. Play places and activates the object and starts EffectTask, which
 * plays every child Animation and adds up frame time. It calls Focus once when the time reaches
 * focus and Finish when it reaches life. Each callback is set to null after it runs, so every
 * assignment fires once.
 */
using System;
using System.Collections;
using UnityEngine;

public class FlopController : MonoBehaviour
{
    /// <summary>
    /// Both times are in seconds; with the defaults Focus fires on the first frame whose total
    /// reaches 1.1 and Finish after 2.
    /// </summary>
    public float life = 2f;
    public float focus = 1.1f;
    public Action Focus;
    public Action Finish;

    private Animation[] anims;

    protected void Awake()
    {
        anims = gameObject.GetComponentsInChildren<Animation>();
    }

    public void Play(Vector3 pos)
    {
        transform.localPosition = pos;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(EffectTask());
    }

    public void Stop()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].Stop();
        }
        gameObject.SetActive(false);
    }

    private IEnumerator EffectTask()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].Play();
        }

        float time = 0f;
        bool focused = false;
        while (time < life)
        {
            yield return 0;

            time += Time.deltaTime;
            if (!focused && time >= focus)
            {
                focused = true;
                if (Focus != null)
                {
                    Focus();
                    Focus = null;
                }
            }
        }

        // If focus is not below life, Focus never fires inside the loop and fires here instead,
        // still before Finish.
        if (Focus != null)
        {
            Focus();
            Focus = null;
        }

        if (Finish != null)
        {
            Finish();
            Finish = null;
        }

        // The animations stop but the object stays active until Stop is called.
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].Stop();
        }
    }
}
