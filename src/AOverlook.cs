/*
 * Turns the transform about Y at `speed` degrees per second, with a fixed X tilt, each physics
 * step.
 */
using UnityEngine;

public class AOverlook : MonoBehaviour
{
    private Transform cachedTrans;

    public float angleX;
    public float angleY;
	public float speed = 10f;
	
	void Start()
	{
		cachedTrans = transform;
        cachedTrans.localRotation = Quaternion.Euler(angleX, angleY, 0f);
	}
	
	void FixedUpdate()
	{
		angleY += speed * Time.deltaTime;
        cachedTrans.localRotation = Quaternion.Euler(angleX, angleY, 0f);
	}
}
