/*
 * Applies item-mode props to players: timed buffs, instant refills and two-slot active skills.
 * ProcessPropEffect checks a prop's type and either queues a skill for the local user or runs a
 * handler from the buffHandler table; for the four passive types, that handler starts or extends a
 * PassiveBuff task on the Warrior. UseSkill runs a queued skill, whose handler only measures
 * positions and sends a request to the room server. The Do* methods play out a skill's result:
 * they teleport players, apply damage and spawn effects. The static skills array, curBuf and
 * curBuffDestTime hold state for the local user.
 */
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;
using System.Collections;
using com.syvanex.gclient;
using client;
using client.data;

public class ItemModeLogic
{
	/// <summary>
	/// Types below TypeBufBounds count as passive buffs, and a warrior keeps one of these in
	/// passiveBuff. TypeTelesport through TypeDirectionalRocket are active skills.
	/// </summary>
	public const int TypeInvicible = 1;
	public const int TypeSpeedup = 2;
	public const int TypeRage = 3;
	public const int TypeInvisible = 4;
	public const int TypeBufBounds = 5;
	public const int TypeReFillAmmo = 5;
	public const int TypeReFillHP = 6;
	public const int TypeTelesport = 7;
	public const int TypeShockWave = 8;
	public const int TypeNuclearExplore = 9;
	public const int TypeFlashExplore = 10;
	public const int TypeDirectionalRocket = 11;
	public const int TypeAddHP = 15;

	delegate void BuffHandler(int roleId, Warrior role, int leftTime);
	/// <summary>
	/// Maps a prop type to the handler ProcessPropEffect runs; it is filled once in the static
	/// constructor.
	/// </summary>
	static readonly Dictionary<int, BuffHandler> buffHandler = new Dictionary<int, BuffHandler>();
	/// <summary>
	/// Maps a skill prop type to the handler UseSkill runs with the prop id.
	/// </summary>
	static readonly Dictionary<int, System.Action<int>> skillHandlers = new Dictionary<int, System.Action<int>>();

	/// <summary>
	/// The local user's two skill slots. Slot 1 shifts into slot 0 when slot 0 is used.
	/// </summary>
	public static readonly Prop[] skills = new Prop[2];

	/// <summary>
	/// Last passive buff applied to the local user; curBuffDestTime is the Time.time at which it
	/// ends. Both are set by ProcessPropEffect.
	/// </summary>
	public static Prop curBuf;
	public static float curBuffDestTime;

	/// <summary>
	/// A timed buff that lives on a Warrior as a LifeTask. Start must run before Extend: it sets
	/// destTime and starts the CheckFinish coroutine on the warrior, which releases the buff when
	/// time runs out. Subclasses supply the visible effect in DoStart and DoExtend.
	/// </summary>
	internal abstract class PassiveBuff: Warrior.LifeTask
	 {
		protected int roleId;
		protected Warrior warrior;
		protected float destTime;

		internal PassiveBuff(int roleId, Warrior warrior)
		{
			this.roleId = roleId;
			this.warrior = warrior;
		}

		public abstract void DoStart(int leftTime);
		public abstract void DoExtend(int leftTime);

		public void Start(int leftTime)
		{
			destTime = Time.time + leftTime;
			Coroutine = warrior.StartCoroutine(CheckFinish());
			DoStart(leftTime);
		}

		/// <summary>
		/// Replaces the end time with now plus extendedTime rather than adding to it. The running
		/// CheckFinish picks up the new end when it wakes, so no second coroutine is started.
		/// </summary>
		public void Extend(int extendedTime)
		{
			destTime = Time.time + extendedTime;
			DoExtend(extendedTime);
		}

		/// <summary>
		/// With active true, the task also removes itself from the warrior. The hero's panel entry
		/// is cleared, and passiveBuff is reset only if it still points to this buff.
		/// </summary>
		public override void Release(bool active = true)
		{
			base.Release(active);
			if (active)
				warrior.RemoveTask(this);
			if (roleId == DataPool.HeroID)
				ItemModePanel.Instance.RemoveCurrentBuf();
			if (warrior.passiveBuff == this)
				warrior.passiveBuff = null;
		}

		/// <summary>
		/// Sleeps until destTime, then checks again, because Extend may have moved it. Example: a
		/// buff started at 10 s with 5 s left has destTime 15; an Extend at 13 s with 5 moves it to
		/// 18, so the wake at 15 finds 3 s left and waits again before Release.
		/// </summary>
		protected virtual IEnumerator CheckFinish()
		{
			float diffTime = destTime - Time.time;
			while (diffTime > 0)
			{
				yield return new WaitForSeconds(diffTime);
				diffTime = destTime - Time.time;
			}
			Release();
		}
	}

	class InvicibleTask : PassiveBuff
	{
		public InvicibleTask(int roleId, Warrior warrior)
			: base(roleId, warrior)
		{
		}

		/// <summary>
		/// Marks the player invincible. The local user gets a screen overlay; other warriors get a
		/// shield effect on their transform that lasts leftTime.
		/// </summary>
		public override void DoStart(int leftTime)
		{
		    PlayerData playerData = DataPool.GetPlayerData(roleId);
		    if (playerData!=null)
		        playerData.invincible = true;
		    if (warrior.isUser){
		        ACacheEffects.Add("P_ShieldScreen");
		    }
		    else
				Level.Instance.AddSkillEffect(warrior.trans, "P_Shield", leftTime, true);
		}

		/// <summary>
		/// Only other warriors need the shield effect renewed with the new duration; the user's
		/// screen overlay stays until Release.
		/// </summary>
		public override void DoExtend(int extendedTime)
		{
			if (!warrior.isUser)
				Level.Instance.AddSkillEffect(warrior.trans, "P_Shield", extendedTime, true);
		}

		/// <summary>
		/// Undoes DoStart: clears the invincible flag and removes whichever effect DoStart added.
		/// </summary>
		public override void Release(bool isActive = true)
		{
			base.Release(isActive);
            PlayerData playerData = DataPool.GetPlayerData(roleId);
            if (playerData != null)
                playerData.invincible = false;
		    if (warrior.isUser){
		        ACacheEffects.Remove("P_ShieldScreen");
		    }
			else
                Level.RemoveSkillEffect(warrior.trans, "P_Shield");
		}
	}

	class RageTask : PassiveBuff
	{
		public RageTask(int roleId, Warrior warrior)
			: base(roleId, warrior)
		{
		}

		/// <summary>
		/// No stat changes here, only the attack screen overlay for the user or the attack effect
		/// for other warriors.
		/// </summary>
		public override void DoStart(int leftTime)
		{
		    if (warrior.isUser){
		        ACacheEffects.Add("P_AttackScreen");
		    }
			else
                Level.Instance.AddSkillEffect(warrior.trans, "P_Attackincrease", leftTime, true);
		}

		public override void DoExtend(int extendedTime)
		{
			if (!warrior.isUser)
                Level.Instance.AddSkillEffect(warrior.trans, "P_Attackincrease", extendedTime, true);
		}

		public override void Release(bool isActive = true)
		{
			base.Release(isActive);
            if (warrior.isUser){
		        ACacheEffects.Remove("P_AttackScreen");
		    }
			else
                Level.RemoveSkillEffect(warrior.trans, "P_Attackincrease");
		}
	}

	class SuperSpeedTask : PassiveBuff
	{
		public SuperSpeedTask(int roleId, Warrior warrior)
			: base(roleId, warrior)
		{
		}

		/// <summary>
		/// Sets the skill speed bonus to 2. For the user outside sighting mode, it also widens the
		/// view and friend-mark cameras to a field of view of 95 over 0.5 s.
		/// </summary>
		public override void DoStart(int leftTime)
		{
			warrior.skillSpeedPlus = 2f;
		    if (warrior.isUser){
		        ACacheEffects.Add("P_SpeedScreen");
		        if (!DataPool.isSighting)
		        {
		            TweenFOV.Begin(Lod.LodCamera.gameObject, 0.5f, 95f);
		            if (Warrior.FriendMarkCamera != null)
		                TweenFOV.Begin(Warrior.FriendMarkCamera.gameObject, 0.5f, 95f);
		        }
		    }
		    else {
				Level.Instance.AddSkillEffect(warrior.trans, "P_Speed", leftTime, true);
            }
		}

		public override void DoExtend(int extendedTime)
		{
		    if (!warrior.isUser) {
                Level.Instance.AddSkillEffect(warrior.trans, "P_Speed", extendedTime, true);
		    }
		}

		/// <summary>
		/// Drops the speed bonus to 0 and, for the user outside sighting mode, tweens the field of
		/// view back to 45 over 0.3 s.
		/// </summary>
		public override void Release(bool isActive = true)
		{
			base.Release(isActive);
			warrior.skillSpeedPlus = 0;
		    if (warrior.isUser){
		        ACacheEffects.Remove("P_SpeedScreen");
                if (!DataPool.isSighting)
                {
                    TweenFOV.Begin(Lod.LodCamera.gameObject, 0.3f, 45f);
                    if (Warrior.FriendMarkCamera != null)
                        TweenFOV.Begin(Warrior.FriendMarkCamera.gameObject, 0.3f, 45f);
                }
		    }
		    else
                Level.RemoveSkillEffect(warrior.trans, "P_Speed");
		}
	}

	class InvisableTask : PassiveBuff
	{
		private InvisableEffect effect;

		public InvisableTask(int roleId, Warrior warrior)
			: base(roleId, warrior)
		{
		}

		/// <summary>
		/// Reuses the warrior's InvisableEffect or adds one. For warriors on the other side from
		/// the local room side, the effect is initialised with 0 and 0.3. Other warriors get
		/// alphaLerp 0, while the user instead hears a sound. The effect carries its own destTime.
		/// </summary>
		public override void DoStart(int leftTime)
		{
			effect = warrior.GetComponent<InvisableEffect>() ?? warrior.cachedGo.AddComponent<InvisableEffect>();
			if (CurrentRoom.instance.selfSide != warrior.side)
				effect.Init(0, 0.3f);
		    if (!warrior.isUser){
		        effect.alphaLerp = 0;
		    }
		    else
		    {
		        AudioClip clip = AudioTools.FromSource("Sound/Prop/Prop_Invisible");
		        if (clip!=null)
		            AudioManager.PlayAudio(clip, Vector3.zero, 0.5f,false,false);
		    }
            effect.Attach(warrior);
            effect.destTime = Time.time + leftTime;

            warrior.Invisible = true;
		}

		/// <summary>
		/// If the effect is null, extending falls back to a full DoStart with the new time.
		/// </summary>
		public override void DoExtend(int extendedTime)
		{
			if (effect != null)
				effect.destTime = Time.time + extendedTime;
			else
				DoStart(extendedTime);
		}

		public override void Release(bool active = true)
		{
			base.Release(active);
			if (effect != null)
				Object.DestroyImmediate(effect);

			warrior.Invisible = false;
		}
	}

	/// <summary>
	/// All four passive handlers share this shape. They extend a running task of the same class, or
	/// else create one, start it and add it to the warrior. Then they record it as passiveBuff so
	/// the next passive prop can release it.
	/// </summary>
	static void HandleInvicible(int roleId, Warrior role, int leftTime)
	{
		var buff = role.GetTask<InvicibleTask>();
		if (buff != null)
			buff.Extend(leftTime);
		else
		{
			buff = new InvicibleTask(roleId, role);
			buff.Start(leftTime);
			role.AddTask(buff);
		}
		role.passiveBuff = buff;
	}

	static void HandleSpeedup(int roleId, Warrior role, int leftTime)
	{
		var buff = role.GetTask<SuperSpeedTask>();
		if (buff != null)
			buff.Extend(leftTime);
		else
		{
			buff = new SuperSpeedTask(roleId, role);
			buff.Start(leftTime);
			role.AddTask(buff);
		}
		role.passiveBuff = buff;
	}

	static void HandleRage(int roleId, Warrior role, int leftTime)
	{
		var buff = role.GetTask<RageTask>();
		if (buff != null)
			buff.Extend(leftTime);
		else
		{
			buff = new RageTask(roleId, role);
			buff.Start(leftTime);
			role.AddTask(buff);
		}
		role.passiveBuff = buff;
	}

	static void HandleInvisable(int roleId, Warrior role, int leftTime)
	{
		var buff = role.GetTask<InvisableTask>();
		if (buff != null)
			buff.Extend(leftTime);
		else
		{
			buff = new InvisableTask(roleId, role);
			buff.Start(leftTime);
			role.AddTask(buff);
		}
		role.passiveBuff = buff;
	}

	/// <summary>
	/// Instant prop: no task is created and leftTime is ignored.
	/// </summary>
	public static void HandleRefillAmmo(int roleId, Warrior role, int leftTime)
	{
		ClientManager.FillBullet(roleId);
	}

	/// <summary>
	/// Fills HP through the client manager, then plays the heal feedback without the callboard
	/// notice.
	/// </summary>
	public static void HandleRefillHP(int roleId, Warrior role, int leftTime)
	{
	    ClientManager.FillHP(roleId);
        HandleAddHP(roleId, role, leftTime, false);
	}

    public static void HandleAddHP(int roleId, Warrior role, int leftTime)
    {
        HandleAddHP(roleId, role, leftTime, true);
    }

    /// <summary>
    /// Shared heal feedback. The user hears a heal sound and, when notify is set, sees callboard
    /// message 9013. Every player gets a 5 s recovery effect, whatever leftTime is.
    /// </summary>
    private static void HandleAddHP(int roleId, Warrior role, int leftTime, bool notify)
    {
        if (role.isUser)
        {
            AudioClip clip = AudioTools.FromSource("Sound/Prop/Heal");
            if (clip != null)
                AudioManager.PlayAudio(clip, Vector3.zero, 0.5f, false, false);
            if (notify){
                Callboard.Show(9013);
            }
        }
        var roleItem = ClientManager.GetPlayer(roleId);
        Level.Instance.AddSkillEffect(roleItem.trans, "Zombie_Recovery", 5f, true);
    }

    /// <summary>
    /// Returns true only when a buff handler ran; skill types 7 to 11, unknown types and players
    /// not found return false. For the local user, skill types are also queued into a slot. For
    /// passive types, the running passive buff is released first, and a negative leftTime falls
    /// back to the prop's own time. Example: a type 2 prop with time 10 and leftTime -1 starts a 10
    /// s speed buff, and for the user sets curBuffDestTime to now plus 10.
    /// </summary>
    public static bool ProcessPropEffect(int roleId, int propId, int leftTime = -1)
	{
		Prop prop = GameData.instance.GetProp(propId);

		bool passive = prop.type < TypeBufBounds;

		Warrior roleItem = ClientManager.GetPlayer(roleId);
		if (roleItem == null)
			return false;

		if (prop.type >= TypeTelesport && prop.type <= TypeDirectionalRocket)
		{
			if (roleItem.isUser)
				AddSkill(prop);
		}
		else
		{
		    BuffHandler buffHandle;
		    if (buffHandler.TryGetValue(prop.type, out buffHandle))
		    {
		            
                if (passive && roleItem.passiveBuff != null)
					roleItem.passiveBuff.Release();

				leftTime = leftTime < 0 ? prop.time : leftTime;
				buffHandle(roleId, roleItem, leftTime);

				if (roleItem.isUser && passive)
				{
					ItemModePanel.Instance.AddBuf(prop, leftTime);
					curBuf = prop;
					curBuffDestTime = Time.time + leftTime;
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Registers each handler once; Dictionary.Add throws if two entries share a key.
	/// </summary>
	static ItemModeLogic()
	{
		buffHandler.Add(TypeInvicible, HandleInvicible);
		buffHandler.Add(TypeSpeedup, HandleSpeedup);
		buffHandler.Add(TypeRage, HandleRage);
		buffHandler.Add(TypeInvisible, HandleInvisable);
		buffHandler.Add(TypeReFillAmmo, HandleRefillAmmo);
		buffHandler.Add(TypeReFillHP, HandleRefillHP);
        buffHandler.Add(TypeAddHP, HandleAddHP);

		skillHandlers.Add(TypeDirectionalRocket, OnDirectionalRocket);
		skillHandlers.Add(TypeShockWave, OnShockWave);
		skillHandlers.Add(TypeNuclearExplore, OnNuclearExplore);
		skillHandlers.Add(TypeFlashExplore, OnFlashExplore);
		skillHandlers.Add(TypeTelesport, OnTelesport);
	}

	/// <summary>
	/// Only sends the teleport request; nothing moves locally here.
	/// </summary>
	static void OnTelesport(int propId)
	{
	    Vector3 destination = GetTelesportPoint();
		RoomServer.Instance.Send(new CsTelesport(propId, destination.toBean()));
	}

	/// <summary>
	/// Casts a 0.3-radius sphere up to maxLength from the screen centre, with the ray lowered 0.4
	/// and flattened to horizontal. A hit stops 0.5 off the surface along its normal; a miss takes
	/// the full length. The point is then dropped onto ground found within 10 below, or lowered by
	/// 1 if none is found.
	/// </summary>
	static Vector3 GetTelesportPoint(int maxLength = 20)
	{
		Ray ray = Lod.LodCamera.ScreenPointToRay(Consts.ScreenCenter);
		ray.origin += 0.4f * Vector3.down;
		var dir = ray.direction;
		dir.y = 0;
		ray.direction = dir;
		RaycastHit wallHit;
		Vector3 position;
		if (Physics.SphereCast(ray, 0.3f, out wallHit, maxLength, 5242885))
			position = wallHit.point + wallHit.normal * 0.5f;
		else
			position = ray.GetPoint(maxLength);
        if (Physics.Raycast(position, Vector3.down, out wallHit, 10f, 1048581))
            position = wallHit.point;
        else
            position.y--;

	    return position;
	}

	/// <summary>
	/// Collects warriors within 30 of a point 1.7 above the user that are in front of the camera
	/// and in clear line of sight. For each one it computes a push of 7 along the horizontal
	/// direction away from the user, stopping 0.5 short of an obstacle, then snaps the result to
	/// the ground. Only the positions are sent.
	/// </summary>
	static void OnShockWave(int propId)
	{
		ACacheEffects.Add("P_ShockWaveScreen", 1);
        Warrior roleItem = ClientManager.GetUser();
        Vector3 offset = 1.7f * Vector3.up;
        Vector3 tailPos = roleItem.trans.position + offset;

        Collider[] enemies = Physics.OverlapSphere(tailPos, 30f, 65536);
        var cs = new CsShockWave{ skillid = propId, shockerpos = tailPos.toBean()};
        foreach (Collider collider in enemies)
        {
            Transform enemy = collider.transform;
            var pve = NGUITools.GetRoot(enemy).GetComponent<Warrior>();
            RaycastHit hit;
            Vector3 tDir = enemy.position - tailPos;
            tDir.y = 0;
            // Both vectors are unit length, so only targets within about 45.6 degrees of the
            // camera's facing pass the 0.7 test. A target 60 degrees off gives 0.5 and is skipped.
            float angle = Vector3.Dot(Lod.cacheCameraTrans.forward, tDir.normalized);
            if (angle <= 0.7f)
                continue;
            if (Physics.Linecast(tailPos, enemy.position+offset, 1048577))
                continue;
            // Ray normalises tDir, so the 0.5 pull-back below is in world units.
            var ray = new Ray(enemy.position, tDir);
            Vector3 newpos;
            if (Physics.SphereCast(ray, 0.5f, out hit, 7f, 1048577))
                newpos = hit.point - ray.direction * 0.5f;
            else
                newpos = ray.GetPoint(7f);

            if (Physics.Raycast(newpos + Vector3.up, Vector3.down, out hit, 10f, 1048581))
                newpos = hit.point;
            cs.roles.Add(pve.roleid, newpos.toBean());
        }

        RoomServer.Instance.Send(cs);
	}
    
    /// <summary>
    /// Targets a point ahead of the user on the ground plane. Forward is scaled before y is zeroed,
    /// so a camera pitched 30 degrees down gives about 1.73 units instead of 2.
    /// </summary>
    static void OnNuclearExplore(int propId)
	{
        Warrior roleItem = ClientManager.GetUser();
        var targetPos = Lod.cacheCameraTrans.forward * 2f;
        targetPos.y = 0f;
        targetPos = roleItem.cachedSynchServer.cachedTrans.position + targetPos;

        var csNuclearExplorePrepare = new CsNuclearExplorePrepare(propId, targetPos.toBean());
        RoomServer.Instance.Send(csNuclearExplorePrepare);
	}

	/// <summary>
	/// Uses the same placement rule as the nuclear prop. The flash overlay is shown locally right
	/// after the request is sent.
	/// </summary>
	static void OnFlashExplore(int propId)
	{
	    Warrior roleItem = ClientManager.GetUser();

	    Vector3 pos = Lod.cacheCameraTrans.forward * 2;
	    pos.y = 0;
	    pos = roleItem.cachedSynchServer.cachedTrans.position + pos;
	    RoomServer.Instance.Send(new CsFlashExplore(propId, pos.toBean()));
		
		ACacheEffects.Add("P_FlashOfLightScreen", 1);
	}

    /// <summary>
    /// Builds three launch points 2 above the user: 0.5 right, 0.5 left and centred, in that order.
    /// All three share one velocity along the camera forward; its length is prop.val, or 40 when
    /// val is zero or less.
    /// </summary>
    static void OnDirectionalRocket(int propId)
    {
        Prop prop = GameData.instance.GetProp(propId);
        if (prop == null)
            return;

        Warrior roleItem = ClientManager.GetUser();

        Vector3 hotPos = roleItem.cachedSynchServer.cachedTrans.position + 2f * Vector3.up;
        var cachedCameraTrans = roleItem.cachedSynchServer.cameraTrans;
        Vector3 flyDir = cachedCameraTrans.forward;
        var rocketPos = new List<Vec3>();
        rocketPos.Add((hotPos + cachedCameraTrans.right * 0.5f).toBean());
        rocketPos.Add((hotPos - cachedCameraTrans.right * 0.5f).toBean());
        rocketPos.Add(hotPos.toBean());
        
        var csDirectionalRocket = new CsDirectionalRocket(roleItem.roleid, rocketPos, (flyDir * (prop.val <= 0 ? 40 : prop.val)).toBean());

        RoomServer.Instance.Send(csDirectionalRocket);
    }

	/// <summary>
	/// Non-hunters spend the slot: using slot 0 moves slot 1 down, so [A,B] becomes [B,null].
	/// Hunters keep the prop, but are blocked while the skill slider is above 0.001, and restart
	/// the slider with Setup(0, 3) on each use. Either way, the type's skill handler then runs with
	/// the prop id.
	/// </summary>
	public static void UseSkill(int index)
	{
		Prop prop = skills[index];
		if (prop == null)
			return;

		PlayerData player = DataPool.GetPlayerData(UserManager.GetUserId());
		if (player == null || !player.IsHunter)
		{
			ItemModePanel.Instance.OnSkillUsed(index, prop);
			
				
			if (index == 0 && skills[1] != null)
			{
				skills[0] = skills[1];
				skills[1] = null;
			}
			else
				skills[index] = null;
		}
		else
		{
			if (ItemModePanel.Instance.skillSlider.slider.sliderValue > 0.001f)
				return;
			ItemModePanel.Instance.skillSlider.Setup(0, 3);
		}

		int type = prop.type;
        {
            System.Action<int> handler;
            if (skillHandlers.TryGetValue(type, out handler))
                handler(prop.id);
        }
	}

	/// <summary>
	/// Ignored for missing or dead players. The destination goes to the user's synchroniser, or to
	/// other players' position sync, with the same 0.3 s the tween uses. The warrior stays paused
	/// until the tween finishes; showEffect false suppresses the flash effects.
	/// </summary>
	public static void DoTelesport(int roleId, Vector3 dest, long servertime, bool showEffect = true)
	{
		Warrior player = ClientManager.GetPlayer(roleId);
		if (player == null || !player.alive)
			return;

        if (player.isUser)
        {
            if (showEffect)
                ACacheEffects.Add("P_FlashScreen", 1);

            if (player.cachedSynchServer != null)
                player.cachedSynchServer.SetReplacePos(dest, Time.time + 0.3f);
        }
        else
        {
            if (showEffect)
            {
                Level.Instance.LoadDynamicAssets("P_FlashDisappear", item =>
                {
                    GameObject go = Spawner.Create(item.getResource<GameObject>());
                    Transform t = go.transform;
                    t.parent = player.trans;
                    t.localPosition = Vector3.zero;
                    t.localRotation = Quaternion.identity;
                    t.localScale = Vector3.one;
                });
            }
            if (player.cachedPosSyncClient != null)
                player.cachedPosSyncClient.Reset(dest, Time.time + 0.3f);
        }
        player.paused = true;
	    
		TweenPosition tweener = TweenPosition.Begin(player.gameObject, 0.3f, dest);
		tweener.removeWhenFinished = true;
		tweener.onFinished += TweenerOnOnFinished;
	}

	/// <summary>
	/// Needs a Warrior on the tweened object itself, which holds because DoTelesport tweens
	/// player.gameObject.
	/// </summary>
	static void TweenerOnOnFinished(UITweener tween)
	{
		tween.gameObject.GetComponent<Warrior>().paused = false;
	}

	/// <summary>
	/// When the hero cast it, everyone moves at once without effects. Otherwise the moves wait
	/// until the shock-wave effect has loaded and been spawned 2 ahead of the caster on the ground
	/// plane.
	/// </summary>
	public static void DoShockWave(int roleId, Dictionary<int, Vec3> posInfos, long servertime)
	{
		if (roleId == DataPool.HeroID)
		{
			foreach (KeyValuePair<int, Vec3> pair in posInfos)
				DoTelesport(pair.Key, BeanConverter.toVector3(pair.Value), servertime, false);
		}
		else
		{
			Level.Instance.LoadDynamicAssets("P_ShockWave", item =>
			{
				Warrior player = ClientManager.GetPlayer(roleId);
				if (player == null)
					return;
				GameObject effect = item.getResource<GameObject>();
				Vector3 dir = player.trans.forward*2;
				dir.y = 0;
				GameObject go = Spawner.Create(effect, player.trans.position + dir, player.trans.rotation);
				go.transform.parent = player.trans;
				foreach (KeyValuePair<int, Vec3> pair in posInfos)
					DoTelesport(pair.Key, BeanConverter.toVector3(pair.Value), servertime, false);
			});
		}
	}

	/// <summary>
	/// Only the hero who cast it sees the early warning effect.
	/// </summary>
	public static void DoNuclerExplorePrepare(int roleId, Vector3 pos)
	{
		if (roleId != DataPool.HeroID)
			return;

		Level.Instance.LoadDynamicAssets("P_AtomicBombEarly", item =>
		{
			Level.Instance.Spawn(pos, item.getResource<GameObject>());
		});
	}

	/// <summary>
	/// Applies the given damage list and shows the kill count, then loads the explosion effect.
	/// </summary>
	public static void DoNuclerExplore(int roleId, Vector3 pos, List<TargetDamage> targets)
	{
		int killAmount;
		ClientManager.DamageTargets(targets, roleId, Vector3.up, out killAmount);
		ClientManager.HitTip(killAmount);

		Level.Instance.LoadDynamicAssets("P_AtomicBomb", item =>
		{
			GameObject effect = item.getResource<GameObject>();
			Spawner.Create(effect, pos, Quaternion.identity);
		});

	}

	/// <summary>
	/// Skipped for the hero's own flash. Everyone else sees the effect one unit above pos. Damage,
	/// the hit tip and the blink with 6 and 20 apply only when the caster is not the current user.
	/// </summary>
	public static void DoFlashExplore(int roleId, Vector3 pos, List<TargetDamage> targets)
	{
		if (roleId == DataPool.HeroID)
			return;

		Level.Instance.LoadDynamicAssets("P_FlashOfLight001", item =>
		{
			GameObject effect = item.getResource<GameObject>();
			Spawner.Create(effect, pos + Vector3.up, Quaternion.identity);
		});

		if (roleId != UserManager.GetUserId())
		{
		    int killAmount;
		    ClientManager.DamageTargets(targets, roleId, Vector3.up, out killAmount);
		    ClientManager.HitTip(killAmount);
		    ClientManager.ProcessBlink(6, 20f, pos);
		}
			
	}

    public static void DoDirectionalRocket(int roleId, List<Vec3> rocketPos, Vector3 speed, List<int> serials)
	{
		Level.Instance.StartCoroutine(LaunchDirectionalRocket(roleId, rocketPos, speed, serials));
	}

	/// <summary>
	/// Expects at least three positions and serials, matched by index. Each projectile's creation
	/// coroutine finishes before the next starts, and only the second passes true.
	/// </summary>
	static IEnumerator LaunchDirectionalRocket(int roleId, List<Vec3> rocketPos, Vector3 speed, List<int> serials)
	{
		Warrior user = ClientManager.GetPlayer(roleId);
		
		Item item = GameData.instance.getItem(741111);
		
		yield return Level.Instance.StartCoroutine(AProjectile.CreateProjectile(item, rocketPos[0].toVector3(), speed, user, serials[0], false));
		yield return Level.Instance.StartCoroutine(AProjectile.CreateProjectile(item, rocketPos[1].toVector3(), speed, user, serials[1], true));
		yield return Level.Instance.StartCoroutine(AProjectile.CreateProjectile(item, rocketPos[2].toVector3(), speed, user, serials[2], false));
	}

	/// <summary>
	/// Empties both skill slots and hides the panel if it exists.
	/// </summary>
	public static void Reset()
	{
		if (ItemModePanel.Instance != null)
			ItemModePanel.Instance.Hide();
		
		for (int i = 0; i < skills.Length; ++i)
			skills[i] = null;
	}


    /// <summary>
    /// Fills slot 0, then slot 1. When both are full, the oldest is dropped: [A,B] plus C gives
    /// [B,C].
    /// </summary>
    public static void AddSkill(Prop prop)
    {
        ItemModePanel.Instance.AddSkill(prop);
        if (skills[0] == null)
			skills[0] = prop;
		else if (skills[1] == null)
			skills[1] = prop;
		else
		{
			skills[0] = skills[1];
			skills[1] = prop;
		}
	}

	public static bool isFull()
	{
		return skills[0] != null && skills[1] != null;
	}
}
