using UnityEngine;

/// <summary>
/// The camera the battle is seen through (and its cached transform), and on each third-person
/// role the switch that hides its model when it is far from that camera.
/// </summary>
public class Lod : MonoBehaviour
{
	public const float CullDistance = 120f;

	private static Camera lodCamera;
	public static Transform cacheCameraTrans { get; private set; }

	public static Camera LodCamera
	{
		get { return lodCamera; }
		set
		{
			lodCamera = value;
			cacheCameraTrans = value != null ? value.transform : null;
		}
	}

	private Renderer[] renders;
	private bool visible = true;

	public void Awake()
	{
		renders = GetComponentsInChildren<Renderer>();
	}

	public void LateUpdate()
	{
		if (cacheCameraTrans == null) return;
		bool near = (transform.position - cacheCameraTrans.position).sqrMagnitude < CullDistance * CullDistance;
		if (near != visible)
		{
			visible = near;
			foreach (Renderer r in renders)
			{
				if (r != null) r.enabled = near;
			}
		}
	}

	public void OnDisable()
	{
		if (!visible)
		{
			visible = true;
			foreach (Renderer r in renders)
			{
				if (r != null) r.enabled = true;
			}
		}
	}
}
