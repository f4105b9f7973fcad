/*
 * Builds a modal that shows another player's profile from ViewManager.RoleInfo: attributes, a
 * carousel of equipment loadouts and a carousel of the two camp appearances. A clan dialog fed by
 * ViewManager.ClanInfo sits alongside it. When the modal's fade-in tween finishes, ViewModal
 * resets the selected loadout to 0 and renders the attributes, then the equipment carousel, then
 * the appearance carousel. The appearance items read the selected loadout, so that order matters.
 * Textures load through one AssetLoader owned by the modal, and components clear their textures
 * when disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.user;
using System;
using com.syvanex.data;
using com.syvanex.equip;
using com.syvanex.society;

/// <summary>
/// Shows one equipped item (name, level widget, level tag and icon) and opens the item detail modal
/// when clicked.
/// </summary>
public class EquipCell : MonoBehaviour {
	public UILabel Name;
	public UITexture Icon;
	public EquipLevel Level;
	public UISprite levelTag;
	
	private int itemId = -1;
	
	public void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OnClicked;
		// Icon and name get z -0.5 and the level widget z 0.5, which separates them in depth.
		Vector3 pos = Icon.transform.localPosition;
		pos.z = -0.5f;
		Icon.transform.localPosition = pos;
		pos = Name.transform.localPosition;
		pos.z = -0.5f;
		Name.transform.localPosition = pos;
		
		pos = Level.transform.localPosition;
		pos.z = 0.5f;
		Level.transform.localPosition = pos;
		
		var background = transform.FindChild("background");
		if(background != null) {
			background.GetComponent<UISprite>().fillCenter = true;
		}
		Judger.GetLevelTag( transform, ref levelTag );
	}
	
	public IEnumerator RenderTask( int itemid, AssetLoader loader )
	{
		Item item = GameData.instance.getItem( itemid );
		// An id that GameData doesn't resolve blanks the cell instead of leaving the previous
		// item's content.
		if(item == null) {
			Clear();
			yield break;
		}
		// itemId is stored before the icon loads, so a click during loading already refers to the
		// new item.
		itemId = itemid;
		Name.text = item.name;
		Level.SetLevel( item );
		
		Judger.SetLevelTag( levelTag, item.levelTag );
		
		var path = GameData.instance.GetIconPath( item );
		yield return loader.Load( path );
		Icon.mainTexture = AssetLoader.getResource<Texture2D>( path );
	}
	
	public void OnDisable()
	{
		Clear();
	}
	
	private void Clear()
	{
		Name.text = string.Empty;
		itemId = -1;
		Icon.mainTexture = null;
		Level.gameObject.SetActive( false );
		
		Judger.SetLevelTag( levelTag, null );
	}
	
	/// <summary>
	/// Opens the PackItem modal for the stored id, or hides that modal when the id resolves to no
	/// item, as happens after Clear sets it to -1.
	/// </summary>
	private void OnClicked(GameObject go)
	{
		Item item = GameData.instance.getItem( itemId );
		if(item != null) {
			ItemDetailModal modal = (ItemDetailModal)ModalMgr.Load("PackItem");
			modal.ShowItem( item );
		}else{
			ModalMgr.Hide( "PackItem" );
		}
	}
}

public class RoleActors : MonoBehaviour
{
	
}

/// <summary>
/// Writes a player's profile values into labels at once, then loads the avatar and rank icons in a
/// coroutine.
/// </summary>
public class RoleAttributes : MonoBehaviour {
	public UITexture head;
	public UITexture rank;
	public UILabel Name;
	public UILabel Level;
	public VipLevel Vip;
	public MedalStatics medals;
	public UILabel Rank;
	public UILabel RoleId;
	public UILabel Clan;
	
	public UILabel qualifyings;
	public UILabel qualifyingWins;
	public UILabel qualifyingScore;
	public UILabel kills;
	public UILabel headshots;
	public UILabel mortality;
	
	public void Render( ScGetRoleInfo info, AssetLoader loader )
	{
		Name.text = info.name;
		Level.text = string.Format("LV.{0}", info.rank );
		Vip.SetLevel( info.vipstatus );
		medals.SetCount( UserManager.GetMetalCount(info.medals) );
		
		com.syvanex.data.Rank _rank = CsRankMgr.instance.getRank( info.rank );
		Rank.text = _rank.rankName;
		RoleId.text = info.roleid.ToString();
		Clan.text = info.teamname;
		
		qualifyings.text = info.ranknum.ToString();
		qualifyingWins.text = info.rankwin.ToString();
		qualifyingScore.text = info.rankpoint.ToString();
		
		kills.text = info.killnum.ToString();
		headshots.text = info.headshots.ToString();
		// killrate is a fraction shown as a truncated percent: 0.456 becomes 45%.
		mortality.text = string.Format("{0}%", (int)(info.killrate * 100));
		
		StartCoroutine( RenderTask( info.iconid, info.rank, loader ) );
	}
	
	public void OnDisable()
	{
		head.mainTexture = null;
		rank.mainTexture = null;
	}
	
	/// <summary>
	/// Waits one frame, then loads the head icon and the rank icon one after the other through the
	/// given loader. OnDisable clears both textures.
	/// </summary>
	private IEnumerator RenderTask( int headid, int rankid, AssetLoader loader )
	{
		yield return 0;
		
		var path = CsUserLogoMgr.instance.GetIconPath( headid );
		yield return loader.Load( path );
		this.head.mainTexture = AssetLoader.getResource<Texture2D>( path );
		
		path = CsRankMgr.instance.getRankIconPath( rankid );
		yield return loader.Load( path );
		this.rank.mainTexture = AssetLoader.getResource<Texture2D>( path );
	}
}

/// <summary>
/// Maps each slot cell to a fixed key of the loadout's equipmap and starts a render coroutine for
/// each cell.
/// </summary>
public class RoleEquipGroup : MonoBehaviour {
	public EquipCell main;
	public EquipCell vice;
	public EquipCell dagger;
	public EquipCell grenade;
	public EquipCell flash;
	public EquipCell head;
	public EquipCell body;
	public EquipCell shoe;
	
	public void Render( Equip equip, AssetLoader loader )
	{
		var map = equip.equipmap;
		
		RenderEquip( loader, main, map, 11 );
		RenderEquip( loader, vice, map, 12 );
		RenderEquip( loader, dagger, map, 50 );
		RenderEquip( loader, grenade, map, 41 );
		RenderEquip( loader, flash, map, 42 );
		RenderEquip( loader, this.head, map, 31 );
		RenderEquip( loader, body, map, 32 );
		RenderEquip( loader, shoe, map, 33 );
	}
	
	private void RenderEquip( AssetLoader loader, EquipCell cell, Dictionary<int, int> equips, int pos )
	{
		// TryGetValue leaves itemid at 0 when the slot key is absent, and that 0 is passed on to
		// the cell unchanged.
		int itemid = 0;
		equips.TryGetValue( pos, out itemid );
		StartCoroutine( cell.RenderTask( itemid, loader ) );
	}
}

/// <summary>
/// Shows the clan in ViewManager.ClanInfo each time it is enabled and offers a button to join it.
/// </summary>
public class ViewClanDialog : Dialog {
	
	public GameObject close;
	public GameObject join;
	
	public UITexture clanIcon;
	public UITexture clanFlag;
	public UILabel clanName;
	public UILabel captain;
	public UILabel clanNotice;
	public UILabel id;
	public UILabel level;
	public UILabel humans;
	public UILabel createDate;
	
	public UILabel[] assistants;
	public UILabel[] secretarys;
	public UILabel[] commanders;
	public UILabel[] monitors;
	public UILabel[] diplomacys;
	
	public override void Awake ()
	{
		if(join == null) {
			var transform = this.transform.FindChild("Join");
			if(transform != null)
				join = transform.gameObject;
		}
		
		UIEventListener.Get( close ).onClick += OnClose;
		UIEventListener.Get( join ).onClick += OnJoin;
	}
	
	public override void OnEnable ()
	{
		base.OnEnable();
		var info = ViewManager.ClanInfo;
		// Without clan data the dialog hides itself instead of rendering.
		if(info == null) {
			DialogMgr.Hide( this );
			return;
		}
		
		StartCoroutine( RenderTask( info ) );
		
		clanName.text = info.name;
		captain.text = info.ownername;
		if(clanNotice != null) {
			var notice = info.notice;
			if(string.IsNullOrEmpty(notice)) {
				notice = TextPool.Get( 506 );
			}
			clanNotice.text = notice;
		}
		ClanRank clanRank = GameData.instance.GetClanRank( info.level );
		
		id.text = info.id.ToString();
		level.text = clanRank.name;
		humans.text = string.Format( "{0}/{1}", info.membercount, info.capacity );
		// A createtime of zero or less has no date to convert, so "NA" is shown.
		if(info.createtime <= 0) {
			createDate.text = "NA";
		}else{
			var date = CalendarUtil.timeToServer( info.createtime );
			createDate.text = Formatter.ToDayDate( date );
		}
		
		Fill( assistants, info.assistant );
		Fill( secretarys, info.secretary );
		Fill( commanders, info.commander );
		Fill( monitors, info.monitor );
		Fill( diplomacys, info.diplomacy );
	}
	
	public override void OnDisable ()
	{
		base.OnDisable();
		this.clanIcon.mainTexture = null;
		this.clanFlag.mainTexture = null;
	}
	
	/// <summary>
	/// Copies the dictionary's values into the seat labels in the order Values enumerates them,
	/// stops once every seat is filled, and writes the unknown-concept text into the remaining
	/// seats. A null dictionary gives every seat that text. With 3 seats and 1 value, seat 0 gets
	/// the value and seats 1 and 2 get the placeholder.
	/// </summary>
	private static void Fill( UILabel[] seats, Dictionary<int, string> values )
	{
		int index = 0;
		if(values != null) {
			
			foreach(var item in values.Values) {
				seats[index ++].text = item;
				
				// With 2 seats and 5 values, index reaches 2 after the second write and the break
				// ends the loop before it passes the array's end.
				if(index > seats.Length - 1) {
					break;
				}
			}
		}
		var unknown = TextPool.GetConcept( 106 );
		for(;index < seats.Length; index ++) {
			seats[index].text = unknown;
		}
	}
	
	private IEnumerator RenderTask(ScThirdpartySocietyInfo info)
	{
		yield return 0;
		
		var path = CsGuildMgr.instance.GetIconPath( info.icon );
		var loader = WindowMgr.current.loader;
		yield return loader.Load( path );
		this.clanIcon.mainTexture = AssetLoader.getResource<Texture2D>( path );
		
		path = CsGuildMgr.instance.GetFlagPath( info.flag );
		yield return loader.Load( path );
		this.clanFlag.mainTexture = AssetLoader.getResource<Texture2D>( path );
	}
	
	private void OnClose(GameObject go)
	{
		DialogMgr.Hide( this );
	}
	
	/// <summary>
	/// A player who already has a clan in SocietyManager.SocietyInfo gets a notice instead of a
	/// join request.
	/// </summary>
	private void OnJoin(GameObject go)
	{
		var info = SocietyManager.SocietyInfo;
		if(info != null) {
			Callboard.Show( 598 );
			return;
		}
		
		SocietyManager.Join( ViewManager.ClanInfo.id );
	}
}

/// <summary>
/// Sizes the carousel to the number of loadouts in RoleInfo.equip and renders the loadout at the
/// active position. It stores that position in ViewModal.selectEquip so the appearance items read
/// the same loadout.
/// </summary>
public class ViewEquipCarousel  : MonoBehaviour {
	
	private DynamicListCarousel mCarousel;
	private RoleEquipGroup activeGroup;
	
	private ViewModal viewModal;
	
	public void Awake()
	{
		viewModal = NGUITools.FindInParents<ViewModal>( gameObject );
		mCarousel = NGUITools.GetInChild<DynamicListCarousel>( gameObject );
		mCarousel.onActivePosition += onActivePosition;
	}
	
	public IEnumerator Render()
	{
		mCarousel.SetItemCount( ViewManager.RoleInfo.equip.Count );
		mCarousel.indicator.setCurrentIndicator( viewModal.selectEquip );
		mCarousel.SetActivePosition( viewModal.selectEquip );
		
		yield return StartCoroutine( RenderEquip( mCarousel.current, viewModal.selectEquip ) );
	}
	
	private void onActivePosition(GameObject previous, GameObject selectedItem, int position)
	{
		viewModal.selectEquip = position;
		StartCoroutine( RenderEquip( selectedItem, position ) );
	}
	
	private IEnumerator RenderEquip(GameObject selectedItem, int position)
	{
		activeGroup = selectedItem.GetComponent<RoleEquipGroup>();
		var equips = ViewManager.RoleInfo.equip;
		// The clamp keeps an out-of-range position on a real loadout: with 3 loadouts, position 5
		// shows loadout 2.
		Equip equip = equips[ Mathf.Clamp(position, 0, equips.Count - 1) ];
		activeGroup.Render( equip, viewModal.Loader );
		
		yield break;
	}
}

/// <summary>
/// Modal whose panel child carries the visible content. The component stays alive while the panel
/// is toggled, and the static Instance lets other code close it.
/// </summary>
public class ViewModal : TweenAnimation {
	
	public static ViewModal Instance { get; private set; }
	
	public RoleAttributes attributes;
	public RoleEquipGroup equipGroup;
	public ViewEquipCarousel carousel;
	public ViewSubjoinCarousel subjoinCarousel;
	
	public GameObject panel;
	public GameObject close;
	
	public GameObject addFriend;
	
	[HideInInspector]
	public int selectEquip;
	
	public ViewSubjoinGroup[] groups;
	
	private AssetLoader loader;
	
	/// <summary>
	/// Hides the current modal, if one exists, without the fade-out tween.
	/// </summary>
	public static void HideForce()
	{
		if(Instance != null) {
			Instance.Hide();
		}
	}
	
	/// <summary>
	/// Reuses an AssetLoader already on this object, or adds one on first use, so every part of the
	/// modal loads through the same loader.
	/// </summary>
	public AssetLoader Loader {
		get {
			if(loader == null) {
				loader = gameObject.GetComponent<AssetLoader>();
				if(loader == null) {
					loader = gameObject.AddComponent<AssetLoader>();
				}
			}
			return loader;
		}
	}
	
	public void Awake()
	{
		ViewModal.Instance = this;
		// The panel starts hidden until FadeIn activates it.
		panel.SetActive(false);
		
		UIEventListener.Get( close ).onClick += OnClose;
		UIEventListener.Get( addFriend ).onClick += OnAddFriend;
	}
	
	public void OnDestroy()
	{
		ViewModal.Instance = null;
	}
	
	public override void Hide ()
	{
		// Coroutines are stopped and the dimmer hidden only when the panel was showing, so a
		// repeated Hide leaves the dimmer alone.
		if(panel.activeSelf) {
			StopAllCoroutines();
			var m = ModalDimmer.instance;
			if(m != null) m.Hide();
		}
		panel.SetActive(false);	
	}
	
	protected override void FadeIn ()
	{
		// The panel-state check makes a second FadeIn while open a no-op, so it doesn't restart
		// the coroutines or the tween.
		if(!panel.activeSelf) {
			StopAllCoroutines();
			
			var m = ModalDimmer.instance;
			if(m != null) m.Show(false, true);
			panel.SetActive( true );
			base.FadeIn ();
		}
	}
	
	protected override void FadeOut ()
	{
		// Fading out also hides every other modal, such as an item detail opened from a cell.
		StopAllCoroutines();
		
		if(panel.activeSelf) {
			var m = ModalDimmer.instance;
			if(m != null) m.Hide();
			ModalMgr.HideAll();
			
			base.FadeOut ();
		}
	}
	
	protected override void TriggerIn (UITweener tweener)
	{
		base.TriggerIn (tweener);
		// selectEquip is reset before Render so the equipment carousel and the appearance groups
		// both start on loadout 0.
		if(panel.activeSelf) {
			selectEquip = 0;
			StartCoroutine( Render() );
		}
	}
	
	protected override void TriggerOut (UITweener tweener)
	{
		base.TriggerOut (tweener);
		panel.SetActive(false);
	}
	
	private void OnClose(GameObject go)
	{
		FadeOut();
	}
	
	private void OnAddFriend(GameObject go)
	{
		var roleinfo = ViewManager.RoleInfo;
		if(roleinfo != null) {
			FriendManager.Request( roleinfo.roleid );
		}
	}
	
	/// <summary>
	/// Waits one frame, then renders the attributes and each carousel in turn. The appearance
	/// carousel runs only after the equipment carousel has set selectEquip.
	/// </summary>
	private IEnumerator Render()
	{
		yield return 0;
		
		attributes.Render( ViewManager.RoleInfo, Loader );
		
		yield return StartCoroutine( carousel.Render() );
		yield return StartCoroutine( this.subjoinCarousel.Render() );
	}
}

/// <summary>
/// Two-page carousel: page 0 shows the police appearance and page 1 the terrist one. It swipes on
/// its own every 5 seconds while enabled.
/// </summary>
public class ViewSubjoinCarousel : MonoBehaviour {
	
	private DynamicListCarousel carousel;
	private ViewSubjoinGroup activeGroup;
	
	private ViewModal viewModal;
	
	public void Awake()
	{
		viewModal = NGUITools.FindInParents<ViewModal>( gameObject );
		carousel = NGUITools.GetInChild<DynamicListCarousel>( gameObject );
		carousel.onActivePosition += onActivePosition;
	}
	
	public IEnumerator Render()
	{
		carousel.SetItemCount( 2 );
		carousel.indicator.setCurrentIndicator( 0 );
		carousel.SetActivePosition( 0 );
		
		yield return StartCoroutine( RenderSubjoin( carousel.current, 0 ) );
		
		// Started without being awaited, so Render completes after the first page while the
		// swiping loop keeps going as long as the component stays enabled.
		StartCoroutine( Swipping() );
	}
	
	private void onActivePosition(GameObject previous, GameObject selectedItem, int position)
	{
		StartCoroutine( RenderSubjoin( selectedItem, position ) );
	}
	
	private IEnumerator RenderSubjoin(GameObject selectedItem, int position)
	{
		activeGroup = selectedItem.GetComponent<ViewSubjoinGroup>();
		activeGroup.Show( viewModal.Loader, position == 0 );
		
		yield break;
	}
	
	private IEnumerator Swipping()
	{
		while(enabled) {
			yield return new WaitForSeconds( 5 );
			carousel.Swipe( false );
		}
		yield break;
	}
}

public class ViewSubjoinGroup : MonoBehaviour {
	
	public ViewSubjoinItem[] items;
	public ViewModal modal;
	
	protected void Awake()
	{
		if(modal == null) {
			modal = NGUITools.FindInParents<ViewModal>( gameObject );
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Passes either the police or the terrist default actor and appearance map, plus the loadout
	/// at the modal's selectEquip, to every item. Each item then picks its own slot by its type.
	/// </summary>
	public void Show(AssetLoader loader, bool police)
	{
		gameObject.SetActive( true );
		var info = ViewManager.RoleInfo;
		if(police) {
			for(int i = 0; i < items.Length; i ++) {
				StartCoroutine( items[i].RenderTask( loader, info.defaultpolice, info.policesubjoin, info.equip[modal.selectEquip] ) );
			}
		}else{
			for(int i = 0; i < items.Length; i ++) {
				StartCoroutine( items[i].RenderTask( loader, info.defaultterrist, info.terristsubjoin, info.equip[modal.selectEquip] ) );
			}
		}
	}
}

/// <summary>
/// One appearance slot. The Role type shows the actor's bust and opens the Exhibition modal. The
/// other types show an item from the appearance map and open its details.
/// </summary>
public class ViewSubjoinItem : MonoBehaviour {
	
	public enum Type
	{
		Role,
		Head,
		Face,
		Back,
		Tail,
	}
	
	public Type type;
	
	public UILabel title;
	public UITexture texture;
	
	private int actorId = -1;
	private int itemId = -1;
	
	private SubjoinMap subjoins;
	
	private readonly List<int> weapons = new List<int>();
	
	private string Title
	{
		get{
			switch(type) {
			case Type.Head: return TextPool.GetConcept( 99 );
			case Type.Face: return TextPool.GetConcept( 100 );
			case Type.Back: return TextPool.GetConcept( 101 );
			case Type.Tail: return TextPool.GetConcept( 102 );
			}
			return string.Empty;
		}
	}
	
	protected void Awake()
	{
		UIEventListener.Get( gameObject ).onClick += OnClicked;
	}
	
	protected void OnEnable()
	{
		title.text = Title;
		// Resetting actorId to -1 makes clicks do nothing until RenderTask has run.
		actorId = itemId = -1;
	}
	
	protected void OnDisable()
	{
		texture.mainTexture = null;
		actorId = itemId = -1;
	}
	
	private void OnClicked(GameObject go)
	{
		if(actorId == -1) return;
		if(type == Type.Role) {
			// The view modal is hidden after Exhibition is loaded, which leaves the exhibition
			// view on screen.
			Exhibition.SetType( actorId, subjoins, weapons );
			ModalMgr.Load("Exhibition");
			
			var modal = ViewModal.Instance;
			modal.Hide();
			
		}else{
			Item item = GameData.instance.getItem( itemId );
			if(item != null) {
				ItemDetailModal modal = (ItemDetailModal)ModalMgr.Load("PackItem");
				modal.ShowItem( item );
			}
		}
	}
	
	public IEnumerator RenderTask( AssetLoader loader, int actorid, SubjoinMap subjoin, Equip equip )
	{
		actorId = actorid;
		subjoins = subjoin;
		
		// The weapon list is rebuilt from five fixed equipmap keys in a fixed order, skipping any
		// key the loadout lacks.
		weapons.Clear();
		if(equip.equipmap.ContainsKey(11)) weapons.Add( equip.equipmap[11] );
		if(equip.equipmap.ContainsKey(12)) weapons.Add( equip.equipmap[12] );
		if(equip.equipmap.ContainsKey(50)) weapons.Add( equip.equipmap[50] );
		if(equip.equipmap.ContainsKey(41)) weapons.Add( equip.equipmap[41] );
		if(equip.equipmap.ContainsKey(42)) weapons.Add( equip.equipmap[42] );
		
		// itemId is -1 when the slot has no entry. The Role type uses actorId instead and ignores
		// it.
		itemId = GetItem( subjoin.subjoins, type );
		
		if(type == Type.Role) {
			var role = CsRoleMgr.instance.GetRoleById( actorid );
			// An unknown actor or item ends the task, leaving the title as OnEnable set it and the
			// texture unchanged.
			if(role == null) {
				yield break;
			}
			
			title.text = role.name;
			var path = CsRoleMgr.instance.GetBigBustPath( role );
			yield return loader.Load( path );
			texture.mainTexture = AssetLoader.getResource<Texture2D>( path );
			
		}else{
			Item item = GameData.instance.getItem( itemId );
			if(item == null) {
				yield break;
			}
			
			title.text = item.name;
			var path = GameData.instance.GetIconPath( item );
			yield return loader.Load( path );
			texture.mainTexture = AssetLoader.getResource<Texture2D>( path );
		}
	}
	
	/// <summary>
	/// Maps each non-Role type to its key in the appearance dictionary and returns the item id
	/// stored there. It returns -1 when the key is absent or the type is Role.
	/// </summary>
	private static int GetItem( Dictionary<int, int> subs, Type type )
	{
		switch(type) {
			case Type.Head: {
				int value;
				return subs.TryGetValue( 101, out value) ? value : -1;
			}
			case Type.Face: {
				int value;
				return subs.TryGetValue( 104, out value) ? value : -1;
			}
			case Type.Back: {
				int value;
				return subs.TryGetValue( 102, out value) ? value : -1;
			}
			case Type.Tail: {
				int value;
				return subs.TryGetValue( 103, out value) ? value : -1;
			}
		}
		
		return -1;
	}
}
