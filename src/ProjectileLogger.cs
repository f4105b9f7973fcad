using System.Collections.Generic;

/// <summary>
/// The projectiles in flight. The local thrower's projectile is logged unsigned and takes its
/// serial when the server's throw message arrives (Sign); the server's explosion then finds it
/// by grenade id and serial (Get).
/// </summary>
public static class ProjectileLogger
{
	static readonly List<AProjectile> projectiles = new List<AProjectile>();
	static readonly LinkedList<AProjectile> unsigned = new LinkedList<AProjectile>();

	public static void Push(AProjectile projectile, bool waitSign)
	{
		projectiles.Add(projectile);
		if (waitSign)
		{
			unsigned.AddLast(projectile);
		}
	}

	/// <summary>
	/// Gives the serial to the oldest unsigned projectile of that grenade.
	/// </summary>
	public static void Sign(int grenadeid, int serial)
	{
		for (LinkedListNode<AProjectile> node = unsigned.First; node != null; node = node.Next)
		{
			AProjectile projectile = node.Value;
			if (projectile != null && projectile.id == grenadeid)
			{
				projectile.serial = serial;
				unsigned.Remove(node);
				return;
			}
		}
	}

	public static AProjectile Get(int grenadeid, int serial)
	{
		foreach (AProjectile projectile in projectiles)
		{
			if (projectile != null && projectile.id == grenadeid && projectile.serial == serial)
			{
				return projectile;
			}
		}
		return null;
	}

	public static void Remove(AProjectile projectile)
	{
		projectiles.Remove(projectile);
		unsigned.Remove(projectile);
	}

	public static void Clear()
	{
		projectiles.Clear();
		unsigned.Clear();
	}
}
