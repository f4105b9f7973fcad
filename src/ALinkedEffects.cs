/*
 * Holds an object's effects by event type and plays them on request. Awake sorts the inspector-set
 * effect and emit entries into per-type lists, in array order. Show plays every effect of a type
 * through its EffectController and, when showing, spawns the named emit effects through Level's
 * cache at offsets in this object's local axes. Lase drives the attached lasers, and Close hides
 * all effect objects and stops the lasers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ALinkedEffects : MonoBehaviour
{
    public enum Type
    {
        None = -1,
        Buff = 0,
        Hit,
        Dead,
        Ready,
        Fire,
        Skill,
        Fire02,
        Appear,
        Disappear,
        Skill_Buff,
        Gash,
    }

    [Serializable]
    public class EffectObj
    {
        public GameObject src;
        public Type type;
        public float delay;
        public float life;
        /// <summary>
        /// Set in Awake to the source's existing EffectController, or to one newly added.
        /// </summary>
        public EffectController fxRuler { get; set; }
    }

    [Serializable]
    public class EmitObj
    {
        public string name;
        public Type type;
        public Vector3 offset;
        public Vector3 angles;
        public float delay;
    }

    public EffectObj[] effects;
    public ALineLaser[] lasers;
    public EmitObj[] emits;

    protected Transform cachTrans;

    protected readonly Dictionary<Type, LinkedList<EffectObj>> effectMap = new Dictionary<Type, LinkedList<EffectObj>>();
    protected readonly Dictionary<Type, LinkedList<EmitObj>> emitMap = new Dictionary<Type, LinkedList<EmitObj>>();

    protected void Awake()
    {
        this.cachTrans = this.transform;

        if (effects != null) {
            foreach (var fx in effects) {
                if (fx != null && fx.src != null) {
                    fx.src.SetActive(false);
                    // Sources start hidden so nothing plays until Show.
                    fx.fxRuler = fx.src.GetComponent<EffectController>() ?? fx.src.AddComponent<EffectController>();
                    LinkedList<EffectObj> fxList;
                    if (!effectMap.TryGetValue(fx.type, out fxList)) {
                        effectMap[fx.type] = fxList = new LinkedList<EffectObj>();
                    }
                    var part = fx.src.GetComponent<ParticleAnimator>();
                    if (part != null) {
                        // Turning off autodestruct keeps the legacy particle system from
                        // destroying the source after its particles die, so it can be replayed.
                        part.autodestruct = false;
                    }

                    fxList.AddLast(fx);
                }
            }
        }

        if (emits != null) {
            foreach (var emit in emits) {

                // Entries with an empty name are never registered, so Show never passes one to
                // AddCacheEffect.
                if (emit != null && !String.IsNullOrEmpty(emit.name)) {
                    LinkedList<EmitObj> emitList;
                    if (!emitMap.TryGetValue(emit.type, out emitList)) {
                        emitMap[emit.type] = emitList = new LinkedList<EmitObj>();
                    }

                    emitList.AddLast(emit);


                }
            }
        }

    }

    /// <summary>
    /// 显示/隐藏指定类型 存在的特效
    /// </summary>
    public void Show(Type type, bool show, float scale = 1.0f, Type candidate = Type.None)
    {
        LinkedList<EffectObj> fxList;
        if (effectMap.TryGetValue(type, out fxList)) {
            foreach (var fx in fxList) {
                if (fx.fxRuler != null) {
                    fx.fxRuler.Play(show, fx.life, scale, fx.delay);
                }
            }
        }
        else if (candidate != Type.None && effectMap.TryGetValue(candidate, out fxList)) {
            foreach (var fx in fxList) {
                if (fx.fxRuler != null) {
                    fx.fxRuler.Play(show, fx.life, scale, fx.delay);
                }
            }
        }

        LinkedList<EmitObj> emitList;
        // Emits fire only on show and only for the requested type, never for the candidate, and
        // scale does not apply to them.
        if (show && this.cachTrans != null && Level.Instance != null && emitMap.TryGetValue(type, out emitList)) {

            foreach (var emit in emitList) {
                // The offset is in local axes, with x along right, y along up and z along forward;
                // for example, offset (0, 1, 2) spawns one unit above and two ahead.
                Level.Instance.AddCacheEffect(this.cachTrans.position + this.cachTrans.right * emit.offset.x + this.cachTrans.forward * emit.offset.z + this.cachTrans.up * emit.offset.y, emit.angles, emit.name, emit.delay);
            }
        }
    }


    public void Lase(float dis = -1, float scale = 1, float width = 1f)
    {
        if (lasers!=null)
        {
            // Any distance of zero or less, including the default -1, stops and hides every laser
            // instead.
            if (dis >0)
            {
                for (int i = 0; i < lasers.Length; i++)
                {
                    // Activation must come before Emit, because ALineLaser deactivates itself in
                    // Awake and Emit starts a coroutine.
                    lasers[i].gameObject.SetActive(true);
                    lasers[i].Emit(dis, scale, width);
                }
            } 
            else
            {
                 for (int i = 0; i < lasers.Length; i++)
                 {
                     lasers[i].Stop();
                    lasers[i].gameObject.SetActive(false);
                 }
            }
        }
    }

    public void Close()
    {
        foreach (var fx in effects)
        {
            if (fx!=null && fx.src!=null)
            {
                // Sources are hidden directly rather than through their EffectController.
                fx.src.SetActive(false);
            }
        }
        Lase();
    }
}
