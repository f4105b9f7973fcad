/*
 * Plays a cheer reward animation. Fly starts a coroutine that pops the icon in and plays a silver
 * or golden effect. It then moves the praise transform toward one of several destinations, raises
 * Complete with the original count and gold flag, and hides and recenters the praise object. The
 * icon is hidden each time the component is enabled, so it shows only while a flight runs.
 */
using UnityEngine;
using System.Collections;

public class PraiseFly : MonoBehaviour
{
    private const float FadeTime = 0.1f;
    private const float DelayTime = 1.5f;
    private const float FlyTime = 0.4f;
    	
    public Transform praise;
    public Transform[] dest;

    public UISprite praiseIcon;
    public Vector3 size_from;
    public Vector3 size_dest;

    public EffectController effect_silver;
    public EffectController effect_golden;
    public System.Action<int, bool> Complete;

    protected void OnEnable()
    {
        praiseIcon.gameObject.SetActive(false);
    }

    public void Fly(int count, bool isGold)
    {
        StartCoroutine(FlyTask(count, isGold));
    }

    IEnumerator FlyTask(int count, bool isGold)
    {
        praiseIcon.gameObject.SetActive(true);
        praiseIcon.spriteName = isGold ? "Icon_GoldCheer" : "Icon_SilverCheer";
        TweenScale.Begin(praiseIcon.gameObject, FadeTime, size_dest, size_from);
        yield return new WaitForSeconds(FadeTime);
        AudioTools.PlayAudio(132, true);

        if (isGold)
        {
            effect_golden.Play(true, DelayTime, 1f, 0f);
        }
        else
        {
            effect_silver.Play(true, DelayTime, 1f, 0f);
        }
        yield return new WaitForSeconds(DelayTime);
        
        float time = 0f;
        Vector3 pos = praise.position;
        // Destinations cycle by count: with three entries, counts 1, 2, 3 and 4 pick indexes 0, 1,
        // 2 and 0.
        Vector3 des = dest[(count - 1) % dest.Length].position;
        while (time < FlyTime)
        {
            yield return 0;
            time += Time.deltaTime;
            
            // Vector3.Slerp clamps the factor, so on the last frame, where time may pass FlyTime,
            // the object lands exactly on the destination at full size.
            float lerp = time / FlyTime;
            praise.localScale = Vector3.Slerp(size_from, size_dest, lerp);
            praise.position = Vector3.Slerp(pos, des, lerp);
        }

        if (Complete != null)
        {
            Complete(count, isGold);
        }
        
        praise.gameObject.SetActive(false);
        praise.localPosition = Vector3.zero;
    }
}
