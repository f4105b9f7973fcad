/*
 * Pop-up weapon picker. Show opens the panel and enables weapon buttons from the hero's equipment.
 * Each button passes its equipment position to GameUIFacade.SelectWeapon and closes the panel.
 * Instance is set in Awake and cleared in OnDestroy, and the panel starts hidden.
 */
using UnityEngine;

public class WeaponPanel : MonoBehaviour
{
    public static WeaponPanel Instance{ get; private set; }
    
    public GameObject panel;
    public GameObject close;
    public GameObject mainWeapon;
    public GameObject viceWeapon;
    public GameObject dagger;
    public GameObject grenade;
    public GameObject flash;

    public void Awake()
    {
        Instance     = this;

        NGUITools.SetActive(panel, false);

        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(mainWeapon).onClick += OnMainWeapon;
        UIEventListener.Get(viceWeapon).onClick += OnViceWeapon;
        UIEventListener.Get(dagger).onClick += OnDagger;
        UIEventListener.Get(grenade).onClick += OnGrenade;
        UIEventListener.Get(flash).onClick += OnFlash;
    }

    public void Show(bool visible)
    {
        // Enabled states are refreshed on every show so they match the hero's current equipment
        // and ammo.
        NGUITools.SetActive(panel, visible);
        if (visible)
        {
            EnableWeapons();
        }
    }

    public bool IsVisible
    {
        get { return panel.activeSelf; }
    }

    public void OnDestroy()
    {
        Instance = null;
    }

    void EnableWeapons()
    {
        // Each button reads the hero's equipment at its own position; -1 means nothing is equipped
        // there.
        var data = client.DataPool.HeroData;

        // main weapon
        var mainWeapoinID = data.GetEquipID(11);
        // The main weapon (position 11) is enabled once AGreenGuider is done or HasTakeIn is set;
        // every other button requires IsDone.
        mainWeapon.GetComponent<UIButton>().isEnabled = mainWeapoinID != -1 && (AGreenGuider.IsDone || AGreenGuider.HasTakeIn);

        // vice weapon
        var viceWeaponID = data.GetEquipID(12);
        viceWeapon.GetComponent<UIButton>().isEnabled = AGreenGuider.IsDone && viceWeaponID != -1;

        // dagger
        var daggerID = data.GetEquipID(50);
        dagger.GetComponent<UIButton>().isEnabled = AGreenGuider.IsDone && daggerID != -1;

        // grendade
        var grendade = data.GetEquipID(41);
        // Grenade (41) and flash (42) also need ammo in the clip, so an empty one stays disabled.
        grenade.GetComponent<UIButton>().isEnabled = AGreenGuider.IsDone && grendade != -1 && data.GetAmmoInClip(41) > 0;

        // Flash
        var flashID = data.GetEquipID(42);
        flash.GetComponent<UIButton>().isEnabled = AGreenGuider.IsDone && flashID != -1 && data.GetAmmoInClip(42) > 0;
    }

    void OnClose(GameObject go)
    {
        NGUITools.SetActive(panel, false);
    }

    void OnMainWeapon(GameObject go)
    {
        SelectWeapon(11);
    }

    void OnViceWeapon(GameObject go)
    {
        SelectWeapon(12);
    }

    void OnDagger(GameObject go)
    {
        SelectWeapon(50);
    }

    void OnGrenade(GameObject go)
    {
        SelectWeapon(41);
    }

    void OnFlash(GameObject go)
    {
        SelectWeapon(42);
    }

    void SelectWeapon(int weaponpos)
    {
        GameUIFacade.SelectWeapon(weaponpos);
        // The panel closes after every selection.
        NGUITools.SetActive(panel, false);
    }
}
