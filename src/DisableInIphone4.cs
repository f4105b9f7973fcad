/*
 * Component whose empty Awake adds no behaviour.
 */
using UnityEngine;

public class DisableInIphone4 : MonoBehaviour {
	void Awake () {
	}
}
