/*
 * Each enable gives the default animation clip a random playback speed within minSpeed..maxSpeed.
 */
using UnityEngine;

public class AnimSpeedRandomizer : MonoBehaviour {
	public float minSpeed, maxSpeed;
		
	public void OnEnable () {
		animation[animation.clip.name].speed = Random.Range(minSpeed, maxSpeed);
	}
}
