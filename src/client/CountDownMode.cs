namespace client
{
	public enum CountDownMode
	{
		Run,
		// The time stands (ClientManager sends it while no round runs).
		Pause,
	}
}
