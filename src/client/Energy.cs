/*
 * Holds an energy value and its maximum, an integer mode and a force flag.
 */
namespace client
{
	public struct Energy
	{
		public Energy(int value, int valuemax, int mode, bool force)
		{
			this.value = value;
			this.valuemax = valuemax;
			this.mode = mode;
			this.force = force;
		}

		public int value;

		public int valuemax;

		public int mode;

		public bool force;
	}
}
