// Tests: the depot by taps (its tabs and a chosen item's detail), a worn rifle repaired from its
// detail (and refused with too little money), and the repair list after a room fight.
using System.Linq;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

/// <summary>
/// The depot, opened from the lobby toolbar's Depot: each tab lists the role's items of its group and
/// the chosen row's detail; a worn weapon is repaired from its detail through the Repair dialog, and
/// after a room fight the lobby's results give way to the repair list.
/// </summary>
public class DepotTests
{
	const string UI = "/MainUI/UIAnchor";
	const string Depot = UI + "/DepotWindow";

	static void OpenDepot(Example.Host host)
	{
		host.Execute("tap " + UI + "/Toolbar/Depot");
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(Depot + "/Weapon/Info: An assault rifle"));
	}

	/// <summary>The tab's list, to the chosen item's detail line.</summary>
	static void Tab(Example.Host host, string tab, string item, string detail)
	{
		host.Execute("tap " + Depot + "/Toolbar/" + tab);
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(Depot + "/" + detail));
		Assert.Contains(Depot + "/List/Item(Clone)/Name: " + item, host.ScreenLines());
	}

	/// <summary>
	/// A new role's depot: the weapons (the rifle at its row's full durability, its damage and clip; the
	/// knife's own), the armour, the grenades and the ammunition, each with the chosen item's detail;
	/// opened again, its tabs still list their groups.
	/// </summary>
	[Fact]
	public void NewRoleBrowsesEachTabAndItsDetail()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsNewRole("keeper", "Keeper");
			host.Execute("tap " + UI + "/GuideBoardReward/Close");

			OpenDepot(host);
			var screen = host.ScreenLines();
			Assert.Contains(Depot + "/List/Item(Clone)/Name: Knife", screen);
			Assert.Contains(Depot + "/Weapon/Damage: 30", screen);
			Assert.Contains(Depot + "/Weapon/Clip: 30/90", screen);
			Assert.Contains(Depot + "/Weapon/Durable: value 1", screen);
			// the knife, the second row, shows its own values
			host.Execute("tap " + Depot + "/List/Item(Clone)[2]");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Depot + "/Weapon/Info: A combat knife"));
			Assert.Contains(Depot + "/Weapon/Damage: " + GameData.instance.GetGun(13001).damageBar, host.ScreenLines());

			Tab(host, "Armor", "Vest", "Armor/Armor: 50");
			Assert.DoesNotContain(Depot + "/List/Item(Clone)/Name: Rifle", host.ScreenLines());

			Tab(host, "Grenade", "Grenade", "Grenade/Damage: 100");
			Assert.Contains(Depot + "/List/Item(Clone)/Count: 3", host.ScreenLines());

			Tab(host, "Ammo", "Rifle ammo", "Ammo/Name: Rifle ammo");
			Assert.Contains(Depot + "/Ammo/DamagePlus: 5", host.ScreenLines());

			// opened again on the weapons, its Ammo tab lists the ammunition again
			host.Execute("tap " + UI + "/Toolbar/Main");
			OpenDepot(host);
			Tab(host, "Ammo", "Rifle ammo", "Ammo/Name: Rifle ammo");
			Assert.DoesNotContain(Depot + "/List/Item(Clone)/Name: Rifle", host.ScreenLines());
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// The veteran's worn rifle: its detail's Repair shows the price (the row's repair cost per whole 100
	/// points worn), Confirm pays it and the durability is full again.
	/// </summary>
	[Fact]
	public void VeteranRepairsWornRifle()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			var row = GameData.instance.getItem(11001);
			var rifle = server.state.FindRole("Veteran").items.Single(x => x.id == row.id);
			int price = row.repairCost * ((row.durability - rifle.duration) / 100);
			int money = UserManager.GetMoney();
			Assert.True(price > 0);

			OpenDepot(host);
			host.Execute("tap " + Depot + "/Weapon/Repair");
			Assert.Contains(UI + "/Repair/Gold: " + price, host.ScreenLines());
			host.Execute("tap " + UI + "/Repair/Confirm");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Depot + "/Weapon/Durable: value 1"));
			Assert.Equal(money - price, UserManager.GetMoney());
			Assert.Equal(money - price, server.state.FindRole("Veteran").money);
			Assert.Equal(row.durability, DepotManager.GetDynamic(row.id).duration);
			Assert.Contains(UI + "/Callboard/Label: " + TextPool.Get(318), host.ScreenLines());

			// the worn vest's Repair only asks its price (the points worn); Cancel leaves it worn
			var vest = server.state.FindRole("Veteran").items.Single(x => x.id == 32001);
			Tab(host, "Armor", "Vest", "Armor/Armor: 50");
			host.Execute("tap " + Depot + "/Armor/Repair");
			Assert.Contains(UI + "/Repair/Gold: 300", host.ScreenLines());
			host.Execute("tap " + UI + "/Repair/Cancel");
			host.Wait(1);
			Assert.Equal(700, vest.duration);
			Assert.Equal(money - price, UserManager.GetMoney());

			// the supply pack, the goods' second row, shows its own detail
			host.Execute("tap " + Depot + "/Toolbar/Ammo");
			host.Execute("tap " + Depot + "/List/Item(Clone)[2]");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Depot + "/Ammo/Name: Supply pack"));
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>With less money than the price, the dialog's own check refuses: its notice, nothing charged or repaired.</summary>
	[Fact]
	public void RepairWithTooLittleMoneyIsRefused()
	{
		var server = StartTests.StartServer();
		try
		{
			var veteran = server.state.FindRole("Veteran");
			veteran.money = 10;
			int duration = veteran.items.Single(x => x.id == 11001).duration;
			var host = StartTests.LogInAsVeteran();

			OpenDepot(host);
			host.Execute("tap " + Depot + "/Weapon/Repair");
			host.Execute("tap " + UI + "/Repair/Confirm");
			host.Wait(1);
			Assert.Contains(UI + "/Callboard/Label: " + TextPool.Get(31), host.ScreenLines());
			Assert.Null(GameObject.Find(UI + "/Repair"));
			Assert.Equal(10, UserManager.GetMoney());
			Assert.Equal(10, veteran.money);
			Assert.Equal(duration, veteran.items.Single(x => x.id == 11001).duration);
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// A room fight wears the veteran's rifle by the fight's wear (what its results say); closing the results
	/// opens the repair list with the rifle, whose Repair pays its price and leaves only Close.
	/// </summary>
	[Fact]
	public void RepairListAfterRoomFightRepairs()
	{
		RoomTests.Test((server, host, rival) => {
			var row = GameData.instance.getItem(11001);
			int before = DepotManager.GetDynamic(row.id).duration;

			RoomBattleTests.StartRoomBattle(server, host, rival);
			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/Reward/Back") != null);

			int loss = CurrentRoom.selfFightDetail.durableloss[row.id];
			Assert.Equal(System.Math.Min(before, server.state.battle.wear), loss);
			var rifle = DepotManager.GetDynamic(row.id);
			Assert.Equal(before - loss, rifle.duration);
			int price = RepairItemData.NeedGolds(rifle, row);
			Assert.Equal(price, CurrentRoom.selfFightDetail.repaircost[row.id]);

			const string list = UI + "/RepairListDialog";
			host.Execute("tap " + UI + "/Reward/Back");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(list + "/List/Item(Clone)/Name: Rifle"));
			host.Execute("tap " + list + "/List/Item(Clone)");
			Assert.Contains(list + "/Price: " + price, host.ScreenLines());
			int money = UserManager.GetMoney();
			host.Execute("tap " + list + "/Repair");
			StartTests.RunUntil(host, () => GameObject.Find(list + "/Close") != null);
			Assert.Equal(money - price, UserManager.GetMoney());
			Assert.Equal(row.durability, DepotManager.GetDynamic(row.id).duration);
			Assert.Null(GameObject.Find(list + "/List/Item(Clone)"));
			host.Execute("tap " + list + "/Close");
			Assert.Null(DialogMgr.currentDialog);
		});
	}
}
