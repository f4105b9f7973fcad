using UnityEngine;

/// <summary>
/// The building the players defend in a PvE battle. It is a role of its own (id -5) that monsters
/// attack: each monster hits the point of the wall nearest to it. It shows when born, cracks
/// below half health and bursts when killed.
/// </summary>
public class PVE_Building : MonoBehaviour
{
	public const int RoleID = -5;

	public GameObject whole;
	public GameObject broken;
	public GameObject burst;
	public Collider wall;

	private static PVE_Building instance;

	public void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static bool IsBuild(int roleid)
	{
		return roleid == RoleID;
	}

	public static void Show()
	{
		if (instance == null) return;
		instance.gameObject.SetActive(true);
		SetActive(instance.whole, true);
		SetActive(instance.broken, false);
		SetActive(instance.burst, false);
	}

	public static void Broken()
	{
		if (instance == null) return;
		SetActive(instance.whole, false);
		SetActive(instance.broken, true);
	}

	public static void Burst()
	{
		if (instance == null) return;
		SetActive(instance.whole, false);
		SetActive(instance.broken, false);
		SetActive(instance.burst, true);
	}

	/// <summary>
	/// The point of the wall nearest to the attacking monster.
	/// </summary>
	public static Vector3 Pos(int monsterid)
	{
		if (instance == null) return Vector3.zero;
		Warrior monster = ClientManager.GetPlayer(monsterid);
		Vector3 center = instance.transform.position;
		if (monster == null) return center;
		if (instance.wall != null)
		{
			Bounds b = instance.wall.bounds;
			Vector3 p = monster.trans.position;
			return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
		}
		return center;
	}

	public static void HitWall(Vector3 pos)
	{
		if (Level.Instance != null && !Level.Instance.disposed)
		{
			Level.Instance.AddHitEffect(4, pos, Vector3.up);
		}
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go != null) go.SetActive(active);
	}
}
