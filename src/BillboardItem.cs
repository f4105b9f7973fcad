/*
 * List row that shows a billboard's name; its button allows selection, and SetSelected keeps the
 * selected and pressed looks in step.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.chart;


public class BillboardItem : BaseListItem<Billboard>
{
    public UIImageButton button;
    public UILabel label;

    public override void Awake()
    {
        base.Awake();
        button.openSelect = true;
    }
    protected sealed override IEnumerator RenderTask()
    {
        label.text = data.name;
        yield break;
    }

    public void SetSelected(bool sel)
    {        
        button.isSelected = button.isPressed = sel;
    }
}
