// Stand-in for HUDText, the NGUI add-on that shows short-lived text (and here also other objects, as the game
// added) above a target. Each entry is a child object that stays for its time, fades out for a second and is
// then destroyed; a text entry is a child UILabel with that text and colour.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public float fadeTime = 1f;

	class Entry
	{
		public float age;
		public float stay;
		public GameObject go;
		public UILabel label;
	}

	readonly List<Entry> mList = new List<Entry>();

	public bool isVisible { get { return mList.Count != 0; } }

	public void Add(string text, Color c, float stayDuration)
	{
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "Label";
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		label.color = c;
		mList.Add(new Entry { stay = stayDuration, go = go, label = label });
	}

	public void Add(GameObject go, float stayDuration)
	{
		Transform t = go.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		mList.Add(new Entry { stay = stayDuration, go = go });
	}

	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			e.age += Time.unscaledDeltaTime;
			float fade = e.age - e.stay;
			if (e.label != null && fade > 0f)
				e.label.alpha = Mathf.Clamp01(1f - fade / fadeTime);
			if (fade >= fadeTime || e.go == null)
			{
				mList.RemoveAt(i);
				if (e.go != null) Destroy(e.go);
			}
		}
	}
}
