using System;
using System.Linq;
using DSClientData;
using DSCommon;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>
/// Save data conversion from older versions, as ApplicationMain runs it at boot, and the backup
/// packet sent to the server.
/// </summary>
public class SaveDataTests
{
    public SaveDataTests()
    {
        Frames.FreshDataFolder();
        TMonoSingleton<LogicDataManager>.Instance.ResetDataStorage();
    }

    internal static void saveSeason1Data(int version)
    {
        ClientSaveData.DataVersion = version;
        ClientSaveData.SaveGold(999);
        var pets = new PetInfoList();
        pets.petInfoList.Add(new PetInfo { dataId = 2, grade = 1, petLevel = 100, count = 1 });
        ClientSaveData.SavePetInfoList(pets);
        var treasures = new TreasureInfoList();
        treasures.treasureInfoList.Add(new TreasureInfo { dataId = 1, passiveLevel = 2 });
        ClientSaveData.SaveTreasureInfoList(treasures);
        var passives = new RewardPassiveInfoList();
        passives.rewardPassiveInfoList.Add(new RewardPassiveInfo { passiveId = 741201, passiveLevel = 1, passiveTargetType = (int)PassiveTargetType.kGameSpeed_Fix });
        ClientSaveData.SaveRewardPassiveInfoList(passives);
    }

    static void convert()
    {
        ClientSaveDataVersionManager.ConvertDataVersion(ClientSaveData.DataVersion, ClientSaveDataVersionManager.CurrentVersion);
        ClientSaveData.DataVersion = ClientSaveDataVersionManager.CurrentVersion;
    }

    [Fact]
    public void SeasonOneDataOfVersionsOneToThreeBecomesVersionFiveAndVersionFourIsKept()
    {
        for (int version = 1; version <= 3; ++version)
        {
            Frames.FreshDataFolder();
            saveSeason1Data(version);

            convert();

            Assert.Equal(5, ClientSaveData.DataVersion);
            Assert.Equal(new BigInteger(0), ClientSaveData.LoadGold());
            var pet = Assert.Single(ClientSaveData.LoadPetGrowthInfoList(true).petInfoList);
            Assert.Equal((2, 1), (pet.dataId, pet.petLevel));
            Assert.Empty(ClientSaveData.LoadTreasureInfoList(true).treasureInfoList);
            Assert.Equal(790005, Assert.Single(ClientSaveData.LoadRewardPassiveInfoList().rewardPassiveInfoList).passiveId);
            // Pet level 100 gives 300 golden keys a level; the level 2 treasure 500 crystals and
            // 60000 golden keys.
            Assert.Equal(new[] { ((int)CostType.kGoldenKey, 30000.0), ((int)CostType.kCrystal, 500.0), ((int)CostType.kGoldenKey, 60000.0) },
                ClientSaveData.LoadPostInfoList().postInfoList.Select(x => (x.rewardInfo.costType, x.rewardInfo.amount)));
        }

        Frames.FreshDataFolder();
        saveSeason1Data(4);
        convert();
        Assert.Equal(5, ClientSaveData.DataVersion);
        Assert.Equal(new BigInteger(999), ClientSaveData.LoadGold());
        Assert.Empty(ClientSaveData.LoadPostInfoList().postInfoList);
    }

    [Fact]
    public void UnreadableDataMakesTheConversionThrowAndKeepsItsVersion()
    {
        saveSeason1Data(2);
        PlayerPrefs.SetString("petinfolist", "not save data");

        Assert.ThrowsAny<Exception>(() => convert());
        Assert.Equal(2, ClientSaveData.DataVersion);
    }

    [Fact]
    public void BackupPacketIsReadBackToTheSameValues()
    {
        ClientSaveData.SaveUserAgreeTermsFlag();
        ClientSaveData.SaveGold(new BigInteger("123456789012345678901234567890", 10));
        ClientSaveData.SaveReviveTicket(3);
        ClientSaveData.SaveLastNormalDungeonLevel(42);
        ClientSaveData.SaveMissionCount(MissionGoalType.kAddBow, 7);
        ClientSaveData.SaveDungeonTicketInfo(DungeonType.kGold, new DungeonTicketInfo { current = 1, nextChargeTime = new DateTime(2030, 1, 2) });
        var pets = new PetGrowthInfoList();
        pets.petInfoList.Add(new PetGrowthInfo { instanceId = 9, dataId = 3, grade = 2, petLevel = 5, statLevel = 4 });
        ClientSaveData.SavePetGrowthInfoList(pets);
        var collection = new PetCollectionInfoList();
        collection.petCollectionInfoList.Add(new PetCollectionInfo { dataId = 3 });
        ClientSaveData.SavePetCollectionInfoList(collection);

        string packet = ClientSaveDataVersionManager.GenerateClientDataPacket();
        Frames.FreshDataFolder();
        ClientSaveDataVersionManager.OverlayClientDataPacket(packet);

        Assert.True(ClientSaveData.CheckUserAgreeTerms());
        Assert.Equal("123456789012345678901234567890", ClientSaveData.LoadGold().ToString());
        Assert.Equal(3, ClientSaveData.LoadReviveTicket());
        Assert.Equal(42, ClientSaveData.LoadLastNormalDungeonLevel());
        Assert.Equal(new BigInteger(7), ClientSaveData.LoadMissionCount(MissionGoalType.kAddBow));
        var ticket = ClientSaveData.LoadDungeonTicketInfo(DungeonType.kGold, 5);
        Assert.Equal((1, new DateTime(2030, 1, 2)), (ticket.current, ticket.nextChargeTime));
        var pet = Assert.Single(ClientSaveData.LoadPetGrowthInfoList(true).petInfoList);
        Assert.Equal((9ul, 3, 2, 5, 4), (pet.instanceId, pet.dataId, pet.grade, pet.petLevel, pet.statLevel));
        Assert.Equal(3, Assert.Single(ClientSaveData.LoadPetCollectionInfoList().petCollectionInfoList).dataId);
    }
}
