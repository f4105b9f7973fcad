/*
 * Builds and shows the battle result list. BattleRecordPanel.Render turns the room's fight result
 * table into BattleRecordItemData rows, sorts them with BattleRecordItemComparer, marks MVPs and
 * hands the list to BattleRecordListMgr. The rows are cached in results and rebuilt only after
 * Clear empties them. The comparer groups rows by side except in single modes, and JudgeMVP relies
 * on its tie-breaking order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class BattleRecordItemComparer : IComparer<BattleRecordItemData>
{
    public static readonly BattleRecordItemComparer instance = new BattleRecordItemComparer();

    public int Compare(BattleRecordItemData x, BattleRecordItemData y)
    {
        // Outside single modes, rows are grouped by side in ascending order before any other
        // comparison.
        if (!Judger.IsSingle(x.mode) && x.side != y.side) {
            return x.side - y.side;
        }
        return CompareData(x, y);
    }

    /// <summary>
    /// Negative means x ranks above y. Example: x with 12 kills and y with 9 returns -3; equal
    /// kills fall through to fewer deaths, then higher score, then higher star.
    /// </summary>
    public int CompareData(BattleRecordItemData x, BattleRecordItemData y)
    {
        // 击杀数降序
        if (x.kills != y.kills) {
            return y.kills - x.kills;
        }

        // 死亡数升序
        if (x.deaths != y.deaths) {
            return x.deaths - y.deaths;
        }

        // 分数降序
        if (x.score != y.score)
            return y.score - x.score;

        // 星数降序
        return y.star - x.star;
    }

    /// <summary>
    /// 判定MVP——出现不止一个满足条件的玩家，否则就无法区分了。
    /// </summary>
    /// <param name="records">已排序的列表</param>
    public void JudgeMVP(IEnumerable<BattleRecordItemData> records)
    {
        var list = new List<BattleRecordItemData>();
        BattleRecordItemData last = null;
        // last is always a member of the current best group. A worse row is skipped, a better row
        // restarts the group, and an equal row joins it, so every row tied with the best on kills,
        // deaths, score and star becomes MVP, even across sides. Example: kills 10, 10, 8 marks
        // the first two. Empty input marks nothing.
        foreach(var it in records) {
            if ( last == null) {
                last = it;
                list.Add(last);
                continue;
            }

            var cmp = CompareData(last, it);
            if ( cmp < 0) // 比list中的kd差，跳过
                continue;

            if (cmp > 0) // 比list中的kd好，清理后重新插入
                list.Clear();

            last = it;
            list.Add(last);
        }

        foreach(var it in list) {
            it.ismvp = true;
        }
    }
}

/// <summary>
/// 战斗记录面板
/// </summary>
public class BattleRecordPanel : MonoBehaviour
{
    public BattleRecordListMgr list;
    public GameObject shareGo;

    readonly List<BattleRecordItemData> results = new List<BattleRecordItemData>();

    public void Awake()
    {
        UIEventListener.Get(shareGo).onClick += onShare;
    }

    void onShare(GameObject go)
    {
        ThirdPartyDelegate.Instance.ShareScreen("battleRecord");
    }

    public void Clear()
    {
        results.Clear();
    }

    public IEnumerator Render(AssetLoader tmploader = null)
    {
        ScFightResult fightResult = CurrentRoom.fightResult;
        if ( fightResult == null )
            yield break;
        if ( fightResult.resulttable == null )
            yield break;
        if ( fightResult.resulttable.Count <= 0 )
            yield break;
        // Rows are built only while the cache is empty, so repeated renders reuse them and keep
        // their MVP flags.
        if (results.Count == 0)
        {
            foreach (var temp in fightResult.resulttable)
            {
                // 只有记录直接通过userinfo判定是人，就映射一条记录
                var info = CurrentRoom.instance.getUserInfo(temp.Key);
                // Entries without user info are dropped.
                if (info != null)
                {
                    var record = new BattleRecordItemData
                    {
                        mode = CurrentRoom.instance.gamemode,
                        roleid = temp.Key,
                        deaths = temp.Value.diecount,
                        kills = temp.Value.killcount,
                        score = temp.Value.starscore,
                        side = temp.Value.side,
                        star = temp.Value.equipbeststar,

                        playerName = info.playerInfo.prop.name,
                        head = info.playerInfo.prop.iconid,
                        rank = info.playerInfo.prop.rank,
                        online = true,
                        loader = tmploader,
                        vipLevel = info.playerInfo.prop.vipstatus,
                    };
                    results.Add(record);
                }
            }
            results.Sort(BattleRecordItemComparer.instance);
            BattleRecordItemComparer.instance.JudgeMVP(results);
        }
        list.SetDataSouce(results);
        yield return StartCoroutine(list.RenderTask());
    }
}
