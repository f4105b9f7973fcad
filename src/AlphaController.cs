/*
 * Copies the alpha field into the alpha of a named color property on the renderer's shared
 * material, in edit mode too, and writes only after the value has changed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlphaController : MonoBehaviour {
	
	public float alpha;
	public string tintColorName;
	
	int _colorPropID;
	float _storedAlpha;
	MeshRenderer _meshRenderer;
	
	public void Awake () {
		_meshRenderer = GetComponent<MeshRenderer>();	
	}
	
	public void OnEnable () {
		_colorPropID = Shader.PropertyToID(tintColorName);
	}
	
	public void Update () {			
		// _storedAlpha starts at 0, so an alpha within 0.001 of 0 is never written.
		if(_colorPropID != 0 && Mathf.Abs(alpha - _storedAlpha) > 0.001f) {
			Color color = _meshRenderer.sharedMaterial.GetColor(_colorPropID);
			color.a = _storedAlpha = alpha;
			_meshRenderer.sharedMaterial.SetColor(_colorPropID, color);
		}
	}
}
