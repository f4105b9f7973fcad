using client.data;

namespace client
{
	/// <summary>
	/// A role's camp and a room's side: police (camp 1) fight on the alliance side (1), bandits
	/// (camp 2) on the rebel side (2); the free camp (0) has no side.
	/// </summary>
	public static class Converter
	{
		public static int Camp2Side(int camp)
		{
			return camp == 1 || camp == 2 ? camp : Sides.UNKNOWN;
		}

		public static int Side2Camp(int side)
		{
			return side == Sides.ALLIANCE || side == Sides.REBEL ? side : 0;
		}
	}
}
