/*
 * Static entry point for the in-battle UI. It holds the single GameUI object and opens named
 * windows through WindowMgr. Its static delegates let UI controls and game logic assign and invoke
 * handlers without holding references to each other. CreateUI spawns the UI only when none exists.
 * OnDestroy clears the static reference, so a later CreateUI can build it again.
 */
using UnityEngine;

public class GameUIFacade : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances. Null means no UI is currently spawned.
	/// </summary>
	static GameObject GameUI;
	
	public static System.Action<int> onPickEquip;
	public static System.Action<int> onActor;
	public static System.Action<int> onSeekEquip;
	public static System.Action<int, int, int> onEquipChange;
	
	
	public static System.Action<int, int> onSwitchWeapon;
	public static System.Action<int> SelectWeapon;
	public static System.Action<int> onPickWeapon;
	public static System.Action<bool> onPoseChange;
	public static System.Action onPoseClick;
	public static System.Action<bool> onMined;
	public static System.Action<bool> onDemining;
	public static System.Action<bool> onSupplying;
	

	public static System.Action onThrowGrenade;
	public static System.Action onBulletChange;
	public static System.Action onBulletFill;
	public static System.Action<bool> OnGrenadePress;
	public static System.Action<bool> OnFlashPress;
	public static System.Action OnPreWeapon;
	public static System.Action onJump;
	

	public static System.Action onSight;
	public static System.Action onCloseSight;
	public static System.Action<int> onViewPlayer;
	
	public static System.Action onRecover;
	public static System.Action onEnter;
	public static System.Action onQuit;
	public static System.Action<int> onSkill;
	
	public static  void CreateUI()
	{
		if (null == GameUI)
		{
			GameUI = Spawner.Create(AssetLoader.getResource<GameObject>("GameUI"), false, true);
		}
	}
	
	public static void DestroyUI()
	{
		if (null != GameUI)
		{
			// GameUI itself is not reset here. Only OnDestroy sets it back to null.
			NGUITools.DestroyImmediate(GameUI);
		}
	}
	
	public void OnDestroy()
	{
		GameUI = null;
	}
	
	public static void ShowEquip()
	{
		WindowMgr.LoadWindow("EquipWindow");
	}
	
	public static void ShowOperation()
	{
		WindowMgr.LoadWindowForce("OperationWindow");
	}
	
	public static void ShowDeath(int waittime)
	{
		WindowMgr.LoadWindow("DeathWindow");
		
		// The window is looked up after loading and cast to BattleDeath. The countdown starts only
		// if the lookup returns an object.
		BattleDeath death = (BattleDeath)WindowMgr.GetWindow("DeathWindow");
		if (null != death)
		{
			death.CountDownDead(waittime);
		}
	}
	
	public static void ShowZombieSelect()
	{
		WindowMgr.LoadWindow("ZombieSelect");
	}
}
