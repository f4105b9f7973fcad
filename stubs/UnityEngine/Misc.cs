// Stand-in for Unity's engine (UnityEngine): logging, Screen and Input (fed by the host through EngineHost),
// devices (SystemInfo, Handheld: fixed answers; AndroidJavaClass/AndroidJavaObject: calls return
// the default of their type, static calls go to the host's EngineHost.JavaCalled), the inspector attributes, the immediate-mode GUI (draws nothing, buttons are never
// pressed) and Profiler.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message, string trace, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(kind + text);
			Application.LogCallback cb = Application.s_Log;
			if (cb != null)
				try { cb(text, trace ?? "", type); } catch (Exception e) { Console.Error.WriteLine("Exception in log callback: " + e); }
		}
		public static void Log(object message) { Write("", message, null, LogType.Log); }
		/// <summary>
		/// The context is ignored here, while Unity uses it to point at that object in the editor
		/// when the message is selected.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Write("Error: ", message, null, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); Console.Error.WriteLine(exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public sealed class Screen
	{
		internal static int m_Width = 1280, m_Height = 720;
		public static int width { get { return m_Width; } }
		public static int height { get { return m_Height; } }
		/// <summary>
		/// The dpi here is always 160, unlike Unity, which reports the device's own density, or 0
		/// when it is unknown.
		/// </summary>
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout = -2;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position, m_Delta;
		internal TouchPhase m_Phase;
		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_Delta; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324 }

	public sealed class Input
	{
		internal static readonly List<Touch> m_Touches = new List<Touch>();
		static Vector3 s_Mouse;
		static bool s_MouseDown;
		static int s_DownFrame = -1, s_UpFrame = -1;
		internal static void SetMouse(Vector3 p, bool down)
		{
			s_Mouse = p;
			if (down && !s_MouseDown) s_DownFrame = Time.frameCount + 1;
			if (!down && s_MouseDown) s_UpFrame = Time.frameCount + 1;
			s_MouseDown = down;
		}
		internal static void SetTouch(int fingerId, Vector2 p, TouchPhase phase)
		{
			int i = m_Touches.FindIndex(t => t.m_FingerId == fingerId);
			Touch old = i >= 0 ? m_Touches[i] : new Touch { m_FingerId = fingerId, m_Position = p };
			Touch n = new Touch { m_FingerId = fingerId, m_Position = p, m_Delta = phase == TouchPhase.Began ? Vector2.zero : p - old.m_Position, m_Phase = phase };
			if (i >= 0) m_Touches[i] = n; else m_Touches.Add(n);
		}
		// After a frame, ended touches go and the others stand still until the host moves them.
		internal static void EndFrame()
		{
			m_Touches.RemoveAll(t => t.m_Phase == TouchPhase.Ended || t.m_Phase == TouchPhase.Canceled);
			for (int i = 0; i < m_Touches.Count; i++) { Touch t = m_Touches[i]; t.m_Phase = TouchPhase.Stationary; t.m_Delta = Vector2.zero; m_Touches[i] = t; }
		}
		public static int touchCount { get { return m_Touches.Count; } }
		public static Touch[] touches { get { return m_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return m_Touches[index]; }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 is tracked here, so every other button always reads as up, unlike Unity,
		/// which reports each mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == Time.frameCount; }
		/// <summary>
		/// Keys always read as up here, and so do GetKeyDown and GetKeyUp, unlike Unity, which
		/// reports the keyboard.
		/// </summary>
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { if (EngineHost.JavaCalled != null) EngineHost.JavaCalled(m_Class, methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Set<FieldType>(string fieldName, FieldType val) { }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public sealed class GUIStyle { public int fontSize; }
	public sealed class GUISkin : Object { public GUIStyle label = new GUIStyle(); }
	public class GUI
	{
		public static Color contentColor = Color.white;
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
	}
	public class GUILayout
	{
		public static bool Button(string text) { return false; }
	}

	public sealed class Profiler
	{
		/// <summary>
		/// This returns the size of the .NET garbage-collected heap, while Unity's Profiler reports
		/// the memory Unity itself has allocated.
		/// </summary>
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
	}
}

namespace UnityEngine.Internal
{
	[AttributeUsage(AttributeTargets.Parameter)]
	public class DefaultValueAttribute : Attribute
	{
		public DefaultValueAttribute(string value) { Value = value; }
		public object Value { get; private set; }
	}
}

namespace UnityEngine.Assertions
{
	// The code names the namespace (using) and calls none of its members.
	public static class Assert { }
}
