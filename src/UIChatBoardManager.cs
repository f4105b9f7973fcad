/*
 * Keeps one floating HUDText per target object. Each is created on first use from HudTextPrefab
 * under this object's parent and pinned to the target by a UIFollowTarget with defaultOffset.
 * AddText adds a coloured line and AddRichText adds an instantiated chat board; a negative
 * stayDuration means defaultDelay. Every second a cleanup loop destroys HUDTexts that are no
 * longer visible and forgets their targets, so the next message builds a fresh one.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIChatBoardManager : MonoBehaviour
{
    public Object ChatBoardPrefab;
    public Object HudTextPrefab;
    public float defaultDelay;
    public Vector3 defaultOffset;
    readonly Dictionary<GameObject, HUDText> hudMap = new Dictionary<GameObject, HUDText>();

    public static UIChatBoardManager Instance { get; private set; }

    public void OnEnable()
    {
        // The most recently enabled manager becomes the static Instance.
        Instance = this;
        StartCoroutine(ClearTask());
    }

    private IEnumerator ClearTask()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!enabled) break;
            // Iterates over a copy of the keys, because removing entries while enumerating the
            // dictionary itself would throw.
            foreach (GameObject hudKey in hudMap.Keys.ToArray())
            {
                var hud = hudMap[hudKey];
                if (!hud.isVisible)
                {
                    Destroy(hud.gameObject);
                    hudMap.Remove(hudKey);
                }
            }
        }
    }

    public void OnDisable()
    {
        StopCoroutine("ClearTask");
        Instance = null;
    }

    public void AddText(GameObject target, string text, Color color, float stayDuration = -1)
    {
        HUDText hud = GetHudText(target);
        hud.Add(text, color, stayDuration < 0 ? defaultDelay : stayDuration);
    }

    private HUDText GetHudText(GameObject target)
    {
        HUDText hud;
        if (!hudMap.TryGetValue(target, out hud))
        {
            GameObject go = (GameObject) (Instantiate(HudTextPrefab, transform.position, transform.rotation));
            go.transform.parent = transform.parent;
            go.transform.localScale = Vector3.one;
            hud = go.GetComponent<HUDText>();
            hudMap.Add(target, hud);
            UIFollowTarget ft = go.AddComponent<UIFollowTarget>();
            ft.target = target.transform;
            ft.offset = defaultOffset;
        }
        return hud;
    }

    public void AddRichText(GameObject target, string text, float stayDuration = -1)
    {
        HUDText hud = GetHudText(target);
        GameObject go = (GameObject)(Instantiate(ChatBoardPrefab, transform.position, transform.rotation));
        UIChatBoard chat = go.GetComponent<UIChatBoard>();
        // Setting ContentText lays out the board before it is handed to the HUDText.
        chat.ContentText = text;
        hud.Add(go, stayDuration < 0 ? defaultDelay : stayDuration);
    }
}
