// Stand-in for NGUI's layout pieces: UIGrid (places its children in cells, sorted by name when asked; the game
// added paging: CurIndex, MaxIndex, ScrollSmooth and dragNewContentAround), UIDraggablePanel (the scrolled panel;
// the game added ClearMove), UIRoot (the pixel size adjustment) and NGUIMath (widget bounds).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public delegate void OnContentAround(int index);

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	// Told the page the grid has settled on.
	public OnContentAround dragNewContentAround;

	int mCurIndex;

	// The page (child) shown, from 0 to MaxIndex.
	public int CurIndex { get { return mCurIndex; } }

	public int MaxIndex { get { return Mathf.Max(0, Children().Count - 1); } }

	List<Transform> Children()
	{
		var list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name));
		return list;
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in Children())
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	// Moves the panel above the grid so that the page's cell sits where the grid's origin does.
	public void ScrollSmooth(int index)
	{
		List<Transform> children = Children();
		if (children.Count == 0) return;
		mCurIndex = Mathf.Clamp(index, 0, children.Count - 1);
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (panel != null)
		{
			panel.ClearMove();
			Transform pt = panel.transform;
			Vector3 cell = pt.InverseTransformPoint(children[mCurIndex].position) - pt.InverseTransformPoint(transform.position);
			pt.localPosition = new Vector3(-cell.x, -cell.y, pt.localPosition.z);
		}
		if (dragNewContentAround != null) dragNewContentAround(mCurIndex);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Stops the motion a drag leaves on the panel; no drag moves it here, so there is none to stop.
	public void ClearMove()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.FixedSize;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (scalingStyle == Scaling.FixedSize) return (float)manualHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return (root != null) ? root.pixelSizeAdjustment : 1f;
	}
}

public static class NGUIMath
{
	// The bounds of every widget under the transform, in its local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			Transform wt = w.cachedTransform;
			for (int i = 0; i < 4; i++)
			{
				Vector3 v = new Vector3(((i & 1) - offset.x) * size.x, ((i >> 1) - offset.y) * size.y, 0f);
				v = root.InverseTransformPoint(wt.TransformPoint(v));
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}
}
