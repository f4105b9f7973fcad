/*
 * Equips a warrior's models: weapons, zombie or monster hands, and accessories hung on head, spine
 * and pelvis bones. Pick stores the ammo state and starts SwitchGunTask, which destroys the
 * current weapon and loads a first-person prefab for the local user or a third-person prefab for
 * others. After the load, results from superseded requests are discarded, then the weapon is
 * parented, bound to the warrior through Attach, and SwitchCompleted is raised. switchIndex is a
 * shared generation counter: every switch, reshape or Drop bumps it, so pending loads abandon
 * themselves. Hook loads accessories one after another and tracks one per equip position in
 * subjoins.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using client;
using client.data;

/// <summary>
/// 武器堡垒
/// </summary>
public class AArsenal : MonoBehaviour {
    private const string FPSRBone = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/BoneWeapon";
    private const string FPSLBone = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/BoneWeapon";
    private const string FPSBone2 = "BoneWeapon";
    private const string TPWeaponBone = "Bone_S_weapon";
    private const string TPRBoneWeapon = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/" + TPWeaponBone;
    private const string TPLBoneWeapon = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/" + TPWeaponBone + "_L";
    private const string Head = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head";
    private const string Spine2 = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2";
    private const string Pelvis = "Bip01/Bip01 Pelvis";
    /// <summary>
    /// Small downward nudge applied to the first-person hand model in AssembleFps.
    /// </summary>
    private static readonly Vector3 FPS_OFFSET = new Vector3(0, -0.01f, 0);

    public Transform BoneWeapon { get; private set; }
    public Transform BoneHead { get; private set; }
    public Transform BoneSpine2 { get; private set; }
    public Transform BonePelvis { get; private set; }
    /// <summary>
    /// The id of the weapon held before the current one, kept by SwitchGunTask and Drop; -1 until
    /// then.
    /// </summary>
    public int WeaponID { get; private set; }
    public AWeapon weapon { get; private set; }

    public Transform attachPoint;
    public Warrior warrior;

    /// <summary>
    /// Head, spine and pelvis bones are found by recursive name search, so the skeleton hierarchy
    /// may vary. attachPoint falls back to this transform, and the warrior to one on this object or
    /// a parent.
    /// </summary>
    protected void Awake()
    {
        WeaponID = -1;
        BoneHead = Util.FindChildrenRecursive(transform, "Bip01 Head");
        BoneSpine2 = Util.FindChildrenRecursive(transform, "Bip01 Spine2");
        BonePelvis = Util.FindChildrenRecursive(transform, "Bip01 Pelvis");
        if (attachPoint == null)
            attachPoint = transform;
        if (warrior != null) return;
        warrior = GetComponent<Warrior>() ?? NGUITools.FindInParents<Warrior>(gameObject);
    }

    /// <summary>
    /// Callbacks are cleared on disable, so listeners must subscribe again after the object is
    /// re-enabled.
    /// </summary>
    protected void OnDisable()
    {
        SwitchCompleted = null;
        HookCompleted = null;
    }

    /// <summary>
    /// Uses the level's loader while a Level exists, otherwise the loader of the current modal
    /// dialog.
    /// </summary>
    private AssetLoader Loader
    {
        get { return Level.Instance != null ? Level.Instance.AssetLoader : ModalMgr.currentDialog.loader; }
    }

    private string mGunName;
    private int gender;
    /// <summary>
    /// Only for the local user: resets this transform, sets the field of view to 45 when
    /// skillSpeedPlus is effectively zero (under 0.01) and to 50 otherwise, stops FOV tweens, and
    /// sends sight and telescope off events.
    /// </summary>
    private void ResetCamera()
    {
        if (warrior.isUser)
        {
            var trans = transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            float fov = Mathf.Abs(warrior.skillSpeedPlus) < 0.01f ? 45f : 50;
            var camera = Lod.LodCamera;
            if (camera != null)
            {
                var tween = camera.GetComponent<TweenFOV>();
                if (tween != null) tween.enabled = false;
                camera.fieldOfView = fov;
                camera.transform.localRotation = Quaternion.identity;
                if (Warrior.FriendMarkCamera != null)
                {
                    tween = Warrior.FriendMarkCamera.GetComponent<TweenFOV>();
                    // The friend-mark camera's tween is destroyed, whereas the main camera's tween
                    // is only disabled.
                    if (tween != null)
                        Destroy(tween);
                    Warrior.FriendMarkCamera.fieldOfView = fov;
                }
                EventManager.Dispatch(Events.Sight_Light, false);
                EventManager.Dispatch(Events.Sight_Telescope, false);
            }
        }
    }
    /// <summary>
    /// The last requested weapon and ammo state, written by Pick and passed to AWeapon.Attach; -1
    /// before any Pick.
    /// </summary>
    private int weaponid = -1;
    private int ammoid = -1;
    private int ammoReserve = -1;
    private int ammoInClip = -1;
    /// <summary>
    /// Generation counter: coroutines capture it and compare after each load. Wrapping on overflow
    /// does no harm, since only equality is tested.
    /// </summary>
    private uint switchIndex;
    private int lastGunTexId;
    private IEnumerator SwitchGunTask(int id, string gunName, int texid)
    {
        ResetCamera();
        // Taking the new generation here invalidates any earlier switch or reshape still loading.
        uint tempIndex = ++switchIndex;
        var loader = Loader;
        if (weapon != null)
        {
            // Only conventional or melee weapons are remembered as the previous weapon.
            if (Judger.IsConventionalByID(weapon.id) || Judger.IsMeleeByID(weapon.id))
                WeaponID = weapon.id;
            string weaponName = weapon.name;
            // The first-person asset is released only when the new gun's name is not a prefix of
            // the old weapon's name, so switching to the same gun keeps its loaded asset.
            if (warrior.isUser && !weaponName.StartsWith(gunName) && !string.IsNullOrEmpty(mGunName))
            {
                loader.ReleaseFpsPrefab(mGunName, lastGunTexId, gender, true);
            }
            Destroy(weapon.gameObject);
            mGunName = null;
            weapon = null;
        }
        gender = warrior.gender;
        lastGunTexId = texid;
        if (warrior.isUser)
        {
            yield return StartCoroutine(loader.LoadFpsPrefab(gunName, texid, warrior.gender));
            // Abandons the result if another switch or Drop happened during the load, or if Pick
            // has since asked for a different weapon.
            if (tempIndex != switchIndex || id != weaponid) yield break;
            var gun = AssetLoader.getFpsResource(gunName, warrior.gender);
            if (gun == null) yield break;
            // A loaded asset whose name differs from the requested one makes the hero quit via
            // Commander.Quit.
            if (!gun.name.Equals(gunName)) { 
                Commander.Quit(DataPool.HeroID);
                yield break;
            }
            // Dead or zombified warriors get no gun, even after a successful load.
            if (warrior.alive && !warrior.isZombie)
            {
                GameObject weaponObj = (GameObject)Instantiate(gun);
                var matHolder = AssetLoader.GetFpsMaterialHolder(gunName, texid);
                if (matHolder != null)
                {
                    matHolder.Apply(weaponObj, null, null, null);
                }
                weapon = weaponObj.GetComponent<AWeapon>() as AWeapon;
                mGunName = gunName;
                AssembleFps();
                Attach(id);
                if (SwitchCompleted != null)
                    SwitchCompleted(weaponObj);
            }
        }
        else
        {
            yield return StartCoroutine(loader.LoadGunPrefab(gunName, texid));
            if (tempIndex != switchIndex || id != weaponid) yield break;
            if (warrior.alive && !warrior.isZombie)
            {
                var prototype = AssetLoader.GetTpsGunPrefab(gunName);
                var gunObj = Spawner.Create(prototype, false, true);
                mGunName = gunName;
                weapon = gunObj.GetComponent<AWeapon>();
                var matHolder = AssetLoader.GetTpsMaterialHolder(gunName, texid);
                if (matHolder != null)
                {
                    matHolder.Apply(gunObj, null, null, null);
                }
                // The third-person gun's box collider becomes a trigger, so it does not push other
                // physics objects.
                var boxCollider = weapon.GetComponent<BoxCollider>();
                if (boxCollider != null)
                    boxCollider.isTrigger = true;
                var weaponTrans = weapon.transform;
                var attachTrans = this.attachPoint;
                // Third-person guns sit on attachPoint rotated -90 degrees around Y; weapon 711021
                // instead goes on the left-hand bone rotated +90.
                int angle = -90;
                if (id == 711021)
                {
                    attachTrans = transform.FindChild(TPLBoneWeapon);
                    angle = 90;
                }
                weaponTrans.position = attachTrans.position;
                weaponTrans.rotation = attachTrans.rotation;
                weaponTrans.parent = attachTrans;
                weaponTrans.localPosition = Vector3.zero;
                weaponTrans.localRotation = Quaternion.Euler(0, angle, 0);
                weaponTrans.localScale = Vector3.one;
                // For third-person guns the muzzle bone lives inside the gun model, not in the
                // skeleton.
                BoneWeapon = weaponTrans.FindChild(TPWeaponBone);
                if (DataPool.IsRobot(warrior.roleid))
                {
                    var bot = warrior.GetComponent<Robot>();
                    bot.EquipWeapon(id);
                }
                Attach(id);
                if (SwitchCompleted != null)
                    SwitchCompleted(gunObj);
            }
        }
    }
    /// <summary>
    /// Adds a monster hand only when nothing is equipped, and binds it with the player's monsterid.
    /// Unlike the other paths it neither bumps switchIndex nor loads assets.
    /// </summary>
    public void ReshapeMonster(Role role)
    {
        if (weapon == null)
        {
            weapon = new GameObject("MonsterHand").AddComponent<AMonsterHand>();
            int monsterid = DataPool.GetPlayerData(warrior.roleid).monsterid;
            AssembleTps();
            Attach(monsterid);
        }
    }
    private IEnumerator ReshapeTask(Role role)
    {
        ResetCamera();
        var loader = Loader;
        uint tempIndex = ++switchIndex;
        if (weapon != null)
        {
            // Unlike SwitchGunTask, a reshape releases the first-person asset whenever one is
            // recorded.
            if (!string.IsNullOrEmpty(mGunName))
            {
                loader.ReleaseFpsPrefab(mGunName, lastGunTexId, gender, true);
            }
            Destroy(weapon.gameObject);
            weapon = null;
        }
        int propertyid = role.bioProperty;
        mGunName = null;
        if (warrior.isUser)
        {
            // The local user loads a first-person bio model and a death model, for example role.tp
            // "abc" gives "model/death/abcDeath".
            string path = new StringBuilder("model/biofps/").Append(role.fpBio).ToString();
            string deathPath = new StringBuilder("model/death/").Append(role.tp).Append("Death").ToString();
            yield return loader.Load(path, false);
            yield return loader.Load(deathPath, false);
            if (tempIndex != switchIndex) yield break;
            // Continues only if the warrior is still alive and still a zombie after loading.
            if (!warrior.alive || !warrior.isZombie) yield break;
            
            var hand = AssetLoader.getResource<GameObject>(path);
            var weaponObj = (GameObject)Instantiate(hand);
            weapon = weaponObj.GetComponent<AWeapon>();
            AssembleFps();
        }
        else
        {
            if (warrior.isZombie)
            {
                // Other players get a model-less BioHand component, and only while they are
                // zombies.
                GameObject biohand = new GameObject("BioHand");
                weapon = biohand.AddComponent<ABiochemHand>();
            }
            AssembleTps();
        }
        // Binds with the role's bioProperty id instead of a weapon id.
        Attach(propertyid);
    }
    private void AssembleFps()
    {
        var weaponTrans = weapon.transform;
        weaponTrans.parent = attachPoint;
        weaponTrans.localScale = Vector3.one;
        weaponTrans.localPosition = Vector3.zero;
        weaponTrans.localRotation = Quaternion.identity;
        // Expects the hand rig as the first child; the weapon bone is searched on the right hand,
        // then the left hand, then as a direct child named BoneWeapon.
        var handtrans = weaponTrans.GetChild(0);
        handtrans.localPosition = FPS_OFFSET;
        BoneWeapon = handtrans.Find(FPSRBone);
        if (BoneWeapon == null)
            BoneWeapon = handtrans.FindChild(FPSLBone);
        if (BoneWeapon == null)
            BoneWeapon = handtrans.FindChild(FPSBone2);
    }
    private void AssembleTps()
    {
        var weaponTrans = weapon.transform;
        weaponTrans.parent = attachPoint;
        weaponTrans.localScale = Vector3.one;
        weaponTrans.localPosition = Vector3.zero;
        weaponTrans.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// On a dead warrior nothing is attached and Drop clears the weapon and hooks instead. For
    /// remote players who are crouched, OnAction(2) is issued after attaching.
    /// </summary>
    private void Attach(int id)
    {
        if (warrior.alive)
        {
            if (weapon != null)
            {
                weapon.Attach(warrior, id, ammoid, ammoReserve, ammoInClip);
            }
            if (!warrior.isUser)
            {
                var playerdata = DataPool.GetPlayerData(warrior.roleid);
                if (playerdata != null && playerdata.crouched)
                {
                    warrior.OnAction(2);
                }
            }
        }
        else
        {
            Drop();
        }
    }
    /// <summary>
    /// Ids unknown to GameData are ignored and the current weapon stays. Ammo values default to 0.
    /// </summary>
    public void Pick(int weaponid, int ammoid = 0, int ammoReserve = 0, int ammoInClip = 0)
    {
        var item = GameData.instance.getItem(weaponid);
        if (item != null)
        {
            this.weaponid = weaponid;
            this.ammoid = ammoid;
            this.ammoReserve = ammoReserve;
            this.ammoInClip = ammoInClip;
            StartCoroutine(SwitchGunTask(weaponid, item.resource, item.tex));
        }
    }
    public void ReshapeZombie(Role role)
    {
        StartCoroutine(ReshapeTask(role));
    }
    /// <summary>
    /// Destroys the weapon immediately rather than at frame end, releases the user's first-person
    /// asset, and bumps switchIndex so any load in flight discards its result. Hooks are dropped
    /// too unless includeHooks is false.
    /// </summary>
    public void Drop(bool includeHooks = true)
    {
        if (weapon != null)
        {
            DestroyImmediate(weapon.gameObject);
            if (warrior.isUser && !string.IsNullOrEmpty(mGunName))
            {
                var loader = Level.Instance.AssetLoader;
                loader.ReleaseFpsPrefab(mGunName, lastGunTexId, gender, true);
            }
            WeaponID = weapon.id;
            weapon = null;
            mGunName = null;
            switchIndex++;
        }
        if (includeHooks)
            DropHooks();
    }
    public void Hook(int gender, IEnumerable<int> items)
    {
        StartCoroutine(LoadAllSubjoin(gender, items));
    }
    /// <summary>
    /// Accessory objects keyed by item equipPos; LoadSubjoin keeps one per position.
    /// </summary>
    internal readonly Dictionary<int, GameObject> subjoins = new Dictionary<int, GameObject>();
    public void DropHooks()
    {
        foreach (var item in subjoins)
        {
            Spawner.Destroy(item.Value, false);
        }
        subjoins.Clear();
    }
    /// <summary>
    /// Loads items one at a time in order, then clears HookCompleted, so that callback only covers
    /// one Hook call.
    /// </summary>
    protected IEnumerator LoadAllSubjoin(int gender, IEnumerable<int> items)
    {
        foreach (int itemid in items)
        {
            yield return StartCoroutine(LoadSubjoin(gender, itemid));
        }
        HookCompleted = null;
    }

    public System.Action<GameObject> SwitchCompleted;
    public System.Action<GameObject> GrenadeHooked;
    public System.Action<GameObject> HookCompleted;
    /// <summary>
    /// Builds the model name from the item's resource and a gender suffix: "02" for gender 0,
    /// otherwise "01", e.g. resource "hat" with gender 0 gives "hat02".
    /// </summary>
    protected IEnumerator LoadSubjoin(int gender, int itemid)
    {
        string tagname = gender == 0 ? "02" : "01";
        var item = GameData.instance.getItem(itemid);
        if (item != null)
        {
            tagname = string.Format("{0}{1}", item.resource, tagname);
            Transform link = null;
            // Positions 101 and 104 go on the head, 102 on the upper spine, 103 on the pelvis; any
            // other position leaves link null and loads nothing.
            switch (item.equipPos)
            {
                case 101:
                    link = BoneHead;
                    break;
                case 104:
                    link = BoneHead;
                    break;
                case 102:
                    link = BoneSpine2;
                    break;
                case 103:
                    link = BonePelvis;
                    break;
            }
            // Skips when the bone already carries a child with this name; the check repeats after
            // loading, because another load may have finished in the meantime.
            if (link == null || link.FindChild(tagname) != null) yield break;

            string path = string.Format("model/subjoin/{0}", tagname);
            var loader = Loader;
            yield return loader.Load(path, true);
            GameObject prototype = AssetLoader.getResource<GameObject>(path);
            if (prototype != null)
            {
                if (link.FindChild(tagname) != null) yield break;
                // Living non-zombie warriors only; a zombie state after the load discards the
                // accessory.
                if (!warrior.alive || warrior.isZombie) yield break;

                GameObject oldsubjoin;
                // A different accessory at the same equip position is destroyed and replaced.
                if (subjoins.TryGetValue(item.equipPos, out oldsubjoin))
                {
                    Spawner.Destroy(oldsubjoin, false);
                    subjoins.Remove(item.equipPos);
                }
                var subjoinObj = Spawner.Create(prototype, false, true);
                subjoins[item.equipPos] = subjoinObj;
                subjoinObj.name = tagname;
                var subjoinTrans = subjoinObj.transform;
                subjoinTrans.parent = link;
                subjoinTrans.localPosition = Vector3.zero;
                subjoinTrans.localScale = Vector3.one;
                // Accessories are tilted 90 degrees around X relative to their bone.
                subjoinTrans.localRotation = Quaternion.Euler(90, 0, 0);
                if (HookCompleted != null)
                    HookCompleted(subjoinObj);
            }
        }
    }
    /// <summary>
    /// Relays an attached grenade object to GrenadeHooked listeners, if any.
    /// </summary>
    public void OnGrenadeAttached(GameObject go)
    {
        if (GrenadeHooked != null)
            GrenadeHooked(go);
    }
}
