/*
 * After start, sends a PlayerAnnounce with the user id over UdpChannel every half second until the
 * GameObject is destroyed or deactivated.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.gclient;

public class PlayerAnnouncer : MonoBehaviour {
	
	public IEnumerator Start()
	{
	    while(true)
	    {
	        UdpChannel.instance.Send(new PlayerAnnounce(UserManager.GetUserId()));
	        yield return new WaitForSeconds(0.5f);
	    }
	}
}
