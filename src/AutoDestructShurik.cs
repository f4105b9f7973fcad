/*
 * Every 0.2 seconds after enabling, checks whether the particle system and its children still have
 * live particles. Once none are alive, it hands the object to Spawner.Destroy and stops polling.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructShurik : MonoBehaviour
{
	public bool OnlyDeactivate;
	void OnEnable()
	{
		StartCoroutine(CheckIfAlive ());
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) 
		{
			yield return new WaitForSeconds(0.2f);
			if(!particleSystem.IsAlive(true)) 
			{
				Spawner.Destroy(gameObject);
				break;
			}
		}
	}
}
