/// <summary>
/// A firing range's target: the range's server stands it at one of the level's target points
/// (posid) for its life; it takes the hero's shots through the server and gives its score when
/// broken. Its health is its view's (fightPreload's "Target").
/// </summary>
public class Target : AActant
{
	public override int score { get { return 10; } }

	/// <summary>A plain target has one state.</summary>
	public override int state { get { return 0; } }

	protected override float lifeTime { get { return 6f; } }

	protected override float inTime { get { return 0.5f; } }

	protected override float outTime { get { return 0.5f; } }
}
