/*
 * Holds one row of the gift/invite list, renders it, and declares the list type. GiftPersonData
 * carries the role id, profile, online flag and fight type, orders rows online-first then by rank,
 * and compares equal by role id. Its static Type and ItemId describe the single item being gifted
 * and are shared by every row. GiftPersonItem fills the text fields right away, then loads the
 * head icon and the rank icon one after the other.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftPersonData : IComparable<GiftPersonData>
{
    public int roleid;
    public com.syvanex.user.Property prop;
    public static int Type;
    /// <summary>
    /// Static, so one value covers the whole dialog; it is set through Set.
    /// </summary>
    public static int ItemId = -1;
    public static void Set(int type, int itemid)
    {
        Type = type;
        ItemId = itemid;
    }
    public bool online;
    public int fightType = -1;

    public string State
    {
        get
        {
            bool fight = false;
            // Example: an online player with no fight type gets text 107 from TextPool.Get. Any
            // listed fight type switches to concept 88 from TextPool.GetConcept, whether the
            // player is online or not.
            int id = online ? 107 : 108;
            switch (fightType)
            {
                case (int)FightType.FRIEND:
                case (int)FightType.FREE:
                case (int)FightType.ENDLESS:
                case (int)FightType.MATCH_CREATE:
                case (int)FightType.MATCH_JOIN:
                case (int)FightType.MATCH_FIGHT:
                    fight = true;
                    id = 88;
                    break;
            }
            return fight ? TextPool.GetConcept(id) : TextPool.Get(id);
        }
    }

    public int CompareTo(GiftPersonData other)
    {
        if (online != other.online)
        {
            // Online rows sort first; within the same status, lower rank comes first, e.g. rank 5
            // before rank 12.
            return online ? -1 : 1;
        }
        return prop.rank - other.prop.rank;
    }

    public override bool Equals(object obj)
    {
        GiftPersonData other = obj as GiftPersonData;
        // Rows are equal when their role ids match, and GetHashCode uses the same id, so hashing
        // collections treat them alike.
        return other != null && other.roleid == roleid;
    }

    public override int GetHashCode()
    {
        return roleid.GetHashCode();
    }
}

public class GiftPersonItem : BaseListItem<GiftPersonData>
{

    public UISprite gender;
    public UILabel playerName;
    public UITexture head;
    public UITexture rank;
    public UILabel rankLevel;
    public UILabel status;
    public VipLevel vipLevel;

    protected override IEnumerator RenderTask()
    {
        yield return 0;

        {
            playerName.text = data.prop.name;
            rankLevel.text = string.Format("LV{0}", data.prop.rank);
            status.text = data.State;
            vipLevel.SetLevel(data.prop.vipstatus,false,false);

            string path = CsUserLogoMgr.instance.GetIconPath(data.prop.iconid);
            // Each texture is read from the cache only after its load finishes, the head icon
            // first and then the rank icon.
            yield return WindowMgr.current.loader.Load(path, true);
            head.mainTexture = AssetLoader.getResource<Texture2D>(path);

            path = CsRankMgr.instance.getRankIconPath(data.prop.rank);
            yield return WindowMgr.current.loader.Load(path, true);
            rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
        }
    }
}

public class GiftPersonList : ListComponent<GiftPersonData>
{
}
