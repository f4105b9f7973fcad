/// <summary>
/// A toolbar type with five private handler methods that take no arguments.
/// </summary>
public class LevelToolbar : IToolbar
{
	private void onRecruit()
	{
		
	}
	
	private void onVeteran()
	{
		
	}
	
	private void onSergeant()
	{
		
	}
	
	private void onOfficer()
	{
		
	}
	
	private void onDoom()
	{
		
	}
}
