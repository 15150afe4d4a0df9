/*
 * Keeps the player's progress in PlayerPrefs under fixed string keys: flags exist or not,
 * currencies and mission counts as decimal strings read into BigInteger, small counters as ints,
 * instance ids as ulong strings, and every larger record as an object passed to
 * PlayerPrefsSerializer. Each Load reads a default when its key is absent, so a fresh install
 * yields zeros, level 1, full dungeon tickets or empty lists depending on the entry. Object
 * updates are read-modify-write: SavePetGrowthInfo loads the whole list, changes one entry and
 * writes it all back. No method here calls PlayerPrefs.Save, so when writes reach disk is left to
 * the caller or to PlayerPrefs itself.
 */
using System;
using DSClientData;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The player's save data on PlayerPrefs: currencies and counters as plain values, the rest as
/// serialized objects through PlayerPrefsSerializer.
/// </summary>
public static class ClientSaveData
{
    /// <summary>
    /// Version of the data layout. A fresh install starts at the current version.
    /// </summary>
    public static int DataVersion
    {
        // Reads the current version when the key is absent; the getter never writes, so the key
        // only appears once the setter runs.
        get { return PlayerPrefs.GetInt("dataversion", ClientSaveDataVersionManager.CurrentVersion); }
        set { PlayerPrefs.SetInt("dataversion", value); }
    }

    #region flags
    /// <summary>
    /// Flags test only whether the key exists; the stored 1 is never read, so any stored value,
    /// even 0, would count as set.
    /// </summary>
    public static bool CheckUserAgreeTerms() { return PlayerPrefs.HasKey("useragreeterms"); }
    public static void SaveUserAgreeTermsFlag() { PlayerPrefs.SetInt("useragreeterms", 1); }

    public static bool CheckSeason1Reward() { return PlayerPrefs.HasKey("season1reward"); }
    public static void SaveSeason1RewardFlag() { PlayerPrefs.SetInt("season1reward", 1); }
    /// <summary>
    /// Marks that the season 1 data was converted and its rewards were mailed.
    /// </summary>
    public static void SaveSeason1RewardInformation() { PlayerPrefs.SetInt("season1rewardinformation", 1); }

    /// <summary>
    /// One key per tutorial id, such as tutorial_3; different ids give separate flags, and saving
    /// the same id twice changes nothing.
    /// </summary>
    public static bool CheckTutorial(int id) { return PlayerPrefs.HasKey("tutorial_" + id); }
    public static void SaveTutorial(int id) { PlayerPrefs.SetInt("tutorial_" + id, 1); }

    /// <summary>
    /// Once saved, this returns true for that id from then on, since nothing in this class deletes
    /// these flag keys.
    /// </summary>
    public static bool CheckMissionRewardReceived(int id) { return PlayerPrefs.HasKey("missionreward_" + id); }
    public static void SaveMissionRewardReceived(int id) { PlayerPrefs.SetInt("missionreward_" + id, 1); }

    /// <summary>
    /// Keyed by id like the other flags: characterpassive_5 marks id 5 only.
    /// </summary>
    public static bool CheckEnableCharacterPassive(int id) { return PlayerPrefs.HasKey("characterpassive_" + id); }
    public static void SaveEnableCharacterPassive(int id) { PlayerPrefs.SetInt("characterpassive_" + id, 1); }
    #endregion

    #region currencies
    /// <summary>
    /// Parses the stored string in base 10 and falls back to "0" when the key is absent, so an
    /// unsaved currency loads as zero.
    /// </summary>
    private static BigInteger loadBigInteger(string key) { return new BigInteger(PlayerPrefs.GetString(key, "0"), 10); }
    /// <summary>
    /// Stored as text rather than an int, so amounts past the int range survive; the load side
    /// reads the text back in base 10.
    /// </summary>
    private static void saveBigInteger(string key, BigInteger value) { PlayerPrefs.SetString(key, value.ToString()); }

    public static BigInteger LoadGold() { return loadBigInteger("gold"); }
    public static void SaveGold(BigInteger value) { saveBigInteger("gold", value); }
    public static BigInteger LoadCrystal() { return loadBigInteger("crystal"); }
    public static void SaveCrystal(BigInteger value) { saveBigInteger("crystal", value); }
    public static BigInteger LoadGoldenKey() { return loadBigInteger("goldenkey"); }
    public static void SaveGoldenKey(BigInteger value) { saveBigInteger("goldenkey", value); }
    public static BigInteger LoadSoulStone() { return loadBigInteger("soulstone"); }
    public static void SaveSoulStone(BigInteger value) { saveBigInteger("soulstone", value); }
    public static BigInteger LoadHammer() { return loadBigInteger("hammer"); }
    public static void SaveHammer(BigInteger value) { saveBigInteger("hammer", value); }
    public static BigInteger LoadSword() { return loadBigInteger("sword"); }
    public static void SaveSword(BigInteger value) { saveBigInteger("sword", value); }
    public static BigInteger LoadBow() { return loadBigInteger("bow"); }
    public static void SaveBow(BigInteger value) { saveBigInteger("bow", value); }
    public static BigInteger LoadWand() { return loadBigInteger("wand"); }
    public static void SaveWand(BigInteger value) { saveBigInteger("wand", value); }

    /// <summary>
    /// Tickets are plain ints, unlike the currencies above, so their range is that of int; both
    /// default to 0.
    /// </summary>
    public static int LoadReviveTicket() { return PlayerPrefs.GetInt("reviveticket", 0); }
    public static void SaveReviveTicket(int value) { PlayerPrefs.SetInt("reviveticket", value); }
    public static int LoadADSkipTicket() { return PlayerPrefs.GetInt("adskipticket", 0); }
    public static void SaveADSkipTicket(int value) { PlayerPrefs.SetInt("adskipticket", value); }

    /// <summary>
    /// The key carries the enum member's name after missioncount_, so renaming a MissionGoalType
    /// member leaves its old count behind under the old key.
    /// </summary>
    public static BigInteger LoadMissionCount(MissionGoalType type) { return loadBigInteger("missioncount_" + type); }
    public static void SaveMissionCount(MissionGoalType type, BigInteger value) { saveBigInteger("missioncount_" + type, value); }
    /// <summary>
    /// Deleting the key makes the next load return zero through the "0" default.
    /// </summary>
    public static void RemoveMissionCount(MissionGoalType type) { PlayerPrefs.DeleteKey("missioncount_" + type); }
    #endregion

    #region counters
    /// <summary>
    /// Defaults to 0 until the first reincarnation count is saved.
    /// </summary>
    public static int LoadReincarnationCount() { return PlayerPrefs.GetInt("reincarnationcount", 0); }
    public static void SaveReincarnationCount(int value) { PlayerPrefs.SetInt("reincarnationcount", value); }

    /// <summary>
    /// The caller supplies the fallback id, which is used only while nothing has been saved.
    /// </summary>
    public static int LoadCurrentCharacter(int defaultId) { return PlayerPrefs.GetInt("currentcharacter", defaultId); }
    public static void SaveCurrentCharacter(int id) { PlayerPrefs.SetInt("currentcharacter", id); }

    /// <summary>
    /// Normal dungeon levels start at 1, not 0, for both the current and the last level.
    /// </summary>
    public static int LoadCurrentNormalDungeonLevel() { return PlayerPrefs.GetInt("currentnormaldungeonlevel", 1); }
    public static void SaveCurrentNormalDungeonLevel(int level) { PlayerPrefs.SetInt("currentnormaldungeonlevel", level); }
    public static int LoadLastNormalDungeonLevel() { return PlayerPrefs.GetInt("lastnormaldungeonlevel", 1); }
    public static void SaveLastNormalDungeonLevel(int level) { PlayerPrefs.SetInt("lastnormaldungeonlevel", level); }

    /// <summary>
    /// Keyed by the DungeonType member name like mission counts; 0 stands for no saved stage, and
    /// removing the key brings the next load back to 0.
    /// </summary>
    public static int LoadSpecialDungeonClearStage(DungeonType type) { return PlayerPrefs.GetInt("specialdungeonclearstage_" + type, 0); }
    public static void SaveSpecialDungeonClearStage(DungeonType type, int stage) { PlayerPrefs.SetInt("specialdungeonclearstage_" + type, stage); }
    public static void RemoveSpecialDungeonClearStage(DungeonType type) { PlayerPrefs.DeleteKey("specialdungeonclearstage_" + type); }

    /// <summary>
    /// Counts of purchased extra slots, 0 on a fresh install, kept separately for pets and
    /// treasures.
    /// </summary>
    public static int PetInventorySlotPurchasedCount() { return PlayerPrefs.GetInt("petinventoryslot", 0); }
    public static void SetPetInventorySlotPurchasedCount(int count) { PlayerPrefs.SetInt("petinventoryslot", count); }
    public static int TreasureInventorySlotPurchasedCount() { return PlayerPrefs.GetInt("treasureinventoryslot", 0); }
    public static void SetTreasureInventorySlotPurchasedCount(int count) { PlayerPrefs.SetInt("treasureinventoryslot", count); }

    /// <summary>
    /// Ids are kept as strings because PlayerPrefs has no ulong setter; a missing key parses "0",
    /// so the first id handed out is 1, and a stored value that is not a number makes ulong.Parse
    /// throw.
    /// </summary>
    private static ulong loadULong(string key) { return ulong.Parse(PlayerPrefs.GetString(key, "0")); }

    /// <summary>
    /// Returns the pet counter alone; handing out the next id also looks at the hero counter.
    /// </summary>
    public static ulong GetLastPetInstanceId() { return loadULong("lastpetinstanceid"); }
    public static void SetLastPetInstanceId(ulong id) { PlayerPrefs.SetString("lastpetinstanceid", id.ToString()); }
    /// <summary>
    /// Advances the last id by one and returns it, so each new pet gets an id of its own.
    /// </summary>
    public static ulong GetNextPetInstanceId()
    {
        // Worked: pet counter 7 and hero counter 9 give max 9, so this pet gets 10 and the pet
        // counter becomes 10; the hero counter stays 9 until a hero is made.
        ulong id = lastInstanceId() + 1;
        SetLastPetInstanceId(id);
        return id;
    }

    /// <summary>
    /// Has no getter of its own; the stored value is read only through lastInstanceId.
    /// </summary>
    public static void SetLastHeroInstanceId(ulong id) { PlayerPrefs.SetString("lastheroinstanceid", id.ToString()); }
    public static ulong GetNextHeroInstanceId()
    {
        // Continuing the example, a hero made after pet 10 gets 11 and only the hero counter is
        // written.
        ulong id = lastInstanceId() + 1;
        SetLastHeroInstanceId(id);
        return id;
    }

    /// <summary>
    /// A party finds its hero and pets by instance id, so heroes and pets draw from one sequence.
    /// </summary>
    private static ulong lastInstanceId()
    {
        // Taking the larger counter keeps the two kinds from overlapping: neither can hand out an
        // id at or below the other's last one.
        return Math.Max(GetLastPetInstanceId(), loadULong("lastheroinstanceid"));
    }
    #endregion

    #region objects
    /// <summary>
    /// Party data falls back to a fresh object, so this load never returns null, unlike the lists
    /// below that have no fallback.
    /// </summary>
    public static PlayerPartyData LoadPlayerPartyData() { return PlayerPrefsSerializer.Load<PlayerPartyData>("playerpartydata") ?? new PlayerPartyData(); }
    public static void SavePlayerPartyData(PlayerPartyData data) { PlayerPrefsSerializer.Save("playerpartydata", data); }
    public static void RemovePlayerPartyData() { PlayerPrefsSerializer.Remove("playerpartydata"); }

    /// <summary>
    /// With createIfMissing, a missing list comes back empty instead of null.
    /// </summary>
    public static PetInfoList LoadPetInfoList(bool createIfMissing) { return PlayerPrefsSerializer.Load<PetInfoList>("petinfolist") ?? (createIfMissing ? new PetInfoList() : null); }
    public static void SavePetInfoList(PetInfoList data) { PlayerPrefsSerializer.Save("petinfolist", data); }

    /// <summary>
    /// Same createIfMissing rule as the pet info list: passing false lets a caller tell a missing
    /// list from an empty one.
    /// </summary>
    public static PetGrowthInfoList LoadPetGrowthInfoList(bool createIfMissing) { return PlayerPrefsSerializer.Load<PetGrowthInfoList>("petgrowthinfolist") ?? (createIfMissing ? new PetGrowthInfoList() : null); }
    public static void SavePetGrowthInfoList(PetGrowthInfoList data) { PlayerPrefsSerializer.Save("petgrowthinfolist", data); }

    /// <summary>
    /// Replaces the saved entry with the same instance id, or adds it.
    /// </summary>
    public static void SavePetGrowthInfo(PetGrowthInfo info)
    {
        // Loads with createIfMissing so the first save starts from an empty list instead of null.
        var list = LoadPetGrowthInfoList(true);
        // Only the first entry with that instanceId is replaced; any later duplicate stays as it
        // was.
        int index = list.petInfoList.FindIndex(x => x.instanceId == info.instanceId);
        if (index >= 0)
            list.petInfoList[index] = info;
        else
            list.petInfoList.Add(info);
        // The whole list is written back on every call, so each save costs in proportion to the
        // number of entries.
        SavePetGrowthInfoList(list);
    }

    public static void RemovePetGrowthInfo(PetGrowthInfo info)
    {
        var list = LoadPetGrowthInfoList(true);
        // Removes every entry with that instanceId, duplicates included; an id not present leaves
        // the list unchanged, yet it is still saved.
        list.petInfoList.RemoveAll(x => x.instanceId == info.instanceId);
        SavePetGrowthInfoList(list);
    }

    /// <summary>
    /// No fallback object is built here; the caller gets the serializer's result unchanged,
    /// including for a missing key.
    /// </summary>
    public static PetCollectionInfoList LoadPetCollectionInfoList() { return PlayerPrefsSerializer.Load<PetCollectionInfoList>("petcollectioninfolist"); }
    public static void SavePetCollectionInfoList(PetCollectionInfoList data) { PlayerPrefsSerializer.Save("petcollectioninfolist", data); }

    /// <summary>
    /// Character lists have Load, Save and Remove but no default, so after Remove the next load
    /// behaves as on a fresh install.
    /// </summary>
    public static CharacterInfoList LoadCharacterInfoList() { return PlayerPrefsSerializer.Load<CharacterInfoList>("characterinfolist"); }
    public static void SaveCharacterInfoList(CharacterInfoList data) { PlayerPrefsSerializer.Save("characterinfolist", data); }
    public static void RemoveCharacterInfoList() { PlayerPrefsSerializer.Remove("characterinfolist"); }

    public static CharacterGrowthInfoList LoadCharacterGrowthInfoList() { return PlayerPrefsSerializer.Load<CharacterGrowthInfoList>("charactergrowthinfolist"); }
    public static void SaveCharacterGrowthInfoList(CharacterGrowthInfoList data) { PlayerPrefsSerializer.Save("charactergrowthinfolist", data); }
    public static void RemoveCharacterGrowthInfoList() { PlayerPrefsSerializer.Remove("charactergrowthinfolist"); }

    /// <summary>
    /// Same createIfMissing choice as the pet lists.
    /// </summary>
    public static TreasureInfoList LoadTreasureInfoList(bool createIfMissing) { return PlayerPrefsSerializer.Load<TreasureInfoList>("treasureinfolist") ?? (createIfMissing ? new TreasureInfoList() : null); }
    public static void SaveTreasureInfoList(TreasureInfoList data) { PlayerPrefsSerializer.Save("treasureinfolist", data); }
    public static void RemoveTreasureInfoList() { PlayerPrefsSerializer.Remove("treasureinfolist"); }

    public static LastCollectionRewardGainedTime LoadLastCollectionRewardGainedTime() { return PlayerPrefsSerializer.Load<LastCollectionRewardGainedTime>("lastcollectionrewardgainedtime"); }
    public static void SaveLastCollectionRewardGainedTime(LastCollectionRewardGainedTime data) { PlayerPrefsSerializer.Save("lastcollectionrewardgainedtime", data); }
    public static void RemoveLastCollectionRewardGainedTime() { PlayerPrefsSerializer.Remove("lastcollectionrewardgainedtime"); }

    public static DailyMissionInfoList LoadDailyMissionInfoList() { return PlayerPrefsSerializer.Load<DailyMissionInfoList>("dailymissioninfolist"); }
    public static void SaveDailyMissionInfoList(DailyMissionInfoList data) { PlayerPrefsSerializer.Save("dailymissioninfolist", data); }
    public static void RemoveDailyMissionInfoList() { PlayerPrefsSerializer.Remove("dailymissioninfolist"); }

    public static LastRunTime LoadLastRunTime() { return PlayerPrefsSerializer.Load<LastRunTime>("lastruntime"); }
    public static void SaveLastRunTime(LastRunTime data) { PlayerPrefsSerializer.Save("lastruntime", data); }
    public static void RemoveLastRunTime() { PlayerPrefsSerializer.Remove("lastruntime"); }

    /// <summary>
    /// Each store keeps its record under its own key, so removing one store's record leaves the
    /// others intact.
    /// </summary>
    public static PetStoreInfo LoadPetStoreInfo() { return PlayerPrefsSerializer.Load<PetStoreInfo>("petstoreinfo"); }
    public static void SavePetStoreInfo(PetStoreInfo data) { PlayerPrefsSerializer.Save("petstoreinfo", data); }
    public static void RemovePetStoreInfo() { PlayerPrefsSerializer.Remove("petstoreinfo"); }

    public static TreasureStoreInfo LoadTreasureStoreInfo() { return PlayerPrefsSerializer.Load<TreasureStoreInfo>("treasurestoreinfo"); }
    public static void SaveTreasureStoreInfo(TreasureStoreInfo data) { PlayerPrefsSerializer.Save("treasurestoreinfo", data); }
    public static void RemoveTreasureStoreInfo() { PlayerPrefsSerializer.Remove("treasurestoreinfo"); }

    public static NormalStoreInfo LoadNormalStoreInfo() { return PlayerPrefsSerializer.Load<NormalStoreInfo>("normalstoreinfo"); }
    public static void SaveNormalStoreInfo(NormalStoreInfo data) { PlayerPrefsSerializer.Save("normalstoreinfo", data); }
    public static void RemoveNormalStoreInfo() { PlayerPrefsSerializer.Remove("normalstoreinfo"); }

    public static ItemStoreInfo LoadItemStoreInfo() { return PlayerPrefsSerializer.Load<ItemStoreInfo>("itemstoreinfo"); }
    public static void SaveItemStoreInfo(ItemStoreInfo data) { PlayerPrefsSerializer.Save("itemstoreinfo", data); }
    public static void RemoveItemStoreInfo() { PlayerPrefsSerializer.Remove("itemstoreinfo"); }

    public static BuffStoreInfo LoadBuffStoreInfo() { return PlayerPrefsSerializer.Load<BuffStoreInfo>("buffstoreinfo"); }
    public static void SaveBuffStoreInfo(BuffStoreInfo data) { PlayerPrefsSerializer.Save("buffstoreinfo", data); }
    public static void RemoveBuffStoreInfo() { PlayerPrefsSerializer.Remove("buffstoreinfo"); }

    public static CrystalStoreInfo LoadCrystalStoreInfo() { return PlayerPrefsSerializer.Load<CrystalStoreInfo>("crystalstoreinfo"); }
    public static void SaveCrystalStoreInfo(CrystalStoreInfo data) { PlayerPrefsSerializer.Save("crystalstoreinfo", data); }
    public static void RemoveCrystalStoreInfo() { PlayerPrefsSerializer.Remove("crystalstoreinfo"); }

    public static PackageStoreInfo LoadPackageStoreInfo() { return PlayerPrefsSerializer.Load<PackageStoreInfo>("packagestoreinfo"); }
    public static void SavePackageStoreInfo(PackageStoreInfo data) { PlayerPrefsSerializer.Save("packagestoreinfo", data); }
    public static void RemovePackageStoreInfo() { PlayerPrefsSerializer.Remove("packagestoreinfo"); }

    /// <summary>
    /// Reward passives, posts and daily package contents fall back to new objects, like the party
    /// data.
    /// </summary>
    public static RewardPassiveInfoList LoadRewardPassiveInfoList() { return PlayerPrefsSerializer.Load<RewardPassiveInfoList>("rewardpassiveinfolist") ?? new RewardPassiveInfoList(); }
    public static void SaveRewardPassiveInfoList(RewardPassiveInfoList data) { PlayerPrefsSerializer.Save("rewardpassiveinfolist", data); }
    public static void RemoveRewardPassiveInfoList() { PlayerPrefsSerializer.Remove("rewardpassiveinfolist"); }

    public static PostInfoList LoadPostInfoList() { return PlayerPrefsSerializer.Load<PostInfoList>("postinfolist") ?? new PostInfoList(); }
    public static void SavePostInfoList(PostInfoList data) { PlayerPrefsSerializer.Save("postinfolist", data); }
    public static void RemovePostInfoList() { PlayerPrefsSerializer.Remove("postinfolist"); }

    public static AttendanceInfoList LoadAttendanceInfoList() { return PlayerPrefsSerializer.Load<AttendanceInfoList>("attendanceinfolist"); }
    public static void SaveAttendanceInfoList(AttendanceInfoList data) { PlayerPrefsSerializer.Save("attendanceinfolist", data); }
    public static void RemoveAttendanceInfoList() { PlayerPrefsSerializer.Remove("attendanceinfolist"); }

    public static DailyPackageContentList LoadDailyPackageContentList() { return PlayerPrefsSerializer.Load<DailyPackageContentList>("dailypackagecontentlist") ?? new DailyPackageContentList(); }
    public static void SaveDailyPackageContentList(DailyPackageContentList data) { PlayerPrefsSerializer.Save("dailypackagecontentlist", data); }

    public static RankingRewardInfoList LoadStageRankingRewardInfoList() { return PlayerPrefsSerializer.Load<RankingRewardInfoList>("stagerankingrewardinfolist"); }
    public static void SaveStageRankingRewardInfoList(RankingRewardInfoList data) { PlayerPrefsSerializer.Save("stagerankingrewardinfolist", data); }
    public static void RemoveStageRankingRewardInfoList() { PlayerPrefsSerializer.Remove("stagerankingrewardinfolist"); }

    /// <summary>
    /// A dungeon with no saved tickets starts full, charging from now.
    /// </summary>
    public static DungeonTicketInfo LoadDungeonTicketInfo(DungeonType type, int maxCount)
    {
        // The default is built, not saved: until SaveDungeonTicketInfo runs, every load returns a
        // full count, such as current 5 for maxCount 5, with nextChargeTime set to that call's
        // time.
        return PlayerPrefsSerializer.Load<DungeonTicketInfo>("dungeonticketinfo_" + type) ?? new DungeonTicketInfo() { current = maxCount, nextChargeTime = ClientTimeManager.Instance.UtcTime };
    }
    /// <summary>
    /// Keyed by the DungeonType member name, so each dungeon's tickets are kept separately.
    /// </summary>
    public static void SaveDungeonTicketInfo(DungeonType type, DungeonTicketInfo data) { PlayerPrefsSerializer.Save("dungeonticketinfo_" + type, data); }
    public static void RemoveDungeonTicketInfo(DungeonType type) { PlayerPrefsSerializer.Remove("dungeonticketinfo_" + type); }

    /// <summary>
    /// Falls back to a freshly constructed ADDelayTime when nothing is saved.
    /// </summary>
    public static ADDelayTime LoadPetWarTicketADDelayTime() { return PlayerPrefsSerializer.Load<ADDelayTime>("petwarticketaddelaytime") ?? new ADDelayTime(); }
    public static void SavePetWarTicketADDelayTime(ADDelayTime data) { PlayerPrefsSerializer.Save("petwarticketaddelaytime", data); }
    #endregion
}
