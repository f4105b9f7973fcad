/// <summary>
/// The touch spot drawn under the right thumb (aim and fire side) while it presses.
/// </summary>
public class VirtualPanel : TouchSpot<VirtualPanel>
{
}
