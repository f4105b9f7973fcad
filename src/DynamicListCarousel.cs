using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A carousel of any number of pages drawn on a few page objects used in turn; going past the
/// last page comes back to the first. A swipe slides the new page in (mAppear) and the shown one
/// out (mDisappear) over slideTime, by pageSize along the arrangement; isTweening meanwhile.
/// </summary>
public class DynamicListCarousel : ListCarousel
{
	public float slideTime = 0.3f;
	public float pageSize = 480f;

	protected UITweener mAppear;
	protected UITweener mDisappear;

	private readonly Dictionary<GameObject, Vector3> rests = new Dictionary<GameObject, Vector3>();
	private GameObject leaving;
	private bool swiping;
	private bool swipeToPrevious;

	protected override int NextPosition(bool toPrevious)
	{
		swiping = true;
		swipeToPrevious = toPrevious;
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

	protected override void ShowPage(GameObject previous, GameObject page)
	{
		bool slide = swiping && previous != null && previous != page && slideTime > 0f && gameObject.activeInHierarchy;
		swiping = false;
		EndSlide();
		if (!slide)
		{
			base.ShowPage(previous, page);
			return;
		}
		for (int i = 0; i < items.Length; i++)
			items[i].SetActive(items[i] == page || items[i] == previous);
		Vector3 axis = arrangement == Arrangement.Horizontal ? Vector3.right : Vector3.up;
		// To the next page, the new one comes from the right (top) and the shown one leaves the
		// other way.
		Vector3 offset = axis * (swipeToPrevious ? -pageSize : pageSize);
		Vector3 rest = RestOf(page);
		Vector3 previousRest = RestOf(previous);
		isTweening = true;
		leaving = previous;
		mAppear = TweenPosition.Begin(page, slideTime, rest + offset, rest);
		mDisappear = TweenPosition.Begin(previous, slideTime, previousRest, previousRest - offset);
		mDisappear.onFinished = OnSlideEnd;
	}

	private Vector3 RestOf(GameObject page)
	{
		Vector3 rest;
		if (!rests.TryGetValue(page, out rest))
		{
			rest = page.transform.localPosition;
			rests[page] = rest;
		}
		return rest;
	}

	private void OnSlideEnd(UITweener tween)
	{
		EndSlide();
	}

	/// <summary>
	/// Puts a sliding page where it was going and takes the one going out away.
	/// </summary>
	private void EndSlide()
	{
		if (mAppear != null)
		{
			mAppear.Sample(1f, true);
			mAppear.enabled = false;
			mAppear = null;
		}
		if (mDisappear != null)
		{
			mDisappear.onFinished = null;
			mDisappear.enabled = false;
			mDisappear = null;
		}
		if (leaving != null)
		{
			leaving.SetActive(false);
			leaving.transform.localPosition = RestOf(leaving);
			leaving = null;
		}
		isTweening = false;
	}

	public virtual void OnDisable()
	{
		EndSlide();
	}
}
