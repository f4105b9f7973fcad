/*
 * Its only member, OK, has the default enum value zero.
 */
namespace com.syvanex.login
{
	/// <summary>ScCreateRole.result values.</summary>
	public enum CreateRoleResult
	{
		OK,
	}
}
