/*
 * Seek-mode behaviour that only spawns effects. A hit places the hit effect at the damage point,
 * and a kill plays the death audio, kills the warrior and places the death effect above it.
 */
using UnityEngine;
using com.syvanex.gclient;
using com.syvanex.data;

public class TPSSeekBehaviour : TPSBehaviour
{
	public override void OnHurt(int attacker, Vector3 dir, TargetDamage damage)
	{
		// hitpos is added to the warrior's position, so it is treated as an offset from the
		// warrior.
		Vector3 pos = warrior.trans.position + BeanConverter.toVector3(damage.hitpos);
		Level.Instance.AddCacheEffect(pos, Vector3.zero, warrior.seekProp.hitEffect, 0f);
	}

	public override void OnKilled(int attacker, int killtype)
	{
		warrior.PlayDieAudio();
		warrior.Die();
		// The death effect sits cameraHigh units above the warrior's position.
		Vector3 pos = warrior.trans.position + warrior.seekProp.cameraHigh * Vector3.up;
		Level.Instance.AddCacheEffect(pos, Vector3.zero, warrior.seekProp.deathEffect, 0f);
	}
}
