/*
 * A list component typed for SeekRewardDetailData rows, adding no members of its own.
 */
using com.syvanex.data;

public class SeekRewardDetailMgr : ListComponent<SeekRewardDetailData>
{
}
