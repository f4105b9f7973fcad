/*
 * Makes a sprite jitter like a level meter. Each physics step sets its height or width to a random
 * value between half and all of the scale it had in Awake.
 */
using System;
using UnityEngine;

public class AudioWaveEffect : MonoBehaviour
{
	public bool isVertical;
	UISprite sprite;
	float awakeSize;
	void Awake()
	{
		sprite = GetComponent<UISprite>();
		awakeSize = isVertical ? sprite.transform.localScale.y : sprite.transform.localScale.x;
	}
	
	void FixedUpdate()
	{
		if (isVertical)
		{
			transform.localScale = new Vector3( transform.localScale.x, UnityEngine.Random.Range( awakeSize / 2f, awakeSize ), transform.localScale.z);	
		}
		else
		{
			transform.localScale= new Vector3( UnityEngine.Random.Range( awakeSize / 2f, awakeSize), transform.localScale.y, transform.localScale.z   );	
		}
	}
}
