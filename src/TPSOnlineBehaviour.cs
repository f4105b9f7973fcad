/*
 * Online warrior behaviour. Each action becomes a room-server message, but only when
 * DataPool.IsRobot is true for this warrior's roleid; for other warriors the calls do nothing.
 * Positions and vectors are converted to beans with BeanConverter before sending. EnableComponents
 * switches the position syncher in place of a nav agent.
 */
using System.Collections.Generic;
using UnityEngine;
using client;
using com.syvanex.gclient;
using com.syvanex.data;

public class TPSOnlineBehaviour : TPSBehaviour
{
	public override void Shoot(Vector3 from, Vector3 dir, List<TargetHit> targets, int specialAtkType = 0)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			// The position and direction are wrapped, with the targets, into one ShootHit. The
			// direction goes through toDirBean rather than toBean.
			RoomServer.Instance.Send(new CsShoot(warrior.roleid, new ShootHit(BeanConverter.toBean(from), BeanConverter.toDirBean(dir), targets), specialAtkType));
		}
	}

	public override void MultiShoot(List<ShootHit> shoots)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsMultiShoot(warrior.roleid, shoots));
		}
	}

	public override void ChangeWeapon(int roleid, int weaponpos)
	{
		// The check uses this warrior's roleid, while the message carries the roleid argument and
		// -1 in place of an ammo count.
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new WeaponChange(roleid, weaponpos, -1));
		}
	}

	public override void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsGrenadeThrow(warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(speed), grenadeid));
		}
	}

	public override void ExplodeGrenade(Vector3 from, int grenadeid, int serial)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsGrenadeExplode(warrior.roleid, BeanConverter.toBean(from), grenadeid, serial));
		}
	}

	public override void FillBullet()
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsFillBullet(warrior.roleid));
		}
	}

	public override void FillBulletStop(int times)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsFillBulletStop(warrior.roleid, times));
		}
	}

	public override void Action(int action)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsAction(warrior.roleid, action));
		}
		// The base action runs for every warrior, whether or not a message was sent.
		base.Action(action);
	}

	public override void Jump(Vector3 from, Vector3 speed)
	{
		if (DataPool.IsRobot(warrior.roleid))
		{
			RoomServer.Instance.Send(new CsJump(warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(speed)));
		}
	}

	public override void EnableComponents(bool enable)
	{
		this.warrior.enabled = enable;
		// posSyncherClient is used without a null check, unlike locomation and lod, so it must be
		// assigned.
		this.posSyncherClient.enabled = enable;
		if (enable)
		{
			// Reset on enable so syncing starts fresh.
			this.posSyncherClient.Reset();
		}
		if (null != this.locomation)
		{
			if (enable)
			{
				this.locomation.enabled = true;
				this.locomation.Reset();
			}
			else
			{
				this.locomation.enabled = false;
			}
		}
		if (null != this.lod)
		{
			this.lod.enabled = enable;
		}
	}
}
