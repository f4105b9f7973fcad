/*
 * Scene component that exposes itself as Instance while alive and holds the object named "Spawn".
 * Awake registers it, OnDestroy clears it, and a level load dispatches RangeLevelSuccess.
 */
using UnityEngine;

public class RangeLevel : MonoBehaviour
{
	protected void Awake()
	{
		RangeLevel.Instance = this;
		this.spawn = GameObject.Find("Spawn");
	}

	protected void OnDestroy()
	{
		RangeLevel.Instance = null;
		base.StopAllCoroutines();
	}

	protected void OnLevelWasLoaded(int level)
	{
		EventManager.Dispatch(Events.RangeLevelSuccess, Application.loadedLevelName);
	}

	public Transform Spawn
	{
		get
		{
			return this.spawn.transform;
		}
	}

	public void SetSpawn(bool visible = false)
	{
		this.spawn.SetActive(visible);
	}

	public static RangeLevel Instance { get; private set; }

	private GameObject spawn;
}
