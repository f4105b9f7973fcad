using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Small helpers shared by the lobby and the battle: angles, random picks, child lookup, marks on
/// name cards, bar texts and the octets of a string.
/// </summary>
public static class Util
{
	static readonly string[] Digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

	public static float Dpi
	{
		get { return Screen.dpi > 0 ? Screen.dpi : 160f; }
	}

	public static void Quit()
	{
		Application.Quit();
	}

	public static void RandomShufle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	public static float NormlizeAnge(float ange)
	{
		ange %= 360f;
		if (ange > 180f) ange -= 360f;
		else if (ange < -180f) ange += 360f;
		return ange;
	}

	public static Vector3 Normlize(Vector3 angles)
	{
		return new Vector3(NormlizeAnge(angles.x), NormlizeAnge(angles.y), NormlizeAnge(angles.z));
	}

	/// <summary>
	/// Fills points with positions spread evenly over a circle of the given radius (in pixels).
	/// </summary>
	public static void UniformInCircle(Vector2[] points, float radius)
	{
		for (int i = 0; i < points.Length; i++)
		{
			float r = radius * Mathf.Sqrt(Random.value);
			float a = Random.value * Mathf.PI * 2f;
			points[i] = new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
		}
	}

	public static void ReleaseToPool<T>(List<T> list)
	{
		list.Clear();
	}

	public static int Alternative(int a, int b)
	{
		return Random.value < 0.5f ? a : b;
	}

	public static Transform FindChildrenRecursive(Transform parent, string name, bool includeSelf = true)
	{
		if (includeSelf && parent.name == name) return parent;
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform found = FindChildrenRecursive(parent.GetChild(i), name, true);
			if (found != null) return found;
		}
		return null;
	}

	public static Transform RandomTransform(List<Transform> list)
	{
		if (list.Count == 0) return null;
		return list[Random.Range(0, list.Count)];
	}

	public static bool Intersect(Vector3 a, Vector3 b, float radius)
	{
		return (a - b).sqrMagnitude < radius * radius;
	}

	/// <summary>
	/// Two sides are alike when they are the same team; side 0 (free for all) is alike to nobody.
	/// </summary>
	public static bool IsSimilar(int side1, int side2)
	{
		return side1 != 0 && side1 == side2;
	}

	public static Quaternion RandomQuaternionInY()
	{
		return Quaternion.Euler(0, Random.Range(0f, 360f), 0);
	}

	/// <summary>
	/// Time to fall the distance, starting with vertical speed velocityY (up is positive).
	/// </summary>
	public static float FreeFallTime(float velocityY, float distance, float gravity)
	{
		return (velocityY + Mathf.Sqrt(velocityY * velocityY + 2f * gravity * distance)) / gravity;
	}

	/// <summary>
	/// Puts the mark object (a loaded resource of that name) on the name card, at the height given.
	/// </summary>
	public static void AttachMark(Transform namecard, string mark, float height)
	{
		if (namecard == null || namecard.Find(mark) != null) return;
		GameObject prefab = AssetLoader.getResource<GameObject>(mark);
		GameObject go = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
		go.name = mark;
		go.transform.parent = namecard;
		go.transform.localPosition = new Vector3(0, height, 0);
		go.transform.localRotation = Quaternion.identity;
	}

	public static void RemoveMark(Transform namecard, string mark)
	{
		if (namecard == null) return;
		Transform child = namecard.Find(mark);
		if (child != null) UnityEngine.Object.Destroy(child.gameObject);
	}

	/// <summary>
	/// A number in Chinese numerals (for the combo-kill notice), e.g. 3 is "三", 12 is "十二".
	/// </summary>
	public static string Convert(int num)
	{
		if (num < 10) return Digits[Mathf.Max(num, 0)];
		if (num < 100)
		{
			int tens = num / 10, ones = num % 10;
			return (tens == 1 ? string.Empty : Digits[tens]) + "十" + (ones == 0 ? string.Empty : Digits[ones]);
		}
		return num.ToString();
	}

	/// <summary>
	/// The text of an attribute bar: its value, then its bonus ("+20" in green, a loss in red).
	/// </summary>
	public static string GetLeveldStr(float basic, float addend = 0, bool ceil = true, bool colored = true)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(ceil ? Mathf.CeilToInt(basic) : basic);
		if (addend != 0)
		{
			float add = ceil ? Mathf.CeilToInt(addend) : addend;
			if (colored) sb.Append(addend > 0 ? "[00ff00]" : "[ff0000]");
			sb.Append(addend > 0 ? "+" : string.Empty).Append(add);
			if (colored) sb.Append("[-]");
		}
		return sb.ToString();
	}

	public static com.syvanex.io.Octets AsOctets(string str)
	{
		return new com.syvanex.io.Octets(Encoding.UTF8.GetBytes(str ?? string.Empty));
	}

	public static void ChangeLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			ChangeLayer(child.gameObject, layer);
		}
	}
}
