/*
 * Pairs a duration with a mode; the mode defaults to Run when omitted.
 */
namespace client
{
	public struct CountDown
	{
		public CountDown(int duration, CountDownMode mode = CountDownMode.Run)
		{
			this.duration = duration;
			this.mode = mode;
		}

		public int duration;

		public CountDownMode mode;
	}
}
