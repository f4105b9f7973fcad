/// <summary>
/// A warrior's pose; Warrior keeps it in the low three bits of curPosIdx, so values stay in 0..7.
/// </summary>
public enum EPose
{
	Stand,
	Crouch,
	Jump,
}
