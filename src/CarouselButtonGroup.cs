/*
 * Wires a previous and a next button to a carousel, falling back to a DynamicListCarousel on the
 * same GameObject when none is assigned. Previous swipes with true, next with false.
 */
using UnityEngine;

public class CarouselButtonGroup : MonoBehaviour
{

    public GameObject prev;
    public GameObject next;
    public DynamicListCarousel carousel;

    public void Awake()
    {
        UIEventListener.Get(prev).onClick += OnPrev;
        UIEventListener.Get(next).onClick += OnNext;

        if(carousel == null)
        {
            carousel = this.gameObject.GetComponent<DynamicListCarousel>();
        }
    }

    public void OnPrev(GameObject go)
    {
        carousel.Swipe(true);
    }
    public void OnNext(GameObject go)
    {
        carousel.Swipe(false);
    }

}
