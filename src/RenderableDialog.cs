using System.Collections;

/// <summary>
/// A dialog that runs RenderTask each time it opens.
/// </summary>
public class RenderableDialog : Dialog
{
	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(RenderTask());
	}

	protected virtual IEnumerator RenderTask()
	{
		yield break;
	}
}
