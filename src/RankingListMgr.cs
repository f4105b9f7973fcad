/*
 * Ranking list that clears itself before each render and exposes refreshing while the base render
 * runs.
 */
using System.Collections;

public class RankingListMgr : ListComponent<Ranking>
{
    public bool refreshing { get; private set; }

    public void OnEnable()
    {
        showDimmerWhileLoading = true;
    }
	
	public override IEnumerator RenderTask ()
	{
		Reset (true);
		refreshing = true;
		yield return StartCoroutine (base.RenderTask ());
		refreshing = false;
	}
}
