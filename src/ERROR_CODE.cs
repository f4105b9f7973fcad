/// <summary>Return codes of the login protocols (ScLoginRet.retcode).</summary>
public static class ERROR_CODE
{
	public const int ERR_SUCCESS = 0;
	/// <summary>The login is accepted, but the account has no role yet (OnGsLogin goes to role creation).</summary>
	public const int ERR_RECONNEXIST = 1;
	public const int ERR_GAMESERVER_FULL = 2;
}
