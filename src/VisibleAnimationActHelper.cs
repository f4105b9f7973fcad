/*
 * Runs act only while this renderer is visible to a camera, after sampling its animation once.
 */
using UnityEngine;

public class VisibleAnimationActHelper : MonoBehaviour 
{
	[HideInInspector]
	public AnimationAct act;
	
	public void Start()
	{
		act.animation.Sample();
	}
	
	public void OnBecameVisible()
	{
		act.enabled = true;
	}
	
	public void OnBecameInvisible()
	{
		act.enabled = false;
	}
}
