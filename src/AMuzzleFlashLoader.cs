/*
 * Empty MonoBehaviour; `Start` and `Update` have no body.
 */
using UnityEngine;

public class AMuzzleFlashLoader : MonoBehaviour 
{	
    void Start () 
	{
	
	}

	void Update () 
    {
	
	}
}
