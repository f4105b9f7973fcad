/*
 * Host for the tutorial overlay. The live instance is reachable through Instance. It maps guide
 * step ids to the on-screen controls they point at. On the first Show it loads a GreenParts prefab
 * as a child, and it forwards Show, Indicate and CloseTip to that child. Encourage spawns a
 * per-guide effect under the panel.
 */
using UnityEngine;

public class GreenPanel : MonoBehaviour
{
    public static GreenPanel Instance { get; private set; }
	
	public GameObject ammo;
	public GameObject pose;
	public GameObject jump;
	public GameObject weapon;
	public GameObject bullet;
	public GameObject rocker;
	public GameObject trigger;
	
	/// <summary>
	/// greenParts is the loaded prefab asset. parts is the spawned child that actually displays the
	/// guide.
	/// </summary>
	GameObject greenParts;
	GreenParts parts;
	
    protected void Awake()
    {
        Instance = this;
    }
	
    protected void OnDestroy()
    {
        Instance = null;
    }
	
	public void Show(int guideid)
	{
		if (null != parts)
		{
			parts.Show(guideid);
		}
		else
		{
			// Loading is asynchronous. Until the callback runs, parts stays null, so Indicate and
			// CloseTip do nothing.
			Level.Instance.LoadDynamicAssets("GreenParts", (item)=>{
				greenParts = item.getResource<GameObject>();
		    	
				parts = ((GameObject)Instantiate(greenParts)).GetComponent<GreenParts>();
				
				Transform tr = parts.transform;
				// The local transform is reset after parenting, so the parts sit at the panel's
				// origin with unit scale.
				tr.parent = transform;
				tr.localPosition = Vector3.zero;
				tr.localRotation = Quaternion.identity;
				tr.localScale = Vector3.one;
				
				parts.Show(guideid);
			});
		}
	}
	
	public void Indicate(GameObject go, string content)
	{
		if (null != parts)
		{
			parts.Indicate(go, content);
		}
	}
	
	public void CloseTip()
	{
		if (null != parts)
		{
			parts.CloseTip();
		}
	}
	
	public void Encourage(int guideid)
	{
		var guide = GuideConfigs.Instance.GetGuide(guideid);
		if(guide != null && !string.IsNullOrEmpty(guide.effect))
		{
			Level.Instance.LoadDynamicAssets(guide.effect, (item)=>{
				GameObject bundle = item.getResource<GameObject>();
				
				GameObject go = (GameObject)Instantiate(bundle, transform.position + Vector3.back, Quaternion.identity);
				
				Transform tr = go.transform;
				tr.parent = transform;
				tr.localPosition = Vector3.back;
				tr.localRotation = Quaternion.identity;
				
				if(null != parts)
				{
					parts.ShowBG();
				}
			});
		}
	}
	
	public GameObject GetIndicateObj(int guideid)
	{
		// Ids without a case return null, which GreenParts treats as having no target. For
		// example, id 4 returns rocker and id 11 returns null.
		switch(guideid)
		{
		case 3:
		case 5:
		case 14:
			return trigger;
		case 4:
			return rocker;
		case 7:
			return ammo;
		case 6:
			return weapon;
		case 8:
		case 9:
			return pose;
		case 10:
			return jump;
		case 12:
			return bullet;
		}
		return null;
	}
}
