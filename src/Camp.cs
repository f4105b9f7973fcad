/// <summary>
/// A role's camp (Role.camp): 1 police and 2 bandits fight as the two sides, 3 are zombies and 4
/// monsters.
/// </summary>
public enum Camp
{
	Free = 0,
	Police = 1,
	Bandit = 2,
	Zombie = 3,
	Monster = 4,
	Task = 5,
}

/// <summary>
/// Equip positions of the decorations a role wears.
/// </summary>
public enum SubjoinTag
{
	Head = 41,
	Face = 42,
	Spine = 43,
	Pelvis = 44,
}
