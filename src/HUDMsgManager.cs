using UnityEngine;

/// <summary>
/// The holder of the HUD's messages; SdkHandler destroys it when it goes itself.
/// </summary>
public class HUDMsgManager : MonoBehaviour
{
	public static HUDMsgManager Instance { get; private set; }

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
