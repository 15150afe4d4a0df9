/*
 * Checks CommonLogic's version parsing, currency log names and string-length check, the
 * point-check task's real-time timing, and the choice of a ranking reward tier.
 */
using System.Collections.Generic;
using Xunit;

public class CommonLogicTests
{
    [Fact]
    public void VersionsParseInOrderAndCostsGetTheirServerLogNames()
    {
        // 10210 fits major*10000 + minor*100 + patch; by that, 1.10.0 gives 11000 and 1.9.9 gives
        // 10909.
        Assert.Equal(10210, CommonLogic.ParseVersion("1.2.10"));
        Assert.True(CommonLogic.ParseVersion("1.10.0") > CommonLogic.ParseVersion("1.9.9"));
        Assert.Equal("재화(골드)", CostType.kGold.ConvertServerLogCurrencyName());
        Assert.True(CommonLogic.CheckAllowString("knight", 2, 8));
        Assert.False(CommonLogic.CheckAllowString("k", 2, 8));
    }

    [Fact]
    public void ThePointCheckRunsOnRealTimeThroughAPause()
    {
        int runs = 0;
        CommonLogic.StartPointCheckTask(() => runs++);
        // Time scale 0 pauses game time, yet the task runs at 0, 0.3, 0.4 and 0.5 s of real time.
        UnityEngine.Time.timeScale = 0f;
        Frames.For(0.5f);
        UnityEngine.Time.timeScale = 1f;
        CommonLogic.StopPointcheckTask();

        // At once, after 0.3 s, then every 0.1 s.
        Assert.Equal(4, runs);
    }

    [Fact]
    public void PercentRankingRewardsCountOnlyTheRanksPastTheFixedOnes()
    {
        // Rank 14 of 100 is 4th of the 90 past the fixed top 10, 4.4%, so top 5%; rank 20 is
        // 11.1%, top 50%; rank 90 is 88.9%, none.
        var fixedTop10 = new ContentsRankData { rank_type = (int)RankType.kFixed, rank_max = 10 };
        var top5Percent = new ContentsRankData { rank_type = 1, rank_max = 5 };
        var top50Percent = new ContentsRankData { rank_type = 1, rank_max = 50 };
        var tiers = new List<ContentsRankData> { fixedTop10, top5Percent, top50Percent };

        Assert.Same(fixedTop10, CommonLogic.GetRankingReward(10, 100, tiers));
        Assert.Same(top5Percent, CommonLogic.GetRankingReward(14, 100, tiers));
        Assert.Same(top50Percent, CommonLogic.GetRankingReward(20, 100, tiers));
        Assert.Null(CommonLogic.GetRankingReward(90, 100, tiers));
    }
}
