namespace com.syvanex.io
{
	/// <summary>A byte string as it crosses the wire (tokens, reserved login info, order info).</summary>
	public class Octets
	{
		private readonly byte[] buffer;

		public Octets() : this(new byte[0]) { }

		public Octets(byte[] bytes)
		{
			buffer = bytes ?? new byte[0];
		}

		public int size()
		{
			return buffer.Length;
		}

		public byte[] getBytes()
		{
			return buffer;
		}
	}
}
