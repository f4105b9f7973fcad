/*
 * Drives a minimap that keeps the current tracker centred and turned with its heading, with one
 * marker per tracked object and a mark per death. OnObjCreated, OnObjRemoved and
 * SwitchCurrentTracker maintain the tracker list. LateUpdate places the active markers each frame
 * from world x and z, and the loop in Start re-checks every half second which markers to show and
 * in which colour. Outside single mode, allies on the current tracker's side always show green;
 * others show red only while recently seen, recently attacking, or in line of sight.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapInfo
{
    public int id;
    public Transform objTrans;
    public Transform miniMapTrans;
    public GameObject miniGo;
    public Warrior warrior;
    public UISprite miniMapSprite;

    public float lastVisibleTime;
}

public class NavMap : MonoBehaviour
{
    public static NavMap instance;

    public Transform rotatorRoot;
    public Transform transRoot;
    public UITexture background;
    /// <summary>
    /// Holds one entry per id, but not in creation order, because OnObjRemoved swaps the last entry
    /// into the gap.
    /// </summary>
    private readonly List<MiniMapInfo> trackers = new List<MiniMapInfo>(8);
    /// <summary>
    /// Null before the local object is created or after it is removed; the update loop and
    /// LateUpdate then do nothing.
    /// </summary>
    private MiniMapInfo currentTracker = null;
    public GameObject mapTrackerPrefab;
    public GameObject deadObjPrefab;

    private bool isSingleMode;

    private readonly Dictionary<int, GameObject> deaders = new Dictionary<int, GameObject>();

    public void Awake()
    {
        transRoot.gameObject.SetActive(false);
        instance = this;
        isSingleMode = Judger.IsSingle(client.DataPool.GameMode);
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public System.Collections.IEnumerator Start()
    {
		string miniMapName = ("UI/Images/Nav/" + client.DataPool.CurrentMap.scene);
        // Markers are scaled by 1/miniScale so they keep the same size while the map under
        // rotatorRoot is scaled.
        rotatorRoot.localScale = client.DataPool.CurrentMap.miniScale * Vector3.one;

        AssetLoader loader = gameObject.AddComponent<AssetLoader>();
        yield return loader.Load(miniMapName, true);
        background.mainTexture = AssetLoader.getResource<Texture2D>(miniMapName);
        background.MakePixelPerfect();
        background.cachedTransform.localScale /= client.DataPool.CurrentMap.miniScale;
        // Without a texture the whole map object is deactivated, which also ends this coroutine.
        if (background.mainTexture != null)
        {
            transRoot.gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        while(enabled)
        {
            float curTime = Time.time;
            if (trackers.Count != 0 && currentTracker != null)
            {
                foreach (var tracker in trackers)
                {
                    if (currentTracker == tracker) continue;
                    if (!isSingleMode && tracker.warrior.side == currentTracker.warrior.side)
                    {
                        if (tracker.miniGo.activeSelf == false)
                        {
                            tracker.miniGo.SetActive(true);
                        }
                        tracker.miniMapSprite.color = Color.green;
                    }
                    else
                    {
                        // A recent sighting or attack keeps the marker shown for 2 seconds without
                        // a raycast: at time 10, a tracker last seen at 8.5 stays visible.
                        var visible = curTime - tracker.lastVisibleTime < 2 || curTime - tracker.warrior.LastAttackTime < 2;
                        if (!visible)
                        {
                            // Line of sight between aim points is blocked by colliders on layers 0
                            // and 20; a clear line refreshes lastVisibleTime.
                            visible = !Physics.Linecast(currentTracker.warrior.AimedPosition, tracker.warrior.AimedPosition, (1 << 20) | 1);
                            if (visible) tracker.lastVisibleTime = curTime;
                        }
                        if (tracker.miniGo.activeSelf)
                        {
                            if (visible)
                            {
                                tracker.miniMapSprite.color = Color.red;
                            }
                            else
                            {
                                tracker.miniGo.SetActive(false);
                            }
                        }
                        else
                        {
                            if (visible)
                            {
                                tracker.miniGo.SetActive(true);
                                tracker.miniMapSprite.color = Color.red;
                            }
                        }
                    }
                }
            }

            // Visibility is re-evaluated twice a second, while marker positions are updated every
            // frame in LateUpdate.
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnObjCreated(int id, Warrior warrior, Transform mapObj, bool isCurTracker = false)
    {
        // A known id only gets its transform and warrior replaced; its marker and colour stay as
        // they are.
        for (int i = 0, cnt = trackers.Count; i < cnt; i++)
        {
            var tracker = trackers[i];
            if (tracker.id == id)
            {
                tracker.objTrans = mapObj;
                tracker.warrior = warrior;
                return;
            }
        }

        GameObject miniMapGo = NGUITools.AddChild(transRoot, mapTrackerPrefab);
        miniMapGo.transform.localScale = Vector3.one / client.DataPool.CurrentMap.miniScale;

        MiniMapInfo miniMapInfo = new MiniMapInfo()
        {
            id = id,
            objTrans = mapObj,
            miniMapTrans = miniMapGo.transform,
            miniGo = miniMapGo,
            warrior = warrior,
            miniMapSprite = miniMapGo.GetComponentInChildren<UISprite>(),
        };
        trackers.Add(miniMapInfo);
        if (isCurTracker)
        {
            currentTracker = miniMapInfo;
            // The local tracker follows the main camera instead of mapObj, so the map centres and
            // turns with the view.
            currentTracker.objTrans = Camera.main.transform;
            miniMapInfo.miniMapSprite.color = Color.green;
        }
        else
        {
            if (!isSingleMode && currentTracker != null && miniMapInfo.warrior.side == currentTracker.warrior.side)
            {
                miniMapInfo.miniMapSprite.color = Color.green;
            }
            else
            {
                // Enemies, and any object created before the current tracker exists, start hidden
                // until the update loop finds them visible.
                miniMapGo.SetActive(false);
            }
        }
    }

    public void OnObjRemoved(int id)
    {
        if (currentTracker != null && currentTracker.id == id)
        {
            currentTracker = null;
        }

        for (int i = 0, cnt = trackers.Count; i < cnt; i++)
        {
            var tracker = trackers[i];
            if (tracker.id == id)
            {
                // Swap-remove: removing A from [A, B, C] moves C into slot 0 and removes index 2,
                // leaving [C, B]; tracker still refers to A, so A's marker is the one destroyed.
                if (i != cnt - 1)
                {
                    trackers[i] = trackers[trackers.Count - 1];
                    i = cnt - 1;
                }
                GameObject.DestroyImmediate(tracker.miniMapTrans.gameObject);
                trackers.RemoveAt(i);
                return;
            }
        }
    }

    public void SwitchCurrentTracker(int id)
    {
        for (int i = 0, cnt = trackers.Count; i < cnt; i++)
        {
            if (trackers[i].id == id)
            {
                currentTracker = trackers[i];
                return;
            }
        }
    }

    public void CreateDeadMark(int roleId, int side, Vector3 pos)
    {
        GameObject go = NGUITools.AddChild(transRoot, deadObjPrefab);
        Transform tf = go.transform;
        go.transform.localScale = Vector3.one / client.DataPool.CurrentMap.miniScale;
        tf.localPosition = new Vector3(pos.x, pos.z, 0);
        UISprite sp = go.GetComponentInChildren<UISprite>();
        // Outside single mode this reads currentTracker, so one must already be set.
        sp.color = Judger.IsSingle(client.DataPool.GameMode) ? Color.red : (side != currentTracker.warrior.side ? Color.red : Color.green);
        // Keyed by role id so that RemoveDeadMark can find the mark and destroy it.
        deaders[roleId] = go;
    }

    public void RemoveDeadMark(int roleId)
    {
        GameObject go;
        if (deaders.TryGetValue(roleId, out go))
        {
            deaders.Remove(roleId);
            Destroy(go);
        }
    }

    public void LateUpdate()
    {
        if (trackers.Count == 0) return;
        if (currentTracker != null)
        {
            foreach (var tracker in trackers)
            {
                if (tracker.miniGo.activeSelf)
                {
                    Vector3 vpos = tracker.objTrans.position;
                    tracker.miniMapTrans.localPosition = new Vector3(vpos.x, vpos.z, 0);
                }
            }

            Vector3 pos = currentTracker.objTrans.position;
            // Shifting transRoot by the negated position keeps the current tracker at the map
            // centre.
            transRoot.localPosition = new Vector3(-pos.x, -pos.z, 0);
            // Rotates the map by the tracker's yaw about the screen axis; subtracting 360 leaves
            // the orientation unchanged.
            rotatorRoot.localRotation = Quaternion.AngleAxis(currentTracker.objTrans.rotation.eulerAngles.y - 360, Vector3.forward);
        }
    }
}
