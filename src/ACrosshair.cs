using UnityEngine;

/// <summary>
/// The crosshair's spread: it opens (sight grows) each time the hero shoots and closes back to
/// the weapon's resting spread; AGun reads sight to scatter its shots.
/// </summary>
public class ACrosshair : MonoBehaviour
{
	public static bool shooted;
	public static float sight = 2f;

	public Transform top, bottom, left, right;
	public float minSight = 2f;
	public float maxSight = 30f;
	public float openPerShot = 4f;
	public float recover = 20f;

	public void Update()
	{
		if (shooted)
		{
			shooted = false;
			sight = Mathf.Min(maxSight, sight + openPerShot);
		}
		else if (sight > minSight)
		{
			sight = Mathf.Max(minSight, sight - recover * Time.deltaTime);
		}
		Place(top, Vector3.up);
		Place(bottom, Vector3.down);
		Place(left, Vector3.left);
		Place(right, Vector3.right);
	}

	private void Place(Transform bar, Vector3 dir)
	{
		if (bar != null) bar.localPosition = dir * sight;
	}
}
