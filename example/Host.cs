// The host's part (DESIGN §4): what Unity's player and the device do around the game's scripts.
// It loads the first scene, runs the engine stand-in's frame loop, and stands in for the screen
// and the touch panel: one command a line (tap, type, touch, wait, screen, quit), and for the phone
// leaving and coming back to the app (pause, resume: no frames run between them, and a wait only moves
// the device's clock on); it keeps the local notifications (alarms) that the app schedules.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Example
{
	public class Host
	{
		public const float FrameTime = 1f / 30f;
		public const int FramesPerLine = 5;
		public const int ScreenWidth = 960, ScreenHeight = 640;

		readonly TextWriter output;
		readonly Stopwatch clock = Stopwatch.StartNew();
		double nextFrame;
		bool paused;

		/// <summary>The alarms the app has set on the device (com.welrador.AlarmReceiver): "in N s: text".</summary>
		public readonly List<string> alarms = new List<string>();

		public Host(TextWriter output)
		{
			this.output = output;
		}

		// The first scene holds SdkHandler and the platform delegate; the platform's launcher then
		// sends GoInitializer to SdkHandler, which loads "Initialize".
		public void Start(string firstScene)
		{
			// a launch starts with none of an earlier launch's objects in this process
			EngineHost.DestroyAll();
			// The player loads the game's scripts, where the views' component types are found.
			System.Reflection.Assembly.Load("Assembly-CSharp");
			EngineHost.SetScreen(ScreenWidth, ScreenHeight);
			EngineHost.JavaCalled = OnJavaCall;
			Application.LoadLevel(firstScene);
			Frames(2);
			GameObject.Find("SdkHandler").SendMessage("GoInitializer");
			Frames(2);
		}

		public void Frames(int count)
		{
			if (paused)
			{
				// the app is in the background: no frames
				Thread.Sleep((int)(count * FrameTime * 1000));
				return;
			}
			for (int i = 0; i < count; ++i)
			{
				double wait = nextFrame - clock.Elapsed.TotalSeconds;
				if (wait > 0)
					Thread.Sleep((int)(wait * 1000));
				nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - FrameTime) + FrameTime;
				EngineHost.Frame(FrameTime);
			}
		}

		public void Wait(float seconds)
		{
			Frames(Mathf.CeilToInt(seconds / FrameTime));
		}

		/// <summary>Runs one command line; false for quit.</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
			case "tap":
				{
					GameObject go = Find(rest);
					if (go != null && !UICamera.Tap(go))
						output.WriteLine("not tappable: " + rest);
					break;
				}
			case "type":
				{
					string[] args = rest.Split(new[] { ' ' }, 2);
					GameObject go = Find(args[0]);
					UIInput input = go == null ? null : go.GetComponent<UIInput>();
					if (go != null && input == null)
						output.WriteLine("no UIInput at " + args[0]);
					if (input != null)
						input.Submit(args.Length > 1 ? args[1] : string.Empty);
					break;
				}
			case "touch":
				{
					string[] args = rest.Split(' ');
					EngineHost.SetTouch(0, float.Parse(args[0]), float.Parse(args[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), args[2], true));
					break;
				}
			case "wait":
				if (paused)
					EngineHost.Away(float.Parse(rest));
				else
					Wait(float.Parse(rest));
				break;
			case "pause":
				EngineHost.Pause(true);
				paused = true;
				foreach (string alarm in alarms)
					output.WriteLine("alarm " + alarm);
				break;
			case "resume":
				paused = false;
				EngineHost.Pause(false);
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
			}
			Frames(FramesPerLine);
			return true;
		}

		void OnJavaCall(string className, string method, object[] args)
		{
			if (className != "com.welrador.AlarmReceiver")
				return;
			if (method == "startAlarm")
				alarms.Add("in " + args[2] + " s: " + args[1]);
			else if (method == "cancelAll")
				alarms.Clear();
		}

		GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null && path.Contains("["))
				go = FindNth(path);
			if (go == null)
				output.WriteLine("not found: " + path);
			return go;
		}

		/// <summary>
		/// A path whose parts may end in [n]: the n-th (from 1) active child of that name, as the rows of a
		/// list, which share their name, are told apart on the screen by their place.
		/// </summary>
		static GameObject FindNth(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform at = null;
			foreach (string part in parts)
			{
				string name = part;
				int nth = 1, open = part.LastIndexOf('[');
				if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out nth))
					name = part.Substring(0, open);
				Transform found = null;
				if (at == null)
				{
					GameObject root = GameObject.Find("/" + name);
					found = nth == 1 && root != null ? root.transform : null;
				}
				else
				{
					foreach (Transform child in at)
						if (child.name == name && child.gameObject.activeInHierarchy && --nth == 0)
						{
							found = child;
							break;
						}
				}
				if (found == null)
					return null;
				at = found;
			}
			return at.gameObject;
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>Every active widget's path and its text, sprite or value, and each input's text.</summary>
		public void PrintScreen()
		{
			foreach (string line in ScreenLines())
				output.WriteLine(line);
		}

		public List<string> ScreenLines()
		{
			var lines = new List<string>();
			foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType<UIWidget>())
			{
				if (!w.enabled || !w.gameObject.activeInHierarchy)
					continue;
				string value = null;
				if (w is UILabel)
					value = ((UILabel)w).text;
				else if (w is UISprite)
					value = "sprite " + ((UISprite)w).spriteName;
				else if (w is UITexture)
					value = "texture " + (((UITexture)w).mainTexture == null ? "" : ((UITexture)w).mainTexture.name);
				lines.Add(PathOf(w.transform) + ": " + value);
			}
			foreach (UISlider s in UnityEngine.Object.FindObjectsOfType<UISlider>())
			{
				if (s.gameObject.activeInHierarchy)
					lines.Add(PathOf(s.transform) + ": value " + s.sliderValue);
			}
			lines.Sort(StringComparer.Ordinal);
			return lines;
		}
	}
}
