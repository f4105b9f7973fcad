namespace client
{
	public enum CountDownMode
	{
		Run,
	}
}
