/*
 * Shows one equipped item in a battle slot. A caller passes the item to SetDataSource, then runs
 * Render as a coroutine. Render loads the item's icon texture, swaps it in for the placeholder
 * icon, sets the level display, and chooses between a durability bar and a broken marker.
 * OnDisable resets the slot to its placeholder state, so every later Render starts from the same
 * baseline.
 */
using UnityEngine;

public class BattleEquipPicker : MonoBehaviour
{
	public int position;
	public UITexture weapon;
	public DurableBar durable;
	public EquipLevel equipLevel;
	
	com.syvanex.data.Item mData = null;
	public GameObject brokenObj;
	public GameObject iconObj;
	
	public void Awake()
	{
		brokenObj.SetActive(false);
		
		durable.gameObject.SetActive(true);
		// The bar's container stays active, but the inner bar stays hidden until Render finds
		// durability left.
		durable.durable.gameObject.SetActive(false);
		
		if (null == iconObj)
		{
			Transform iconTrans = transform.FindChild("Icon");
			if (null != iconTrans)
			{
				iconObj = iconTrans.gameObject;
			}
		}
	}
	
	public void SetDataSource(com.syvanex.data.Item data)
	{
		mData = data;
	}
	
	public void OnDisable()
	{
		if (null != weapon)
		{
			weapon.mainTexture = null;
			NGUITools.SetActive(weapon.gameObject, false);
		}
		
		if (null != equipLevel)
		{
			NGUITools.SetActive(equipLevel.gameObject, false);
		}
		
		brokenObj.SetActive(false);
		durable.durable.gameObject.SetActive(false);
		
		if (null != iconObj)
		{
			iconObj.SetActive(true);
		}
	}
	
	public System.Collections.IEnumerator Render()
	{
		string path = GameData.instance.GetIconPath(mData);
		AssetLoader loader = WindowMgr.current.loader;
		// The texture is read from the loader's cache by the same path, so the load must finish
		// first.
		yield return loader.Load(path, true);
		Texture2D texture = AssetLoader.getResource<Texture2D>(path);
		
		weapon.mainTexture = texture;
		NGUITools.SetActive(weapon.gameObject, true);

		if (null != iconObj)
		{
			iconObj.SetActive(false);
		}
		
		equipLevel.SetLevel(mData);
		
		if(durable == null)
			yield break;
		
		com.syvanex.item.Item item = DepotManager.GetDynamic(mData.id);
		// Items with no durability limit show neither the bar nor the broken marker. A limited
		// item counts as broken when there is no dynamic record for its id, or when the record's
		// remaining duration is below 1.
		if (mData.durability > 0)//耐久 > 0
		{
			if(null == item || item.duration < 1){
				durable.durable.gameObject.SetActive(false);
				brokenObj.SetActive(true);
			}else{
				durable.durable.gameObject.SetActive(true);
				durable.durable.sliderValue = DepotManager.GetDisplayedDurationValue(item.duration, mData.durability);
				brokenObj.SetActive(false);
			}
		}else{
			durable.durable.gameObject.SetActive(false);
			brokenObj.SetActive(false);
		}
	}
}
