/*
 * Writes the color field into a named color property of the shared material every frame, in edit
 * mode too. This starts once OnEnable has resolved the property ID.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorController : MonoBehaviour {
	
	public Color color;
	public string tintColorName;
	
	int _colorPropID;
	MeshRenderer _meshRenderer;
	
	public void Awake () {
		_meshRenderer = GetComponent<MeshRenderer>();	
	}
	
	public void OnEnable () {
		_colorPropID = Shader.PropertyToID(tintColorName);
	}
	
	[ExecuteInEditMode]
	public void Update () {			
		if(_colorPropID != 0) {
			_meshRenderer.sharedMaterial.SetColor(_colorPropID, color);
		}
	}
}
