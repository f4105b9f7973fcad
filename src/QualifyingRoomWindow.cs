/// <summary>
/// A window type with no members beyond its Window base.
/// </summary>
public class QualifyingRoomWindow : Window
{
}
