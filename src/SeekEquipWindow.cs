/*
 * Pre-match equipment window for the seek mode. Render restarts the preparation countdown, renders
 * the weapon carousel and fills the role carousel with available actors. The role carousel starts
 * on the remembered role, or else on the one matching EquipManager.GetActorid(1). Enabling the
 * window resets the selected weapon to the first group. Changing the role tab loads that actor's
 * full body image, and entering the game commits the tentative role index so the next Render
 * starts there.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;
using System.Collections.Generic;

public class SeekEquipWindow : Window
{
    public SeekEquipCarousel equipCarousel;
    public DynamicListCarousel roleCarousel;
    public Countdown countDown;
    public UIButton enterButton;
    private BetterList<int> availActors;
	/// <summary>
	/// roleIndex is the committed role position kept across renders, and tmpRoleIndex follows the
	/// carousel until enter is pressed.
	/// </summary>
	private int roleIndex = -1;
    private int tmpRoleIndex = -1;

    public static void Show()
    {
        WindowMgr.LoadWindow("SeekEquipWindow");
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterButton.gameObject).onClick += OnEnterGame;
        roleCarousel.onActivePosition += onRoleTabChanged;
    }

    public void OnEnable()
    {
        // Resetting the shared SeekEquipItem.Selected here lets tiles rendered later highlight the
        // first group.
        GameUIFacade.onSeekEquip(SeekEquipItem.Selected = GameData.instance.SeekFirstWeaponGroup);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (SeekEquipItem.Hightlight != null)
        {
            SeekEquipItem.Hightlight.SetActive(false);
        }
    }

    void OnEnterGame(GameObject go)
    {
        if (GameUIFacade.onEnter != null)
        {
			roleIndex = tmpRoleIndex;
            GameUIFacade.onEnter();
        }
    }

    void onRoleTabChanged(GameObject previous, GameObject selectedItem, int position)
    {
        UITexture icon = selectedItem.GetComponent<UITexture>();
        if (previous != null)
        {
            UITexture tex = previous.GetComponent<UITexture>();
            // The previous tab's texture is cleared so only the active tab shows a role image.
            tex.mainTexture = null;
        }
        tmpRoleIndex = position;
        StartCoroutine(LoadActor(icon, availActors[position]));
    }

    IEnumerator LoadActor(UITexture icon, int actorid)
    {
        GameUIFacade.onActor(actorid);
        Role role = CsRoleMgr.instance.GetRoleById(actorid);
        string path = CsRoleMgr.instance.GetFullBodyPath(role);

        // A role without a full body path leaves the icon empty, although onActor has already been
        // reported.
        if(path == null)
            yield break;
        AssetLoader assetLoader = WindowMgr.current.loader;
        yield return assetLoader.Load(path);
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        icon.mainTexture = texture;
        icon.transform.localPosition = new Vector3(role.offsetX - 36, 0, 0);
        icon.uvRect = new Rect(0, 0, 1, 1);
    }

    public override IEnumerator Render()
    {
        IsRendering = true;

        countDown.StopJob();
        countDown.time = Status.PrepareRemainTime;
        countDown.StartJob();

        StartCoroutine(equipCarousel.Render());

        if (availActors == null)
            availActors = EquipManager.getAvailActor(SeekEquipSlot.NumOfEquip);

        // If no actor matches, roleIndex stays -1 and is passed to SetActivePosition unchanged.
        if (roleIndex == -1)
        {
            int actorid = EquipManager.GetActorid(1);
            for (int i = 0; i < availActors.size; ++i)
            {
                if (availActors[i] == actorid)
                {
                    roleIndex = i;
                    break;
                }
            }
        }
        tmpRoleIndex = roleIndex;

        roleCarousel.SetItemCount(availActors.size);
        roleCarousel.SetActivePosition(roleIndex, true);
        yield break;
    }
}
