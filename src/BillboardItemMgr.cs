/*
 * Billboard list that shows a dimmer while loading and clears its existing rows before each
 * render.
 */
using System.Collections;
using com.syvanex.data;

public class BillboardItemMgr : ListComponent<Billboard>
{
    public void OnEnable()
    {
        showDimmerWhileLoading = true;
    }

    public override IEnumerator RenderTask()
    {
        Reset(true);        
        yield return StartCoroutine(base.RenderTask());
    }
}
