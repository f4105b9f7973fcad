/// <summary>
/// The touch spot drawn under the left thumb (move side) while it presses.
/// </summary>
public class LeftVirtualTouch : TouchSpot<LeftVirtualTouch>
{
}
