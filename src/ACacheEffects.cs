/*
 * Keeps a scene-wide cache of effect objects keyed by resource name, owned by the one live
 * component that registered itself in Awake. Add puts an effect under this object's transform,
 * either cloned from an already loaded resource or as an empty placeholder that gets its content
 * when Level finishes loading the asset. A name whose cached object is still alive is left
 * untouched. Remove and Clear destroy entries, and a delayed Remove parks the object in a second
 * map so Clear can still destroy it before its timer ends. Every static call does nothing while no
 * instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ACacheEffects : MonoBehaviour
{
    private static ACacheEffects instance;

    private readonly Dictionary<string, GameObject> effectObjs = new Dictionary<string,GameObject>();
    private readonly Dictionary<string, GameObject> delayObjs = new Dictionary<string, GameObject>();
    private Transform cachedTrans;

    public void Awake()
    {
        instance = this;
        cachedTrans = this.transform;
    }
    public void OnDestroy()
    {
        instance = null;
        this.cachedTrans = null;
    }

    public static void Add(string name,float delay = 0)
    {
        if (instance != null) {
            GameObject fx;
            instance.effectObjs.TryGetValue(name, out fx);
            // Unity's overloaded null check also treats a destroyed object as missing, so a name
            // whose object was destroyed elsewhere is built again.
            if (fx == null) {
                Transform trans;
                GameObject res = AssetLoader.getResource<GameObject>(name);
                
                if (res != null) {
                    fx = (GameObject)Instantiate(res);
                    fx.SetActive(true);
                    trans = fx.transform;
                }
                else {
                    fx = new GameObject(name);
                    trans = fx.transform;

                    Level.Instance.LoadDynamicAssets(name,delegate(BundleItem item) {
                        // The placeholder can be destroyed by Remove or Clear before the asset
                        // arrives; the captured transform then compares equal to null and no
                        // loaded copy is attached.
                        if (trans != null) {
                            GameObject res2 = (GameObject)Instantiate(item.getResource<GameObject>());
                            res2.SetActive(true);
                            Transform trans2 = res2.transform;
                            trans2.parent = trans;
                            trans2.localPosition = Vector3.zero;
                            trans2.localRotation = Quaternion.identity;
                            trans2.localScale = Vector3.one;
                        }
                    });
                            

                    if (delay>0) {
                        Remove(name, delay);
                    }
                }

                // Parenting with identity local values puts the effect exactly at this cache
                // object's pose.
                trans.parent = instance.cachedTrans;
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;

                instance.effectObjs[name] = fx;
             
                if (delay>0) {
                    Remove(name, delay);
                }
            }

        }
    }

    public static void Remove(string name)
    {
        Remove(name,0);
    }

    public static void Clear()
    {
        if (instance!=null)
        {
            foreach(var value in instance.effectObjs.Values)
            {
                UnityEngine.Object.Destroy(value);
            }
            instance.effectObjs.Clear();
            foreach(var value in instance.delayObjs.Values)
            {
                if (value!=null) {
                    Destroy(value);
                }
            }
            instance.delayObjs.Clear();
        }
    }

    private static void Remove(string name,float delay)
    {
        if (instance != null) {
            GameObject fx;
            if (instance.effectObjs.TryGetValue(name,out fx) && fx!=null)
            {
                instance.effectObjs.Remove(name);
                Destroy(fx, delay);
                if (delay > 0) {
                    // A delayed Destroy leaves the object alive until the timer ends, so it is
                    // kept here for Clear; the entry stays after the object is gone, which Clear
                    // handles with its null check.
                    instance.delayObjs[name] = fx;
                }
            }
        }
    }

}
