/*
 * On each enable, plays one clip from clips, chosen at random, at a random speed between minSpeed
 * and maxSpeed.
 */
using UnityEngine;

public class AnimRandomizer : MonoBehaviour {
	public AnimationClip[] clips;
	public float minSpeed, maxSpeed;
		
	public void OnEnable () {
		// The integer Range excludes clips.Length, so the index stays inside the array.
		int index = (int)UnityEngine.Mathf.Round( Random.Range(0, clips.Length) );
		AnimationClip clip = clips[index];
		animation.Play( clip.name );
		animation[clip.name].speed = Random.Range(minSpeed, maxSpeed);
	}
}
