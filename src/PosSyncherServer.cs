/*
 * Reports the local warrior's position, speed and rotation over UDP once per sync interval while
 * it is alive and joined. The loop runs while the component is enabled. A lost room connection
 * disables it, and a login success re-enables it, which restarts the loop through OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.gclient;
using com.syvanex.protocol;
using com.syvanex.protocol.MSG;
using com.syvinex.math;
using Vec3 = UnityEngine.Vector3;
using Vec4 = UnityEngine.Quaternion;
using UnityEngine;

public class PosSyncherServer : MonoBehaviour
{
	Warrior warrior;
	internal Transform cachedTrans;
	internal Transform cameraTrans;
	Vector3 replacerPos;
	float replaceDestTime;
	
	public void SetReplacePos(Vector3 pos, float destTime)
	{
		replacerPos = pos;
		replaceDestTime = destTime;
	}
	
	public void Awake()
	{
		warrior = GetComponent<Warrior>();
		cachedTrans = transform;

		RoomServer.Instance.ConnectionLost += Disnable;
		RoomServer.Instance.LoginSuccess += Enable;
	}
	
	void SendSyncPackage(bool urgent = false)
	{
		if (HideSeek.Locked)
		{
			return;
		}
		Vec3 speed;
		Vec3 pos;
		// Until replaceDestTime passes, the position from SetReplacePos is reported with zero
		// speed in place of the real one.
		if (Time.time < replaceDestTime)
		{
			speed = Vec3.zero;
			pos = replacerPos;
		}
		else
		{
			speed = warrior.Speed;
			pos = cachedTrans.position;
		}
		
		var posbean = BeanConverter.toBean(pos);
		
		if (cameraTrans == null)
		{
			var camera = Camera.main;
			if (camera != null)
			{
				cameraTrans = camera.transform;
			}
			else
			{
				// Without a main camera, nothing is sent this round.
				return;
			}
		}
		
		// The user's own warrior reports the camera's rotation; a PropTrans, when set, overrides
		// either.
		var rot = warrior.isUser ? cameraTrans.rotation : cachedTrans.rotation;
		if (warrior.PropTrans != null)
		{
			rot = warrior.PropTrans.rotation;
		}
		var rotbean = BeanConverter.toBean(rot);
		
		var speedVecBean = BeanConverter.toBean(speed);
		var state = new RoleSyncStatus(rotbean, posbean, speedVecBean);
		var p = new CsRoleStatusReport(warrior.roleid,state,(byte)(urgent?1:0));
		UdpChannel.instance.Send(p);
	}
	
	public void OnEnable()
	{
		var camera = Camera.main;
		if (camera != null)
		{
			cameraTrans = camera.transform;
		}
		
		StartCoroutine(PositionSyncTask());
	}
	
	public void OnDestroy()
	{
		RoomServer.Instance.ConnectionLost -= Disnable;
		RoomServer.Instance.LoginSuccess -= Enable;
		StopAllCoroutines();
	}
	
	void Enable(int code)
	{
		enabled = true;
	}
	
	void Disnable(bool isServerClose, ConnectionServer.State state)
	{
		enabled = false;
	}

	IEnumerator PositionSyncTask()
	{
		// The first package after start, or after any interval spent dead or not joined, is
		// flagged urgent.
		bool urgent = true;
		while (enabled)
		{
			yield return new WaitForSeconds(Config.syncInterval);
			if (warrior.alive && Status.Joined)
			{
				SendSyncPackage(urgent);
				urgent = false;
			}
			else
			{
				urgent = true;
			}
		}
	}
}
