/*
 * Builds voice clip paths from a group folder, a style prefix chosen by language and gender, and
 * an event name, then loads them through AudioTools' cache and plays them on a GameObject. System
 * and talk voices use the static SystemProperty style, while extra voices take an AudioProperty
 * from the caller. PreLoad fills the cache for the system events and two effects ahead of
 * playback. If SystemProperty changes afterwards, clips for the new style load on first use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace client
{
	public class AudioEffects
	{
		public AudioEffects()
		{
		}

		private static string Style
		{
			get
			{
				return AudioEffects.GetStyle(AudioEffects.SystemProperty);
			}
		}

		/// <summary>
		/// English selects the "E_" folders and any other language the "C_" folders. Female selects
		/// the "F_" prefix and any other gender the "M_" prefix.
		/// </summary>
		private static string GetStyle(AudioProperty property)
		{
			if (property.language == Language.English)
			{
				return (property.gender != Gender.Female) ? "E_M/M_En_" : "E_F/F_En_";
			}
			return (property.gender != Gender.Female) ? "C_M/M_Chs_" : "C_F/F_Chs_";
		}

		public static void PreLoad()
		{
			AudioEffects.LoadAudios(AudioEffects.Style, SystemAudio.Events, "Sound/Voice/System/");
			AudioTools.FromSource("Sound/Effect/Kill");
			AudioTools.FromSource("Sound/Effect/Pick_Item");
		}

		private static void LoadAudios(string style, IEnumerable<string> audios, string group)
		{
			foreach (string eventName in audios)
			{
				string fullPath = AudioEffects.GetFullPath(style, group, eventName, 0, 0);
				AudioTools.FromSource(fullPath);
			}
		}

		/// <summary>
		/// A count of 1 or less plays "KillCount_FB" and 2 to 8 appends the count. Anything above 8
		/// is clamped and plays "KillCount_Kill8".
		/// </summary>
		public static void KillAudio(int num, GameObject go)
		{
			string eventName;
			if (num <= 1)
			{
				eventName = "KillCount_FB";
			}
			else
			{
				if (num > 8)
				{
					num = 8;
				}
				eventName = "KillCount_Kill" + num;
			}
			AudioEffects.AudioSystem(eventName, go, 0, 0);
		}

		public static void AudioSystem(string eventName, GameObject go, int floor = 0, int ceiling = 0)
		{
			AudioEffects.Play(AudioEffects.GetFullPath(AudioEffects.Style, "Sound/Voice/System/", eventName, floor, ceiling), go, 1f);
		}

		public static void AudioTalk(string eventName, GameObject go, int floor = 0, int ceiling = 0)
		{
			AudioEffects.Play(AudioEffects.GetFullPath(AudioEffects.Style, "Sound/Voice/Talk/", eventName, floor, ceiling), go, 1f);
		}

		public static void AudioExtra(AudioProperty property, string eventName, GameObject go, int floor = 0, int ceiling = 0)
		{
			AudioEffects.Play(AudioEffects.GetFullPath(AudioEffects.GetStyle(property), "Sound/Voice/Extra/", eventName, floor, ceiling), go, 1f);
		}

		public static void Preload(AudioProperty property, string eventName)
		{
			AudioTools.FromSource(AudioEffects.GetFullPath(AudioEffects.GetStyle(property), "Sound/Voice/Extra/", eventName, 0, 0));
		}

		private static void Play(string path, GameObject go, float volume = 1f)
		{
			AudioManager.PlayAudio(go, AudioTools.FromSource(path), false, volume, false, true);
		}

		/// <summary>
		/// Joins group, style and event, then appends a random integer from floor to ceiling
		/// inclusive when 0 &lt; floor ≤ ceiling; the integer Random.Range excludes its maximum,
		/// hence ceiling + 1. Example: "Sound/Voice/System/" + "E_M/M_En_" + "KillCount_Kill3" with
		/// floor 1 and ceiling 2 gains a 1 or a 2. A floor of 0 appends nothing, which is how
		/// PreLoad and Preload ask for paths without a suffix.
		/// </summary>
		private static string GetFullPath(string style, string group, string eventName, int floor = 0, int ceiling = 0)
		{
			StringBuilder stringBuilder = new StringBuilder(group);
			stringBuilder.Append(style);
			stringBuilder.Append(eventName);
			if (0 < floor && floor <= ceiling)
			{
				int value = UnityEngine.Random.Range(floor, ceiling + 1);
				stringBuilder.Append(value);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Default style, read on every call by PreLoad and by the System and Talk methods.
		/// </summary>
		public static AudioProperty SystemProperty = AudioProperty.M_En;
	}
}
