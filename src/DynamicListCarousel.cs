using UnityEngine;

/// <summary>
/// A carousel of any number of pages drawn on a few page objects used in turn; going past the
/// last page comes back to the first. mAppear and mDisappear are the tweens of a page coming in
/// and going out while they play.
/// </summary>
public class DynamicListCarousel : ListCarousel
{
	protected UITweener mAppear;
	protected UITweener mDisappear;

	protected override int NextPosition(bool toPrevious)
	{
		if (count <= 0)
			return 0;
		return (activeIndex + (toPrevious ? count - 1 : 1)) % count;
	}

	protected override GameObject PageObject(int position)
	{
		if (items.Length == 0 || position < 0 || (count > 0 && position >= count))
			return null;
		// Another object than the one shown, so the page going out keeps its content.
		if (items.Length > 1 && current != null && items[position % items.Length] == current)
			return items[(position + 1) % items.Length];
		return items[position % items.Length];
	}

	public virtual void OnDisable()
	{
	}
}
