/// <summary>
/// What a listener of EventManager gets: the data dispatched with the event. Event keys
/// (IndexedString) are events too, with no data, so a listener can be called with a bare key.
/// </summary>
public class GameEvent
{
	public object data;
}
