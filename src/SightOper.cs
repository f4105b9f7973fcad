/// <summary>
/// A request to close a gun's sight: which sight, and whether to skip the zoom-out.
/// </summary>
public class SightOper
{
	public readonly ASight sight;
	public readonly bool force;

	public SightOper(ASight sight, bool force)
	{
		this.sight = sight;
		this.force = force;
	}
}
