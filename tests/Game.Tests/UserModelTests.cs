/*
 * Tests UserManager's currencies, rewards, offline progress, dungeon tickets, pets and timed
 * passives against what it writes to the client save. Each test starts with a fresh data folder
 * and reset data tables, then checks both the manager's state and what ClientSaveData loads back.
 * Dispose destroys the manager's game object after each test.
 */
using System;
using System.Linq;
using DSClientData;
using DSCommon;
using PelbeLor.Library;
using Xunit;

/// <summary>
/// The user model on its save data: each test starts from an empty save and a fresh UserManager
/// whose player and currencies are loaded as the game scene loads them.
/// </summary>
public class UserModelTests : IDisposable
{
    /// <summary>
    /// The ten currency types checked one by one by the cost test.
    /// </summary>
    static readonly CostType[] ms_currencies =
    {
        CostType.kGold, CostType.kCrystal, CostType.kGoldenKey, CostType.kSoulStone, CostType.kHammer,
        CostType.kSword, CostType.kBow, CostType.kWand, CostType.kReviveTicket, CostType.kSkipADTicket,
    };

    readonly UserManager m_user;

    public UserModelTests()
    {
        Frames.FreshDataFolder();
        TMonoSingleton<LogicDataManager>.Instance.ResetDataStorage();
        m_user = UserManager.Instance;
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(m_user.gameObject);
    }

    [Fact]
    public void EachCostIsAddedSpentAndRefusedWhenShort()
    {
        foreach (var type in ms_currencies)
        {
            m_user.AddCost(type, 100);
            // 150 is refused and 100 is accepted, so holding exactly the cost is enough.
            Assert.False(m_user.IsEnoughCost(type, 150));
            Assert.True(m_user.IsEnoughCost(type, 100));

            // A negative amount spends, so 100 - 40 leaves 60 of each currency.
            m_user.AddCost(type, -40);

            Assert.Equal(new BigInteger(60), m_user.GetCurrentCost(type));
        }
        Assert.Equal(new BigInteger(60), ClientSaveData.LoadCrystal());
        Assert.Equal(60, ClientSaveData.LoadADSkipTicket());
        // The soul stone mission count stays at 100 because the -40 is not subtracted from it;
        // only additions count toward it.
        Assert.Equal(new BigInteger(100), ClientSaveData.LoadMissionCount(MissionGoalType.kAddSoulStone));
    }

    [Fact]
    public void RewardFromARandomTableGivesOneOfItsPets()
    {
        var table = TMonoSingleton<LogicDataManager>.Instance.RandomTableDataStorage.RandomTableDataDict[1];

        m_user.AddReward(RandomUtility.GenerateProbResult(table.probList));

        var pet = Assert.Single(m_user.userPet.pets);
        // The pet's id has to be the option of one of the table's entries, whichever entry the
        // random draw picked.
        Assert.Contains(table.probList, x => x.Item2.option == pet.id);
        // The new pet is saved straight away, under the same instance id.
        Assert.Equal(pet.instanceId, Assert.Single(ClientSaveData.LoadPetGrowthInfoList(true).petInfoList).instanceId);
    }

    [Fact]
    public void OfflineRewardAdvancesStagesAndPaysTheMinutesLeft()
    {
        ClientSaveData.SaveLastNormalDungeonLevel(20);
        ClientSaveData.SaveLastRunTime(new LastRunTime { time = ClientTimeManager.Instance.UtcTime.AddMinutes(-35) });

        int stage, limitStage;
        double gold;
        Assert.True(m_user.CheckOfflineReward(1, out stage, out gold, out limitStage));

        // 35 minutes at 10 a stage: stages 1 to 4 under the cap of 20 - 10%. Kill gold 10 grows
        // by 10% a stage and is paid at 50%: (10 + 11 + 12.1) / 2, then the 5 minutes left of
        // 13.31 / 2.
        Assert.Equal(18, limitStage);
        Assert.Equal(4, stage);
        // The range allows 0.05 above the exact sum for floating-point rounding.
        Assert.InRange(gold, 16.55 + 33.275, 16.55 + 33.275 + 0.05);
    }

    [Fact]
    public void DungeonTicketsRechargeWhileAwayAndGradeUpDungeonsShareOnePool()
    {
        // Two tickets with a charge due 3700 seconds ago: charges land at -3700 and -100 seconds,
        // giving 4, and the next is due in about 3500 seconds, one hour after the last.
        ClientSaveData.SaveDungeonTicketInfo(DungeonType.kHammer, new DungeonTicketInfo { current = 2, nextChargeTime = ClientTimeManager.Instance.UtcTime.AddSeconds(-3700) });

        // The save is for the hammer dungeon but the read is for the bow dungeon, and it sees the
        // same 4 tickets, while the gold dungeon keeps its own count of 5.
        var info = m_user.GetDungeonTicketInfo(DungeonType.kBow);

        Assert.Equal(4, info.current);
        Assert.InRange((info.nextChargeTime - ClientTimeManager.Instance.UtcTime).TotalSeconds, 3490, 3500);
        Assert.Equal(5, m_user.GetDungeonTicketInfo(DungeonType.kGold).current);
    }

    [Fact]
    public void PetIsAddedLevelledGradedUpSortedAndRemovedWithItsCollection()
    {
        var first = new Pet(new PetGrowthInfo { instanceId = ClientSaveData.GetNextPetInstanceId(), dataId = 1, grade = 1, petLevel = 1 });
        var second = new Pet(new PetGrowthInfo { instanceId = ClientSaveData.GetNextPetInstanceId(), dataId = 2, grade = 1, petLevel = 1 });
        m_user.userPet.AddPet(first);
        m_user.userPet.AddPet(second);

        Assert.Equal(10, first.GetLevelUpCost(), 6);
        first.LevelUp(2);
        // Two level-ups raise a base attack of 10 by 10% each, giving 12.1, while the grade-up
        // doubles the other pet's to 20.
        Assert.Equal(10 * 1.1 * 1.1, first.OriginalAttack, 6);
        second.GradeUp();
        Assert.Equal(2, second.grade);
        Assert.Equal(20, second.OriginalAttack, 6);

        m_user.userPet.SortPetList(PetSortType.Level);
        // Sorting by level puts the level-3 pet first, while sorting by attack puts the 20-attack
        // pet ahead of the 12.1 one.
        Assert.Equal(new[] { first, second }, m_user.userPet.pets);
        m_user.userPet.SortPetList(PetSortType.Attack);
        Assert.Equal(new[] { second, first }, m_user.userPet.pets);
        int shownStatLevel = 0;
        first.StatLevelUpEvent += x => shownStatLevel = x;
        first.StatLevelUp();
        Assert.Equal(1, shownStatLevel);

        m_user.userPet.RemovePet(first);

        Assert.Equal(new[] { second }, m_user.userPet.pets);
        Assert.Equal(new[] { 2 }, ClientSaveData.LoadPetGrowthInfoList(true).petInfoList.Select(x => x.dataId));
        // The collection still lists data id 1 after the pet is removed, and only the growth list
        // loses it.
        Assert.Equal(new[] { 1, 2 }, ClientSaveData.LoadPetCollectionInfoList().petCollectionInfoList.Select(x => x.dataId));
    }

    [Fact]
    public void TimedRewardPassiveSpeedsTheGameUntilItExpiresAndLeavesTheSave()
    {
        // Saved reward passives are started first, so the passive added below is one the manager
        // is already running.
        m_user.PlayRewardPassiveInfoList();

        m_user.AddReward(new RandomTableTargetData { target = (int)CostType.kPassive, option = 7004, count = 1 });

        Assert.Equal(2f, ClientTimeManager.Instance.TimeScale);
        Assert.Single(ClientSaveData.LoadRewardPassiveInfoList().rewardPassiveInfoList);

        // Frames run until the passive expires and leaves the save, and by then the time scale is
        // back to 1 and no reward passive remains.
        Frames.Until(() => ClientSaveData.LoadRewardPassiveInfoList().rewardPassiveInfoList.Count == 0);

        Assert.Equal(1f, ClientTimeManager.Instance.TimeScale);
        Assert.Empty(m_user.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward));
    }
}
