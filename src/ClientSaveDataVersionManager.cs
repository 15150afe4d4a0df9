/*
 * Moves a player's locally stored save data into and out of a versioned, transportable string, and
 * upgrades older stored data to newer layouts. GenerateClientDataPacket reads saved values through
 * ClientSaveData into a ClientData4 and serializes it with the shared BinaryFormatter. It
 * Base64-encodes the result into a version-tagged ClientDataPacket, then serializes and encodes
 * that packet again. OverlayClientDataPacket peels both layers, picks a decoder and a follow-up
 * overlay by the packet's version, and writes the common fields before the version-specific ones.
 * ConvertDataVersion upgrades data already on the device by running single-step converters in
 * order, and ChangeSeason1DataToSeason2Data is reached from both paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor;
using PelbeLor.Library;
using System.Runtime.Serialization.Formatters.Binary;

using DSCommon;
using DSClientData;

/// <summary>
/// Holds only static and const members, with no instance state. The handler tables below pair each
/// version number with its handler by array position, so the tables and the version numbers must
/// move together.
/// </summary>
public class ClientSaveDataVersionManager
{
    // 현재 데이터 버전
    public const int CurrentVersion = 5;

    /// <summary>
    /// One formatter instance serves the serialization in GenerateClientDataPacket and every
    /// deserialization below, for the outer packet and the inner payload alike.
    /// </summary>
    private static BinaryFormatter bf = new BinaryFormatter();

    /// <summary>
    /// Decoders for the inner payload, indexed by packet version minus one: a version 3 packet uses
    /// entry 2, ConvertClientData_3. It must keep the same length and order as
    /// m_dataVersionOverlay, because OverlayClientDataPacket indexes both with the same value.
    /// </summary>
    private static Func<string, ClientData>[] m_dataVersionconverter = new Func<string, ClientData>[]
    {
        ConvertClientData_1,
        ConvertClientData_2,
        ConvertClientData_3,
        ConvertClientData_4,
        ConvertClientData_5
    };

    /// <summary>
    /// Version-specific write-back steps that run after saveClientDataVersion has stored the fields
    /// of the base ClientData. It is indexed like m_dataVersionconverter, so entry 0 handles
    /// version 1 packets and entry 4 handles version 5.
    /// </summary>
    private static Action<ClientData>[] m_dataVersionOverlay = new Action<ClientData>[]
    {
        overlayClientDataPacket_1,
        overlayClientDataPacket_2,
        overlayClientDataPacket_3,
        overlayClientDataPacket_4,
        overlayClientDataPacket_5
    };

    // 각 버전간 데이터 컨버트 함수들
    private static Action[] m_dataVersionConverters = new Action[]
    {
        convert_1To2,
        convert_2To3,
        convert_3To4,
        convert_4To5
    };

    /// <summary>
    /// Builds the transfer string in two layers. The ClientData4 snapshot becomes Base64 text
    /// inside packet.data, and the whole packet, carrying that text plus a version number, is then
    /// serialized and Base64-encoded again. ConvertClientDataPacket and the ConvertClientData_N
    /// decoders undo these layers in the opposite order.
    /// </summary>
    public static string GenerateClientDataPacket()
    {
        var packet = new ClientDataPacket();
        // OverlayClientDataPacket later reads this number to choose both the decoder and the
        // overlay step, so it decides how the payload built below is read back.
        packet.version = ClientSaveData.DataVersion;

        // overlayClientDataPacket_5 is the shown overlay that reads its object as a ClientData4
        // and also restores the pet collection list this shape carries.
        var data = generateClientData4();
        var dataMS = new System.IO.MemoryStream();
        bf.Serialize(dataMS, data);
        // Base64 turns the binary bytes into text, so the payload can sit in a string field of the
        // packet and the final result can be handed around as a string.
        packet.data = Convert.ToBase64String(dataMS.ToArray());
        dataMS.Close();

        var packetMS = new System.IO.MemoryStream();
        bf.Serialize(packetMS, packet);
        var packetString = Convert.ToBase64String(packetMS.ToArray());
        packetMS.Close();
        
        return packetString;
    }

    /// <summary>
    /// Reads saved values through ClientSaveData into a ClientData2 snapshot. It follows the same
    /// steps as generateClientData4, except that it fills petInfoList and characterInfoList and has
    /// no season 1 reward flag, growth lists or pet collection list.
    /// </summary>
    static ClientData2 generateClientData()
    {
        var data = new ClientData2();
        data.useragreeterms = ClientSaveData.CheckUserAgreeTerms();
        data.partyData = ClientSaveData.LoadPlayerPartyData();
        data.petInfoList = ClientSaveData.LoadPetInfoList(true);
        data.lastPetInstanceId = ClientSaveData.GetLastPetInstanceId();
        data.lastHeroInstanceId = ClientSaveData.GetNextHeroInstanceId();
        data.characterInfoList = ClientSaveData.LoadCharacterInfoList();
        data.treasureInfoList = ClientSaveData.LoadTreasureInfoList(true);
        data.currentCharacter = ClientSaveData.LoadCurrentCharacter(GameConstant.CharacterStartId);
        data.currentNormalDungeonLevel = ClientSaveData.LoadCurrentNormalDungeonLevel();
        data.lastNormalDungeonLevel = ClientSaveData.LoadLastNormalDungeonLevel();
        // Currencies are stored as decimal text, and saveClientDataVersion parses them back with
        // radix 10.
        data.gold = ClientSaveData.LoadGold().ToString();
        data.crystal = ClientSaveData.LoadCrystal().ToString();
        data.goldenKey = ClientSaveData.LoadGoldenKey().ToString();
        data.soulStone = ClientSaveData.LoadSoulStone().ToString();
        data.hammer = ClientSaveData.LoadHammer().ToString();
        data.sword = ClientSaveData.LoadSword().ToString();
        data.bow = ClientSaveData.LoadBow().ToString();
        data.wand = ClientSaveData.LoadWand().ToString();
        data.reviveTicket = ClientSaveData.LoadReviveTicket();
        data.ADSkipTicket = ClientSaveData.LoadADSkipTicket();
        data.reincarnationCount = ClientSaveData.LoadReincarnationCount();
        data.petInventorySlotPurchasedCount = ClientSaveData.PetInventorySlotPurchasedCount();
        data.treasureInventorySlotPurchasedCount = ClientSaveData.TreasureInventorySlotPurchasedCount();
        data.lastCollectionRewardGainedTime = ClientSaveData.LoadLastCollectionRewardGainedTime();
        data.dailyMissionInfoList = ClientSaveData.LoadDailyMissionInfoList();
        data.lastRunTime = ClientSaveData.LoadLastRunTime();
        data.petStoreInfo = ClientSaveData.LoadPetStoreInfo();
        data.treasureStoreInfo = ClientSaveData.LoadTreasureStoreInfo();
        data.normalStoreInfo = ClientSaveData.LoadNormalStoreInfo();
        data.itemStoreInfo = ClientSaveData.LoadItemStoreInfo();
        data.buffStoreInfo = ClientSaveData.LoadBuffStoreInfo();
        data.crystalStoreInfo = ClientSaveData.LoadCrystalStoreInfo();
        data.packageStoreInfo = ClientSaveData.LoadPackageStoreInfo();
        data.rewardPassiveInfoList = ClientSaveData.LoadRewardPassiveInfoList();
        data.postInfoList = ClientSaveData.LoadPostInfoList();
        data.attendanceInfoList = ClientSaveData.LoadAttendanceInfoList();
        data.dailyPackageContentList = ClientSaveData.LoadDailyPackageContentList();

        data.specialDungeonclearStage = new Dictionary<DSCommon.DungeonType, int>();
        // Every DungeonType except kNone gets a clear-stage entry.
        foreach(DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone)
                continue;

            data.specialDungeonclearStage.Add(type, ClientSaveData.LoadSpecialDungeonClearStage(type));
        }

        data.dungeonTicketInfo = new Dictionary<DungeonType, DungeonTicketInfo>();
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            // Skips kNone and the weapon dungeon types kSword, kBow and kWand.
            if (type == DungeonType.kNone || type == DungeonType.kSword || type == DungeonType.kBow || type == DungeonType.kWand)
                continue;
            data.dungeonTicketInfo.Add(type, ClientSaveData.LoadDungeonTicketInfo(type, (int)UserManager.Instance.GetTicketMaxCount(type)));
        }
        
        data.clearTutorialIds = new List<int>();
        foreach (var tutorialId in LogicDataManager.Instance.TutorialDataStorage.TutorialDataDict.Keys)
        {
            if (ClientSaveData.CheckTutorial(tutorialId))
                data.clearTutorialIds.Add(tutorialId);
        }

        data.missionCount = new Dictionary<MissionGoalType, string>();
        foreach(MissionGoalType type in System.Enum.GetValues(typeof(MissionGoalType)))
        {
            data.missionCount.Add(type, ClientSaveData.LoadMissionCount(type).ToString());
        }

        data.receiveRewardAchievementIds = new List<int>();
        foreach (var achievementId in LogicDataManager.Instance.MissionDataStorage.MissionDataDict.Keys)
        {
            if(ClientSaveData.CheckMissionRewardReceived(achievementId))
                data.receiveRewardAchievementIds.Add(achievementId);
        }

        data.forceEnableCharacterPassiveIds = new List<int>();
        foreach (var characterData in LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.Values)
        {
            var group = LogicDataManager.Instance.PassiveGroupDataStorage.PassiveGroupDataDict[characterData.passive_group];
            for(int i=0;i<group.Count;i++)
            {
                if (ClientSaveData.CheckEnableCharacterPassive(group[i].passive_id))
                    data.forceEnableCharacterPassiveIds.Add(group[i].passive_id);
            }
        }

        data.rankingRewardInfoList = ClientSaveData.LoadStageRankingRewardInfoList();

        return data;
    }
    /// <summary>
    /// Builds the ClientData3 snapshot. It performs the same reads as generateClientData4 except
    /// petCollectionInfoList, and it carries the season 1 reward flag and growth lists in place of
    /// ClientData2's petInfoList and characterInfoList.
    /// </summary>
    static ClientData3 generateClientData3()
    {
        var data = new ClientData3();
        data.useragreeterms = ClientSaveData.CheckUserAgreeTerms();
        data.checkSeason1Reward = ClientSaveData.CheckSeason1Reward();
        data.partyData = ClientSaveData.LoadPlayerPartyData();
        data.petGrowthInfoList = ClientSaveData.LoadPetGrowthInfoList(true);
        data.lastPetInstanceId = ClientSaveData.GetLastPetInstanceId();
        data.lastHeroInstanceId = ClientSaveData.GetNextHeroInstanceId();
        data.characterGrowthInfoList = ClientSaveData.LoadCharacterGrowthInfoList();
        data.treasureInfoList = ClientSaveData.LoadTreasureInfoList(true);
        data.currentCharacter = ClientSaveData.LoadCurrentCharacter(GameConstant.CharacterStartId);
        data.currentNormalDungeonLevel = ClientSaveData.LoadCurrentNormalDungeonLevel();
        data.lastNormalDungeonLevel = ClientSaveData.LoadLastNormalDungeonLevel();
        data.gold = ClientSaveData.LoadGold().ToString();
        data.crystal = ClientSaveData.LoadCrystal().ToString();
        data.goldenKey = ClientSaveData.LoadGoldenKey().ToString();
        data.soulStone = ClientSaveData.LoadSoulStone().ToString();
        data.hammer = ClientSaveData.LoadHammer().ToString();
        data.sword = ClientSaveData.LoadSword().ToString();
        data.bow = ClientSaveData.LoadBow().ToString();
        data.wand = ClientSaveData.LoadWand().ToString();
        data.reviveTicket = ClientSaveData.LoadReviveTicket();
        data.ADSkipTicket = ClientSaveData.LoadADSkipTicket();
        data.reincarnationCount = ClientSaveData.LoadReincarnationCount();
        data.petInventorySlotPurchasedCount = ClientSaveData.PetInventorySlotPurchasedCount();
        data.treasureInventorySlotPurchasedCount = ClientSaveData.TreasureInventorySlotPurchasedCount();
        data.lastCollectionRewardGainedTime = ClientSaveData.LoadLastCollectionRewardGainedTime();
        data.dailyMissionInfoList = ClientSaveData.LoadDailyMissionInfoList();
        data.lastRunTime = ClientSaveData.LoadLastRunTime();
        data.petStoreInfo = ClientSaveData.LoadPetStoreInfo();
        data.treasureStoreInfo = ClientSaveData.LoadTreasureStoreInfo();
        data.normalStoreInfo = ClientSaveData.LoadNormalStoreInfo();
        data.itemStoreInfo = ClientSaveData.LoadItemStoreInfo();
        data.buffStoreInfo = ClientSaveData.LoadBuffStoreInfo();
        data.crystalStoreInfo = ClientSaveData.LoadCrystalStoreInfo();
        data.packageStoreInfo = ClientSaveData.LoadPackageStoreInfo();
        data.rewardPassiveInfoList = ClientSaveData.LoadRewardPassiveInfoList();
        data.postInfoList = ClientSaveData.LoadPostInfoList();
        data.attendanceInfoList = ClientSaveData.LoadAttendanceInfoList();
        data.dailyPackageContentList = ClientSaveData.LoadDailyPackageContentList();

        data.specialDungeonclearStage = new Dictionary<DSCommon.DungeonType, int>();
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone)
                continue;

            data.specialDungeonclearStage.Add(type, ClientSaveData.LoadSpecialDungeonClearStage(type));
        }

        data.dungeonTicketInfo = new Dictionary<DungeonType, DungeonTicketInfo>();
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone || type == DungeonType.kSword || type == DungeonType.kBow || type == DungeonType.kWand)
                continue;
            data.dungeonTicketInfo.Add(type, ClientSaveData.LoadDungeonTicketInfo(type, (int)UserManager.Instance.GetTicketMaxCount(type)));
        }

        data.clearTutorialIds = new List<int>();
        foreach (var tutorialId in LogicDataManager.Instance.TutorialDataStorage.TutorialDataDict.Keys)
        {
            if (ClientSaveData.CheckTutorial(tutorialId))
                data.clearTutorialIds.Add(tutorialId);
        }

        data.missionCount = new Dictionary<MissionGoalType, string>();
        foreach (MissionGoalType type in System.Enum.GetValues(typeof(MissionGoalType)))
        {
            data.missionCount.Add(type, ClientSaveData.LoadMissionCount(type).ToString());
        }

        data.receiveRewardAchievementIds = new List<int>();
        foreach (var achievementId in LogicDataManager.Instance.MissionDataStorage.MissionDataDict.Keys)
        {
            if (ClientSaveData.CheckMissionRewardReceived(achievementId))
                data.receiveRewardAchievementIds.Add(achievementId);
        }

        data.forceEnableCharacterPassiveIds = new List<int>();
        foreach (var characterData in LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.Values)
        {
            var group = LogicDataManager.Instance.PassiveGroupDataStorage.PassiveGroupDataDict[characterData.passive_group];
            for (int i = 0; i < group.Count; i++)
            {
                if (ClientSaveData.CheckEnableCharacterPassive(group[i].passive_id))
                    data.forceEnableCharacterPassiveIds.Add(group[i].passive_id);
            }
        }

        data.rankingRewardInfoList = ClientSaveData.LoadStageRankingRewardInfoList();

        return data;
    }
    /// <summary>
    /// Builds the ClientData4 snapshot that GenerateClientDataPacket sends, filling each field from
    /// the matching ClientSaveData read. The snapshot therefore mirrors what is stored at the
    /// moment of the call.
    /// </summary>
    static ClientData4 generateClientData4()
    {
        var data = new ClientData4();
        data.useragreeterms = ClientSaveData.CheckUserAgreeTerms();
        data.checkSeason1Reward = ClientSaveData.CheckSeason1Reward();
        data.partyData = ClientSaveData.LoadPlayerPartyData();
        data.petGrowthInfoList = ClientSaveData.LoadPetGrowthInfoList(true);
        data.lastPetInstanceId = ClientSaveData.GetLastPetInstanceId();
        data.lastHeroInstanceId = ClientSaveData.GetNextHeroInstanceId();
        data.characterGrowthInfoList = ClientSaveData.LoadCharacterGrowthInfoList();
        data.treasureInfoList = ClientSaveData.LoadTreasureInfoList(true);
        data.currentCharacter = ClientSaveData.LoadCurrentCharacter(GameConstant.CharacterStartId);
        data.currentNormalDungeonLevel = ClientSaveData.LoadCurrentNormalDungeonLevel();
        data.lastNormalDungeonLevel = ClientSaveData.LoadLastNormalDungeonLevel();
        // Currency and counter amounts are written as decimal text. saveClientDataVersion parses
        // them back with BigInteger(value, 10), so this text has to stay base-10.
        data.gold = ClientSaveData.LoadGold().ToString();
        data.crystal = ClientSaveData.LoadCrystal().ToString();
        data.goldenKey = ClientSaveData.LoadGoldenKey().ToString();
        data.soulStone = ClientSaveData.LoadSoulStone().ToString();
        data.hammer = ClientSaveData.LoadHammer().ToString();
        data.sword = ClientSaveData.LoadSword().ToString();
        data.bow = ClientSaveData.LoadBow().ToString();
        data.wand = ClientSaveData.LoadWand().ToString();
        data.reviveTicket = ClientSaveData.LoadReviveTicket();
        data.ADSkipTicket = ClientSaveData.LoadADSkipTicket();
        data.reincarnationCount = ClientSaveData.LoadReincarnationCount();
        data.petInventorySlotPurchasedCount = ClientSaveData.PetInventorySlotPurchasedCount();
        data.treasureInventorySlotPurchasedCount = ClientSaveData.TreasureInventorySlotPurchasedCount();
        data.lastCollectionRewardGainedTime = ClientSaveData.LoadLastCollectionRewardGainedTime();
        data.dailyMissionInfoList = ClientSaveData.LoadDailyMissionInfoList();
        data.lastRunTime = ClientSaveData.LoadLastRunTime();
        data.petStoreInfo = ClientSaveData.LoadPetStoreInfo();
        data.treasureStoreInfo = ClientSaveData.LoadTreasureStoreInfo();
        data.normalStoreInfo = ClientSaveData.LoadNormalStoreInfo();
        data.itemStoreInfo = ClientSaveData.LoadItemStoreInfo();
        data.buffStoreInfo = ClientSaveData.LoadBuffStoreInfo();
        data.crystalStoreInfo = ClientSaveData.LoadCrystalStoreInfo();
        data.packageStoreInfo = ClientSaveData.LoadPackageStoreInfo();
        data.rewardPassiveInfoList = ClientSaveData.LoadRewardPassiveInfoList();
        data.postInfoList = ClientSaveData.LoadPostInfoList();
        data.attendanceInfoList = ClientSaveData.LoadAttendanceInfoList();
        data.dailyPackageContentList = ClientSaveData.LoadDailyPackageContentList();

        data.specialDungeonclearStage = new Dictionary<DSCommon.DungeonType, int>();
        // Pet collection info is the field this snapshot has beyond generateClientData3's.
        // overlayClientDataPacket_5 writes it back on import.
        data.petCollectionInfoList = ClientSaveData.LoadPetCollectionInfoList();


        // Every DungeonType except kNone gets a clear-stage entry, one ClientSaveData lookup each.
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone)
                continue;

            data.specialDungeonclearStage.Add(type, ClientSaveData.LoadSpecialDungeonClearStage(type));
        }

        data.dungeonTicketInfo = new Dictionary<DungeonType, DungeonTicketInfo>();
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            // Ticket info skips kNone and the weapon dungeon types kSword, kBow and kWand. For
            // each remaining type it passes UserManager's ticket maximum for that type, cast to
            // int, into LoadDungeonTicketInfo.
            if (type == DungeonType.kNone || type == DungeonType.kSword || type == DungeonType.kBow || type == DungeonType.kWand)
                continue;
            data.dungeonTicketInfo.Add(type, ClientSaveData.LoadDungeonTicketInfo(type, (int)UserManager.Instance.GetTicketMaxCount(type)));
        }

        data.clearTutorialIds = new List<int>();
        // Walks the tutorial definitions in the logic data table and keeps only the ids
        // ClientSaveData reports as cleared. The list holds ids, not flags, so a tutorial missing
        // from the table is never exported.
        foreach (var tutorialId in LogicDataManager.Instance.TutorialDataStorage.TutorialDataDict.Keys)
        {
            if (ClientSaveData.CheckTutorial(tutorialId))
                data.clearTutorialIds.Add(tutorialId);
        }

        data.missionCount = new Dictionary<MissionGoalType, string>();
        foreach (MissionGoalType type in System.Enum.GetValues(typeof(MissionGoalType)))
        {
            // Every MissionGoalType gets an entry, even one whose count was never changed, written
            // as decimal text.
            data.missionCount.Add(type, ClientSaveData.LoadMissionCount(type).ToString());
        }

        data.receiveRewardAchievementIds = new List<int>();
        // Only mission ids present in the logic data table are checked, so the exported list
        // contains table ids whose reward is marked received.
        foreach (var achievementId in LogicDataManager.Instance.MissionDataStorage.MissionDataDict.Keys)
        {
            if (ClientSaveData.CheckMissionRewardReceived(achievementId))
                data.receiveRewardAchievementIds.Add(achievementId);
        }

        data.forceEnableCharacterPassiveIds = new List<int>();
        foreach (var characterData in LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.Values)
        {
            // The passive group is looked up with the dictionary indexer, so a character whose
            // passive_group is missing from the table throws KeyNotFoundException and aborts the
            // whole export. If two characters share a group, its enabled passive ids are added
            // once per character.
            var group = LogicDataManager.Instance.PassiveGroupDataStorage.PassiveGroupDataDict[characterData.passive_group];
            for (int i = 0; i < group.Count; i++)
            {
                if (ClientSaveData.CheckEnableCharacterPassive(group[i].passive_id))
                    data.forceEnableCharacterPassiveIds.Add(group[i].passive_id);
            }
        }

        data.rankingRewardInfoList = ClientSaveData.LoadStageRankingRewardInfoList();

        return data;
    }

    // 버전 오버레이
    public static void OverlayClientDataPacket(string packetString)
    {
        // Imports a packet string into local storage in four steps. It unwraps the outer packet,
        // decodes the payload for its version, writes the base fields, then runs that version's
        // overlay. The base write must come first: the overlays for versions 1 to 3 end in
        // ChangeSeason1DataToSeason2Data, which reads the pet and treasure lists just saved and
        // rebuilds them.
        Debug.Log("OverlayClientDataPacket");
        var packet = ConvertClientDataPacket(packetString);
        // Versions map to array slots by subtracting one, so version 1 uses slot 0 and version 5
        // uses slot 4. A version of 0 or below, or above 5, makes the array access throw
        // IndexOutOfRangeException before anything is saved.
        int startIndex = packet.version - 1;
        var overlayedData = m_dataVersionconverter[startIndex](packet.data);
        saveClientDataVersion(overlayedData);
        m_dataVersionOverlay[startIndex](overlayedData);
    }
    /// <summary>
    /// Undoes the outer layer built by GenerateClientDataPacket, turning Base64 text into bytes and
    /// then into a deserialized object. Null or empty input returns null, and the as cast also
    /// yields null when the object is not a ClientDataPacket. Malformed Base64 throws
    /// FormatException from Convert.FromBase64String.
    /// </summary>
    public static ClientDataPacket ConvertClientDataPacket(string dataString)
    {
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientDataPacket;
    }
    /// <summary>
    /// Inner-layer decoder for version 1 payloads, read as the base ClientData. It follows the same
    /// empty-input and cast rules as ConvertClientDataPacket.
    /// </summary>
    public static ClientData ConvertClientData_1(string dataString)
    {
        Debug.Log("ConvertClientData_1");
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientData;
    }
    /// <summary>
    /// Decoder for version 2 payloads. It casts the deserialized object to ClientData2 and returns
    /// it as the base type, so overlayClientDataPacket_2 can cast it back.
    /// </summary>
    public static ClientData ConvertClientData_2(string dataString)
    {
        Debug.Log("ConvertClientData_2");
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientData2;
    }
    /// <summary>
    /// Decoder selected for version 3 packets. The deserialized object is cast to ClientData2, and
    /// the as cast yields null if the object is not one.
    /// </summary>
    public static ClientData ConvertClientData_3(string dataString)
    {
        Debug.Log("ConvertClientData_3");
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientData2;
    }
    /// <summary>
    /// Decoder selected for version 4 packets. The result goes to saveClientDataVersion and then to
    /// overlayClientDataPacket_4, which reads it as a ClientData3.
    /// </summary>
    public static ClientData ConvertClientData_4(string dataString)
    {
        Debug.Log("ConvertClientData_4");
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientData2;
    }
    /// <summary>
    /// Decoder selected for version 5 packets. The result goes to saveClientDataVersion and then to
    /// overlayClientDataPacket_5, which reads it as a ClientData4.
    /// </summary>
    public static ClientData ConvertClientData_5(string dataString)
    {
        Debug.Log("ConvertClientData_5");
        if (string.IsNullOrEmpty(dataString))
        {
            return null;
        }

        System.IO.MemoryStream memStream = new System.IO.MemoryStream(Convert.FromBase64String(dataString));
        return bf.Deserialize(memStream) as ClientData2;
    }
    /// <summary>
    /// saveClientDataVersion has already written every field a version 1 payload carries, so the
    /// only extra step is converting that season 1 data to the season 2 layout.
    /// </summary>
    static void overlayClientDataPacket_1(ClientData clientData)
    {
        Debug.Log("overlayClientDataPacket_1");
        ChangeSeason1DataToSeason2Data();
    }
    /// <summary>
    /// Version 2 adds the stage ranking reward list on ClientData2. This step saves it before the
    /// season conversion runs.
    /// </summary>
    static void overlayClientDataPacket_2(ClientData clientData)
    {
        Debug.Log("overlayClientDataPacket_2");
        var data = (clientData as ClientData2);
        ClientSaveData.SaveStageRankingRewardInfoList(data.rankingRewardInfoList);

        ChangeSeason1DataToSeason2Data();
    }
    /// <summary>
    /// Same steps as version 2: the ranking list from the ClientData2 view is saved, then the
    /// season conversion runs.
    /// </summary>
    static void overlayClientDataPacket_3(ClientData clientData)
    {
        Debug.Log("overlayClientDataPacket_3");
        var data = (clientData as ClientData2);
        ClientSaveData.SaveStageRankingRewardInfoList(data.rankingRewardInfoList);

        ChangeSeason1DataToSeason2Data();
    }
    /// <summary>
    /// Version 4 payloads are read as ClientData3. The season 1 reward flag is set only when true
    /// and never cleared, and the ranking, pet growth and character growth lists are saved. No
    /// season conversion runs, so the growth lists written here stay exactly as received.
    /// </summary>
    static void overlayClientDataPacket_4(ClientData clientData)
    {
        Debug.Log("overlayClientDataPacket_4");
        var data = (clientData as ClientData3);
        if (data.checkSeason1Reward == true)
            ClientSaveData.SaveSeason1RewardFlag();

        ClientSaveData.SaveStageRankingRewardInfoList(data.rankingRewardInfoList);
        ClientSaveData.SavePetGrowthInfoList(data.petGrowthInfoList);
        ClientSaveData.SaveCharacterGrowthInfoList(data.characterGrowthInfoList);
    }
    /// <summary>
    /// Performs every version 4 step and also restores the pet collection list carried by
    /// ClientData4.
    /// </summary>
    static void overlayClientDataPacket_5(ClientData clientData)
    {
        Debug.Log("overlayClientDataPacket_5");
        var data = (clientData as ClientData4);
        if (data.checkSeason1Reward == true)
            ClientSaveData.SaveSeason1RewardFlag();

        ClientSaveData.SaveStageRankingRewardInfoList(data.rankingRewardInfoList);
        ClientSaveData.SavePetGrowthInfoList(data.petGrowthInfoList);
        ClientSaveData.SaveCharacterGrowthInfoList(data.characterGrowthInfoList);
        ClientSaveData.SavePetCollectionInfoList(data.petCollectionInfoList);
    }
    /// <summary>
    /// Writes every field of the base ClientData back through ClientSaveData, whatever version the
    /// object came from. Flags are only ever set: a false useragreeterms leaves the stored
    /// agreement untouched. Dictionary and list entries are saved one by one, so keys absent from
    /// the payload are left as they were in storage.
    /// </summary>
    static void saveClientDataVersion(ClientData data)
    {
        if (data.useragreeterms == true)
            ClientSaveData.SaveUserAgreeTermsFlag();
        ClientSaveData.SavePlayerPartyData(data.partyData);
        ClientSaveData.SavePetInfoList(data.petInfoList);
        ClientSaveData.SetLastPetInstanceId(data.lastPetInstanceId);
        ClientSaveData.SetLastHeroInstanceId(data.lastHeroInstanceId);
        ClientSaveData.SaveCharacterInfoList(data.characterInfoList);
        ClientSaveData.SaveTreasureInfoList(data.treasureInfoList);
        // A currentCharacter of 0 is treated as unset and replaced with
        // GameConstant.CharacterStartId. That is the same id the exporter passes to
        // LoadCurrentCharacter.
        ClientSaveData.SaveCurrentCharacter(data.currentCharacter == 0 ? GameConstant.CharacterStartId : data.currentCharacter);
        ClientSaveData.SaveCurrentNormalDungeonLevel(data.currentNormalDungeonLevel);
        ClientSaveData.SaveLastNormalDungeonLevel(data.lastNormalDungeonLevel);
        // Amounts travel as decimal strings and are parsed with radix 10, matching the ToString
        // output of the generate methods. For example, the text 12500 becomes the BigInteger
        // 12500.
        ClientSaveData.SaveGold(new BigInteger(data.gold, 10));
        ClientSaveData.SaveCrystal(new BigInteger(data.crystal, 10));
        ClientSaveData.SaveGoldenKey(new BigInteger(data.goldenKey, 10));
        ClientSaveData.SaveSoulStone(new BigInteger(data.soulStone, 10));
        ClientSaveData.SaveHammer(new BigInteger(data.hammer, 10));
        ClientSaveData.SaveSword(new BigInteger(data.sword, 10));
        ClientSaveData.SaveBow(new BigInteger(data.bow, 10));
        ClientSaveData.SaveWand(new BigInteger(data.wand, 10));
        ClientSaveData.SaveReviveTicket(data.reviveTicket);
        ClientSaveData.SaveADSkipTicket(data.ADSkipTicket);
        ClientSaveData.SaveReincarnationCount(data.reincarnationCount);
        ClientSaveData.SetPetInventorySlotPurchasedCount(data.petInventorySlotPurchasedCount);
        ClientSaveData.SetTreasureInventorySlotPurchasedCount(data.treasureInventorySlotPurchasedCount);
        ClientSaveData.SaveLastCollectionRewardGainedTime(data.lastCollectionRewardGainedTime);
        ClientSaveData.SaveDailyMissionInfoList(data.dailyMissionInfoList);
        ClientSaveData.SaveLastRunTime(data.lastRunTime);
        ClientSaveData.SavePetStoreInfo(data.petStoreInfo);
        ClientSaveData.SaveTreasureStoreInfo(data.treasureStoreInfo);
        ClientSaveData.SaveNormalStoreInfo(data.normalStoreInfo);
        ClientSaveData.SaveItemStoreInfo(data.itemStoreInfo);
        ClientSaveData.SaveBuffStoreInfo(data.buffStoreInfo);
        ClientSaveData.SaveCrystalStoreInfo(data.crystalStoreInfo);
        ClientSaveData.SavePackageStoreInfo(data.packageStoreInfo);
        ClientSaveData.SaveRewardPassiveInfoList(data.rewardPassiveInfoList);
        ClientSaveData.SavePostInfoList(data.postInfoList);
        ClientSaveData.SaveAttendanceInfoList(data.attendanceInfoList);
        ClientSaveData.SaveDailyPackageContentList(data.dailyPackageContentList);

        // Only dungeon types present in the payload are written. For a ClientData2-based export,
        // these are every type except kNone.
        foreach (var stageClearInfo in data.specialDungeonclearStage)
        {
            ClientSaveData.SaveSpecialDungeonClearStage(stageClearInfo.Key, stageClearInfo.Value);
        }

        foreach (var ticketInfo in data.dungeonTicketInfo)
        {
            ClientSaveData.SaveDungeonTicketInfo(ticketInfo.Key, ticketInfo.Value);
        }

        // Tutorial, achievement and passive lists hold ids that are saved as marked. Ids not in a
        // list are not cleared by this method.
        for (int i = 0; i < data.clearTutorialIds.Count; i++)
        {
            ClientSaveData.SaveTutorial(data.clearTutorialIds[i]);
        }

        foreach (var missionCount in data.missionCount)
        {
            // Mission counts use the same decimal-text round trip as the currencies.
            ClientSaveData.SaveMissionCount(missionCount.Key, new BigInteger(missionCount.Value, 10));
        }

        for (int i=0;i< data.receiveRewardAchievementIds.Count;i++)
        {
            ClientSaveData.SaveMissionRewardReceived(data.receiveRewardAchievementIds[i]);
        }

        for (int i = 0; i < data.forceEnableCharacterPassiveIds.Count; i++)
        {
            ClientSaveData.SaveEnableCharacterPassive(data.forceEnableCharacterPassiveIds[i]);
        }
    }

    /// <summary>
    /// Upgrades data already stored on the device from version before to version after by running
    /// each single-step converter in between, in ascending order. Slot i-1 of
    /// m_dataVersionConverters upgrades version i to i+1. So before = 2 and after = 5 runs i = 2, 3
    /// and 4, which are convert_2To3, convert_3To4 and convert_4To5. When before is not less than
    /// after, nothing runs.
    /// </summary>
    public static void ConvertDataVersion(int before, int after)
    {
        for(int i=before; i<after; i++)
        {
            // Steps with no converter are skipped instead of throwing. An i of 0 or below has no
            // source version, and an i of 5 or more lies past the four-entry table, so
            // ConvertDataVersion(0, 9) runs only the four existing steps.
            if (i <= 0 || (i-1) >= m_dataVersionConverters.Length)
                continue;
            m_dataVersionConverters[i - 1]();
        }
    }

    /// <summary>
    /// Writes no stored data; this step only logs.
    /// </summary>
    private static void convert_1To2()
    {
        Debug.Log("convert_1To2");

    }

    /// <summary>
    /// Writes no stored data; this step only logs.
    /// </summary>
    private static void convert_2To3()
    {
        Debug.Log("convert_2To3");

    }
    /// <summary>
    /// Moving from version 3 to 4 is where local data gets the season conversion. It is the same
    /// routine the import path applies to version 1 to 3 packets.
    /// </summary>
    private static void convert_3To4()
    {
        Debug.Log("convert_3To4");
        ChangeSeason1DataToSeason2Data();
    }
    /// <summary>
    /// Writes no stored data; this step only logs.
    /// </summary>
    private static void convert_4To5()
    {
        Debug.Log("convert_4To5");
    }

    /// <summary>
    /// Resets season 1 progress and converts what carries over into the season 2 format. It removes
    /// or zeroes progression, most currencies, store, mail, dungeon, mission and ranking data. It
    /// keeps reward passives only when they map to a season 2 id, rebuilds pets as fresh growth
    /// records, and deletes treasures. Pet levels and treasures are then compensated with up to
    /// three mails.
    /// </summary>
    public static void ChangeSeason1DataToSeason2Data()
    {
        Debug.LogError("ChangeSeason1DataToSeason2Data");
        ClientSaveData.RemoveCharacterGrowthInfoList();

        ClientSaveData.CheckUserAgreeTerms();
        ClientSaveData.RemovePlayerPartyData();
        ClientSaveData.SetLastPetInstanceId(0);
        ClientSaveData.SetLastHeroInstanceId(0);
        ClientSaveData.RemoveCharacterInfoList();
        // Dungeon levels restart at 1, while the currency counters below are set to 0.
        ClientSaveData.SaveCurrentNormalDungeonLevel(1);
        ClientSaveData.SaveLastNormalDungeonLevel(1);
        ClientSaveData.SaveGold(0);
        ClientSaveData.SaveGoldenKey(0);
        ClientSaveData.SaveSoulStone(0);
        ClientSaveData.SaveHammer(0);
        ClientSaveData.SaveSword(0);
        ClientSaveData.SaveBow(0);
        ClientSaveData.SaveWand(0);
        ClientSaveData.SaveReincarnationCount(0);
        ClientSaveData.RemoveLastCollectionRewardGainedTime();
        ClientSaveData.RemoveDailyMissionInfoList();
        ClientSaveData.RemoveLastRunTime();
        ClientSaveData.RemovePetStoreInfo();
        ClientSaveData.RemoveTreasureStoreInfo();
        ClientSaveData.RemoveNormalStoreInfo();
        ClientSaveData.RemoveItemStoreInfo();
        ClientSaveData.RemoveBuffStoreInfo();
        ClientSaveData.RemoveCrystalStoreInfo();
        ClientSaveData.RemovePackageStoreInfo();
        ClientSaveData.RemovePostInfoList();
        ClientSaveData.RemoveAttendanceInfoList();

        // Uses the same type filters as the exporter: clear stages for every type but kNone, and
        // ticket info for all types but kNone and the three weapon types.
        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone)
                continue;
            ClientSaveData.RemoveSpecialDungeonClearStage(type);
        }

        foreach (DungeonType type in System.Enum.GetValues(typeof(DungeonType)))
        {
            if (type == DungeonType.kNone || type == DungeonType.kSword || type == DungeonType.kBow || type == DungeonType.kWand)
                continue;
            ClientSaveData.RemoveDungeonTicketInfo(type);
        }

        foreach (MissionGoalType type in System.Enum.GetValues(typeof(MissionGoalType)))
        {
            ClientSaveData.RemoveMissionCount(type);
        }
        ClientSaveData.RemoveStageRankingRewardInfoList();

        // Rebuilds the reward passive list through two parallel tables. A stored passive whose id
        // sits at index j of rewardTargetPassiveIds is re-added with the id at index j of
        // rewardSeason2PassiveIds, keeping its level, expiry, target type and expiry flag. For
        // example, a stored 741203 is at index 2 and becomes 790007. Passives not in the table are
        // dropped, and break stops at the first match.
        var newInfoList = new RewardPassiveInfoList();
        var originInfoList = ClientSaveData.LoadRewardPassiveInfoList();
        
        for(int i = 0; i < originInfoList.rewardPassiveInfoList.Count; ++i)
        {
            for(int j = 0; j < rewardTargetPassiveIds.Length; ++j)
            {
                if(originInfoList.rewardPassiveInfoList[i].passiveId == rewardTargetPassiveIds[j])
                {
                    var newInfo = new RewardPassiveInfo();
                    newInfo.expiredTime = originInfoList.rewardPassiveInfoList[i].expiredTime;
                    newInfo.passiveLevel = originInfoList.rewardPassiveInfoList[i].passiveLevel;
                    newInfo.passiveId = rewardSeason2PassiveIds[j];
                    newInfo.passiveTargetType = originInfoList.rewardPassiveInfoList[i].passiveTargetType;
                    newInfo.useExpiredTime = originInfoList.rewardPassiveInfoList[i].useExpiredTime;
                    newInfoList.rewardPassiveInfoList.Add(newInfo);
                    break;
                }
            }
        }

        // The old list is removed before the rebuilt one is saved, so storage ends up holding only
        // the remapped entries.
        ClientSaveData.RemoveRewardPassiveInfoList();
        ClientSaveData.SaveRewardPassiveInfoList(newInfoList);

        #region 골드 키 보상, 크리스탈 우편 보상

        // The two golden key totals are kept apart because each is sent in its own mail with its
        // own title and message keys.
        BigInteger mailRewardGoldenKeyAmount = new BigInteger(0);
        BigInteger mailRewardTreasureGoldenKeyAmount = new BigInteger(0);
        int mailRewardCrystalAmount = 0;

        // The resets above never remove the season 1 pet list, so it is still stored here and is
        // read to build its replacement.
        var petInfoList = ClientSaveData.LoadPetInfoList(true);        
        var petGrowthInfoList = new PetGrowthInfoList();
        // Ids restart from GetNextPetInstanceId only when there are pets. With none, the last pet
        // instance id is saved as 0, the same value set earlier in this method.
        ulong newlastPetInstanceId = 0;
        if (petInfoList.petInfoList.Count > 0)
            newlastPetInstanceId = ClientSaveData.GetNextPetInstanceId();
        for (int i=0; i< petInfoList.petInfoList.Count;++i)
        {
            var petInfo = petInfoList.petInfoList[i];
            var petGrowthInfo = new PetGrowthInfo();
            // Each converted pet takes the next id in sequence and keeps its data id, grade, count
            // and revive time, while awaken and statLevel restart at 0 and petLevel at 1. If
            // GetNextPetInstanceId returns 7 and there are three pets, they get 7, 8 and 9. The
            // counter ends at 10, which SetLastPetInstanceId stores below.
            petGrowthInfo.instanceId = newlastPetInstanceId++;
            petGrowthInfo.dataId = petInfo.dataId;
            petGrowthInfo.grade = petInfo.grade;
            petGrowthInfo.awaken = 0;
            petGrowthInfo.petLevel = 1;
            petGrowthInfo.statLevel = 0;
            petGrowthInfo.count = petInfo.count;
            petGrowthInfo.reviveTime = petInfo.reviveTime;

            petGrowthInfoList.petInfoList.Add(petGrowthInfo);
            
            // The old pet level buys golden keys: the level is multiplied by the rate of the first
            // 75-level band it fits. A level 100 pet falls in the 76 to 150 band and adds 100 *
            // 300 = 30000, and a level 75 pet adds 75 * 150 = 11250. Levels above 900 match no
            // band and add nothing.
            if (petInfo.petLevel <= 75) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_75); }
            else if (petInfo.petLevel <= 150) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_150); }
            else if (petInfo.petLevel <= 225) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_225); }
            else if (petInfo.petLevel <= 300) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_300); }
            else if (petInfo.petLevel <= 375) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_375); }
            else if (petInfo.petLevel <= 450) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_450); }
            else if (petInfo.petLevel <= 525) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_525); }
            else if (petInfo.petLevel <= 600) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_600); }
            else if (petInfo.petLevel <= 675) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_675); }
            else if (petInfo.petLevel <= 750) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_750); }
            else if (petInfo.petLevel <= 825) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_825); }
            else if (petInfo.petLevel <= 900) { mailRewardGoldenKeyAmount += (petInfo.petLevel * goldenKeyRewardFromPetLevel_900); }

        }

        // Both writes happen after the loop, so the stored counter and the growth list describe
        // the same set of converted pets.
        ClientSaveData.SetLastPetInstanceId(newlastPetInstanceId);
        ClientSaveData.SavePetGrowthInfoList(petGrowthInfoList);

        // The treasure list must be read here, before RemoveTreasureInfoList below deletes it.
        var treasureInfoList = ClientSaveData.LoadTreasureInfoList(true);
        for (int i = 0; i < treasureInfoList.treasureInfoList.Count; ++i)
        {
            // Every treasure adds a flat 500 crystals whatever its level, so four treasures give
            // 2000.
            mailRewardCrystalAmount += crystalRewardTreasure;

            int treasureLv = treasureInfoList.treasureInfoList[i].passiveLevel;
            // The treasure level picks a golden key amount from the ten-entry table at level minus
            // one, so level 3 adds 300000. Levels of 0 or below, or above 10, add nothing instead
            // of indexing out of range.
            if (treasureLv > 0 && treasureLv <= goldenKeyRewardTreasureLevel.Length)
                mailRewardTreasureGoldenKeyAmount += goldenKeyRewardTreasureLevel[treasureLv - 1];
        }

        ClientSaveData.RemoveTreasureInfoList();

        // Mail is written only when at least one total is positive, so a player with no pets and
        // no treasures gets no change to the post list.
        if (mailRewardGoldenKeyAmount > 0 || mailRewardTreasureGoldenKeyAmount > 0 || mailRewardCrystalAmount > 0)
        {
            // The list is loaded after RemovePostInfoList ran earlier in this method, so the new
            // mails are appended to whatever ClientSaveData returns after that removal.
            var postInfoList = ClientSaveData.LoadPostInfoList();

            if (mailRewardGoldenKeyAmount > 0)
            {
                var newPostInfo = new PostInfo();
                newPostInfo.titleUseStringKey = true;
                newPostInfo.titleKey = "update_reward_mail2_name";
                newPostInfo.messageUseStringKey = true;
                newPostInfo.messageKey = "update_reward_mail2_desc";
                // DateTime.MaxValue keeps the compensation mail from ever reaching its expiry
                // time.
                newPostInfo.expiredTime = DateTime.MaxValue;
                var newPostInfoRewardInfo = new PostRewardInfo();
                newPostInfoRewardInfo.costType = (int)CostType.kGoldenKey; // 골드 키 3 코드 임시 삽입
                // The BigInteger total is converted to the amount through its decimal text with
                // double.Parse.
                newPostInfoRewardInfo.amount = double.Parse(mailRewardGoldenKeyAmount.ToString());
                newPostInfoRewardInfo.id = 0;
                newPostInfo.rewardInfo = newPostInfoRewardInfo;

                postInfoList.postInfoList.Add(newPostInfo);
            }
            if (mailRewardCrystalAmount > 0)
            {
                var newPostInfo = new PostInfo();
                newPostInfo.titleUseStringKey = true;
                newPostInfo.titleKey = "update_reward_mail3_name";
                newPostInfo.messageUseStringKey = true;
                newPostInfo.messageKey = "update_reward_mail3_desc";
                newPostInfo.expiredTime = DateTime.MaxValue;
                var newPostInfoRewardInfo = new PostRewardInfo();
                newPostInfoRewardInfo.costType = (int)CostType.kCrystal; // 크리스탈 2 코드 임시 삽입
                // The crystal total is a plain int and is assigned directly, with no text
                // conversion.
                newPostInfoRewardInfo.amount = mailRewardCrystalAmount;
                newPostInfoRewardInfo.id = 0;
                newPostInfo.rewardInfo = newPostInfoRewardInfo;

                postInfoList.postInfoList.Add(newPostInfo);
            }
            if (mailRewardTreasureGoldenKeyAmount > 0)
            {
                var newPostInfo = new PostInfo();
                newPostInfo.titleUseStringKey = true;
                newPostInfo.titleKey = "update_reward_mail4_name";
                newPostInfo.messageUseStringKey = true;
                newPostInfo.messageKey = "update_reward_mail4_desc";
                newPostInfo.expiredTime = DateTime.MaxValue;
                var newPostInfoRewardInfo = new PostRewardInfo();
                newPostInfoRewardInfo.costType = (int)CostType.kGoldenKey; // 골드 키 3 코드 임시 삽입
                // Same conversion as the pet-level golden key mail, applied to the treasure total.
                newPostInfoRewardInfo.amount = double.Parse(mailRewardTreasureGoldenKeyAmount.ToString());
                newPostInfoRewardInfo.id = 0;
                newPostInfo.rewardInfo = newPostInfoRewardInfo;

                postInfoList.postInfoList.Add(newPostInfo);
            }

            ClientSaveData.SavePostInfoList(postInfoList);
        }

        #endregion

        // Runs last, after the passives, pets, treasures and mail above have been written.
        ClientSaveData.SaveSeason1RewardInformation();
    }

    /// <summary>
    /// Golden keys per pet level for each band of 75 levels. The suffix is the band's inclusive
    /// upper bound, so _150 covers levels 76 to 150.
    /// </summary>
    private static long goldenKeyRewardFromPetLevel_75 = 150;
    private static long goldenKeyRewardFromPetLevel_150 = 300;
    private static long goldenKeyRewardFromPetLevel_225 = 3100;
    private static long goldenKeyRewardFromPetLevel_300 = 6200;
    private static long goldenKeyRewardFromPetLevel_375 = 70000;
    private static long goldenKeyRewardFromPetLevel_450 = 140000;
    private static long goldenKeyRewardFromPetLevel_525 = 1200000;
    private static long goldenKeyRewardFromPetLevel_600 = 2500000;
    private static long goldenKeyRewardFromPetLevel_675 = 17000000;
    private static long goldenKeyRewardFromPetLevel_750 = 34000000;
    private static long goldenKeyRewardFromPetLevel_825 = 270000000;
    private static long goldenKeyRewardFromPetLevel_900 = 540000000;
    /// <summary>
    /// Crystals mailed per treasure, the same for every treasure level.
    /// </summary>
    private static int crystalRewardTreasure = 500;
    /// <summary>
    /// Golden keys per treasure level, indexed by level - 1 and covering levels 1 to 10. Values
    /// from 3600000000 up are beyond the int range and need the long element type.
    /// </summary>
    private static long[] goldenKeyRewardTreasureLevel = new long[] {13000, 60000, 300000, 1400000, 6600000, 32000000, 155000000, 734000000, 3600000000, 17000000000};

    /// <summary>
    /// Season 1 reward passive ids that survive the conversion. Index j maps to index j of
    /// rewardSeason2PassiveIds, so both arrays must keep the same length and order.
    /// </summary>
    private static int[] rewardTargetPassiveIds = new int[] { 741201, 741202, 741203, 741204, 741205, 741206, 741207, 741208 };
    private static int[] rewardSeason2PassiveIds = new int[] { 790005, 790006, 790007, 790008, 790009, 790010, 790011, 790012 };
    private static int[] rewardSeason2PassiveDuration = new int[] { 86400, 86400, 604800, 604800, 2592000, 2592000, 86400, 604800 };
}
