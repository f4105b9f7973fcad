/*
 * A speech bubble whose background sprite is resized to fit its HTML text. Awake takes the first
 * child NGUIHTML and the first child UISprite, and each set of ContentText re-measures the text
 * and lays both out.
 */
using UnityEngine;

public class UIChatBoard : MonoBehaviour
{
    UISprite background;
    public float borderSize;
    NGUIHTML content;

    public void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            if (content == null)
            {
                content = go.GetComponent<NGUIHTML>();
            }
            if (background == null)
            {
                background = go.GetComponent<UISprite>();
            }
        }
    }

	public void Start()
	{
		ContentText = content.html;
	}

    public string ContentText
    {
        get { return content.html; }
        set
        {
            content.html = value;
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(content.transform);
			// Text measuring 200 by 50 is placed at (-100, 50), centred horizontally above the
			// pivot, and the background becomes 200+border by 50+border, centred at height 25.
			content.transform.localPosition = new Vector3(-bounds.size.x / 2, bounds.size.y , -bounds.size.z / 2);
			background.transform.localScale = bounds.size + new Vector3(borderSize, borderSize, borderSize);
			background.transform.localPosition = new Vector3(0, bounds.size.y / 2 , 0);
        }
    }

    public void Follow(GameObject target, Vector3 offset)
    {
        UIFollowTarget ft = gameObject.AddComponent<UIFollowTarget>();
        ft.target = target.transform;
        ft.offset = offset;
    }
}
