/*
 * Shakes the camera by shifting its normalized viewport rect in a decaying sine wave, through
 * static Shake and Stop calls routed to the single registered instance. Each Begin starts a
 * coroutine tagged with a new shakeIndex. A running coroutine quits as soon as the index changes,
 * so a newer shake or Stop takes over, and only the latest coroutine restores the full rect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 相机抖动。
/// </summary>
[RequireComponent(typeof(Camera))]
public class ACameraShaker : MonoBehaviour
{
    private static readonly Rect All = new Rect(0, 0, 1, 1);
    private const float period = 0.4f;

    private static ACameraShaker instance;

    private Camera cacheCamera;
    private Rect cacheRect;
    private int shakeIndex;

    public float duration = 1f;
    public float shakeDeltaX = 0.1f;
    public float shakeDeltaY = 0.1f;

    protected void Awake()
    {
        instance = this;
        this.cacheCamera = this.camera;
        this.cacheRect = All;
    }

    protected void OnDestroy()
    {
        instance = null;
    }

    public static void Shake(float time, float deltaX, float deltaY)
    {
        if (instance != null) {
            instance.Begin(time, deltaX, deltaY);
        }
    }

    public static void Stop()
    {
        if (instance != null) {
            instance.End();
        }
    }

    public void OnGUI()
    {
        if (GUI.Button(new Rect(10, 100, 60, 25), "Shake")) {
            Shake(UnityEngine.Random.Range(0.5f, 0.8f),
                UnityEngine.Random.Range(0.04f, 0.08f),
                UnityEngine.Random.Range(0.08f, 0.1f));
        }
        else if (GUI.Button(new Rect(80, 100, 60, 25), "Stop")) {
            Stop();
        }
    }

    private void Begin(float time, float deltaX, float deltaY)
    {
        this.duration = time;
        // Each axis gets a random sign, so repeated shakes do not all start in the same direction.
        this.shakeDeltaX = deltaX * (UnityEngine.Random.value < 0.5f ? -1 : 1);
        this.shakeDeltaY = deltaY * (UnityEngine.Random.value < 0.5f ? -1 : 1);
        // On an inactive object no coroutine starts; only the parameters are stored.
        if (this.gameObject.activeInHierarchy) {
            this.StartCoroutine(ShakeTask());
        }
    }

    private void End()
    {
        // Zeroing the index ends any running ShakeTask at its next check, so the rect is reset
        // here instead.
        this.shakeIndex = 0;
        this.cacheCamera.rect = this.cacheRect = All;
    }

    private IEnumerator ShakeTask()
    {
        int tmpIndex = ++shakeIndex;

        float time = 0;
        while (tmpIndex == shakeIndex && time < duration) {
            cacheRect.x = Curve(time, duration, shakeDeltaX);
            cacheRect.y = Curve(time, duration, shakeDeltaY);
            cacheCamera.rect = cacheRect;

            yield return 0;
            time += Time.deltaTime;
        }

        if (tmpIndex == shakeIndex) {
            this.cacheCamera.rect = this.cacheRect = All;
        }
    }

    private static float Curve(float time, float duration, float range)
    {
        // The number of full swings is rounded up from 0.4 second periods, and the amplitude falls
        // linearly to zero; with duration 1, swings is 3, and at time 0.25 the result is 0.75 *
        // range * sin(1.5π) = -0.75 * range.
        int swings = Mathf.CeilToInt(duration / period);
        return (duration - time) * range * Mathf.Sin((time / duration) * swings * 2 * Mathf.PI);
    }
}
