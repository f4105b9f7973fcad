using UnityEngine;

/// <summary>
/// A gun's texture set: the materials its renderers wear with that set, in renderer order. Apply
/// puts them on a copy of the gun; non-null arguments replace the first three.
/// </summary>
public class GunMaterialHolder : MonoBehaviour
{
	public Material[] materials;

	public void Apply(GameObject target, Material first = null, Material second = null, Material third = null)
	{
		if (materials == null)
			return;
		Material[] set = (Material[])materials.Clone();
		Material[] overrides = { first, second, third };
		for (int i = 0; i < overrides.Length && i < set.Length; i++)
		{
			if (overrides[i] != null)
				set[i] = overrides[i];
		}
		Renderer[] renderers = target.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length && i < set.Length; i++)
		{
			renderers[i].sharedMaterial = set[i];
		}
	}
}
