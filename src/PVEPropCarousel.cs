/*
 * Pages through PvE prop groups with a carousel. The prev and next buttons swipe it, and Render
 * sets the item count to the group count and moves to position 0. Each newly active page renders
 * the props of the tab that matches its position.
 */
using System.Collections;
using UnityEngine;

public class PVEPropCarousel : MonoBehaviour
{
	public ListCarousel carousel;
	public GameObject prev;
	public GameObject next;
	
	private PVEPropCarouselItem activeSlot;

	public void Awake()
	{
		carousel.onActivePosition += onActivePosition;
		
		UIEventListener.Get(prev).onClick += onPrev;
		UIEventListener.Get(next).onClick += onNext;
	}

	private void onPrev(GameObject go)
	{
		carousel.Swipe(true);
	}

	private void onNext(GameObject go)
	{
		carousel.Swipe(false);
	}

	public IEnumerator Render()
	{
		carousel.SetItemCount(GameData.instance.InitialPropGroup);
		carousel.SetActivePosition(0, true);
		yield break;
	}
	
	void onActivePosition(GameObject previous, GameObject selectedItem, int position)
	{
		StartCoroutine(RenderTab(selectedItem, position));
	}

	private IEnumerator RenderTab(GameObject selectedItem, int position)
	{
		activeSlot = selectedItem.GetComponent<PVEPropCarouselItem>();
		yield return StartCoroutine(activeSlot.Render(position));
	}
}
