/*
 * Lists the role prototypes and, when one is picked, records it as the role being purchased. It
 * then turns on the purchase window's camp texture and opens that window one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;

public class BarrackWindow : Window
{
	public BarrackWindow()
	{
	}
	
	public override void Awake ()
	{
		base.Awake ();
		mListMgr = NGUITools.GetInChild<RoleListMgr>( gameObject );
		mListMgr.onItemSelected += onRoleSelected;
	}
	
	private void onRoleSelected(BaseListItem<Role> role)
	{
		EquipManager.purchasingActor = role.data;
		RolePurchaseWindow window = (RolePurchaseWindow)WindowMgr.GetWindow( "RolePurchase" );
		switch ( role.data.camp ) {
		case 1:
			NGUITools.SetActive(window.policeTexture.gameObject, true);
			break;
			
		case 2:
			NGUITools.SetActive(window.terristTexture.gameObject, true);
			break;
		}

		// The coroutine delays loading the window by one frame. A camp other than 1 or 2 turns on
		// no texture.
		StartCoroutine(DelayShowRoles());
	}

	IEnumerator  DelayShowRoles ()
	{
		yield return 0;
		WindowMgr.LoadWindow( "RolePurchase" );
	}


	private RoleListMgr mListMgr;
	
	protected override IEnumerator RenderTask ()
	{
		var roles = CsRoleMgr.instance.prototypes;
		mListMgr.SetDataSouce( roles );
		yield return StartCoroutine( mListMgr.RenderTask() );
		
		yield break;
	}

}
