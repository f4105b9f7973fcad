/*
 * Integer side codes used to sort fighters into side record lists.
 */
namespace client.data
{
	public static class Sides
	{
		public const int UNKNOWN = 0;
		public const int ALLIANCE = 1;
		public const int REBEL = 2;
	}
}
