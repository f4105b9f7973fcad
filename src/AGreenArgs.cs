using UnityEngine;

/// <summary>
/// The tutorial level's own spawn points; until the tutorial is done, roles are born on these by
/// index.
/// </summary>
public class AGreenArgs : MonoBehaviour
{
	public static AGreenArgs Instance { get; private set; }

	public Transform[] points;

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	/// <summary>
	/// An index out of range takes the nearest point.
	/// </summary>
	public Transform GetTransform(int index)
	{
		return points[Mathf.Clamp(index, 0, points.Length - 1)];
	}
}
