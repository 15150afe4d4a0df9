/*
 * Keeps the player's client-side state in one singleton: currency balances, pets, heroes,
 * treasures, mail, timed reward passives, dungeon tickets and the active party. Initialize creates
 * the containers and then loads everything from ClientSaveData. Each currency property setter
 * stores the value, raises its change event and writes it back to ClientSaveData, so balances
 * change through the properties or AddCost. Reward passives live in a saved list that is mirrored
 * into userPlayer.userPassive, and a one-second coroutine prunes the expired ones. Other methods
 * work out values on demand (offline gold, recharged tickets, daily package and restore-purchase
 * mails), and ChangeUserParty rebuilds the creature group and saves the new lineup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DSClientData;
using PelbeLor.Library;
using SPASProtocol;
using SPASUnity;
using UnityEngine;
using System.Linq;

public class UserManager : TMonoSingleton<UserManager>
{

    public UserPet userPet;
    public UserHero userHero;
    public UserTreasure userTreasure;
    public RewardPassiveInfoList rewardPassiveInfoList;
    public UserPost userPost;
    public OtherUserServerData userRanking;
    /// <summary>
    /// Read from ClientSaveData by InitializeReincarnationCount; nothing in this class writes it
    /// back.
    /// </summary>
    public int reincarnationCount;

    /// <summary>
    /// Raised by the Gold setter and by AddGoldDontSave with the new total, not with the amount
    /// added.
    /// </summary>
    public Action<BigInteger> GoldChanged;
    private BigInteger m_gold;

    public Action<BigInteger> CrystalChanged;
    /// <summary>
    /// Kept as decimal text in an ObscuredString; the Crystal property parses it in base 10 on
    /// every read. The other string-backed balances below work the same way.
    /// </summary>
    private ObscuredString m_crystal;

    public Action<BigInteger> GoldenKeyChanged;
    private ObscuredString m_goldenKey;

    public Action<BigInteger> SoulStoneChanged;
    private ObscuredString m_soulStone;

    public Action<BigInteger> HammerChanged;
    private ObscuredString m_hammer;

    public Action<BigInteger> SwordChanged;
    private ObscuredString m_sword;

    public Action<BigInteger> BowChanged;
    private ObscuredString m_bow;

    public Action<BigInteger> WandChanged;
    private ObscuredString m_wand;

    public Action<int> ReviveTicketChanged;
    /// <summary>
    /// The two ticket counts are plain ints kept in ObscuredInt, so they need no parsing.
    /// </summary>
    private ObscuredInt m_reviveTicket;

    public Action<int> ADSkipTicketChanged;
    private ObscuredInt m_ADSkipTicket;

    /// <summary>
    /// Raised by AddCost for every type and by AddGoldDontSave, with the signed amount as the
    /// caller passed it and not rounded.
    /// </summary>
    public Action<CostType, double> CostChanged;

    /// <summary>
    /// Loaded in LoadClientSaveData. The LastClearNormalDungeonLevel setter only changes this
    /// field, and CheckOfflineReward reads the saved level directly rather than this field.
    /// </summary>
    private int m_lastClearNormalDungeonLevel;

    public UserPlayer userPlayer;
    public Player currentPlayer;

    public PlayerPartyData playerPartyData;

    /// <summary>
    /// The containers must exist before LoadClientSaveData runs, because that call fills userPet
    /// and userTreasure.
    /// </summary>
    public override void Initialize()
    {
        userPet = new UserPet();
        userHero = new UserHero();
        userTreasure = new UserTreasure();
        userPost = new UserPost();
        userRanking = new OtherUserServerData();

        InitializeReincarnationCount();
        LoadClientSaveData();
    }

    public void InitializeReincarnationCount()
    {
        reincarnationCount = ClientSaveData.LoadReincarnationCount();
    }

    /// <summary>
    /// Each currency assignment goes through its setter, so the load raises every change event and
    /// writes each value straight back to ClientSaveData.
    /// </summary>
    public void LoadClientSaveData()
    {
        m_lastClearNormalDungeonLevel = ClientSaveData.LoadLastNormalDungeonLevel();
        playerPartyData = ClientSaveData.LoadPlayerPartyData();
        Gold = ClientSaveData.LoadGold();
        Crystal = ClientSaveData.LoadCrystal();
        GoldenKey = ClientSaveData.LoadGoldenKey();
        SoulStone = ClientSaveData.LoadSoulStone();
        Hammer = ClientSaveData.LoadHammer();
        Sword = ClientSaveData.LoadSword();
        Bow = ClientSaveData.LoadBow();
        Wand = ClientSaveData.LoadWand();
        ReviveTicket = ClientSaveData.LoadReviveTicket();
        ADSkipTicket = ClientSaveData.LoadADSkipTicket();

        // userPlayer must be created before PlayRewardPassiveInfoList, which applies the saved
        // passives to userPlayer.userPassive.
        userPlayer = (UserPlayer)PlayerFactory.CreatePlayer(new PlayerInfo { type = PlayerType.kUser });
        // AddPetPassives is called after the whole pet list has been added.
        userPet.AddPetList(ClientSaveData.LoadPetGrowthInfoList(true).petInfoList.ConvertAll(x => new Pet(x)));
        userPet.AddPetPassives();
        // The false argument is passed to AddTreasure for loaded treasures, whereas AddReward
        // passes true for new ones.
        ClientSaveData.LoadTreasureInfoList(true).treasureInfoList.ForEach(x => userTreasure.AddTreasure(new Treasure(x), false));
        PlayRewardPassiveInfoList();
    }

    // 레벨 제한 해금 패시브 780001~780007은 여기서 다시 걸러준다
    List<int> removeTargetPassiveIds = new List<int>()
    {
        780001,780002,780003,780004,780005,780006,780007
    };

    /// <summary>
    /// Loads the saved reward passives, drops the filtered ids, applies every remaining entry to
    /// userPassive and then restarts the expiry checker.
    /// </summary>
    public void PlayRewardPassiveInfoList()
    {
        rewardPassiveInfoList = ClientSaveData.LoadRewardPassiveInfoList();

        // useExpiredTime으로 걸러지지 않는 passiveId의 값들을 모두 지운다
        var removedCount = rewardPassiveInfoList.rewardPassiveInfoList.Count;
        rewardPassiveInfoList.rewardPassiveInfoList.RemoveAll(x => removeTargetPassiveIds.Contains(x.passiveId) && !x.useExpiredTime);
        var currentCount = rewardPassiveInfoList.rewardPassiveInfoList.Count;
        // The list is written back only when something was removed, e.g. 5 entries before and 3
        // after.
        if(removedCount != currentCount)
        {
            ClientSaveData.SaveRewardPassiveInfoList(rewardPassiveInfoList);
        }
        
        for (int i = 0; i < rewardPassiveInfoList.rewardPassiveInfoList.Count; i++)
        {
            userPlayer.userPassive.UpdateRewardPassiveInfo(rewardPassiveInfoList.rewardPassiveInfoList[i]);
        }

        // Starting and stopping by name lets the checker be restarted on every reload, so only one
        // copy polls the list. Unity only stops by string a coroutine that was started by string.
        StopCoroutine("checkRewardPassiveInfoList");
        StartCoroutine("checkRewardPassiveInfoList");
    }

    /// <summary>
    /// Runs forever while this object is active, waking once a second. Entries without
    /// useExpiredTime are never touched here.
    /// </summary>
    IEnumerator checkRewardPassiveInfoList()
    {
        WaitForSeconds oneSecond = new WaitForSeconds(1.0f);
        while (true)
        {
            yield return oneSecond;

            if (rewardPassiveInfoList.rewardPassiveInfoList.Count > 0)
            {
                // The time is read once per pass so that the removal from userPassive and the
                // RemoveAll below use the same cut-off.
                var currentTime = ClientTimeManager.Instance.UtcTime;
                var isExpiredSomething = false;
                for (int i = 0; i < rewardPassiveInfoList.rewardPassiveInfoList.Count; i++)
                {
                    if (rewardPassiveInfoList.rewardPassiveInfoList[i].useExpiredTime && rewardPassiveInfoList.rewardPassiveInfoList[i].expiredTime <= currentTime)
                    {
                        userPlayer.userPassive.RemoveRewardPassiveInfo(rewardPassiveInfoList.rewardPassiveInfoList[i]);
                        isExpiredSomething = true;
                    }
                }

                // 1개 이상 지운 경우 : 지운 값들을 저장해준다
                if (isExpiredSomething)
                {
                    // The loop's time is used again, so only the entries whose passives the loop
                    // removed are pruned.
                    rewardPassiveInfoList.rewardPassiveInfoList.RemoveAll(x => x.useExpiredTime && x.expiredTime <= currentTime);
                    // The save only happens when at least one entry expired in this pass.
                    ClientSaveData.SaveRewardPassiveInfoList(rewardPassiveInfoList);
                }
            }
        }
    }

    /// <summary>
    /// Adds or replaces one reward passive, applies it to userPassive and saves the list. A speed
    /// buff is matched by passive target type, so at most one kGameSpeed_Fix entry is kept however
    /// many ids give it. Other passives are matched by passive id.
    /// </summary>
    public void AddRewardPassiveInfo(RewardPassiveInfo info)
    {
        var passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[info.passiveId];
        PassiveTargetType targetType = (PassiveTargetType)passiveData.target_type;
        bool isGameSpeedBuff = (targetType == PassiveTargetType.kGameSpeed_Fix);
        // For a speed buff any stored entry with the same target type counts as a match, even with
        // a different passiveId.
        var rewardPassiveInfo = rewardPassiveInfoList.rewardPassiveInfoList.Find(x => (isGameSpeedBuff) ? (x.passiveTargetType == passiveData.target_type) : (x.passiveId == info.passiveId));

        // 이미 있는 경우 - 시간부 게임스피드 버프면 기존값과 새로운값이 동일타입의 버프일 때 유효기간 비교후 짧은 시간은 무시하고 긴 시간으로 갱신시켜줌
        if (isGameSpeedBuff && rewardPassiveInfo != null)
        {
            var rewardPassiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[rewardPassiveInfo.passiveId];
            // 기존값이 무제한으로 준 패시브면 return
            if (rewardPassiveData.time_type == 1)
            {
                // Returning here also skips applying and saving, so the new info is dropped
                // completely.
                return;
            }

            // An existing buff survives only when both share a time_type and it expires later.
            // With different time types the new buff always replaces it.
            if (rewardPassiveData.time_type == passiveData.time_type && rewardPassiveInfo.expiredTime > info.expiredTime)
            {
                return;
            }

            // 새로운 값이 더 길면 갱신해준다
            rewardPassiveInfoList.rewardPassiveInfoList.Remove(rewardPassiveInfo);
            // A replaced speed buff moves to the end of the list instead of keeping its index.
            rewardPassiveInfoList.rewardPassiveInfoList.Add(info);
        }
        else if (rewardPassiveInfo != null)
        {
            // A non-speed passive with the same id is overwritten in place and keeps its position.
            rewardPassiveInfoList.rewardPassiveInfoList[rewardPassiveInfoList.rewardPassiveInfoList.IndexOf(rewardPassiveInfo)] = info;
        }
        else
        {
            rewardPassiveInfoList.rewardPassiveInfoList.Add(info);
        }
        
        // Reached by all three branches unless the speed-buff branch returned early.
        userPlayer.userPassive.UpdateRewardPassiveInfo(info);

        ClientSaveData.SaveRewardPassiveInfoList(rewardPassiveInfoList);
    }

    /// <summary>
    /// Works out offline progress from the saved last-run time. It returns true only when the time
    /// away reaches offline_apply_time_value, but the out values are filled either way and stay 0
    /// when no last-run time is saved.
    /// </summary>
    public bool CheckOfflineReward(int currentStage, out int stage, out double rewardGold, out int limitStage)
    {
        stage = 0;
        rewardGold = 0;
        limitStage = 0;
        LastRunTime lastRunTimeData = ClientSaveData.LoadLastRunTime();
        if (lastRunTimeData != null)
        {
            GlobalValueData globalValueData = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData;
            // 최근 클리어한 노멀던젼 스테이지
            int lastNormalStage = ClientSaveData.LoadLastNormalDungeonLevel();
            // 최근 클리어한 노멀던젼 스테이지 - 제한 비율
            int limitOfflineStage = lastNormalStage - (int)(lastNormalStage * globalValueData.offline_limitstage_value);
            // 오프 타임
            double checkMinute = (ClientTimeManager.Instance.UtcTime - lastRunTimeData.time).TotalMinutes;
            double checkMinuteClone = checkMinute;
            limitStage = limitOfflineStage;
            var battleStoryData = LogicDataManager.Instance.BattleStoryDataStorage.BattleStoryDataDict[1];
            // 현재 스테이지가 던전보스 스테이지 직전, 직후여서 노멀몹의 스테이지 보상비율이 다를 가능성이 있으니, 저장해두고 각각의 스테이지 마다 확인한다
            MonsterPosGroupData monsterPosGroupData = getMonsterPosGroupData(currentStage);
            // When the current stage is at or past the limit no stages are advanced, stage stays
            // 0, and the per-minute gold uses the stage before the current one (at least 1).
            int startRewardStage = Mathf.Max(1, currentStage - 1);
            if (currentStage < limitOfflineStage)
            {
                // Minutes per stage, shortened by a percent and a flat bonus. Example: base 2,
                // rate 50 and flat 0 give 2 - 1 - 0 = 1 minute.
                double stageMinute = globalValueData.offline_stagetime_value - (globalValueData.offline_stagetime_value * userPlayer.adjustOfflineRewardSpeedRateValue * 0.01) - userPlayer.adjustOfflineRewardSpeedValue;
                // Example: at stage 100 with 30 minutes away and 1 minute per stage, stage =
                // min(130, 180) = 130, so 30 stages are credited.
                stage = Mathf.Min(currentStage + (int)(checkMinute / stageMinute), limitOfflineStage);
                startRewardStage = stage;
                // Subtracts the adjusted minutes of each stage advanced, so only the leftover
                // minutes feed the per-minute gold below.
                checkMinuteClone -= (stage - currentStage) * stageMinute;
                for (int i = currentStage; i < stage; i++)
                {
                    // Uses the stage-group lookup again once i passes the current group's last
                    // stage.
                    if (i > monsterPosGroupData.last_stage_id)
                        monsterPosGroupData = getMonsterPosGroupData(i);

                    // Each stage i adds monsterkill_cost times the kill-reward rate looked up with
                    // i - 1, so stages 100..129 use rates 99..128.
                    var goldRate = LogicDataManager.Instance.MonsterPosGroupDataStorage.GetNormalDungeonMonsterKillRewardRate(i - 1);
                    rewardGold += (battleStoryData.monsterkill_cost * goldRate);
                }

                // offline_stagegold_value is a percent; 50 halves the gold from advanced stages.
                rewardGold *= (globalValueData.offline_stagegold_value * 0.01);
            }

            // The per-minute rate comes from the stage reached, or from the stage before the
            // current one when nothing was advanced.
            var goldRatePerStage = LogicDataManager.Instance.MonsterPosGroupDataStorage.GetNormalDungeonMonsterKillRewardRate(startRewardStage - 1);
            var goldRewardPerStage = (battleStoryData.monsterkill_cost * goldRatePerStage);
            // Leftover minutes are capped at the end time, and per-minute gold is added only if
            // they reach the start time. In the example above the leftover is 30 - 30 = 0, so only
            // stage gold is paid.
            checkMinuteClone = Math.Min(checkMinuteClone, globalValueData.offline_limitstage_value_1_endtime);
            if (checkMinuteClone >= globalValueData.offline_limitstage_value_1_starttime)
            {
                rewardGold += goldRewardPerStage * checkMinuteClone * (globalValueData.offline_stagegold_value * 0.01);
            }

            // 최소 판정분 체크
            return (checkMinute >= globalValueData.offline_apply_time_value);
        }
        return false;
    }

    // 몬스터 데이터 currentStage에 해당되는 PosGroup 가져와서 dunPosBase에 id값 출력
    private MonsterPosGroupData getMonsterPosGroupData(int level)
    {
        MonsterPosGroupData mpData = null;
        foreach (var item in LogicDataManager.Instance.MonsterPosGroupDataStorage.MonsterPosGroupDataDict)
        {
            if (level <= item.Value.last_stage_id
                && item.Value.dungeon_type == (int)DungeonType.kNormal)
            {
                if (mpData != null)
                {
                    if (item.Value.last_stage_id < mpData.last_stage_id)
                        mpData = item.Value;
                }
                else
                    mpData = item.Value;
            }
        }
        return mpData;
    }


    public override void Destroy()
    {
    }

    #region Cost
    /// <summary>
    /// Unlike the other balances, gold is kept as a plain BigInteger. Its setter still raises
    /// GoldChanged and saves on every assignment, including each += in AddCost.
    /// </summary>
    public BigInteger Gold
    {
        get { return m_gold; }
        set
        {
            m_gold = value;

            if (GoldChanged != null)
                GoldChanged(m_gold);

            ClientSaveData.SaveGold(m_gold);
        }
    }

    /// <summary>
    /// Only sends a server log of a currency change and leaves every balance alone. Gold sends
    /// nothing.
    /// </summary>
    public void ChangeCost(ConsumeCostData data)
    {
        if (data.type == CostType.kGold)
        {
        }
        else if (data.type == CostType.kCrystal)
        {
            long before, cost;
            // Crystal is logged as two longs. If either the current balance or the rounded cost
            // does not parse, -1 values and an error text are sent instead.
            if (long.TryParse(Crystal.ToString(), out before) && long.TryParse(data.cost.ToString("0"), out cost))
            {
                SPASUnityManager.Instance.LogCurrency(data.type.ConvertServerLogCurrencyName(), before, cost, data.description, data.option, string.Empty, () =>
                {
                    // Log currency success
                },
                (error) =>
                {
                    // Log currency failed
                });
            }
            else
            {
                SPASUnityManager.Instance.LogCurrency(data.type.ConvertServerLogCurrencyName(), -1, -1, data.description, data.option, "long.Parse Error", () =>
                {
                    // Log currency success
                },
                (error) =>
                {
                    // Log currency failed
                });
            }
        }
        else
        {
            // Other types go through LogCustom with the cost as a scaled number and the current
            // balance as an alphabet string.
            SPASUnityManager.Instance.LogCustom(data.type.ConvertServerLogCurrencyName(), CommonLogic.ConvertScalingNumber(data.cost), data.description, GetCurrentCost(data.type).ToAlphabetString(), data.option, () =>
            {
                //Log custom success
            }, (error) =>
            {
                // Log custom failed
            });
        }
    }

    /// <summary>
    /// Returns the balance for a type as a BigInteger, widening the two ticket counts. Any type
    /// without a branch, such as kPet, returns 0.
    /// </summary>
    public BigInteger GetCurrentCost(CostType type)
    {
        if (type == CostType.kGold)
        {
            return Gold;
        }
        else if (type == CostType.kGoldenKey)
        {
            return GoldenKey;
        }
        else if (type == CostType.kSoulStone)
        {
            return SoulStone;
        }
        else if (type == CostType.kCrystal)
        {
            return Crystal;
        }
        else if (type == CostType.kHammer)
        {
            return Hammer;
        }
        else if (type == CostType.kSword)
        {
            return Sword;
        }
        else if (type == CostType.kBow)
        {
            return Bow;
        }
        else if (type == CostType.kWand)
        {
            return Wand;
        }
        else if (type == CostType.kReviveTicket)
        {
            return new BigInteger(ReviveTicket);
        }
        else if (type == CostType.kSkipADTicket)
        {
            return new BigInteger(ADSkipTicket);
        }

        return new BigInteger(0L);
    }

    public BigInteger Crystal
    {
        // Each read builds a new BigInteger from the stored text, so changing the result does not
        // change the balance.
        get { return new BigInteger(m_crystal.ToString(), 10); }
        set
        {
            // Stored first, so handlers of CrystalChanged that read Crystal see the new value.
            m_crystal = value.ToString();

            if (CrystalChanged != null)
                CrystalChanged(value);

            ClientSaveData.SaveCrystal(value);
        }
    }

    public BigInteger GoldenKey
    {
        get { return new BigInteger(m_goldenKey.ToString(), 10); }
        set
        {
            m_goldenKey = value.ToString();

            if (GoldenKeyChanged != null)
                GoldenKeyChanged(value);

            ClientSaveData.SaveGoldenKey(value);
        }
    }

    public BigInteger SoulStone
    {
        get { return new BigInteger(m_soulStone.ToString(), 10); }
        set
        {
            m_soulStone = value.ToString();

            if (SoulStoneChanged != null)
                SoulStoneChanged(value);

            ClientSaveData.SaveSoulStone(value);
        }
    }

    public BigInteger Hammer
    {
        get { return new BigInteger(m_hammer.ToString(), 10); }
        set
        {
            m_hammer = value.ToString();

            if (HammerChanged != null)
                HammerChanged(value);

            ClientSaveData.SaveHammer(value);
        }
    }

    public BigInteger Sword
    {
        get { return new BigInteger(m_sword.ToString(), 10); }
        set
        {
            m_sword = value.ToString();

            if (SwordChanged != null)
                SwordChanged(value);

            ClientSaveData.SaveSword(value);
        }
    }

    public BigInteger Bow
    {
        get { return new BigInteger(m_bow.ToString(), 10); }
        set
        {
            m_bow = value.ToString();

            if (BowChanged != null)
                BowChanged(value);

            ClientSaveData.SaveBow(value);
        }
    }

    public BigInteger Wand
    {
        get { return new BigInteger(m_wand.ToString(), 10); }
        set
        {
            m_wand = value.ToString();

            if (WandChanged != null)
                WandChanged(value);

            ClientSaveData.SaveWand(value);
        }
    }

    public int ReviveTicket
    {
        // The int value is stored and read back through explicit ObscuredInt casts.
        get { return (int)m_reviveTicket; }
        set
        {
            m_reviveTicket = (ObscuredInt)value;

            if (ReviveTicketChanged != null)
                ReviveTicketChanged((int)m_reviveTicket);

            ClientSaveData.SaveReviveTicket((int)m_reviveTicket);
        }
    }

    public int ADSkipTicket
    {
        get { return (int)m_ADSkipTicket; }
        set
        {
            m_ADSkipTicket = (ObscuredInt)value;

            if (ADSkipTicketChanged != null)
                ADSkipTicketChanged((int)m_ADSkipTicket);

            ClientSaveData.SaveADSkipTicket((int)m_ADSkipTicket);
        }
    }

    public int PetInventorySlotCount
    {
        get
        {
            // Slots are the default plus purchases times the step, e.g. 20 + 3 * 5 = 35; the sum
            // is truncated to int.
            return (int)(LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pet_inventory_default + ClientSaveData.PetInventorySlotPurchasedCount() * LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pet_inventory_add_count);
        }
    }

    public int TreasureInventorySlotCount
    {
        get
        {
            return (int)(LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.treasure_inventory_default + ClientSaveData.TreasureInventorySlotPurchasedCount() * LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.treasure_inventory_add_count);
        }
    }

    /// <summary>
    /// Cost is rounded to a whole number before the compare for the BigInteger balances, e.g. 12.7
    /// needs 13. The tickets compare directly against the double, and an unknown type returns
    /// false.
    /// </summary>
    public bool IsEnoughCost(CostType type, double cost)
    {
        if (type == CostType.kGold)
        {
            return Gold >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kGoldenKey)
        {
            return GoldenKey >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kSoulStone)
        {
            return SoulStone >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kCrystal)
        {
            return Crystal >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kHammer)
        {
            return Hammer >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kSword)
        {
            return Sword >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kBow)
        {
            return Bow >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kWand)
        {
            return Wand >= new BigInteger(cost.ToString("0"), 10);
        }
        else if (type == CostType.kReviveTicket)
        {
            return ReviveTicket >= cost;
        }
        else if (type == CostType.kSkipADTicket)
        {
            return ADSkipTicket >= cost;
        }
        return false;
    }

    /// <summary>
    /// Adds to the field instead of the Gold setter, so GoldChanged and CostChanged fire but
    /// ClientSaveData.SaveGold is not called. Whatever type is passed, it reports kGold.
    /// </summary>
    public void AddGoldDontSave(CostType type, double cost)
    {
        BigInteger addGold = new BigInteger(cost.ToString("0"), 10);
        m_gold += addGold;

        if (GoldChanged != null)
            GoldChanged(m_gold);

        if (CostChanged != null)
            CostChanged(CostType.kGold, cost);
    }

    /// <summary>
    /// A negative cost spends. The double is rounded to a whole number first.
    /// </summary>
    public void AddCost(CostType type, double cost)
    {
        // Example: cost -250.4 becomes -250, which is then added to the chosen balance.
        BigInteger addAmount = new BigInteger(cost.ToString("0"), 10);

        if (type == CostType.kGold)
        {
            Gold += addAmount;
            if (cost > 0)
            {
            }
        }
        else if (type == CostType.kGoldenKey)
        {
            GoldenKey += addAmount;
        }
        else if (type == CostType.kSoulStone)
        {
            SoulStone += addAmount;

            // Daily mission counts grow only on gains; spending never lowers them. Gold, golden
            // keys and crystals feed no mission here.
            if (cost > 0)
            {
                DailyMissionManager.Instance.AddMissionCount(MissionGoalType.kAddSoulStone, addAmount);
            }
        }
        else if (type == CostType.kCrystal)
        {
            Crystal += addAmount;
        }
        else if (type == CostType.kHammer)
        {
            Hammer += addAmount;
            if (cost > 0)
            {
                DailyMissionManager.Instance.AddMissionCount(MissionGoalType.kAddHammer, addAmount);
            }
        }
        else if (type == CostType.kSword)
        {
            Sword += addAmount;
            if (cost > 0)
            {
                DailyMissionManager.Instance.AddMissionCount(MissionGoalType.kAddSword, addAmount);
            }
        }
        else if (type == CostType.kBow)
        {
            Bow += addAmount;
            if (cost > 0)
            {
                DailyMissionManager.Instance.AddMissionCount(MissionGoalType.kAddBow, addAmount);
            }
        }
        else if (type == CostType.kWand)
        {
            Wand += addAmount;

            if (cost > 0)
            {
                DailyMissionManager.Instance.AddMissionCount(MissionGoalType.kAddWand, addAmount);
            }
        }
        else if (type == CostType.kReviveTicket)
        {
            // Tickets skip the rounding above and truncate instead, e.g. 2.9 adds 2.
            ReviveTicket += (int)cost;
        }
        else if (type == CostType.kSkipADTicket)
        {
            ADSkipTicket += (int)cost;
        }

        if (CostChanged != null)
            CostChanged(type, cost);
    }
    #endregion

    /// <summary>
    /// Loads a ticket pool and credits any recharges that came due while away. The four
    /// weapon-stone dungeons share the kHammer pool, so they also share its count and timer.
    /// </summary>
    public DungeonTicketInfo GetDungeonTicketInfo(DungeonType dungeonType)
    {
        if (dungeonType == DungeonType.kHammer || dungeonType == DungeonType.kSword || dungeonType == DungeonType.kBow || dungeonType == DungeonType.kWand)
        {
            dungeonType = DungeonType.kHammer;
        }

        int maxTicketCount = (int)GetTicketMaxCount(dungeonType);
        DungeonTicketInfo info = ClientSaveData.LoadDungeonTicketInfo(dungeonType, maxTicketCount);

        double secondDiff = (info.nextChargeTime - ClientTimeManager.Instance.UtcTime).TotalSeconds;
        // Recharging only runs when the pool is below max and the next charge time has passed.
        if (info.current < maxTicketCount && secondDiff < 0)
        {
            double rechargeTime = GetTicketRechargeTime(dungeonType);
            // Each loop adds one ticket and one recharge period. Example: current 2, max 5, 250 s
            // overdue, period 100: -250 → -150 → -50 → 50, ending at 5 tickets.
            while (info.current < maxTicketCount && secondDiff < 0)
            {
                info.current += 1;
                secondDiff += rechargeTime;
            }

            // At max the timer is parked at the current time. Otherwise the leftover, e.g. 50 s,
            // becomes the wait for the next ticket.
            if (info.current >= maxTicketCount)
            {
                info.nextChargeTime = ClientTimeManager.Instance.UtcTime;
            }
            else
            {
                info.nextChargeTime = ClientTimeManager.Instance.UtcTime.AddSeconds(secondDiff);
            }
        }

        // The recharged info is only returned; nothing here saves it.
        return info;
    }

    /// <summary>
    /// Dungeon types with no branch, which include the shared kHammer pool, use the grade-up
    /// recharge time. GetTicketMaxCount below has the same fallback.
    /// </summary>
    public double GetTicketRechargeTime(DungeonType dungeonType)
    {
        double rechargeTime = 0;
        if (dungeonType == DungeonType.kGold)
        {
            rechargeTime = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_gold_recharge_time;
        }
        else if (dungeonType == DungeonType.kSoulStone)
        {
            rechargeTime = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_soulstone_recharge_time;
        }
        else if (dungeonType == DungeonType.kPet)
        {
            rechargeTime = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pvp_energy_recharge_time;
        }
        else if (dungeonType == DungeonType.kEvent)
        {
            rechargeTime = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_event_recharge_time;
        }
        else
        {
            rechargeTime = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_gradeup_recharge_time;
        }

        return rechargeTime;
    }

    public double GetTicketMaxCount(DungeonType dungeonType)
    {
        double count = 0;
        if (dungeonType == DungeonType.kGold)
        {
            count = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_gold_energy_max;
        }
        else if (dungeonType == DungeonType.kSoulStone)
        {
            count = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_soulstone_energy_max;
        }
        else if (dungeonType == DungeonType.kPet)
        {
            count = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pvp_energy_max;
        }
        else if (dungeonType == DungeonType.kEvent)
        {
            count = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_event_energy_max;
        }
        else
        {
            count = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.battle_gradeup_energy_max;
        }

        return count;
    }

    public int LastClearNormalDungeonLevel
    {
        get { return m_lastClearNormalDungeonLevel; }
        set
        {
            m_lastClearNormalDungeonLevel = value;
        }
    }

    /// <summary>
    /// Removes and disposes every creature in the party. It works on a copy because RemoveCreature
    /// changes the group's list.
    /// </summary>
    public void DisableCurrentParty()
    {
        List<Creature> creatures = new List<Creature>(userPlayer.GetCreatureGroup().GetCreatures());
        for (int i = 0; i < creatures.Count; ++i)
        {
            userPlayer.GetCreatureGroup().RemoveCreature(creatures[i]);
            creatures[i].Dispose();
        }
    }

    /// <summary>
    /// Moves the live party from the lineup of beforeDungeonType to ids for dungeonType. Slot 0 is
    /// the hero and slots 1 to 4 are pets, with 0 for an empty slot. Returns false when nothing
    /// differs and true after rebuilding and saving.
    /// </summary>
    public bool ChangeUserParty(DungeonType beforeDungeonType, DungeonType dungeonType, List<ulong> ids)
    {
        bool shouldReset = false;

        // With kNone every slot counts as empty. Otherwise this is the list object held in
        // playerPartyData, so writing currentIds[0] below also writes into that stored lineup.
        List<ulong> currentIds = (beforeDungeonType == DungeonType.kNone) ? new List<ulong>() { 0, 0, 0, 0, 0 } : playerPartyData.PartyMembers[beforeDungeonType].creatureIds;
        // A new hero in slot 0 stops the normal dungeon and swaps the character before the pets
        // are compared.
        if (ids[0] != currentIds[0])
        {
            DungeonManager.Instance.GetNormalDungeon().ChangeState(DungeonState.kStop);

            // A zero slot 0 means there is no current character to remove.
            if (currentIds[0] != 0)
            {
                Character currentCharacter = userPlayer.GetCharacter();
                userPlayer.GetCreatureGroup().RemoveCreature(currentCharacter);
                
                currentCharacter.Dispose();

                userPlayer.userPassive.ClearCharacterPassives();
            }

            CreatureInfo creatureInfo = new CreatureInfo();
            creatureInfo.type = CreatureType.kCharacter;
            creatureInfo.id = userHero.FindHero(ids[0]).id;
            creatureInfo.instanceId = ids[0];
            var character = userPlayer.GetCreatureGroup().InsertCreature(0, creatureInfo) as Character;
            var hero = character.Hero;
            // Weapon and armor are equipped only when the hero has a level above 0 for them.
            if (hero.weaponLevel > 0)
            {
                userPlayer.ChangeEquipment(EquipmentType.kWeapon, new Equipment(EquipmentType.kWeapon, hero.data.symbol, hero.weaponLevel));
            }
            if (hero.armorLevel > 0)
            {
                userPlayer.ChangeEquipment(EquipmentType.kArmor, new Equipment(EquipmentType.kArmor, hero.data.symbol, hero.armorLevel));
            }
            // 여기까지 방어구, 무기 데이터를 로드하고 적용한다

            character.RegisterPassive();

            DungeonManager.Instance.GetCurrentDungeon().RegisterCreatureEvents(character);

            ForceUpdatePassive.CharacterChanged();

            // Slot 0 is synced here so the diff below treats the hero as unchanged.
            currentIds[0] = ids[0];

            shouldReset = true;

            (UIManager.Instance.GetUI(UIType.kGame) as UIGame).SetHeroActiveSkillUIs(character.Hero);
        }

        // 현재 던전과 다음던전 구분하여 추가 패시브 적용
        setCharacterEquipmentStat(dungeonType);

        List<ulong> removeCreatureIds = new List<ulong>();
        List<ulong> addCreatureIds = new List<ulong>();
        bool hasIndexDifference = false;
        // Diffs up to five slots. Example: current [A,P1,P2,0,0] and ids [A,P2,P3,0,0] give add
        // P3, remove P1, and an index difference at slot 1.
        for (int i = 0; i < 5; ++i)
        {
            if (ids.Count > i && ids[i] != 0 && !currentIds.Contains(ids[i]))
            {
                addCreatureIds.Add(ids[i]);
            }

            if (currentIds.Count > i && currentIds[i] != 0 && !ids.Contains(currentIds[i]))
            {
                removeCreatureIds.Add(currentIds[i]);
            }

            if (!hasIndexDifference && i < ids.Count && i < currentIds.Count && ids[i] != currentIds[i])
            {
                hasIndexDifference = true;
            }
        }

        // When no ids and no order changed, the dungeon keeps running and nothing is saved.
        if (!hasIndexDifference && !shouldReset && addCreatureIds.Count == 0 && removeCreatureIds.Count == 0) return false;

        // If the hero was swapped the dungeon was already stopped above.
        if (!shouldReset)
        {
            DungeonManager.Instance.GetNormalDungeon().ChangeState(DungeonState.kStop);
        }

        List<Creature> creatureGroup = userPlayer.GetCreatureGroup().GetCreatures();

        List<Creature> removeTargets = new List<Creature>();
        // Targets are collected before any removal so the group is not changed while Find scans
        // it.
        for (int i = 0; i < removeCreatureIds.Count; ++i)
        {
            Creature creature = creatureGroup.Find(x => x.GetInfo().instanceId == removeCreatureIds[i]);
            if (creature != null)
                removeTargets.Add(creature);
        }

        for (int i = 0; i < removeTargets.Count; ++i)
        {
            userPlayer.GetCreatureGroup().RemoveCreature(removeTargets[i]);
            removeTargets[i].Dispose();
        }

        for (int i = 0; i < addCreatureIds.Count; ++i)
        {
            CreatureInfo creatureInfo = new CreatureInfo();
            creatureInfo.type = CreatureType.kPet;
            // New ids are created as pets, and each pet's passives are added to userPassive.
            creatureInfo.id = userPet.FindPet(addCreatureIds[i]).id;
            creatureInfo.instanceId = addCreatureIds[i];

            var addedCreature = userPlayer.GetCreatureGroup().AddCreature(creatureInfo, true) as PetCreature;
            var pet = addedCreature.Pet;

            // 펫 패시브 추가
            for (int j = 0; j < pet.passives.Count; ++j)
            {
                userPlayer.userPassive.AddPassive(pet.passives[j]);
            }

            DungeonManager.Instance.GetCurrentDungeon().RegisterCreatureEvents(addedCreature);

            // The new pet's render object is parented under the current dungeon's creature parent,
            // keeping its world position.
            addedCreature.GetRenderer().GetRootObject().transform.SetParent(DungeonManager.Instance.GetCurrentDungeon().GetRenderer().GetCreatureParent(), true);
        }

        DungeonManager.Instance.GetCurrentDungeon().SetPlayerHealthSlider(userPlayer);

        // The group is rebuilt in the order of ids, skipping zero slots, so creature order follows
        // slot order.
        List<Creature> rearrangedCreatures = new List<Creature>();
        for (int i = 0; i < ids.Count; ++i)
        {
            if (ids[i] != 0)
                rearrangedCreatures.Add(creatureGroup.Find(x => x.GetInfo().instanceId == ids[i]));
        }

        creatureGroup.Clear();

        userPlayer.GetCreatureGroup().AddCreatures(rearrangedCreatures);

        ForceUpdatePassive.PetPartyChanged();

        if (dungeonType == DungeonType.kNormal)
        {
            DungeonManager.Instance.GetNormalDungeon().ShouldReset(false);
        }

        // The new lineup is stored under dungeonType and saved, even when that differs from
        // beforeDungeonType.
        playerPartyData.PartyMembers[dungeonType].creatureIds = ids;
        ClientSaveData.SavePlayerPartyData(playerPartyData);

        return true;
    }

    /// <summary>
    /// Both equipment buffs are always cleared first, then added back only for dungeons where the
    /// character equipment stat is enabled.
    /// </summary>
    private void setCharacterEquipmentStat(DungeonType dungeonType)
    {
        userPlayer.ClearEquipmentBuff(EquipmentType.kWeapon);
        userPlayer.ClearEquipmentBuff(EquipmentType.kArmor);
        if (LogicDataManager.Instance.GlobalValueDataStorage.CheckEnableCharacterEquipmentStatDungeon(dungeonType))
        {
            Equipment weapon = userPlayer.userEquipment.GetEquipment(EquipmentType.kWeapon);
            if (weapon != null)
            {
                userPlayer.AddEquipmentBuff(EquipmentType.kWeapon, weapon.statValue);
            }

            Equipment armor = userPlayer.userEquipment.GetEquipment(EquipmentType.kArmor);
            if (armor != null)
            {
                userPlayer.AddEquipmentBuff(EquipmentType.kArmor, armor.statValue);
            }
        }
    }

    /// <summary>
    /// Gives one reward entry, with targetData.target read as a CostType. kCash does nothing here.
    /// </summary>
    public void AddReward(RandomTableTargetData targetData, string description = "")
    {
        CostType targetType = (CostType)targetData.target;

        switch (targetType)
        {
            case CostType.kPet:
                {
                    int option = targetData.option;
                    PetData petData = LogicDataManager.Instance.PetDataStorage.PetDataDict[option];
                    
                    // A new pet starts at level 1 with its data's base grade, and count taken from
                    // the reward count.
                    Pet pet = new Pet(new PetGrowthInfo
                    {
                        instanceId = ClientSaveData.GetNextPetInstanceId(),
                        dataId = option,
                        grade = petData.base_grade,
                        petLevel = 1,
                        awaken = 0,
                        statLevel = 0,
                        reviveTime = ClientTimeManager.Instance.UtcTime,
                        count = (int)targetData.count
                    });

                    userPet.AddPet(pet, true);
                }
                break;
            case CostType.kTreasure:
                {
                    int option = targetData.option;
                    TreasureData treasureData = LogicDataManager.Instance.TreasureDataStorage.TreasureDataDict[option];

                    Treasure treasure = new Treasure(new TreasureInfo
                    {
                        dataId = option,
                        passiveLevel = 1
                    });
                    
                    userTreasure.AddTreasure(treasure, true);
                    treasure.SaveTreasureData();
                }
                break;
            case CostType.kCash:
                break;
            case CostType.kPassive:
                {
                    var passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[targetData.option];
                    var info = new RewardPassiveInfo();
                    info.passiveId = targetData.option;
                    // The reward count is used as the passive level.
                    info.passiveLevel = (int)targetData.count;
                    info.passiveTargetType = passiveData.target_type;
                    // Only time_type 11 gets an expiry. The time is passiveData.time plus count
                    // times time_add seconds, e.g. 600 + 2 * 300 = 1200 s from now.
                    if (passiveData.time_type == 11) 
                    {
                        info.useExpiredTime = true;
                        info.expiredTime = ClientTimeManager.Instance.UtcTime.AddSeconds(passiveData.time + (targetData.count * passiveData.time_add));
                    }
                    else
                    {
                        info.useExpiredTime = false;
                    }

                    AddRewardPassiveInfo(info);
                }
                break;
            case CostType.kGradeUpStonePackage:
                {
                    // 등급업석 4종 패키지용 : 하나의 CostType이 아니라 한번에 여러개의 CostType을 주는것
                    double gradeUpStone = targetData.count;

                    // Each of the four stones gets the same full count, so a count of 10 adds 10
                    // of each.
                    AddCost(CostType.kHammer, gradeUpStone);

                    AddCost(CostType.kSword, gradeUpStone);

                    AddCost(CostType.kBow, gradeUpStone);

                    AddCost(CostType.kWand, gradeUpStone);
                }
                break;
            default:
                {
                    // Plain currencies are added, sent to analytics and then logged to the server
                    // through ChangeCost.
                    this.AddCost(targetType, targetData.count);

                    DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetAddCostCategory(targetType), AnalyticsAction.Get_Reward, string.Empty, targetData.count);
                    
                    var consumeData = new ConsumeCostData();
                    consumeData.type = targetType;
                    consumeData.cost = targetData.count;
                    consumeData.description = description;
                    consumeData.option = string.Empty;
                    this.ChangeCost(consumeData);
                }
                break;
        }
    }

    /// <summary>
    /// Turns each owed day of every bought daily package into a mail in the saved post list. A
    /// package is handled at most once per daily reset because lastReceivedTime is set to now.
    /// </summary>
    public void CheckAndGiveDailyPackageContentReward()
    {
        var dailyPackageContentList = ClientSaveData.LoadDailyPackageContentList();
        if(dailyPackageContentList.dailyPacakgeContentList.Count > 0)
        {
            var removeTargets = new List<DailyPackageContent>();
            var postInfoList = ClientSaveData.LoadPostInfoList();
            for (int i = 0; i < dailyPackageContentList.dailyPacakgeContentList.Count; i++)
            {
                var dailyPackageContent = dailyPackageContentList.dailyPacakgeContentList[i];
                if (dailyPackageContent.lastReceivedTime < ClientTimeManager.Instance.TodayResetTime)
                {
                    TimeSpan diff = ClientTimeManager.Instance.TodayResetTime - dailyPackageContent.resetTimeOfPurchaseDay;
                    // Days owed since purchase, counting the purchase day. Example: three resets
                    // later gives 4; with 1 already received and 30 in total, count = min(3, 29) =
                    // 3 mails.
                    int totalDays = (int)Math.Truncate(diff.TotalDays) + 1;

                    int count = Math.Min(totalDays - dailyPackageContent.receivedCount, dailyPackageContent.totalReceiveCount - dailyPackageContent.receivedCount);
                    for (int j = 0; j < count; j++)
                    {
                        var mailData = LogicDataManager.Instance.MailDataStorage.MailDataDict[dailyPackageContent.mailId];
                        ++dailyPackageContent.receivedCount;
                        dailyPackageContent.lastReceivedTime = ClientTimeManager.Instance.UtcTime;
                        var postInfo = new PostInfo();
                        postInfo.expiredTime = ClientTimeManager.Instance.UtcTime.AddSeconds(mailData.time_limit);
                        // The mail title is the mail name string formatted with the running
                        // received count.
                        postInfo.titleKey = string.Format(LogicDataManager.Instance.StringBagStorage.GetString(mailData.name), dailyPackageContent.receivedCount);
                        postInfo.titleUseStringKey = false;
                        postInfo.messageKey = mailData.desc;
                        postInfo.rewardInfo = new PostRewardInfo();
                        postInfo.rewardInfo.id = dailyPackageContent.rewardId;
                        postInfo.rewardInfo.costType = dailyPackageContent.costType;
                        postInfo.rewardInfo.amount = dailyPackageContent.amount;
                        postInfoList.postInfoList.Add(postInfo);
                    }

                    // A fully received package is removed once the loop has finished, so the list
                    // is not changed while it is being walked.
                    if (dailyPackageContent.receivedCount >= dailyPackageContent.totalReceiveCount)
                    {
                        removeTargets.Add(dailyPackageContent);
                    }
                }
            }

            if (removeTargets.Count > 0)
            {
                for (int i = 0; i < removeTargets.Count; i++)
                {
                    dailyPackageContentList.dailyPacakgeContentList.Remove(removeTargets[i]);
                }
            }

            // The post list and the package list are saved whenever the package list was not
            // empty, even if nothing was sent.
            ClientSaveData.SavePostInfoList(postInfoList);
            (UIManager.Instance.GetUI(UIType.kGame) as UIGame).EnableNewPostImage(postInfoList.postInfoList.Count + UserManager.Instance.userPost.postInfos.Count > 0);
            ClientSaveData.SaveDailyPackageContentList(dailyPackageContentList);
        }
    }

    #region Backup UserData
    public void BackupUserDataToServer()
    {
        // Restarting by name means a repeat request drops any backup still in progress.
        StopCoroutine("backupUserDataToServerRoutine");
        StartCoroutine("backupUserDataToServerRoutine");
    }

    private IEnumerator backupUserDataToServerRoutine()
    {
        // Waits one frame before showing the indicator and building the packet.
        yield return null;
        
        UIIndicator.Display(true);

        string dataString = ClientSaveDataVersionManager.GenerateClientDataPacket();

        SPASUnityManager.Instance.UserDataSave(dataString, () =>
        {
            UIIndicator.Display(false);
        },
        (error) =>
        {
            UIIndicator.Display(false);
            // The error value selects a string key of the form popup_desc_<error> for the alert
            // text.
            UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"), LogicDataManager.Instance.StringBagStorage.GetString(string.Format("popup_desc_{0}", error.ToString())));
        });
    }
    #endregion


    #region For Restore Purchase
    /// <summary>
    /// Fetches the store purchase log and adds a crystal mail for each qualifying season purchase,
    /// then reports to result. result is called once on either path, and the indicator is hidden
    /// after it.
    /// </summary>
    public void CheckPurchaseLog(Action<bool, List<PurchaseLogInfo>, RequestErrorType> result)
    {
        UIIndicator.Display(true);

        SPASUnityManager.Instance.PurchaseLog(purchaseLogList =>
        {
            if (purchaseLogList != null && purchaseLogList.Count > 0)
            {
                var postInfoList = ClientSaveData.LoadPostInfoList();

                for (int i = 0; i < purchaseLogList.Count; i++)
                {
                    // Product ids map to IAP ids through ProductIds, and only entries with
                    // season2reward 1 are considered.
                    int iapId = LogicDataManager.Instance.StoreIAPDataStorage.ProductIds[purchaseLogList[i].ProductID];
                    var storeIAPData = LogicDataManager.Instance.StoreIAPDataStorage.StoreIAPDataDict[iapId];
                    if (storeIAPData.season2reward == 1)
                    {
                        if (storeIAPData.type == 1)
                        {
                            // 프로덕트
                            var storeProductData = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[storeIAPData.type_id];
                            if(storeProductData.type == 2)
                            {
                                int amount = storeProductData.count;
                                // The product count plus any bonus count becomes a single mail.
                                if (storeProductData.bonus_type == 2) // 만약 크리스탈이라면 보너스 수량을 추가시킴
                                {
                                    amount += storeProductData.bonus_count;
                                }
                                var postInfo = generateRestorePurchaseCrystalMail(amount, storeProductData.name);
                                postInfoList.postInfoList.Add(postInfo);
                            }
                        }
                        else if (storeIAPData.type == 2)
                        {
                            // 패키지
                            var storePackageData = LogicDataManager.Instance.StorePackageDataStorage.StorePackageDataDict[storeIAPData.type_id];
                            for (int j = 0; j < storePackageData.contents.Count; j++)
                            {
                                // A package can produce several mails, one for each content entry
                                // that meets both conditions.
                                if (storePackageData.contents[j].reward_type == 2 && storePackageData.contents[j].give_type == 1)
                                {
                                    // 패키지의 컨텐츠 중 크리스탈이 있고 일회성 보상일 경우 우편을 발송
                                    var postInfo = generateRestorePurchaseCrystalMail(storePackageData.contents[j].reward_count, storePackageData.name);
                                    postInfoList.postInfoList.Add(postInfo);
                                }
                            }
                        }
                    }
                }

                // The post list is saved only when the log has entries; result is still called
                // with the log.
                ClientSaveData.SavePostInfoList(postInfoList);
            }

            result(true, purchaseLogList, RequestErrorType.NONE);
            UIIndicator.Display(false);
        },
        error =>
        {
            result(false, null, error);

            UIIndicator.Display(false);
        });
    }

    /// <summary>
    /// Builds a mail that never expires (DateTime.MaxValue) with cost type 2. Its amount is
    /// truncated to int, e.g. 150.9 gives 150, and its title is the product or package name used as
    /// a string key.
    /// </summary>
    private PostInfo generateRestorePurchaseCrystalMail(double amount, string mailTitle)
    {
        var postInfo = new PostInfo();
        postInfo.titleUseStringKey = true;
        postInfo.titleKey = mailTitle;
        postInfo.messageUseStringKey = true;
        postInfo.messageKey = "restore_season1_purchasecrystal_mail_desc";
        postInfo.expiredTime = DateTime.MaxValue;

        var rewardInfo = new PostRewardInfo();
        rewardInfo.costType = 2;
        rewardInfo.amount = (int)amount;
        rewardInfo.id = 0;
        postInfo.rewardInfo = rewardInfo;

        return postInfo;
    }
    #endregion
}
