/*
 * Floating 3D text messages spawned under a single scene anchor. Awake registers this object as
 * the static anchor and OnDestroy clears it; while no anchor exists, every Show call does nothing.
 * Each Show spawns one Message3D from the cached prototype, parents it at the anchor's origin with
 * identity rotation and unit scale, and sets its text. Some overloads then also set its color and
 * position.
 */
using com.syvanex.gclient;
using UnityEngine;

public class ATrophyMessage : MonoBehaviour
{
    private static GameObject instance;
    public void Awake()
    {
        instance = gameObject;
    }
    public void OnDestroy()
    {
        instance = null;
    }

    public static void Show(string text)
    {
        Create(text);
    }
    public static void Show(string text, Color color)
    {
        var message = Create(text);
        if (message != null)
        {
            message.Color = color;
        }
    }
    public static void Show(string text, Color color, Vector3 position)
    {
        var message = Create(text);
        if (message != null)
        {
            message.Color = color;
            message.Set(false, position);
        }
    }
    private static Message3D Create(string text)
    {
        if (instance == null)
        {
            return null;
        }
        var prefab = ACache.GetPrototype("Message3D");
        var go = Spawner.Create(prefab, false, true);
        var trans = go.transform;
        // Parenting comes before the local values, so those values are relative to the anchor.
        trans.parent = instance.transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        var message = go.GetComponent<Message3D>();
        message.Content = text;
        return message;
    }
}
