using UnityEngine;

/// <summary>
/// Materials loaded from asset bundles keep a copy of their shader that may not run on this
/// device; each is swapped for the installed shader of the same name.
/// </summary>
public class ShaderFilter : MonoBehaviour
{
	public void Start()
	{
		ReplaceShaders(gameObject);
	}

	public static void ReplaceShaders(GameObject go)
	{
		if (go == null) return;
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material == null || material.shader == null) continue;
				Shader shader = Shader.Find(material.shader.name);
				if (shader != null)
				{
					material.shader = shader;
				}
			}
		}
	}
}
