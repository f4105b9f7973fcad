/*
 * Hosts the ranking sub-panels behind a billboard list: picking a billboard opens the panel named
 * by its data and highlights its item. The current panel's BaseRankingPanel is cached for
 * rankingPanel. The chosen billboard is remembered across renders and forgotten whenever WindowMgr
 * reports a window change.
 */
using System.Collections;
using com.syvanex.data;

public class RankingWindow : SubPanelWindow
{
    BaseRankingPanel baseRankPanel;
    BaseListItem<Billboard> selectedItem;
    Billboard selectedData;
    public BillboardItemMgr billboards;

    public override void Awake()
    {
        base.Awake();
        // Selection is chosen in RenderTask instead, so the remembered billboard can be restored.
        billboards.autoSelectFirst = false;
        billboards.onItemSelected += OnBillboardSelected;
    }

    public void OnEnable()
    {
        WindowMgr.onWindowChanged += OnWindowChanged;
    }

    public override void OnDisable()
    {
        WindowMgr.onWindowChanged -= OnWindowChanged;
        base.OnDisable();
    }

    void OnWindowChanged(Window w)
    {
        selectedData = null;
    }


    void OnBillboardSelected(BaseListItem<Billboard> baseListItem)
    {
		// The previous item is unhighlighted first; Select ignores items that are not a
		// BillboardItem, including null.
		Select(selectedItem, false);
		selectedData = baseListItem.data;
		if (billboards.selectedItem != null && billboards.selectedData != null) {
            ShowSubPanel(billboards.selectedData.panel);
            selectedItem = billboards.selectedItem;
            Select(selectedItem, true);
        }

    }

    private static void Select(BaseListItem<Billboard> item, bool selected)
    {
        BillboardItem i = item as BillboardItem;
        if (i != null)
            i.SetSelected(selected);
    }

    protected override void OnCurrentPanelChanged()
    {
        baseRankPanel = currentPanel.GetComponent<BaseRankingPanel>();
    }

    public BaseRankingPanel rankingPanel
    {
        get { return baseRankPanel; }
    }

    protected override IEnumerator RenderTask()
    {
        billboards.SetDataSouce(GameData.instance.LstBillboard);
        yield return StartCoroutine(billboards.RenderTask());
        if (selectedData == null)
        {
            // With no remembered choice the first billboard is used, so LstBillboard must not be
            // empty.
            selectedData = GameData.instance.LstBillboard[0];
        }
        billboards.SetSelectedItem(selectedData);
    }
}
