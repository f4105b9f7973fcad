/// <summary>
/// Four directions; by declaration order their values run from Up (0) to Right (3).
/// </summary>
public enum GlintDirection
{
	Up,
	Down,
	Left,
	Right,
}
