/*
 * Mirrors the val field into the shared material's _AMultiplier float. Awake seeds val from the
 * material, so nothing is written until val is edited.
 */
using UnityEngine;

public class AmplyfierController : MonoBehaviour {
	public float val;
	float storeVal;
	MeshRenderer _meshRenderer;	
	public void Awake () {
		_meshRenderer = GetComponent<MeshRenderer>();
		val = storeVal = _meshRenderer.sharedMaterial.GetFloat("_AMultiplier");
	}
	public void Update () {		
		if(val != storeVal) {
			storeVal = val;
			_meshRenderer.sharedMaterial.SetFloat("_AMultiplier", val);
		}
	}
}
