using UnityEngine;

/// <summary>
/// The move stick on the left of the screen: its knob follows the drag, and drops back to the
/// centre when the finger lifts.
/// </summary>
public class RockerPanel : MonoBehaviour
{
	public static RockerPanel Instance { get; private set; }

	public Transform knob;
	public float radius = 60f;

	public void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		Drop();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Drag(float x, float y)
	{
		if (knob == null) return;
		Vector3 offset = new Vector3(x, y, 0f);
		if (offset.magnitude > 1f) offset.Normalize();
		knob.localPosition = offset * radius;
	}

	public void Drop()
	{
		if (knob != null) knob.localPosition = Vector3.zero;
	}
}
