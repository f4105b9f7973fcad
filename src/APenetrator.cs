/*
 * Static helpers for shot penetration. They read solidity and material codes from collider names
 * of the form `prefix_solidity_material`, compute a penetration distance, find matching hits, and
 * map skeleton bone names to body-part codes.
 */
using UnityEngine;
using System.Collections.Generic;

public static class APenetrator
{
    public const int Solidity_None = -1;	//env
    public const int Solidity_Top  = 0;		//env
    public const int Solidity_Wall = 1;		//env
    public const int Solidity_Body = 1;		//role

    public const string Wood = "Wood";
    public const string Water = "Water";
    public const string Ice = "Ice";
    public const string Metal = "Metal";
    public const string Soil = "Soil";
    public const string Grass = "Grass";
    public const string Glass = "Glass";
    public const string Concrete = "Concrete";
    
    private static Dictionary<string, int> anp;

    /// <summary>
    /// On the lowercased name: layer 9 gives None, a `target_` prefix gives Top, and fewer than
    /// three parts gives Wall. Otherwise the second part is parsed, and a non-number gives Top. For
    /// example, "box_3_2" gives 3.
    /// </summary>
    public static int GetPenetration(RaycastHit hit)
    {
        GameObject go = hit.collider.gameObject;
        if (go.layer == 9)
            return Solidity_None;

        string name = go.name.ToLower();
        if (name.IndexOf("target_") == 0)
            return Solidity_Top;

        string[] split = name.Split('_');
        if (split.Length < 3)
            return Solidity_Wall;

        int value;
        return int.TryParse(split[1], out value) ? value : Solidity_Top;
    }

    /// <summary>
    /// Parses the third name part, falling back to 4; "box_3_2" gives 2.
    /// </summary>
    public static int GetMaterial(RaycastHit hit)
    {
        string name = hit.collider.gameObject.name;

        string[] split = name.Split('_');
        if (split.Length < 3)
            return 4;

        int value;
        return int.TryParse(split[2], out value) ? value : 4;
    }

	/// <summary>
	/// Returns the index of the first matching collider, or -1.
	/// </summary>
	public static int FindHit(RaycastHit[] hits, RaycastHit hit)
	{
		for(int i = 0; i < hits.Length; i++)
		{
			if(hits[i].collider == hit.collider)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Matches by `targetid`, returning -1 when there is no match.
	/// </summary>
	public static int FindHit(List<com.syvanex.gclient.TargetHit> hits, com.syvanex.gclient.TargetHit hit)
    {
        for (int i = 0; i < hits.Count; i++)
        {
            if (hits[i].targetid == hit.targetid)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Negative obstacle values give 0. Example: thick 0.2, gun 5, obstacle 1 gives 0.2*100/4 = 5.
    /// </summary>
    public static float Distance(float thick, int obspenetra, float gunpenetra)
    {
        if (obspenetra < 0)
            return 0f;

        return thick * 100f / (gunpenetra - obspenetra);
    }

    /// <summary>
    /// Unlisted bones fall back to 2, the same as Spine2 and Neck.
    /// </summary>
    public static int Part(string name)
    {
        switch (name)
        {
		case "Bip01 Head":
			return 1;
			
		case "Bip01 Spine":
			return 3;
			
		case "Bip01 Spine2":
		case "Bip01 Neck":
			return 2;
			
		case "Bip01 L UpperArm":
		case "Bip01 L Forearm":
		case "Bip01 R UpperArm":
		case "Bip01 R Forearm":
			return 5;
			
		case "Bip01 L Thigh":
		case "Bip01 L Calf":
		case "Bip01 R Thigh":
		case "Bip01 R Calf":
			return 4;
			
		default:
			return 2;
		}
    }
}
