/*
 * PVP table panel: Render switches between the personal and camp titles by IsSingle, draws both
 * sides even when they are empty and clears the draggable panel's movement. Room messages go to
 * the police side first and reach the terrorist side only on a false return. A camp change
 * requests the other side unless ReverseSide gives 4 or that side already holds playerLimits
 * players.
 */
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class TablePVPPanel : TablePanel
{
	public UIDraggablePanel panel;
	public BattleSide police;
	public BattleSide terrist;

	public GameObject titlePersonal;
	public GameObject titleCamp;

	public GameObject changeCamp;

	protected override void Awake()
	{
		base.Awake();

		UIEventListener.Get(changeCamp).onClick += OnChangeCamp;
	}

	public override void Render()
	{
		base.Render();
		
		bool isSingle = CurrentRoom.instance.IsSingle;
		titleCamp.SetActive(!isSingle);
		titlePersonal.SetActive(isSingle);

		var policedata = CurrentRoom.instance.GetPlayers(1);
		var policeArray = new BattleSidePlayer[policedata.Count];
		policedata.CopyTo(policeArray, 0);
		police.Render(policeArray);

		var terristdata = CurrentRoom.instance.GetPlayers(2);
		var terristArray = new BattleSidePlayer[terristdata.Count];
		terristdata.CopyTo(terristArray, 0);
		terrist.Render(terristArray);

		if(null != panel)
			panel.ClearMove();
	}

	protected override void onRoomMessage(int roleid, string content)
	{
		if(false == police.onRoomMessage(roleid, content))
			terrist.onRoomMessage(roleid, content);
	}

	protected void OnChangeCamp(GameObject go)
	{
		int side = CurrentRoom.ReverseSide(CurrentRoom.instance.selfSide);
		
		if (side != 4)
		{
			int count = CurrentRoom.instance.GetPlayers(side).Count;
			// For example, with a limit of 8 and 8 players on the other side, the change is
			// refused with a notice.
			if(count >= CurrentRoom.instance.playerLimits) {
				Callboard.Show(310); // 对方队伍人数已满
				return;
			}
			FightManager.ChangeSide(side, CurrentRoom.instance.id);
		}
	}
}
