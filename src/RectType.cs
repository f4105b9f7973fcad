/// <summary>
/// The parts of the screen that take touches.
/// </summary>
public enum RectType
{
	wholeScreen,
	leftHalf,
	rightHalf,
}
