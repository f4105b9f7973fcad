// Stand-in for Unity's engine (UnityEngine): the frame loop, coroutines, Invoke, Time and the host API.
// The host (example/) drives everything through `EngineHost`:
//   EngineHost.AssetsPath      the Assets root: env PROGRAM_ASSETS, else the nearest directory named "Assets"
//                              walking up from the current directory (then from UnityEngine.dll's directory).
//   EngineHost.LoadScene(name) = Application.LoadLevel(name): at the start of the next frame every root object
//                              not kept by DontDestroyOnLoad is destroyed, Assets/Scenes/<name>.json is loaded
//                              (a view, or an array of views: the scene's roots), OnLevelWasLoaded(index) goes to
//                              every behaviour (index = position of <name> among Assets/Scenes/*.json, sorted).
//   EngineHost.Frame(dt)       one frame: pending scene load, Start of new behaviours, FixedUpdate (fixed steps),
//                              Update, Invokes, coroutines, LateUpdate, end-of-frame coroutines, pending Destroys.
//                              Time advances by dt * Time.timeScale.
//   EngineHost.SetScreen(w,h), SetMouse(x,y,down), SetTouch(...), ClearTouches()  feed Screen and Input.
//   EngineHost.Pause(bool)     OnApplicationPause to every behaviour.  EngineHost.QuitRequested: Application.Quit.
//   EngineHost.Away(seconds)   while paused, the device's clock (Time.realtimeSinceStartup) moves on without frames.
//   EngineHost.DestroyAll()    the app ends: every object goes, also those kept by DontDestroyOnLoad.
//   EngineHost.JavaCalled      the device's side of AndroidJavaObject's static calls (class, method, args).
// View and message component types are looked up by name in the loaded assemblies, after loading every assembly
// beside UnityEngine.dll (as the player loads its Managed folder).
// Awake and OnEnable run as soon as a behaviour is active in the scene (AddComponent, Instantiate, SetActive,
// scene load); exceptions from messages and coroutines go to Debug.LogException and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_Assets;
		public static string AssetsPath
		{
			get { return s_Assets ?? (s_Assets = FindAssets()); }
			set { s_Assets = value; }
		}
		static string FindAssets()
		{
			string env = Environment.GetEnvironmentVariable("PROGRAM_ASSETS");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), Path.GetDirectoryName(typeof(EngineHost).Assembly.Location) })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "Assets");
					if (Directory.Exists(p)) return p;
				}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
		public static bool QuitRequested;
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void Frame(float deltaTime) { Engine.Frame(deltaTime); }
		public static void SetScreen(int width, int height) { Screen.m_Width = width; Screen.m_Height = height; }
		public static void SetMouse(float x, float y, bool down) { Input.SetMouse(new Vector3(x, y, 0), down); }
		public static void SetTouch(int fingerId, float x, float y, TouchPhase phase) { Input.SetTouch(fingerId, new Vector2(x, y), phase); }
		public static void ClearTouches() { Input.m_Touches.Clear(); }
		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void Away(float seconds) { Time.m_Away += seconds; }
		public static void DestroyAll() { Engine.DestroyAll(); }
		public static Action<string, string, object[]> JavaCalled;
	}

	public static class Time
	{
		internal static float m_Time, m_Delta, m_Unscaled;
		internal static int m_Frame;
		static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get { return m_Time; } }
		public static float deltaTime { get { return m_Delta; } }
		public static float unscaledDeltaTime { get { return m_Unscaled; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		/// <summary>
		/// Here a fixed internal constant that game code cannot change; in Unity,
		/// Time.maximumDeltaTime is a public property that scripts can set, with this same default.
		/// </summary>
		internal const float maximumDeltaTime = 0.3333333f;
		public static int frameCount { get { return m_Frame; } }
		internal static double m_Away;
		public static float realtimeSinceStartup { get { return (float)(s_Clock.Elapsed.TotalSeconds + m_Away); } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;
	}

	// The engine's inner state: the scene's objects, the live behaviours and the frame loop.
	internal static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_Starts = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		class Inv { public MonoBehaviour o; public string name; public float at, rate; }
		static readonly List<Inv> s_Invokes = new List<Inv>();
		class Kill { public Object o; public float at; }
		static readonly List<Kill> s_Destroys = new List<Kill>();
		internal static string s_PendingLevel;
		internal static AsyncOperation s_PendingOp;
		static float s_FixedAcc;

		internal static List<GameObject> Objects() { s_Objects.RemoveAll(g => g.m_Destroyed); return new List<GameObject>(s_Objects); }

		// ---- reflection helpers
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			if (s_Types.Count == 0) LoadManaged();
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in all) if (t == null) t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
			foreach (Assembly a in all)
				try { foreach (Type x in a.GetTypes()) if (x.Name == name && (t == null || !typeof(Component).IsAssignableFrom(t) && typeof(Component).IsAssignableFrom(x))) t = x; }
				catch (ReflectionTypeLoadException) { }
			return s_Types[name] = t;
		}
		// As the player loads its Managed folder: every assembly beside UnityEngine.dll (the game's Assembly-CSharp...).
		static void LoadManaged()
		{
			foreach (string f in Directory.GetFiles(Path.GetDirectoryName(typeof(Engine).Assembly.Location), "*.dll"))
				try { Assembly.LoadFrom(f); } catch (Exception) { }
		}
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		// The message methods of that name (no or one parameter), the most derived first.
		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> d;
			if (!s_Methods.TryGetValue(type, out d)) s_Methods[type] = d = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> l;
			if (d.TryGetValue(name, out l)) return l;
			l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition && !l.Exists(y => y.GetBaseDefinition() == x.GetBaseDefinition())) l.Add(x);
			return d[name] = l;
		}
		internal static MethodInfo FindMethod(Type type, string name, object arg = null)
		{
			List<MethodInfo> l = Methods(type, name);
			if (arg != null)
				foreach (MethodInfo m in l) { ParameterInfo[] ps = m.GetParameters(); if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m; }
			foreach (MethodInfo m in l) if (m.GetParameters().Length == 0) return m;
			return l.Count > 0 ? l[0] : null;
		}
		// Calls a message on a behaviour; true when it has the method.
		internal static bool Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, hasArg ? arg : null);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object r = m.Invoke(c, ps.Length == 0 ? null : new[] { hasArg && arg != null ? arg : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg });
				// Any message that returns an IEnumerator is started as a coroutine here, Update
				// and LateUpdate included; Unity runs only some messages, such as Start, as
				// coroutines, and reports an error for an Update that is one.
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}
		internal static void Broadcast(string name, object arg)
		{
			foreach (MonoBehaviour b in s_Live.ToArray()) if (!b.m_Destroyed) Call(b, name, arg, true);
		}

		// ---- lifecycle
		internal static void Enter(GameObject go) { EnterAll(new List<GameObject> { go }); }
		internal static void EnterAll(List<GameObject> roots)
		{
			roots = roots.FindAll(g => !g.m_InScene);
			foreach (GameObject go in roots) MarkInScene(go);
			foreach (GameObject go in roots) if (go.activeInHierarchy) ActivateTree(go);
		}
		static void MarkInScene(GameObject go)
		{
			go.m_InScene = true;
			s_Objects.Add(go);
			foreach (Transform t in go.transform.m_Children) MarkInScene(t.gameObject);
		}
		static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed && go.activeInHierarchy) Activate(c);
			foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.activeInHierarchy) ActivateTree(t.gameObject);
		}
		static void DeactivateTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_Children.ToArray()) if (t.gameObject.m_Active) DeactivateTree(t.gameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				StopCoroutines(b, x => true);
				if (b.m_Live) { b.m_Live = false; s_Live.Remove(b); Call(b, "OnDisable", null, false); }
			}
		}
		internal static void Activate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null, false); }
			if (b.enabled && !b.m_Live && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_Live = true;
				s_Live.Add(b);
				Call(b, "OnEnable", null, false);
				if (!b.m_Started && !b.m_StartQueued) { b.m_StartQueued = true; s_Starts.Add(b); }
			}
		}
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now == was) return;
			if (now) ActivateTree(go); else DeactivateTree(go);
		}
		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (b.enabled) Activate(b);
			else if (b.m_Live) { b.m_Live = false; s_Live.Remove(b); Call(b, "OnDisable", null, false); }
		}

		// ---- destroy
		internal static void QueueDestroy(Object o, float t) { s_Destroys.Add(new Kill { o = o, at = Time.time + t }); }
		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
			if (go != null)
			{
				if (go.activeInHierarchy) DeactivateTree(go);
				KillTree(go);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (c != null)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					StopCoroutines(b, x => true);
					if (b.m_Live) { b.m_Live = false; s_Live.Remove(b); Call(b, "OnDisable", null, false); }
					if (b.m_Awoken) Call(b, "OnDestroy", null, false);
				}
				c.m_Destroyed = true;
				if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}
		static void KillTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_Children.ToArray()) KillTree(t.gameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Awoken) { StopCoroutines(b, x => true); CancelInvoke(b, null); Call(b, "OnDestroy", null, false); }
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)owner && which(c)) c.m_Done = true;
		}
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				co.m_Wait = y;
				co.m_Frame = Time.frameCount;
				if (y is WaitForSeconds) co.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_Until;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return co.m_Frame < Time.frameCount;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- invoke
		internal static void AddInvoke(MonoBehaviour o, string name, float time, float rate) { s_Invokes.Add(new Inv { o = o, name = name, at = Time.time + time, rate = rate }); }
		internal static void CancelInvoke(MonoBehaviour o, string name) { s_Invokes.RemoveAll(i => i.o == (object)o && (name == null || i.name == name)); }
		internal static bool IsInvoking(MonoBehaviour o, string name) { return s_Invokes.Exists(i => i.o == (object)o && (name == null || i.name == name)); }
		static void RunInvokes()
		{
			foreach (Inv i in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(i) || Time.time < i.at) continue;
				if (i.o.m_Destroyed) { s_Invokes.Remove(i); continue; }
				if (i.rate >= 0) i.at += Math.Max(i.rate, 0.001f); else s_Invokes.Remove(i);
				Call(i.o, i.name, null, false);
			}
		}

		// ---- the frame
		static void Each(string message)
		{
			foreach (MonoBehaviour b in s_Live.ToArray())
				if (b.m_Live && !b.m_Destroyed && b.m_Started) Call(b, message, null, false);
		}
		static void RunStarts()
		{
			while (s_Starts.Count > 0)
			{
				MonoBehaviour[] list = s_Starts.ToArray();
				s_Starts.Clear();
				foreach (MonoBehaviour b in list)
				{
					b.m_StartQueued = false;
					if (b.m_Destroyed || b.m_Started) continue;
					if (!b.m_Live) continue;
					b.m_Started = true;
					Call(b, "Start", null, false);
				}
			}
		}
		internal static void Frame(float dt)
		{
			Time.m_Frame++;
			Time.m_Unscaled = dt;
			Time.m_Delta = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.m_Time += Time.m_Delta;
			if (s_PendingLevel != null) LoadPendingLevel();
			RunStarts();
			s_FixedAcc += Time.m_Delta;
			float realDelta = Time.m_Delta;
			// At most ten fixed steps run per frame, and any backlog still larger than one step is
			// then discarded. For example, with dt 0.3 and fixedDeltaTime 0.02, fifteen steps are
			// due but ten run, and the 0.1 s left over is dropped, so the fixed clock falls behind
			// Time.time. In Unity the fixed steps catch up with the frame's (already clamped)
			// time.
			for (int n = 0; s_FixedAcc >= Time.fixedDeltaTime && n < 10; n++)
			{
				s_FixedAcc -= Time.fixedDeltaTime;
				Time.m_Delta = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				foreach (Coroutine co in s_Coroutines.ToArray()) if (!co.m_Done && co.m_Wait is WaitForFixedUpdate) Step(co);
			}
			if (s_FixedAcc > Time.fixedDeltaTime) s_FixedAcc = 0;
			Time.m_Delta = realDelta;
			Timed.Advance(Time.m_Delta);
			NavMeshAgent.Advance();
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			Each("LateUpdate");
			RunCoroutines(true);
			Input.EndFrame();
			foreach (Kill k in s_Destroys.ToArray())
				if (Time.time >= k.at) { s_Destroys.Remove(k); DestroyNow(k.o); }
		}
		// the player's app ends: every root goes, also those kept by DontDestroyOnLoad
		internal static void DestroyAll()
		{
			s_PendingLevel = null; s_PendingOp = null;
			foreach (GameObject go in Objects())
				if (go.transform.m_Parent == null) DestroyNow(go);
			s_Destroys.Clear();
		}
		static void LoadPendingLevel()
		{
			string name = s_PendingLevel;
			AsyncOperation op = s_PendingOp;
			s_PendingLevel = null; s_PendingOp = null;
			foreach (GameObject go in Objects())
				if (go.transform.m_Parent == null && !go.m_Keep && !go.m_Destroyed) DestroyNow(go);
			Application.m_LevelName = name;
			string dir = Path.Combine(EngineHost.AssetsPath, "Scenes");
			string file = Path.Combine(dir, name + ".json");
			List<string> all = new List<string>();
			if (Directory.Exists(dir)) foreach (string f in Directory.GetFiles(dir, "*.json")) all.Add(Path.GetFileNameWithoutExtension(f));
			all.Sort(StringComparer.Ordinal);
			Application.m_Level = all.IndexOf(name);
			if (File.Exists(file)) Views.LoadScene(File.ReadAllText(file));
			else Debug.LogError("Level '" + name + "' couldn't be loaded: no " + file);
			if (op != null) { op.m_Progress = 1f; op.m_Done = true; }
			Broadcast("OnLevelWasLoaded", Application.m_Level);
		}

		// ---- Instantiate's field copy
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied, including private ones without
					// SerializeField, unless it is marked NonSerialized. Unity's Instantiate goes
					// through its serializer, so such private fields are not carried over to the
					// clone there.
					if (f.IsNotSerialized || f.IsInitOnly && !t.Assembly.Equals(typeof(Object).Assembly)) continue;
					object v = Copy(f.GetValue(src), f.FieldType, map, 0);
					if (v != Keep) f.SetValue(dst, v);
				}
		}
		static readonly object Keep = new object();
		static bool IsSystem(Type t) { return t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Uri).Assembly || typeof(Delegate).IsAssignableFrom(t); }
		static object Copy(object v, Type ft, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (depth > 8) return Keep;
			if (vt.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), vt.GetElementType(), map, depth + 1); n.SetValue(e == Keep ? a.GetValue(i) : e, i); }
				return n;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, n = (IList)Activator.CreateInstance(vt);
				foreach (object x in a) { object e = Copy(x, null, map, depth + 1); n.Add(e == Keep ? x : e); }
				return n;
			}
			if (IsSystem(vt) || !vt.IsSerializable) return Keep;
			// A plain serializable object is rebuilt from its runtime type, so a derived instance
			// stays derived. Unity's serializer stores such fields by their declared type, so
			// there the derived part is lost.
			object c = FormatterServices.GetUninitializedObject(vt);
			for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object fv = f.GetValue(v), e = Copy(fv, f.FieldType, map, depth + 1);
					f.SetValue(c, e == Keep ? fv : e);
				}
			return c;
		}
	}
}
