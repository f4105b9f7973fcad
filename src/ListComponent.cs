using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of rows in a grid, one row per datum. SetDataSouce gives the data and
/// RenderTask makes a row for each from the row prefab (a BaseListItem), draws them and lays them
/// out; a tap on a row selects it and tells onItemSelected. With autoSelectFirst the first row is
/// selected after each render when nothing else is. Rows are drawn one a frame unless skipAnim.
/// </summary>
public class ListComponent<T> : MonoBehaviour
{
	public UIGrid grid;
	/// <summary>The row, copied under the grid for each datum.</summary>
	public GameObject itemPrefab;
	public UIDraggablePanel draggablePanel;
	public bool autoSelectFirst = true;

	protected bool showDimmerWhileLoading;
	protected bool skipAnim;

	[HideInInspector]
	public BetterList<T> dataArray;
	protected readonly BetterList<BaseListItem<T>> renderedItems = new BetterList<BaseListItem<T>>();

	public event Action<BaseListItem<T>> onItemSelected;
	public event Action onFinishedRendered;

	public BaseListItem<T> selectedItem { get; protected set; }
	/// <summary>A render is running.</summary>
	public bool refreshing { get; private set; }
	private bool dimmed;
	public T selectedData { get; protected set; }

	public virtual void Awake()
	{
		if (itemPrefab != null && itemPrefab.transform.parent != null)
			itemPrefab.SetActive(false);
	}

	public void SetDataSouce(IEnumerable<T> datas)
	{
		dataArray = new BetterList<T>();
		if (datas != null)
		{
			foreach (T data in datas)
				dataArray.Add(data);
		}
	}

	public BetterList<BaseListItem<T>> GetListItems()
	{
		return renderedItems;
	}

	public virtual IEnumerator RenderTask()
	{
		refreshing = true;
		dimmed = showDimmerWhileLoading && UIDimmer.instance != null;
		if (dimmed)
			UIDimmer.instance.Show(false, true);
		int count = dataArray == null ? 0 : dataArray.size;
		while (renderedItems.size > count)
			DestroyItem(renderedItems.size - 1);
		for (int i = 0; i < count; i++)
		{
			BaseListItem<T> item = i < renderedItems.size ? renderedItems[i] : CreateItem();
			item.data = dataArray[i];
			Coroutine drawing = item.Render(this);
			if (drawing != null)
				yield return drawing;
			if (!skipAnim)
				yield return null;
		}
		Reposition();

		if (selectedItem != null)
			selectedData = selectedItem.data;
		if (selectedItem == null && autoSelectFirst && renderedItems.size > 0)
			Select(renderedItems[0]);
		EndRefresh();
		if (onFinishedRendered != null)
			onFinishedRendered();
	}

	/// <summary>
	/// Stops a render running on the list.
	/// </summary>
	public void StopCoroutines()
	{
		StopAllCoroutines();
		EndRefresh();
	}

	private void EndRefresh()
	{
		if (dimmed && UIDimmer.instance != null)
			UIDimmer.instance.Hide();
		dimmed = false;
		refreshing = false;
	}

	/// <summary>
	/// Adds one datum and draws its row at the end.
	/// </summary>
	public IEnumerator AddChild(T data)
	{
		if (dataArray == null)
			dataArray = new BetterList<T>();
		dataArray.Add(data);
		BaseListItem<T> item = CreateItem();
		item.data = data;
		Coroutine drawing = item.Render(this);
		if (drawing != null)
			yield return drawing;
		Reposition();
	}

	/// <summary>
	/// Removes the first datum equal to data and its row.
	/// </summary>
	public void Remove(T data)
	{
		if (dataArray == null)
			return;
		for (int i = 0; i < dataArray.size; i++)
		{
			if (Equals(dataArray[i], data))
			{
				dataArray.Remove(dataArray[i]);
				if (i < renderedItems.size)
					DestroyItem(i);
				Reposition();
				return;
			}
		}
	}

	/// <summary>
	/// Removes every row and the selection; the data stay for the next render.
	/// </summary>
	public void Reset(bool immediate)
	{
		while (renderedItems.size > 0)
		{
			BaseListItem<T> item = renderedItems[renderedItems.size - 1];
			renderedItems.Remove(item);
			if (immediate)
				DestroyImmediate(item.gameObject);
			else
				Destroy(item.gameObject);
		}
		selectedItem = null;
		selectedData = default(T);
	}

	public void SetSelectedItem(T data)
	{
		for (int i = 0; i < renderedItems.size; i++)
		{
			if (Equals(renderedItems[i].data, data))
			{
				Select(renderedItems[i]);
				return;
			}
		}
	}

	/// <summary>
	/// Moves the scrolling panel so that row index is at its origin.
	/// </summary>
	public void ScrollTo(int index)
	{
		if (draggablePanel == null || index < 0 || index >= renderedItems.size)
			return;
		Transform panel = draggablePanel.transform;
		Vector3 row = panel.InverseTransformPoint(renderedItems[index].transform.position);
		Vector3 position = panel.localPosition;
		if (grid != null && grid.arrangement == UIGrid.Arrangement.Horizontal)
			position.x -= row.x;
		else
			position.y -= row.y;
		panel.localPosition = position;
	}

	public void ScrollToLast()
	{
		ScrollTo(renderedItems.size - 1);
	}

	protected virtual void onSelected(GameObject sender)
	{
		BaseListItem<T> item = sender.GetComponent<BaseListItem<T>>();
		if (item != null)
			Select(item);
	}

	private void Select(BaseListItem<T> item)
	{
		if (selectedItem != null)
			selectedItem.selected = false;
		item.selected = true;
		selectedItem = item;
		selectedData = item.data;
		if (onItemSelected != null)
			onItemSelected(item);
	}

	private BaseListItem<T> CreateItem()
	{
		GameObject parent = grid != null ? grid.gameObject : gameObject;
		GameObject go = NGUITools.AddChild(parent, itemPrefab);
		go.SetActive(true);
		BaseListItem<T> item = go.GetComponent<BaseListItem<T>>();
		UIEventListener.Get(go).onClick += onSelected;
		renderedItems.Add(item);
		return item;
	}

	private void DestroyItem(int index)
	{
		BaseListItem<T> item = renderedItems[index];
		renderedItems.Remove(item);
		if (item == selectedItem)
		{
			selectedItem = null;
			selectedData = default(T);
		}
		// Taken out of the grid at once, so the next Reposition leaves no gap.
		item.gameObject.SetActive(false);
		item.transform.parent = null;
		Destroy(item.gameObject);
	}

	private void Reposition()
	{
		if (grid != null)
			grid.Reposition();
	}
}
