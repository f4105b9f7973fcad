using System.Globalization;
using UnityEngine;
using client;
using client.data;

/// <summary>
/// The hero's action buttons: jump, crouch, throw a grenade (with how many are left), reload,
/// pick up the weapon lying underfoot and open the weapon picker (WeaponPanel). Each presses the
/// matching GameUIFacade hook.
/// </summary>
public class Operations : MonoBehaviour
{
	public static Operations Instance { get; private set; }

	public GameObject jump;
	public UIImageButton crouch;
	public GameObject grenade;
	public UILabel grenadeNum;
	public GameObject reload;
	public GameObject pick;
	public GameObject weapon;

	public void Awake()
	{
		Instance = this;
		UIEventListener.Get(jump).onClick += OnJump;
		UIEventListener.Get(crouch.gameObject).onClick += OnCrouch;
		UIEventListener.Get(grenade).onClick += OnGrenade;
		UIEventListener.Get(reload).onClick += OnReload;
		UIEventListener.Get(pick).onClick += OnPick;
		UIEventListener.Get(weapon).onClick += OnWeapon;
		NGUITools.SetActive(pick, false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void OnEnable()
	{
		RefreshGrenades();
	}

	public void SetCrouch(bool crouched)
	{
		crouch.isPressed = crouched;
	}

	public void HidePick()
	{
		NGUITools.SetActive(pick, false);
	}

	public void HideAll()
	{
		HidePick();
		SetCrouch(false);
	}

	/// <summary>
	/// The grenade button shows the grenades left in the grenade slots; with none it is hidden.
	/// </summary>
	public void RefreshGrenades()
	{
		PlayerData data = DataPool.HeroData;
		int count = 0;
		if (data != null)
		{
			count = data.GetAmmoInClip(41) + data.GetAmmoNum(41) + data.GetAmmoInClip(42) + data.GetAmmoNum(42);
		}
		grenadeNum.text = count.ToString(CultureInfo.InvariantCulture);
		NGUITools.SetActive(grenade, count > 0);
	}

	void OnJump(GameObject go)
	{
		if (GameUIFacade.onJump != null) GameUIFacade.onJump();
	}

	void OnCrouch(GameObject go)
	{
		if (GameUIFacade.onPoseClick != null) GameUIFacade.onPoseClick();
	}

	void OnGrenade(GameObject go)
	{
		if (GameUIFacade.onThrowGrenade != null) GameUIFacade.onThrowGrenade();
	}

	void OnReload(GameObject go)
	{
		if (GameUIFacade.onBulletFill != null) GameUIFacade.onBulletFill();
	}

	void OnPick(GameObject go)
	{
		if (GameUIFacade.onPickWeapon != null) GameUIFacade.onPickWeapon(-1);
	}

	void OnWeapon(GameObject go)
	{
		if (WeaponPanel.Instance != null) WeaponPanel.Instance.Show(!WeaponPanel.Instance.IsVisible);
	}
}
