/*
 * Treats this collider as a gaze target. Each fixed step while active, it casts a ray from the
 * main camera through the screen centre against this collider only, up to 10 units. On a hit it
 * spawns the optional effect at the hit point, hides itself, plays the disappear sound and, during
 * guide task 3, counts one look, completing the task at the fourth.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class AAimObject : MonoBehaviour {
    public Object effect;
    private Collider cachedCollider;

    public void Awake()
    {
        cachedCollider = collider;
        AudioTools.FromSource("Sound/Effect/Target_Disappear");
    }
    public void FixedUpdate()
    {
        if (gameObject.activeSelf)
        {
            var camera = Camera.main;
            if (camera == null) return;
            var ray = camera.ScreenPointToRay(Consts.ScreenCenter);
            RaycastHit hitInfo;
            // Collider.Raycast tests only this collider, so other geometry in between does not
            // block the hit.
            if (cachedCollider.Raycast(ray, out hitInfo, 10f))
            {
                if (effect != null)
                {
                    Instantiate(effect, hitInfo.point, Quaternion.identity);
                }
                gameObject.SetActive(false);
                var clip = AudioTools.FromSource("Sound/Effect/Target_Disappear");
                AudioManager.PlayAudio(clip, Vector3.zero, 0.5f, false, false);
                if (AGreenGuider.GuideTask(3))
                {
                    // The shared counter rises once per hidden target; the fourth one ends the
                    // guide task.
                    if (++AGreenGuider.looks >= 4)
                        AGreenGuider.TaskComplete();
                }
            }
        }
    }
}
