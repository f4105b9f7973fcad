/// <summary>
/// The bullets (AAmmo): Warmup compiles their trigger before the battle, so the first shot
/// does not wait for the JIT.
/// </summary>
public static class ABullet
{
	public static void Warmup()
	{
		typeof(AAmmo).GetMethod("Trigger").MethodHandle.GetFunctionPointer();
	}
}
