using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys the resources registered with it when its object is destroyed.
/// </summary>
public class Releaser : MonoBehaviour
{
	readonly List<Object> resources = new List<Object>();

	public void addAutoReleaseResource(Object resource)
	{
		resources.Add(resource);
	}

	void OnDestroy()
	{
		foreach (Object resource in resources)
		{
			Destroy(resource);
		}
		resources.Clear();
	}
}
