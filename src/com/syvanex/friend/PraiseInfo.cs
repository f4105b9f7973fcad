/*
 * PraiseInfo declares no members, so an instance carries nothing beyond its type.
 */
namespace com.syvanex.friend
{
	public class PraiseInfo
	{
	}
}
