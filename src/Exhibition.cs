/*
 * Shows one role at a time as a rotatable 3D model in a modal, with a weapon list and four subjoin
 * lists to try on it. The static SetType calls fill the shared actor, weapon and subjoin lists,
 * and one of them must run before the modal is enabled, because OnEnable loads the actor at the
 * stored index. UpdateRole destroys the current model and starts LoadRole, which places the role
 * prefab on the stage, starts the stand/crouch cycle and refills the five lists. Picking a list
 * entry calls Pick or Hook to change what the model holds or wears. Generation counters end stale
 * animation and firing coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.equip;

public class Exhibition : BaseModal
{
    /// <summary>
    /// Chooses how SetType fills the lists. Display also hides the prev/next buttons in OnEnable
    /// and skips the depot subjoins in Hook.
    /// </summary>
    public enum Type
    {
        Role, Shop, Depot, Group, Display
    }

    /// <summary>
    /// Starting yaw of the model, 15 degrees about the up axis. Clear restores it before each new
    /// model is loaded.
    /// </summary>
    private static readonly Vector3 InitAngles = 15f * Vector3.up;
    /// <summary>
    /// Fixed stage position. It is reapplied on enable and on every drag, so dragging only rotates
    /// the model and never moves the stage.
    /// </summary>
    private static readonly Vector3 StageOffset = new Vector3(0.3f, -1f, 0f);

    /// <summary>
    /// Static state that SetType writes before the modal opens and the instance reads. An actorIdx
    /// of -1 means no actor is chosen, and OnDisable puts it back to -1.
    /// </summary>
    private static Type type = Type.Role;
    private static int actorIdx = -1;

    /// <summary>
    /// actors holds the role ids that prev/next cycle through. weapons holds the item ids offered
    /// in the weapon list. subjoins maps an equip position to an item id, and that id takes
    /// priority over the depot one in GetSubjoins and Hook.
    /// </summary>
    private static readonly List<int> actors = new List<int>();
    private static readonly List<int> weapons = new List<int>();
    private static readonly Dictionary<int, int> subjoins = new Dictionary<int, int>();

    /// <summary>
    /// Item id stored under key 11 in the equip map of equip 0. It is the weapon offered whenever
    /// no other weapon is given.
    /// </summary>
    private static int weaponid { get { return EquipManager.GetEquip(0).equipmap[11]; } }
    /// <summary>
    /// Requires actorIdx to be a valid index into actors.
    /// </summary>
    private static int actorId { get { return actors[actorIdx]; } }

    /// <summary>
    /// Clears all shared state and refills it for the chosen mode. para is a role id for Role, an
    /// item id for Shop and Depot, and an equip id for Group.
    /// </summary>
    public static void SetType(Type t, int para)
    {
        type = t;
        actors.Clear();
        weapons.Clear();
        subjoins.Clear();
        actorIdx = -1;
        switch (type)
        {
            case Type.Role:
                weapons.Add(weaponid);
                foreach (Role role in CsRoleMgr.instance.prototypes)
                {
                    // Skips a role whose gem is negative unless EquipManager contains its id, so
                    // only the remaining roles can be cycled.
                    if (role.gem < 0 && !EquipManager.Contain(role.id))
                        continue;
                    actors.Add(role.id);
                }
                // IndexOf returns -1 when para is not in the list. The check at the end then falls
                // back to the first actor.
                actorIdx = actors.IndexOf(para);
                break;
            case Type.Shop:
            case Type.Depot:
                // A subjoin item goes into subjoins and the default weapon is offered. Any other
                // item is offered as the weapon itself.
                AppendItem(para);
                actors.AddRange(EquipManager.AllHumans);
                break;
            case Type.Group:
                actors.AddRange(EquipManager.AllHumans);
                // With a known equip, offers the items under keys 11 and 12, plus key 50 when it
                // is present. Otherwise only the default weapon is offered.
                Equip equip = EquipManager.GetEquip(para);
                if (equip != null)
                {
                    weapons.Add(equip.equipmap[11]);
                    weapons.Add(equip.equipmap[12]);
                    if (equip.equipmap.ContainsKey(50))
                        weapons.Add(equip.equipmap[50]);
                }
                else
                {
                    weapons.Add(weaponid);
                }
                break;
        }
        // Shop, Depot and Group never set actorIdx, so they always start at the first actor.
        if (actorIdx < 0) actorIdx = 0;
    }

    /// <summary>
    /// Shows exactly one actor, with the given weapons and the items from the subjoin map.
    /// </summary>
    public static void SetType(int actorid, SubjoinMap subjoin, List<int> weapon)
    {
        type = Type.Display;
        actors.Clear();
        actors.Add(actorid);
        // Always 0, because actorid is the only entry.
        actorIdx = actors.IndexOf(actorid);

        weapons.Clear();
        weapons.AddRange(weapon);

        subjoins.Clear();
        foreach (KeyValuePair<int, int> pair in subjoin.subjoins)
        {
            // push is false, so a subjoin does not also add the default weapon; the weapons come
            // only from the weapon argument.
            AppendItem(pair.Value, false);
        }
    }

    /// <summary>
    /// Unknown ids are ignored. Subjoins are keyed by equip position, so a later item for the same
    /// position replaces the earlier one.
    /// </summary>
    private static void AppendItem(int para, bool push = true)
    {
        Item item = GameData.instance.getItem(para);
        if (item == null)
            return;
        if (Judger.IsSubjoin(item))
        {
            subjoins[item.equipPos] = para;
            if (push)
                weapons.Add(weaponid);
        }
        else
        {
            weapons.Add(para);
        }
    }

    public GameObject platform;
    public Transform stage;
    /// <summary>
    /// The weapon list and the four subjoin lists. Their selection events drive Pick and Hook.
    /// </summary>
    public ExhibitList weaponLib, headLib, faceLib, spineLib, pelvisLib;
    public UILabel rname, rstate;
    public UIImageButton prev, next, close;
    public GameObject muzzleFlash1, muzzleFlash2;
	public GameObject naviPanel;
    /// <summary>
    /// Remembers whether the navigation panel was visible, so OnDisable can restore it.
    /// </summary>
    private bool panelVisible;
    public GameObject background;
    public GameObject loadingGo;
    /// <summary>
    /// Current yaw of the model. Dragging changes it, and each newly loaded model is given it.
    /// </summary>
    private Vector3 localAngles = InitAngles;

    private UILabel titleHead, titleFace, titleSpine, titleTrail;
    /// <summary>
    /// True while LoadRole runs. It blocks role switching and dragging.
    /// </summary>
    private bool loading;
    private Warrior warrior;
    /// <summary>
    /// Seconds into the current pose cycle of RandomAction.
    /// </summary>
    private float elapseTime;

    /// <summary>
    /// randomIndex and fireIndex are generation counters: each new RandomAction or FireTask
    /// increments its counter and ends every earlier loop that holds an older value.
    /// </summary>
    private int randomIndex;
    /// <summary>
    /// Current pose in the cycle: 0 none, 1 standing, 2 crouching.
    /// </summary>
    private int state;
    private int fireIndex;

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(stage.gameObject).onDrag += OnStageDrag;
        UIEventListener.Get(prev.gameObject).onClick += OnPrev;
        UIEventListener.Get(next.gameObject).onClick += OnNext;
        UIEventListener.Get(close.gameObject).onClick += OnClose;

        weaponLib.onItemSelected += OnWeaponSelected;
        headLib.onItemSelected += OnSubjoinSelected;
        faceLib.onItemSelected += OnSubjoinSelected;
        spineLib.onItemSelected += OnSubjoinSelected;
        pelvisLib.onItemSelected += OnSubjoinSelected;
        
        // The subjoin lists show no highlight on selection.
        headLib.highlightPrefab = faceLib.highlightPrefab = spineLib.highlightPrefab = pelvisLib.highlightPrefab = null;

        // Each list's parent needs a child named Title with a UILabel. The labels show the chosen
        // item name or a fallback text.
        titleHead = headLib.transform.parent.FindChild("Title").GetComponent<UILabel>();
        titleFace = faceLib.transform.parent.FindChild("Title").GetComponent<UILabel>();
        titleSpine = spineLib.transform.parent.FindChild("Title").GetComponent<UILabel>();
        titleTrail = pelvisLib.transform.parent.FindChild("Title").GetComponent<UILabel>();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        stage.localPosition = StageOffset;

        // Display mode has a single actor, so navigation is hidden.
        prev.gameObject.SetActive(Type.Display != type);
        next.gameObject.SetActive(Type.Display != type);
        
        // force bypasses UpdateRole's same-index and loading checks; without it nothing would
        // load, since actorIdx already equals the target.
        UpdateRole(actorIdx, true, true);

        // Hides the current window and the navigation panel while the modal is up. OnDisable
        // restores both.
        WindowMgr.HideCurrent();

        panelVisible = naviPanel.activeSelf;
        naviPanel.SetActive(false);

        background.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // After this reset SetType must run again before the next enable, because UpdateRole reads
        // actors[actorIdx].
        Clear();
        actorIdx = -1;
        loading = false;
        loadingGo.SetActive(false);
        randomIndex = 0;
        fireIndex = 0;

        naviPanel.SetActive(panelVisible);

        WindowMgr.ShowCurrent();
    }

    private void Clear()
    {
        localAngles = InitAngles;
        if (warrior != null)
        {
            if (warrior.arsenal != null)
            {
                // Removes the completion callbacks before the model is destroyed, so pending
                // switches or hooks no longer call back into this modal.
                warrior.arsenal.SwitchCompleted = null;
                warrior.arsenal.HookCompleted = null;
            }
            Object.Destroy(warrior.gameObject);
            warrior = null;
        }
    }

    private void OnStageDrag(GameObject go, Vector2 delta)
    {		
		stage.localPosition = StageOffset;
		if (loading)
			return;
		
        if (warrior != null)
        {
            // Turns half a degree per unit of horizontal drag. A drag of 40 to the right moves the
            // yaw from 15 to -5.
            localAngles.y -= delta.x * 0.5f;
            warrior.transform.localEulerAngles = localAngles;
        }
    }

    private void OnPrev(GameObject go)
    {
        // Wraps from the first actor to the last. With 3 actors, index 0 goes to 2. changed is
        // false, so the 0.3 s wait is skipped and the weapon selection can be kept.
        int idx = actorIdx - 1;
        if (idx < 0)
            idx = actors.Count - 1;

        UpdateRole(idx, false);
    }

    private void OnNext(GameObject go)
    {
        // Wraps from the last actor back to index 0.
        int idx = actorIdx + 1;
        if (idx > actors.Count - 1)
            idx = 0;

        UpdateRole(idx, false);
    }

    private void OnClose(GameObject go)
    {
        Clear();
        ModalMgr.Hide(this);
        // Shows the background again here, while OnDisable restores the panel and window.
        background.SetActive(true);
    }

    /// <summary>
    /// Unless forced, ignores calls during a load or for the actor already shown. Clear runs before
    /// actorIdx changes, so the old model is gone before the new load starts.
    /// </summary>
    private void UpdateRole(int idx, bool changed = true, bool force = false)
    {
        if (!force)
        {
            if (loading || actorIdx == idx)
                return;
        }

        Clear();

        actorIdx = idx;
        StartCoroutine(LoadRole(CsRoleMgr.instance.GetRoleById(actorId), changed));
    }

    private IEnumerator LoadRole(Role role, bool changed)
    {
        loading = true;
        loadingGo.SetActive(true);

        if (changed)
        {
            // Waits 0.3 s first when changed is true, as it is on enable.
            yield return new WaitForSeconds(0.3f);
        }

        yield return StartCoroutine(loader.LoadRole(false, role));

        // Stops if another actor was chosen while the assets loaded.
        if (actorId != role.id)
            yield break;

        rname.text = role.name;
        // rstate is shown only for actors the player does not own.
        rstate.gameObject.SetActive(!EquipManager.IsOwnedActor(role.id));

        GameObject prototype = AssetLoader.getRoleResource(role, false);

        if (prototype != null)
        {
            GameObject roleObj = (GameObject)Instantiate(prototype);
            roleObj.name = role.tp;
            warrior = roleObj.GetComponent<Warrior>();

            Transform subjoinTrans = roleObj.transform;
            subjoinTrans.parent = stage;
            subjoinTrans.localPosition = Vector3.zero;
            subjoinTrans.localScale = Vector3.one;
            // Keeps the current drag rotation, which Clear has just reset to the start angle.
            subjoinTrans.localEulerAngles = localAngles;

            ShaderFilter.ReplaceShaders(roleObj);

            // Incrementing randomIndex here ends any earlier cycle.
            StartCoroutine(RandomAction(role));

            // Turns off every collider on the display model.
            foreach (var col in warrior.colliders)
                col.enabled = false;

            elapseTime = 0;
            TPSOfflineBehaviour tpsBehaviour = roleObj.GetComponent<TPSOfflineBehaviour>() ?? roleObj.AddComponent<TPSOfflineBehaviour>();
			tpsBehaviour.Init();
            Locomation locomotion = roleObj.GetComponent<Locomation>();
            if (locomotion != null)
            {
                locomotion.Reset();
            }

            warrior.EnableViewing(role);
            // Reshape only acts on zombie models.
            Reshape();

            // the weapon library
            if (changed || role.camp == (int)Camp.Zombie || weaponLib.selectedItem == null)
            {
                // Rebuilds the weapon list when the actor changed, for zombie roles, or when
                // nothing is selected.
                List<ExhibitData> weapondatas = GetWeapons(role);
                weaponLib.SetDataSouce(weapondatas);
                weaponLib.Reset(true);
                StartCoroutine(weaponLib.RenderTask());
            }
            else if (weaponLib.selectedItem != null)
            {
                // Same selection on a new model: the selected weapon is applied again through
                // Pick.
                OnWeaponSelected(weaponLib.selectedItem);
            }

            // Each subjoin list gets zero or one entry from GetSubjoins. An empty list sets its
            // title to a fixed text from TextPool.
            List<ExhibitData> datas = GetSubjoins(role.id, (int)SubjoinTag.Head);
            headLib.SetDataSouce(datas);
            headLib.Reset(true);
            StartCoroutine(headLib.RenderTask());
            if (datas.Count < 1)
                titleHead.text = TextPool.GetConcept(99);
                

            datas = GetSubjoins(role.id, (int) SubjoinTag.Face);
            faceLib.SetDataSouce(datas);
            faceLib.Reset(true);
            StartCoroutine(faceLib.RenderTask());
            if (datas.Count < 1)
                titleFace.text = TextPool.GetConcept(100);

            datas = GetSubjoins(role.id, (int) SubjoinTag.Spine);
            spineLib.SetDataSouce(datas);
            spineLib.Reset(true);
            StartCoroutine(spineLib.RenderTask());
            if (datas.Count < 1)
                titleSpine.text = TextPool.GetConcept(101);

            datas = GetSubjoins(role.id, (int) SubjoinTag.Pelvis);
            pelvisLib.SetDataSouce(datas);
            pelvisLib.Reset(true);
            StartCoroutine(pelvisLib.RenderTask());
            if (datas.Count < 1)
                titleTrail.text = TextPool.GetConcept(102);
        }

        // Also reached when the prefab is missing, which leaves the stage empty.
        loading = false;
        loadingGo.SetActive(false);
    }

    /// <summary>
    /// Cycles the model through 6 s standing and 6 s crouching, repeating every 12 s. For Task or
    /// Bandit roles each pose change also starts a firing burst. state makes each pose start once
    /// per phase: at 7 s state turns to 2 and the crouch starts once.
    /// </summary>
    private IEnumerator RandomAction(Role role)
    {
        elapseTime = 0;
        state = 0;
        int tmpIndex = ++randomIndex;
        while (tmpIndex == randomIndex)
        {
            // Waits one frame.
            yield return 0;
            elapseTime += Time.deltaTime;
            if (warrior != null)
            {
                if (elapseTime < 6)
                {
                    if (state == 1)
                        continue;
                    state = 1;
                    warrior.StandInView();
                    if (role.camp == (int)Camp.Task || role.camp == (int)Camp.Bandit)
                        StartCoroutine(FireTask(Random.Range(0.4f, 0.8f), Random.Range(2f, 3f)));
                }
                else if (elapseTime < 12)
                {
                    if (state == 2)
                        continue;
                    state = 2;
                    warrior.CrouchInView();
                    if (role.camp == (int)Camp.Task || role.camp == (int)Camp.Bandit)
                        StartCoroutine(FireTask(Random.Range(0.4f, 0.8f), Random.Range(2f, 3f)));
                }
                else
                {
                    // At 12 s the cycle resets, so the next frame starts the stand phase again.
                    elapseTime = 0;
                    state = 0;
                }
            }
        }
    }

    /// <summary>
    /// After delay, fires for duration seconds, one shot every ShootFreq plus 0.1 s. Each shot
    /// attaches a muzzle flash when the weapon's type has one.
    /// </summary>
    private IEnumerator FireTask(float delay, float duration)
    {
        int tmpIndex = ++fireIndex;
        yield return new WaitForSeconds(delay);
        if (warrior != null && warrior.weapon != null)
        {
            GameObject muzzle = GetMuzzleFlash(warrior.weapon.muzzleFlashType);
            // With ShootFreq 0.2, shots are 0.3 s apart, so a 2 to 3 s burst fires about 7 to 10
            // times.
            float idle = warrior.weapon.ShootFreq + 0.1f;
            float end = Time.time + duration;
            while (tmpIndex == fireIndex && Time.time < end)
            {
                warrior.weapon.Attack();
                if (muzzle != null)
                    warrior.weapon.AttachMuzzleFlash(muzzle);
                yield return new WaitForSeconds(idle);
                // Ends the burst if the model or weapon is gone after a wait.
                if (warrior == null || warrior.weapon == null)
                    yield break;
            }
            // Half the time, a burst that was not superseded ends with FillBulletBegin.
            if (tmpIndex == fireIndex && warrior != null && warrior.weapon != null &&
                Random.Range(0f, 1f) < 0.5f)
                warrior.weapon.FillBulletBegin();
        }
    }

    /// <summary>
    /// Maps the weapon's flash type to one of the two assigned objects. Other types get no flash.
    /// </summary>
    private GameObject GetMuzzleFlash(MuzzleFlashType type)
    {
        switch (type)
        {
            case MuzzleFlashType.Type_1:
                return muzzleFlash1;
            case MuzzleFlashType.Type_2:
                return muzzleFlash2;
            default:
                return null;
        }
    }

    private void OnWeaponSelected(BaseListItem<ExhibitData> item)
    {
        Pick(item.data.id);
    }

    /// <summary>
    /// Rebuilds every hook through Hook rather than applying only the clicked item, then shows the
    /// item's name in the title for its position.
    /// </summary>
    private void OnSubjoinSelected(BaseListItem<ExhibitData> item)
    {
        Role role = CsRoleMgr.instance.GetRoleById(actorId);
        Hook(role);

        Item it = GameData.instance.getItem(item.data.id);
        if (it == null) return;
        switch (it.equipPos)
        {
            case (int)SubjoinTag.Head:
                titleHead.text = it.name;
                break;
            case (int)SubjoinTag.Face:
                titleFace.text = it.name;
                break;
            case (int)SubjoinTag.Spine:
                titleSpine.text = it.name;
                break;
            case (int)SubjoinTag.Pelvis:
                titleTrail.text = it.name;
                break;
        }
    }

    private void ShaderItem(GameObject go)
    {
        ShaderFilter.ReplaceShaders(go);
    }

    /// <summary>
    /// The arsenal switches to the item. ShaderItem runs when the switch completes, so the shaders
    /// of the new object are replaced.
    /// </summary>
    private void Pick(int id)
    {
        if (warrior != null)
        {
            warrior.arsenal.Pick(id);
            warrior.arsenal.SwitchCompleted = ShaderItem;
        }
    }

    private void Reshape()
    {
        if (warrior != null && warrior.isZombie)
        {
            warrior.arsenal.ReshapeZombie(warrior.RoleInfo);
            warrior.arsenal.SwitchCompleted = ShaderItem;
        }
    }

    /// <summary>
    /// Drops the current hooks. It then collects the role's depot subjoins (skipped in Display) and
    /// afterwards the entries in subjoins. A later entry for the same key replaces an earlier one,
    /// so subjoins take priority over depot entries. A subjoin with an actorPart goes to
    /// ViewSpecialSubjoins instead of being hooked.
    /// </summary>
    private void Hook(Role role)
    {
        if (warrior == null)
            return;
        warrior.arsenal.DropHooks();
        Dictionary<int, int> hooking = new Dictionary<int, int>();
        LinkedList<string> specificSubjoin = new LinkedList<string>();
        if (type != Type.Display)
        {
            Dictionary<int, int> equipping = DepotManager.GetSubjoin(role.id);
            if (equipping != null)
            {
                foreach (KeyValuePair<int, int> pair in equipping)
                {
                    Subjoin subjoin = GameData.instance.GetSubjoin(pair.Value);
                    if (subjoin == null) continue;
                    if (!string.IsNullOrEmpty(subjoin.actorPart))
                        specificSubjoin.AddLast(subjoin.actorPart);
                    else
                        hooking[pair.Key] = pair.Value;
                }
            }
        }
        foreach (KeyValuePair<int, int> pair in subjoins)
        {
            Subjoin subjoin = GameData.instance.GetSubjoin(pair.Value);
            if (subjoin == null) continue;
            if (!string.IsNullOrEmpty(subjoin.actorPart))
                specificSubjoin.AddLast(subjoin.actorPart);
            else
                hooking[pair.Key] = pair.Value;
        }
        if (hooking.Count > 0)
        {
            // Copies the ids into an array in dictionary order for arsenal.Hook.
            int[] subjoin = new int[hooking.Count];
            int index = 0;
            foreach (KeyValuePair<int, int> pair in hooking)
            {
                subjoin[index++] = pair.Value;
            }
            warrior.arsenal.Hook(role.gender, subjoin);
            warrior.arsenal.HookCompleted = ShaderItem;
        }
        warrior.ViewSpecialSubjoins(specificSubjoin);
    }

    /// <summary>
    /// Returns zero or one entry: the subjoins entry for pos if one exists, otherwise the depot
    /// subjoin unless that is -1.
    /// </summary>
    private List<ExhibitData> GetSubjoins(int actorid, int pos)
    {
        List<ExhibitData> datas = new List<ExhibitData>();
        if (subjoins.ContainsKey(pos))
        {
            datas.Add(new ExhibitData { id = subjoins[pos], type = ExhibitData.Type.Item });
        }
        else
        {
            int subjoin = DepotManager.GetSubjoin(actorid, pos);
            if (subjoin != -1)
                datas.Add(new ExhibitData { id = subjoin, type = ExhibitData.Type.Item });
        }
        return datas;
    }

    /// <summary>
    /// Zombie roles get an empty list. Other roles get every id in weapons, duplicates included.
    /// </summary>
    private List<ExhibitData> GetWeapons(Role role)
    {
        List<ExhibitData> datas = new List<ExhibitData>();
        if (role.camp != (int)Camp.Zombie)
        {
            foreach (int wp in weapons)
            {
                datas.Add(new ExhibitData { id = wp, type = ExhibitData.Type.Item });
            }
        }
        return datas;
    }
}
