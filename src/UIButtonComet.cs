
/// <summary>
/// Moves a trail-rendered object around the parent's BoxCollider, grown by margin, going top-left,
/// top-right, bottom-right, bottom-left. Each edge is an ease-in tween lasting its length divided
/// by 80 plus a 0.1 second pause; a 100-unit edge tweens for 1.25 seconds. Awake computes the
/// corners and saves the trail time. Each run zeroes that time, waits half a second, restores it
/// and loops while enabled. Runs start on enable with autoPlay, from PerformLatency without it, and
/// when the parent's UIButtonScale finishes scaling; an unfinished scale or OnDisable stops them.
/// </summary>
public class UIButtonComet : WaitForAnimator
{
    private UnityEngine.Vector3[] vertices = new UnityEngine.Vector3[Count];

    const int Count = 4;
    UnityEngine.TrailRenderer trailRenderer;

    UnityEngine.Vector3 mBounds;
    int mIndex = 0;

    public bool autoPlay;
    public float interval;
    public float duration;
    public float margin;

    bool isRunning = false;

    float mTrailTime = 0f;

    public void Awake()
    {

        UnityEngine.Transform parent = transform.parent;
        mBounds = parent.GetComponent<UnityEngine.BoxCollider>().size;

        UnityEngine.Vector3 topleft = new UnityEngine.Vector3(-mBounds.x / 2 - margin, mBounds.y / 2 + margin);
        vertices[0] = topleft;

        UnityEngine.Vector3 topright = new UnityEngine.Vector3(mBounds.x / 2 + margin, mBounds.y / 2 + margin);
        vertices[1] = topright;

        UnityEngine.Vector3 bottomright = new UnityEngine.Vector3(mBounds.x / 2 + margin, -mBounds.y / 2 - margin);
        vertices[2] = bottomright;

        UnityEngine.Vector3 bottomleft = new UnityEngine.Vector3(-mBounds.x / 2 - margin, -mBounds.y / 2 - margin);
        vertices[3] = bottomleft;

        transform.localPosition = vertices[0];

        trailRenderer = (gameObject.GetComponent(typeof(UnityEngine.TrailRenderer)) as UnityEngine.TrailRenderer);

        UIButtonScale btn = parent.GetComponent<UIButtonScale>();
        if (btn != null)
        {
            btn.onScale += onButtonScale;
        }

        mTrailTime = trailRenderer.time;
    }

    private void onButtonScale(bool finished)
    {
        trailRenderer.time = 0;

        if (!finished)
        {
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(Begin(mTrailTime));
        }
    }

    public override void PerformLatency()
    {
        if (autoPlay) return;
		trailRenderer.time = 0;
        StartCoroutine(Begin(mTrailTime));
    }

    public void OnEnable()
    {
        if (!autoPlay || isRunning) return;
        trailRenderer.time = 0;

        StartCoroutine(Begin(mTrailTime));
    }


    System.Collections.IEnumerator Begin(float trailTime)
    {
        // isRunning is reset in OnDisable, so OnEnable starts auto-play once per enable.
        isRunning = true;

        yield return new UnityEngine.WaitForSeconds(0.5f); // until UIScaleButton action completes

        trailRenderer.time = trailTime;
        trailRenderer.enabled = true;
        while (enabled)
        {
            if (mIndex >= Count)
            {
                mIndex = 0;
            }

            int next = mIndex + 1;

            if (next >= Count)
            {
                next = 0;
            }

            UnityEngine.Vector3 factorPos = vertices[next] - vertices[mIndex];
            float stepduration = factorPos.magnitude / 80;
            TweenPosition.Begin(gameObject, stepduration, vertices[next]).method = UITweener.Method.EaseIn;
            yield return new UnityEngine.WaitForSeconds(stepduration + 0.1f);
            mIndex++;
        }
    }

    public void OnDestroy()
    {
        vertices = null;

        UnityEngine.Transform parent = transform.parent;
        UIButtonScale btn = parent.GetComponent<UIButtonScale>();
        if (btn != null)
        {
            btn.onScale -= onButtonScale;
        }

    }

    public void OnDisable()
    {
        StopAllCoroutines();
        trailRenderer.time = 0;
        isRunning = false;
    }
}
