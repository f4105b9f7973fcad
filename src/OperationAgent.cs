using client;
using client.data;

/// <summary>
/// Connects the battle's buttons (the GameUIFacade hooks) to the hero: entering with the chosen
/// actor and equipment set, switching weapons, jumping, crouching, throwing, reloading,
/// watching another fighter while dead and quitting. In an offline battle the requests go to the local server through Commander.
/// </summary>
public static class OperationAgent
{
	/// <summary>The equipment set and actor the hero picked while preparing.</summary>
	public static int EquipTab;
	public static int ActorID = -1;

	/// <summary>The hero's bomb action in progress (1 plant, 4 defuse), -1 when none.</summary>
	public static int BombOperating = -1;

	public static void Initialize()
	{
		GameUIFacade.onPickEquip = tab => EquipTab = tab;
		GameUIFacade.onActor = actorid => ActorID = actorid;
		GameUIFacade.onSeekEquip = OnSeekEquip;
		GameUIFacade.onEnter = OnEnter;
		GameUIFacade.SelectWeapon = OnSelectWeapon;
		GameUIFacade.onJump = OnJump;
		GameUIFacade.onPoseClick = OnPose;
		GameUIFacade.onThrowGrenade = OnThrowGrenade;
		GameUIFacade.onBulletFill = OnBulletFill;
		GameUIFacade.onQuit = OnQuit;
		GameUIFacade.onViewPlayer = OnViewPlayer;
	}

	/// <summary>
	/// A new battle scene: the picks start over.
	/// </summary>
	public static void Awake()
	{
		EquipTab = 0;
		ActorID = -1;
		BombOperating = -1;
	}

	public static void Clear()
	{
		BombOperating = -1;
	}

	/// <summary>
	/// Keeps which bomb action the hero is doing, so a second press does not start another.
	/// </summary>
	public static void BombResponse(int roleid, int operate)
	{
		if (!DataPool.IsHero(roleid)) return;
		BombOperating = operate == 1 || operate == 4 ? operate : -1;
	}

	private static Warrior Hero
	{
		get
		{
			Warrior hero = ClientManager.GetUser();
			return hero != null && hero.alive ? hero : null;
		}
	}

	static void OnEnter()
	{
		WindowMgr.HideCurrent();
		if (!Status.online)
		{
			Commander.Enter(DataPool.HeroID);
		}
	}

	/// <summary>A seeker's weapon group, picked while preparing: the room server arms him with it.</summary>
	static void OnSeekEquip(int group)
	{
		Commander.SeekChoose(group, -1);
	}

	static void OnSelectWeapon(int weaponpos)
	{
		Warrior hero = Hero;
		PlayerData data = DataPool.HeroData;
		if (hero != null && data != null && data.weaponpos != weaponpos && data.GetEquipID(weaponpos) != -1)
		{
			hero.ChangeWeapon(weaponpos);
		}
	}

	static void OnJump()
	{
		Warrior hero = Hero;
		if (hero != null) hero.Jump();
	}

	static void OnPose()
	{
		Warrior hero = Hero;
		if (hero == null) return;
		bool crouch = !hero.crouching;
		if (crouch ? hero.Crouch() : hero.Stand())
		{
			if (Operations.Instance != null) Operations.Instance.SetCrouch(crouch);
		}
	}

	/// <summary>
	/// The grenade is thrown from its own slot: the hero takes it in hand first.
	/// </summary>
	static void OnThrowGrenade()
	{
		OnSelectWeapon(41);
	}

	static void OnBulletFill()
	{
		Warrior hero = Hero;
		if (hero != null && hero.weapon != null && !hero.weapon.IsClipFull && !hero.weapon.IsReserveEmpty)
		{
			hero.FillBullet();
		}
	}

	/// <summary>
	/// The level's seeker camera follows the fighter (until the hero is born again).
	/// </summary>
	static void OnViewPlayer(int roleid)
	{
		Warrior warrior = ClientManager.GetPlayer(roleid);
		if (warrior == null || Level.Instance == null || Level.Instance.disposed) return;
		DataPool.viewid = roleid;
		ASeeker.Target = warrior;
		Level.Instance.EnableSeeker();
	}

	static void OnQuit()
	{
		Commander.Quit(DataPool.HeroID);
	}
}
