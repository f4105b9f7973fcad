/*
 * Builds a ring menu of icon buttons that fan out from the centre and collapse back. Bind replaces
 * any existing buttons with one hidden child per icon name. Show tweens them out to evenly spaced
 * points on a circle. A click collapses them all and reports the clicked button's index through
 * onButtonClicked, and Start binds testNames while OnGUI offers Show and Hide.
 */
using UnityEngine;

using System;

public class RadiusButtons : MonoBehaviour
{
    public int radius;
    public float startAngle = 0f;
    public float animDuration;
    public float borderSize;

    public UIAtlas backgroundAtlas;
    public string backgroundName;
    public UIAtlas iconAtlas;
    /// <summary>
    /// Receives the index into the array that was passed to Bind.
    /// </summary>
    public event Action<int> onButtonClicked;


    private UIButton[] buttons = null;
    void ReleaseCurrent()
    {
        if (buttons != null)
        {
            foreach (var b in buttons)
            {
                DestroyImmediate(b.gameObject);
            }
        }
        buttons = null;
    }


    public void Bind(string[] iconsNames)
    {
        // Destroys the previous buttons' objects first, so binding again does not stack children.
        ReleaseCurrent();

        buttons = new UIButton[iconsNames.Length];
        for (int i = 0; i < iconsNames.Length; ++i)
        {

            GameObject go = NGUITools.AddChild(gameObject);
            go.layer = gameObject.layer;
            UISprite backGround = NGUITools.AddChild<UISprite>(go);
            backGround.atlas = backgroundAtlas;
            backGround.spriteName = backgroundName;
            backGround.depth = 0;
            backGround.gameObject.layer = gameObject.layer;
            backGround.color = Color.white;

            UISprite sprite = NGUITools.AddChild<UISprite>(go);
            sprite.atlas = iconAtlas;
            sprite.spriteName = iconsNames[i];
            sprite.depth = 1;
            sprite.gameObject.layer = gameObject.layer;
            sprite.color = Color.white;
            sprite.MakePixelPerfect();

            // The background is the icon's pixel-perfect size plus borderSize on each axis, and
            // the collider below matches it so the whole background takes clicks.
            backGround.transform.localScale = sprite.transform.localScale + new Vector3(borderSize, borderSize, 0);

            buttons[i] = go.AddComponent<UIButton>();
            UIEventListener.Get(go).onClick += OnBtnClicked;
            go.SetActive(false);

            BoxCollider coll = buttons[i].gameObject.AddComponent<BoxCollider>();
            coll.size = backGround.transform.localScale;

        }
    }

    public void Show()
    {
        if (buttons == null || buttons.Length == 0) return;

        float angle = startAngle;
        // Spacing uses integer division: 7 buttons give 51 degrees, covering 357 and leaving a
        // slightly wider gap before the first button.
        int interval = 360 / buttons.Length;
        for (int i = 0; i < buttons.Length; ++i)
        {

            NGUITools.SetActive(buttons[i].gameObject, true);
            TweenScale.Begin(buttons[i].gameObject, animDuration, new Vector3(0, 0, 1), new Vector3(1, 1, 1));

            // Rotates the up vector about Z, so startAngle 0 puts the first button straight above
            // the centre at radius units, with later ones following counterclockwise.
            Vector3 final = (Quaternion.Euler(0, 0, angle) * Vector3.up) * radius;
            TweenPosition.Begin(buttons[i].gameObject, animDuration, new Vector3(0, 0, 0), final);


            angle += interval;
        }
    }

    public void Hide()
    {
        for (int i = 0; i < buttons.Length; ++i)
        {
            // Buttons shrink to zero and return to the centre, but stay active.
            TweenScale.Begin(buttons[i].gameObject, animDuration, new Vector3(0, 0, 0));
            TweenPosition.Begin(buttons[i].gameObject, animDuration, new Vector3(0, 0, 0));
        }
    }

    void OnBtnClicked(GameObject go)
    {
        Hide();
        if (onButtonClicked != null)
        {
            UIButton btn = go.GetComponent<UIButton>();
            // Matches by component identity to turn the clicked object back into its index.
            for (int i = 0; i < buttons.Length; ++i)
            {
                if (btn == buttons[i])
                {
                    onButtonClicked(i);
                    return;
                }
            }
        }
    }


    public string[] testNames;
    public void Start()
    {
        Bind(testNames);
    }

    public void OnGUI()
    {
        if (GUILayout.Button("Show"))
        {
            Show();
        }

        if (GUILayout.Button("Hide"))
        {
            Hide();
        }
    }

}
