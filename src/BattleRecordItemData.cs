/*
 * Holds one player's row for the battle record list; BattleRecordPanel fills it from the fight
 * result and BattleRecordListItem reads it to draw that row.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗结果列表每条记录的需求数据
/// </summary>
public class BattleRecordItemData
{
    public int mode;
    public int roleid;
    public int kills;
    public int deaths;
    public string playerName;
    public int head;
    public int rank;
    public int score;

    public int side;    //阵营，真正的阵营，用于混战判别
    public int star;    //装备最高星级
    public bool online;

    public bool ismvp;  //是否是MVP

    public int vipLevel;

    // 生化血量
    public List<int> seekmedal = new List<int>();

    public AssetLoader loader;
}
