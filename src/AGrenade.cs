/// <summary>
/// A thrown grenade (the Grenade row's model): it blows up blastTime after it leaves the hand;
/// the room server judges its blast from the row.
/// </summary>
public class AGrenade : AProjectile
{
}
