using System;
using UnityEngine;

/// <summary>
/// Pages shown one at a time: items holds the page objects, SetItemCount the number of pages.
/// SetActivePosition shows a page, telling onPreActivate (before) and onActivePosition (after);
/// a swipe or Swipe goes to the page before (true) or after (false). A tap tells onItemSelected.
/// </summary>
public class ListCarousel : AbstractCarousel
{
	public GameObject[] items;
	public StaticIndicator indicator;

	public event Action<GameObject, int> onPreActivate;
	public event Action<GameObject, GameObject, int> onActivePosition;
	public event Action<GameObject> onItemSelected;

	protected int count;

	public int activeIndex { get; protected set; }
	public GameObject current { get; protected set; }
	public bool isTweening { get; protected set; }

	public void SetItemCount(int itemCount)
	{
		count = itemCount;
		if (indicator != null)
			indicator.Render(count);
	}

	public void SetActivePosition(int position, bool force = false)
	{
		if (!force && current != null && position == activeIndex)
			return;
		GameObject previous = current;
		activeIndex = position;
		current = PageObject(position);
		if (current == null)
			return;
		if (onPreActivate != null)
			onPreActivate(current, position);
		ShowPage(previous, current);
		if (indicator != null)
			indicator.setCurrentIndicator(position);
		if (onActivePosition != null)
			onActivePosition(previous, current, position);
	}

	/// <summary>
	/// The page before (toPrevious) or after the one shown.
	/// </summary>
	public void Swipe(bool toPrevious)
	{
		int next = NextPosition(toPrevious);
		if (next != activeIndex)
			SetActivePosition(next);
	}

	protected override void OnSwipe(float swipeVelocity)
	{
		Swipe(swipeVelocity > 0);
	}

	protected virtual int NextPosition(bool toPrevious)
	{
		return Mathf.Clamp(activeIndex + (toPrevious ? -1 : 1), 0, Mathf.Max(count - 1, 0));
	}

	protected virtual GameObject PageObject(int position)
	{
		return position >= 0 && position < items.Length ? items[position] : null;
	}

	protected virtual void ShowPage(GameObject previous, GameObject page)
	{
		for (int i = 0; i < items.Length; i++)
			items[i].SetActive(items[i] == page);
	}

	void OnPress(bool pressed)
	{
		Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		Drag();
	}

	void OnClick()
	{
		if (!hasDrag && current != null && onItemSelected != null)
			onItemSelected(current);
	}
}
