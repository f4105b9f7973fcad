/*
 * Routes the player's battle commands to the in-client server, VirtualServer.Current. Commands
 * other than Quit and SeekChoose are dropped when no virtual server exists. Quit closes an online
 * fight through ClientManager. SeekChoose sends the hide-and-seek choice to the room server, and
 * only when online.
 */
using System.Collections.Generic;
using UnityEngine;
using client;
using com.syvanex.gclient;

/// <summary>
/// The player's commands in an offline battle go to the server running in the client
/// (VirtualServer.Current). Quitting and the hide-and-seek choice also work online.
/// </summary>
public static class Commander
{
	/// <summary>
	/// Read on every call, so each command goes to whichever virtual server is current at that
	/// moment.
	/// </summary>
	private static VirtualServer Server { get { return VirtualServer.Current; } }

	public static void Quit(int roleid)
	{
		if (Status.online)
		{
			ClientManager.CloseFight();
		}
		else if (Server != null)
		{
			Server.Quit(roleid);
		}
		else
		{
			// Offline with no virtual server, the role leaves through ClientManager directly.
			ClientManager.RoleQuit(roleid);
		}
	}

	public static void SeekChoose(int choose, int thing)
	{
		if (Status.online)
		{
			RoomServer.Instance.Send(new CsHideChoose(choose, thing));
		}
	}

	public static void Enter(int roleid)
	{
		// Only a FightServer takes Enter; any other kind of virtual server leaves the call
		// unhandled.
		FightServer server = Server as FightServer;
		if (server != null) server.Enter(roleid);
	}

	public static void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
		if (Server != null) Server.Shoot(roleid, from, dir, targets);
	}

	public static void MultiShoot(int roleid, List<ShootHit> hits)
	{
		if (Server != null) Server.MultiShoot(roleid, hits);
	}

	public static void ChangeWeapon(int roleid, int weaponpos, int bulletnum)
	{
		if (Server != null) Server.ChangeWeapon(roleid, weaponpos, bulletnum);
	}

	public static void ThrowGrenade(int roleid, Vector3 from, Vector3 speed, int grenadeid)
	{
		if (Server != null) Server.ThrowGrenade(roleid, from, speed, grenadeid);
	}

	public static void ExplodeGrenade(int roleid, Vector3 from, int grenadeid, int serial)
	{
		if (Server != null) Server.ExplodeGrenade(roleid, from, grenadeid, serial);
	}

	public static void FillBullet(int roleid)
	{
		if (Server != null) Server.FillBullet(roleid);
	}

	public static void FillBulletStop(int roleid, int times)
	{
		if (Server != null) Server.FillBulletStop(roleid, times);
	}

	public static void Fall(int roleid, float velocityY)
	{
		if (Server != null) Server.Fall(roleid, velocityY);
	}

	public static void Skill(int roleid, int skillid)
	{
		if (Server != null) Server.Skill(roleid, skillid);
	}

	public static void Pickup(int roleid, int dropid)
	{
		if (Server != null) Server.Pickup(roleid, dropid);
	}

	/// <summary>
	/// Bomb operations (pick up, plant, defuse) come back as the server's bomb response.
	/// </summary>
	public static void BombOper(int roleid, int operate)
	{
		// Requires a virtual server to exist but sends the operation through ClientManager rather
		// than through the server itself.
		if (Server != null) ClientManager.BombOper(roleid, operate);
	}
}
