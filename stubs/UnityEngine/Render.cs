// Stand-in for Unity's engine (UnityEngine): cameras (real screen/viewport/world conversion), and, state only,
// what is looks and sound: renderers, materials, shaders, textures, meshes, lights, particles, audio and animation.
// Nothing is drawn or heard. An AudioSource plays its clip for the clip's length; a ParticleSystem plays for its
// duration plus start lifetime unless it loops; an Animation plays named clips (a name with no clip gets a blank
// one-second clip), its states' time advances with Time and stops, loops or clamps by wrap mode. Blank clips last
// one second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic, useOcclusionCulling = true;
		public int cullingMask = -1, eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects())
					if (go.activeInHierarchy && go.CompareTag("MainCamera"))
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		Vector3 Half(float z) { float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); return new Vector3(h * aspect, h, 1f); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector3 h = Half(c.z);
			float x = h.x != 0 ? c.x / h.x : 0, y = h.y != 0 ? c.y / h.y : 0;
			return new Vector3((x + 1f) / 2f, (y + 1f) / 2f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 h = Half(v.z);
			Vector3 c = new Vector3((v.x * 2f - 1f) * h.x, (v.y * 2f - 1f) * h.y, v.z);
			return transform.position + transform.rotation * c;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3(r.width > 0 ? (s.x - r.x) / r.width : 0, r.height > 0 ? (s.y - r.y) / r.height : 0, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		/// <summary>
		/// Any name gives a new shader, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
		public static int PropertyToID(string name) { int id; if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> m_Props = new Dictionary<int, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (KeyValuePair<int, object> p in source.m_Props) m_Props[p.Key] = p.Value; }
		internal Material() { }
		internal override Object CloneObject(Dictionary<Object, Object> map) { return new Material(this); }
		T Get<T>(int id, T def) { object v; return m_Props.TryGetValue(id, out v) && v is T ? (T)v : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		// No shader sources here: a material has the properties set on it and the main colour and texture.
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || m_Props.ContainsKey(Shader.PropertyToID(propertyName)); }
		public void SetFloat(string propertyName, float value) { SetFloat(Shader.PropertyToID(propertyName), value); }
		public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
		public float GetFloat(string propertyName) { return GetFloat(Shader.PropertyToID(propertyName)); }
		public float GetFloat(int nameID) { return Get(nameID, 0f); }
		public void SetColor(string propertyName, Color color) { SetColor(Shader.PropertyToID(propertyName), color); }
		public void SetColor(int nameID, Color color) { m_Props[nameID] = color; }
		public Color GetColor(string propertyName) { return GetColor(Shader.PropertyToID(propertyName)); }
		public Color GetColor(int nameID) { return Get(nameID, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { m_Props[Shader.PropertyToID(propertyName)] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(Shader.PropertyToID(propertyName), null); }
	}

	public class Texture : Object
	{
		internal int m_Width = 1, m_Height = 1;
		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels = new Color[1];
		internal Texture2D() { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color[Math.Max(0, width * height)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
		public void Apply() { }
	}

	public sealed class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material[] sharedMaterials = new Material[0];
		bool m_Instanced;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					m_Instanced = true;
					sharedMaterials = (Material[])sharedMaterials.Clone();
					for (int i = 0; i < sharedMaterials.Length; i++)
						if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]);
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value ?? new Material[0]; m_Instanced = true; }
		}
		public Material material
		{
			get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material((Shader)null) }; return materials[0]; }
			set { sharedMaterial = value; }
		}
		/// <summary>
		/// True whenever the renderer is enabled and its object is active, where Unity also needs
		/// some camera to see the renderer.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// A zero-size box at the object's position, where Unity gives the world bounds of what is
		/// drawn.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Points = new Vector3[0];
		internal float m_StartWidth = 1f, m_EndWidth = 1f;
		public void SetPosition(int index, Vector3 position) { if (index >= m_Points.Length) Array.Resize(ref m_Points, index + 1); m_Points[index] = position; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
	}
	public sealed class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
		public bool autodestruct;
	}

	public enum LightType { Spot, Directional, Point, Area }
	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
		public int cullingMask = -1;
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}
	public sealed class Skybox : Behaviour { public Material material; }
	public struct CharacterInfo { }
	public sealed class Font : Object { public CharacterInfo[] characterInfo = new CharacterInfo[0]; }

	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f, startSize = 1f;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Time;
		[NonSerialized] int m_Count;
		public float time { get { return m_Time; } set { m_Time = value; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		ParticleSystem[] Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { if (!p.m_Playing) p.m_Time = 0; p.m_Playing = true; p.m_Paused = false; Timed.Add(p.Tick); } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Count = 0; }
		public void Emit(int count) { m_Count += count; }
		/// <summary>
		/// Checks only the playing flag, ignoring emitted particles.
		/// </summary>
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing) return true; return false; }
		bool Tick(float dt)
		{
			if (m_Destroyed || !m_Playing) return false;
			if (m_Paused) return true;
			m_Time += dt;
			// A non-looping system stops and clears its count as soon as time reaches duration,
			// where Unity keeps it alive until the particles already emitted have died. Looping
			// time is never wrapped back into the duration, unlike Unity.
			if (!loop && m_Time >= duration) { m_Playing = false; m_Count = 0; return false; }
			return true;
		}
	}
	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		[NonSerialized] int m_Count;
		public void Emit() { m_Count++; }
		public void Emit(int count) { m_Count += count; }
		public void ClearParticles() { m_Count = 0; }
	}
	public sealed class ParticleAnimator : Component { public bool autodestruct; }

	// Per-frame advance of what plays for a while (audio, particles, animation).
	internal static class Timed
	{
		static readonly List<Func<float, bool>> s_Ticks = new List<Func<float, bool>>();
		static readonly HashSet<object> s_Owners = new HashSet<object>();
		internal static void Add(Func<float, bool> tick) { if (s_Owners.Add(tick.Target)) s_Ticks.Add(tick); }
		internal static void Advance(float dt)
		{
			foreach (Func<float, bool> t in s_Ticks.ToArray())
				if (!t(dt)) { s_Ticks.Remove(t); s_Owners.Remove(t.Target); }
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public sealed class AudioClip : Object
	{
		internal float m_Length = 1f;
		public float length { get { return m_Length; } }
	}
	public sealed class AudioListener : Behaviour
	{
	}
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Time;
		[NonSerialized] readonly List<float> m_Shots = new List<float>();
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public void Play() { m_Time = 0; m_Playing = clip != null; m_Paused = false; if (m_Playing) Timed.Add(Tick); }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0; }
		public void Pause() { m_Paused = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) { m_Shots.Add(clip.length); Timed.Add(Tick); } }
		bool Tick(float dt)
		{
			if (m_Destroyed) return false;
			for (int i = m_Shots.Count - 1; i >= 0; i--) if ((m_Shots[i] -= dt) <= 0) m_Shots.RemoveAt(i);
			if (m_Playing && !m_Paused)
			{
				m_Time += dt * Math.Abs(pitch);
				if (clip == null) m_Playing = false;
				else if (m_Time >= clip.length) { if (loop) m_Time %= Math.Max(clip.length, 1e-3f); else { m_Playing = false; m_Time = 0; } }
			}
			return m_Playing || m_Shots.Count > 0;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationClip : Object
	{
		internal float m_Length = 1f;
		public float length { get { return m_Length; } }
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		internal Animation m_Owner;
		internal AnimationClip m_Clip;
		internal float m_Time, m_Fade;
		public string name;
		public bool enabled;
		public float speed = 1f, weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip.length; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		/// <summary>
		/// Has no effect in this stub; in Unity it limits the state to that transform and its
		/// children.
		/// </summary>
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		internal void Tick(float dt)
		{
			if (!enabled) return;
			m_Time += dt * speed;
			WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode;
			float len = Math.Max(length, 1e-3f);
			if (m_Time < len && m_Time >= 0) return;
			// PingPong repeats forward like Loop here, where Unity plays it back and forth.
			if (w == WrapMode.Loop || w == WrapMode.PingPong) m_Time = Mathf.Repeat(m_Time, len);
			else if (w == WrapMode.ClampForever) m_Time = Mathf.Clamp(m_Time, 0, len);
			else { enabled = false; m_Time = 0; weight = 0; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		[NonSerialized] readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationState State(string name, bool create)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			AnimationClip c = null;
			if (clip != null && clip.name == name) c = clip;
			foreach (AnimationClip x in clips) if (x != null && x.name == name) c = x;
			if (c == null && !create) return null;
			if (c == null) { c = new AnimationClip(); c.name = name; }
			return AddState(c, name);
		}
		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { m_Owner = this, m_Clip = c, name = name, wrapMode = c.wrapMode };
			m_States.Add(s);
			return s;
		}
		/// <summary>
		/// An unknown name creates a state with a blank one-second clip, where Unity returns null.
		/// </summary>
		public AnimationState this[string name] { get { return State(name, true); } }
		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			// Playing an unknown name creates such a state and returns true, where Unity returns
			// false.
			AnimationState s = State(animation, true);
			foreach (AnimationState o in m_States)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.m_Time = 0; o.weight = 0; }
			if (!s.enabled) s.m_Time = 0;
			s.enabled = true; s.weight = 1f;
			Timed.Add(Tick);
			return true;
		}
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>
		/// The state starts at full weight at once and fadeLength is ignored, where Unity fades it
		/// in over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		/// <summary>
		/// The target weight is set at once and fadeLength is ignored, unlike Unity's gradual
		/// blend.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength) { AnimationState s = State(animation, true); s.enabled = true; s.weight = targetWeight; Timed.Add(Tick); }
		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.m_Time = 0; } }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.enabled = false; s.m_Time = 0; } }
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); AddState(clip, newName); }
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.m_Clip == clip); }
		public AnimationClip GetClip(string name) { AnimationState s = State(name, false); return s != null ? s.clip : null; }
		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in clips) if (c != null) State(c.name, true);
			return m_States.ToArray().GetEnumerator();
		}
		bool Tick(float dt)
		{
			if (m_Destroyed || gameObject == null) return false;
			if (!gameObject.activeInHierarchy || !enabled) return isPlaying;
			foreach (AnimationState s in m_States.ToArray()) s.Tick(dt);
			return isPlaying;
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		/// <summary>
		/// This public field holds the caller's own array, where Unity's keys hands out a copy.
		/// Editing that array here therefore changes the curve.
		/// </summary>
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() { }
		public int length { get { return keys.Length; } }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (t >= last.time) return last.value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (t > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0) return b.value;
				float u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
				return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * a.outTangent * dt + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * b.inTangent * dt;
			}
			return last.value;
		}
	}
}
