using UnityEngine;

/// <summary>
/// An item lying in the battle that the hero picks up by walking into its trigger. The pick is
/// asked of the server through Commander; the server's answer (ClientManager.PickupItem) removes
/// it. The explosive's para is its bomb state (-1 loose, 0 planted).
/// </summary>
public class AItemPicker : MonoBehaviour
{
	public ItemType type;
	public int para;
	public int dropid = -1;
	public float timeout = float.MaxValue;

	private float expire = float.MaxValue;

	public void SetParams(DropInfo info)
	{
		dropid = info.dropid;
		para = info.para;
		timeout = info.timeout;
		expire = Time.time + info.timeout;
	}

	public void Update()
	{
		// A timed-out drop vanishes on its own; the server forgets it at the same time.
		if (Time.time > expire)
		{
			com.syvanex.fight.ItemLogger.Remove(dropid);
			Destroy(gameObject);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!enabled) return;
		Warrior warrior = other.GetComponentInParent<Warrior>();
		if (warrior == null || !warrior.isUser || !warrior.alive) return;

		if (type == ItemType.Explosive)
		{
			// A loose bomb is only picked by the side that plants it.
			if (para == -1 && warrior.side == 2)
			{
				Commander.BombOper(warrior.roleid, 3);
			}
			return;
		}
		Commander.Pickup(warrior.roleid, dropid);
	}
}
