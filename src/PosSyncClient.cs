/*
 * Steers a remotely controlled character toward server-reported states. Reset or
 * HandleRoleStateSync stores the latest position, rotation and speed. While the warrior is alive,
 * Update eases the transform toward them each frame. The first sync after a reset or enable snaps
 * the transform into place, and later ones only move the target.
 */
using com.syvanex.gclient;
using com.syvinex.math;
using Vec3 = UnityEngine.Vector3;
using Vec4 = UnityEngine.Quaternion;
using P = com.syvanex.protocol;
using UnityEngine;

public class PosSyncClient : MonoBehaviour
{
	NavMeshAgent character;
	SyncStatus roleStatus;
	
	bool initialized = false;
		
	Quaternion lastRotation;
	float lastStateSyncTime = 0;
	
	Warrior warrior;
	AnimationAct animAct;
	
	class SyncStatus
	{
		public Vec3 Pos;
		public Quaternion Rot;
		public Vec3 Speed;
		public float timestamp;
	}
	
	
	Transform cachedTrans;
	public void Awake()
	{
		roleStatus = new SyncStatus();
		character = GetComponent<NavMeshAgent>();
		warrior = GetComponent<Warrior>();
		animAct = GetComponent<AnimationAct>();
		
		cachedTrans = transform;
	}
	
	/// <summary>
	/// Reset the specified roleSyncStatus and serverTime.
	/// 重置客户端的本地沙箱状态
	/// </summary>
	public void Reset(SRoleSync roleSyncStatus, long serverTime)
	{		
		roleStatus.Pos = BeanConverter.toVector3(roleSyncStatus.state.pos);
		roleStatus.Rot = BeanConverter.toQuatenion(roleSyncStatus.state.quat);
		roleStatus.Speed = 	BeanConverter.toVector3(roleSyncStatus.state.speed);
		roleStatus.timestamp = client.DataPool.getLocalTime(roleSyncStatus.timestamp);
		lastRotation = cachedTrans.rotation;
		lastStateSyncTime = Time.time;

		initialized = true;
		cachedTrans.position = roleStatus.Pos;
		cachedTrans.rotation = roleStatus.Rot;
	}
	
	/// <summary>
	/// Reset the specified pos and serverTime.
	/// </summary>
	public void Reset(Vec3 pos, float serverTime)
	{
		roleStatus.Pos = pos;
		roleStatus.Speed = Vec3.zero;
		roleStatus.timestamp = serverTime;
		lastRotation = cachedTrans.rotation;
		
		// lastStateSyncTime takes the given time rather than Time.time; while it is ahead of
		// Time.time, Update skips interpolation and HandleRoleStateSync ignores incoming states.
		lastStateSyncTime = roleStatus.timestamp;

		initialized = true;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		initialized = false;
	}
	
	public void HandleRoleStateSync(SRoleSync roleSyncStatus, long serverTime)
	{
		if (!warrior.alive)
		{
			initialized = false;
			return;
		}		
		
		if (lastStateSyncTime > Time.time)
		{
			return;
		}
		
		roleStatus.Pos = BeanConverter.toVector3(roleSyncStatus.state.pos);
		roleStatus.Rot = BeanConverter.toQuatenion(roleSyncStatus.state.quat);
		roleStatus.Speed = 	BeanConverter.toVector3(roleSyncStatus.state.speed);
		roleStatus.timestamp = client.DataPool.getLocalTime(roleSyncStatus.timestamp);
		lastRotation = cachedTrans.rotation;
		lastStateSyncTime = Time.time;

		// Already placed, so only the stored target changes and interpretedLocaltion eases toward
		// it.
		if (initialized)
		{
			return;
		}

		initialized = true;
		cachedTrans.position = roleStatus.Pos;
		cachedTrans.rotation = roleStatus.Rot;
	}
	
	public void OnEnable()
	{
		initialized = false;
	}
	
	void interpretedLocaltion()
	{
		if (!initialized)
		{
			return;
		}

		var curTime = Time.time ;
		// Half the time since the report is used for extrapolation; once that exceeds the sync
		// interval, as when reports stop, the carried speed decays toward zero each frame.
		float timeDelta = (curTime - roleStatus.timestamp) / 2.0f;
		
		if (timeDelta > Config.syncInterval)
		{
			roleStatus.Speed = Vec3.Lerp(roleStatus.Speed, Vec3.zero, Time.deltaTime * 3);
		}
		// Example: with a 0.1 s interval, 0.05 s after the sync the rate is 0.5, halfway from
		// lastRotation to the reported rotation; past one interval it stays at 1.
		float lerpRate = (Time.time - lastStateSyncTime) / Config.syncInterval;
		if (lerpRate > 1)
		{
			lerpRate = 1;
		}
		
		Quaternion rot = Quaternion.Lerp(lastRotation, roleStatus.Rot, lerpRate);
		Vec3 ep = rot.eulerAngles;
		// Only yaw goes onto the transform; pitch goes to animAct instead, mapped from 0..360 to
		// -180..180 so that 350 becomes -10.
		cachedTrans.rotation = Quaternion.Euler(0, ep.y, 0);
		
		if (animAct != null)
		{
			animAct.Pitch = Mathf.Lerp(animAct.pitch, roleStatus.Rot.eulerAngles.x < 180 ? roleStatus.Rot.eulerAngles.x : roleStatus.Rot.eulerAngles.x - 360, lerpRate);
		}
		
		
		var dest = roleStatus.Pos + roleStatus.Speed * timeDelta;
		
		
		
		var pos = Vec3.Lerp(cachedTrans.position, dest, Time.deltaTime * 2);			
		if (character != null && character.enabled)
		{
			var moveDelta = pos - cachedTrans.position;
			character.Move(moveDelta);
		}
		else
		{
			warrior.Destination = dest;
		}
	}
	
	public void Update()
	{
		if (warrior.alive)
		{
			if (Time.time > lastStateSyncTime)
			{
				interpretedLocaltion();
			}
		}
	}
}
