/*
 * Carries no fields; Process only hands the message to UserPrompts.Response.
 */
namespace openau
{
	public class ServerIDResponse : gnet.Protocol
	{
		public override void Process()
		{
			UserPrompts.Response(this);
		}
	}
}
