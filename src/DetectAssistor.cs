using UnityEngine;

/// <summary>
/// The hero's aim assist. Detecting looks for the nearest living enemy within a narrow angle of
/// the view's heading (whatever his height: one beside the hero is far below the eye) with nothing
/// in between; TouchRotator then turns the view toward its body
/// (HitPoint) at FocusSpeed until it is Aimed.
/// </summary>
public class DetectAssistor : MonoBehaviour
{
	const float DetectRange = 60f;
	const float DetectAngle = 10f;
	const float AimAngle = 0.5f;
	const int BlockMask = (1 << 0) | (1 << 20);

	private static Warrior hero;
	private static Warrior target;

	public static bool Detected { get; private set; }
	public static Vector3 HitPoint { get; private set; }

	public void Awake()
	{
		hero = GetComponent<Warrior>();
	}

	public void OnDestroy()
	{
		if (hero == GetComponent<Warrior>())
		{
			hero = null;
			target = null;
			Detected = false;
		}
	}

	public static Warrior Detecting()
	{
		Detected = false;
		target = null;
		Transform view = Lod.cacheCameraTrans;
		if (hero == null || !hero.alive || view == null) return null;

		float best = float.MaxValue;
		foreach (Warrior w in ClientManager.AllPlayers)
		{
			if (w == null || w == hero || !w.alive || w.Invisible || Util.IsSimilar(hero.side, w.side)) continue;
			Vector3 offset = w.BodyPosition - view.position;
			float distance = offset.magnitude;
			if (distance > DetectRange || distance >= best) continue;
			Vector3 heading = view.forward, level = offset;
			heading.y = level.y = 0f;
			if (Vector3.Angle(heading, level) > DetectAngle) continue;
			if (!Visible(view.position, w)) continue;
			best = distance;
			target = w;
		}
		if (target != null)
		{
			Detected = true;
			HitPoint = target.BodyPosition;
		}
		return target;
	}

	/// <summary>
	/// The focus may go on while its target lives and can be seen.
	/// </summary>
	public static bool Allowable
	{
		get
		{
			Transform view = Lod.cacheCameraTrans;
			return target != null && target.alive && view != null && Visible(view.position, target);
		}
	}

	public static bool Aimed
	{
		get
		{
			Transform view = Lod.cacheCameraTrans;
			return Detected && view != null && Vector3.Angle(view.forward, HitPoint - view.position) < AimAngle;
		}
	}

	/// <summary>
	/// Degrees per second the view turns toward the target: quick near, slower far away.
	/// </summary>
	public static float FocusSpeed(float distance)
	{
		return Mathf.Lerp(120f, 30f, Mathf.Clamp01(distance / DetectRange));
	}

	private static bool Visible(Vector3 from, Warrior w)
	{
		Vector3 offset = w.BodyPosition - from;
		return !Physics.Raycast(from, offset, offset.magnitude, BlockMask);
	}
}
