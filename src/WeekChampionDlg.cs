/*
 * Paged dialog for week champions, with a page label and previous and next buttons; each enable
 * returns to the first page.
 */
using UnityEngine;

public class WeekChampionDlg : Dialog
{
    public GameObject close;

    public WeekChampionList championList;

    public UIImageButton prev;

    public UIImageButton next;

    public UILabel pageInfo;

    int pageIndex = 0;

    int pageCount = 1;

    public override void Awake()
    {
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(prev.gameObject).onClick += OnPrev;
        UIEventListener.Get(next.gameObject).onClick += OnNext;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        pageIndex = 0;
        UpdatePage();
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }
    void OnPrev(GameObject go)
    {
        pageIndex--;
        UpdatePage();
    }
    void OnNext(GameObject go)
    {
        pageIndex++;
        UpdatePage();
    }

    void UpdatePage()
    {
        // Shows a 1-based page: index 0 of 1 page shows 1/1 with both buttons disabled, and index
        // 0 of 3 pages enables only next.
        pageInfo.text = string.Format("{0}/{1}", pageIndex + 1, pageCount);
        prev.isEnabled = pageIndex > 0;
        next.isEnabled = pageIndex < (pageCount - 1);
    }
}
