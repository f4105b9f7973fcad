/// <summary>
/// The item held of a model, and its version.
/// </summary>
public class ItemIdVersion
{
	public int id;
	public int version;
}
