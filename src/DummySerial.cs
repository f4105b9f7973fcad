/// <summary>
/// A field type of InitializeSystem that holds nothing.
/// </summary>
public class DummySerial
{
}
