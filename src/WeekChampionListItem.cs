/*
 * Fills one week champion row with name, clan, score and the time as a server-time day date,
 * loading no assets.
 */
using System.Collections;
using UnityEngine;

public class WeekChampionListItem : BaseListItem<WeekChampionData>
{
    public UILabel Name;

    public UILabel Clan;

    public UILabel Score;

    public UILabel Time;

    protected override IEnumerator RenderTask()
    {
        Name.text = data.name;
        Clan.text = data.clan;
        Score.text = data.score.ToString();
        System.DateTime date = CalendarUtil.timeToServer(data.time);
        Time.text = Formatter.ToDayDate(date);
        yield break;
    }
}
