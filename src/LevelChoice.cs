/*
 * Shows a map's name and minimap. Setting MapID looks the map up, fills the label, starts an
 * asynchronous icon load and shows a notice when the map's status is 0. Disabling resets the id to
 * -1 and hides and empties the minimap.
 */
using System.Collections;
using UnityEngine;
using client;
using com.syvanex.data;

public class LevelChoice : MonoBehaviour
{
    public UILabel levelName;
    public UITexture minimap;

    private int mapid = -1;

    public int MapID
    {
        set
        {
            mapid = value;
            Map map = CsGameRuleMgr.instance.getMap(mapid);
            levelName.text = map.name;
            StartCoroutine(RenderIcon());

            if(map.status == 0)
            {
                Callboard.Show(83);
            }
        }
    }

    /// <summary>
    /// The coroutine reads mapid when it starts, which is why MapID's setter assigns the field
    /// before launching it.
    /// </summary>
    public IEnumerator RenderIcon()
    {
        string path = CsGameRuleMgr.instance.GetIconPath(mapid);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);

        NGUITools.SetActive(minimap.gameObject, true);
        minimap.mainTexture = texture;
    }
    public void OnDisable()
    {
        mapid = -1;
        levelName.text = string.Empty;
        minimap.mainTexture = null;
        NGUITools.SetActive(minimap.gameObject, false);
    }

}
