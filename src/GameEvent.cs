using client;

/// <summary>
/// One dispatched event: the key it was dispatched under and the data that came with it.
/// </summary>
public class GameEvent
{
	public IndexedString name;
	public object data;

	public GameEvent(IndexedString name, object data)
	{
		this.name = name;
		this.data = data;
	}

	/// <summary>
	/// A bare key stands for an event with no data, so a listener can be called directly with one.
	/// </summary>
	public static implicit operator GameEvent(IndexedString name)
	{
		return new GameEvent(name, null);
	}
}
