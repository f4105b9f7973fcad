using UnityEngine;

/// <summary>
/// The "Login" scene of the default platform: account name and password, kept by GlobalConfigs,
/// then the game server login through SdkHandler.
/// </summary>
public class LoginPanel : MonoBehaviour
{
	public UIInput account;
	public UIInput password;
	public UIButton login;

	public void Start()
	{
		account.text = GlobalConfigs.UserName;
		password.text = GlobalConfigs.Password;
		UIEventListener.Get(login.gameObject).onClick += OnLogin;
	}

	private void OnLogin(GameObject sender)
	{
		GlobalConfigs.UserName = account.text;
		GlobalConfigs.Password = password.text;
		PlayerPrefs.Save();
		SdkHandler.Instance.SdkLoginSuccess();
	}
}
