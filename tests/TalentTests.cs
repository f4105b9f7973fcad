/*
 * Feeds three talent syncs through Process and checks that TalentManager takes the reload and
 * melee values and raises PointChanged only when the point count changes.
 */
using com.syvanex.user;
using Xunit;

public class TalentTests
{
	[Fact]
	public void TalentSyncUpdatesTheBonusesAndTellsTheBadgeOnlyWhenPointsChange()
	{
		int changed = 0;
		System.Action onChanged = () => changed++;
		TalentManager.PointChanged += onChanged;
		try
		{
			new ScTalentInfo { points = 2, reloadacc = 10, meleeacc = 20 }.Process();
			Assert.Equal(1, changed);
			Assert.True(TalentManager.PointAvailable);
			Assert.Equal(10, TalentManager.ReloadAcc);
			Assert.Equal(20, TalentManager.MeleeAcc);

			// Same points as before, so the count stays at 1.
			new ScTalentInfo { points = 2, reloadacc = 15 }.Process();
			Assert.Equal(1, changed);
			Assert.Equal(15, TalentManager.ReloadAcc);

			new ScTalentInfo { points = 0 }.Process();
			Assert.Equal(2, changed);
			Assert.False(TalentManager.PointAvailable);
		}
		finally
		{
			// Removed so the static event keeps no handler into other tests.
			TalentManager.PointChanged -= onChanged;
		}
	}
}
