using System.Collections;
using System.Collections.Generic;
using com.syvanex.gclient;
using com.syvanex.protocol;
using com.syvanex.protocol.MSG;
using com.syvinex.math;
using Vec3 = UnityEngine.Vector3;
using Vec4 = UnityEngine.Quaternion;

using UnityEngine;

/// <summary>
/// Reports monster positions over the room connection, sending less often as more monsters are
/// alive.
/// </summary>
public class SyncMonsterPosToServer : MonoBehaviour
{

	Warrior warrior;
	Transform cachedTrans;
	
	/// <summary>
	/// Gets or sets the freq sync. In second.
	/// </summary>
	/// <value>
	/// The freq sync.
	/// </value>
	public static float FreqSync = 1;
	
	
	public void Awake()
	{
		cachedTrans = transform;
		warrior = GetComponent<Warrior>();
	}
	
	public void OnEnable()
	{
		// Subscribed in OnEnable and removed in OnDisable so the handler never stacks up across
		// repeated enables.
		RoomServer.Instance.ConnectionLost += Disable;
		
		StartCoroutine(PositionSyncTask());
	}
	
	public void OnDisable()
	{
		RoomServer.Instance.ConnectionLost -= Disable;
		StopAllCoroutines();
	}
	
	public void OnDestroy()
	{
		RoomServer.Instance.LoginSuccess -= Enable;
	}
	
	void Enable(int code)
	{
		RoomServer.Instance.LoginSuccess -= Enable;
		enabled = true;
	}
	
	void Disable(bool isServerClose, ConnectionServer.State state)
	{
		// What the lost connection stops, the next login starts again.
		RoomServer.Instance.LoginSuccess += Enable;
		enabled = false;
	}

	IEnumerator PositionSyncTask()
	{
		while (enabled)
		{
			if (warrior.alive)
			{
				SendSyncPackage();
			}

			// One second per 20 living monsters, at least 1 s, e.g. 60 monsters gives a 3 s
			// period.
			float disCount = ClientManager.AliveMonsters.Count / 20f;
			if (disCount < 1f)
			{
				disCount = 1f;
			}
			yield return new WaitForSeconds(disCount);
		}
	}

	void SendSyncPackage()
	{
		var pos = cachedTrans.position;
		var rot = cachedTrans.rotation;
		var launch = new MonsterPosSync(warrior.roleid, BeanConverter.toBean(pos), BeanConverter.toBean(rot));
		RoomServer.Instance.Send(launch);
	}
}
