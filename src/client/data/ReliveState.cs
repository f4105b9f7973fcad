namespace client.data
{
	/// <summary>
	/// Free relives a fighter has left in a PvE match, and how long they stay.
	/// </summary>
	public class ReliveState
	{
		public int times;
		public int remaintime;
	}
}
