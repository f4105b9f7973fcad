/*
 * List component for day champions, each pairing a role id with its profile.
 */
using com.syvanex.user;

public class DayChampionList : ListComponent<DayChampionData> { }

public class DayChampionData
{
    public int roleid;
    public Property property;
}
