/*
 * A list component over mode entries that adds no members of its own.
 */
using com.syvanex.data;

public class ModeListMgr : ListComponent<ModeListData>
{

}
