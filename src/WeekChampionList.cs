/// <summary>
/// List component for week champions, each with name, clan, score and time.
/// </summary>
public class WeekChampionList : ListComponent<WeekChampionData> { }

public class WeekChampionData
{
    public int roleid;
    public string name;
    public string clan;
    public int score;
    public int time;
}
