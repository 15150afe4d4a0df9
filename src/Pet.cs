/*
 * Models one owned pet: it loads its table rows by data id, derives attack and HP from grade,
 * level and stat level, builds its passive list from the per-grade table, and tracks a death
 * cooldown through reviveTime. The growth methods (LevelUp, StatLevelUp, GradeUp,
 * ReincarnationPet) change the counters and then recompute stats. GradeUp must reload statusData
 * first, because UpdateStat reads it. Die, ResetReviveTime and the user-level code persist the pet
 * through SavePetData, which writes the same fields the first constructor reads back. The static
 * comparers give List.Sort an ordering that falls through to grade or level, then data id, then
 * instanceId.
 */
using PelbeLor.Library;
using System;
using System.Collections.Generic;

public class Pet : IPassiveOwner
{
    /// <summary>
    /// Raised by StartPassive with the passive being started; the call is null-checked, so it may
    /// be left unset.
    /// </summary>
    public Action<Passive> StartPassiveEvent;

    /// <summary>
    /// Each receives the new value after stats have been recomputed: the new level, statLevel or
    /// grade respectively.
    /// </summary>
    public Action<int> LevelUpEvent;
    public Action<int> StatLevelUpEvent;
    public Action<int> GradeUpEvent;

    /// <summary>
    /// Raised at the end of Die, after the new reviveTime has been saved.
    /// </summary>
    public Action<Pet> DieEvent;

    public PetType petType;

    /// <summary>
    /// Key that matches this pet to its saved growth entry and the last tie-breaker in every
    /// comparer; the second constructor sets it to the data id.
    /// </summary>
    public ulong instanceId;
    public int id;
    /// <summary>
    /// Table row looked up by id in both constructors; its symbol, max_grade and gradeData drive
    /// stats, passives, costs and cooldowns.
    /// </summary>
    public PetData data;
    /// <summary>
    /// Status row for the current symbol and grade; it stays null for eggs until GradeUp, which
    /// loads it regardless of type.
    /// </summary>
    public PetStatusData statusData;

    public int grade;
    public int awaken;
    public int level;
    public int statLevel;
    /// <summary>
    /// Stack size; UserPet raises it when another egg with the same data id is added and lowers it
    /// on removal.
    /// </summary>
    public int count;

    public List<Passive> passives;

    /// <summary>
    /// Moment the death cooldown ends; DateTime.MinValue or any past time lets the pet act.
    /// </summary>
    public DateTime reviveTime;
    /// <summary>
    /// Read only by Die, where both values are handed to the player's cooldown calculation.
    /// </summary>
    public double adjustReviveCooltimeValue;
    public double adjustReviveCooltimeRateValue;

    /// <summary>
    /// Growth-derived base stats; the _status pair holds the bonus from statLevel and is added to
    /// these in TotalAttack and TotalHP.
    /// </summary>
    private double m_attack;
    private double m_hp;
    private double m_attack_status;
    private double m_hp_status;

    /// <summary>
    /// Starts false in both constructors; EnableOwner needs it true as well as a finished cooldown.
    /// </summary>
    private bool isEnabled;

    /// <summary>
    /// Restores a pet from saved growth info. Passives are built first so that saved passive levels
    /// are matched by id. Eggs skip the status lookup, which leaves their stats at zero.
    /// </summary>
    public Pet(DSClientData.PetGrowthInfo info)
    {
        instanceId = info.instanceId;

        id = info.dataId;
        grade = info.grade;
        level = info.petLevel;
        count = info.count;
        reviveTime = info.reviveTime;
        awaken = info.awaken;
        statLevel = info.statLevel;

        isEnabled = false;

        data = LogicDataManager.Instance.PetDataStorage.PetDataDict[id];
        petType = (PetType)data.pet_type;

        addPetPassive(info.passiveInfos);

        if (petType != PetType.kEgg)
        {
            updateStatusData();
            UpdateStat();
        }
    }

    /// <summary>
    /// Builds a pet from a data id, grade and level with no saved state: count 1, no cooldown,
    /// statLevel and awaken left at 0, and instanceId equal to the data id.
    /// </summary>
    public Pet(int dataId, int grade, int level, List<DSClientData.PassiveSkillInfo> passiveInfos)
    {
        instanceId = (ulong)dataId;

        id = dataId;
        this.grade = grade;
        this.level = level;
        count = 1;
        reviveTime = DateTime.MinValue;
        isEnabled = false;

        data = LogicDataManager.Instance.PetDataStorage.PetDataDict[id];
        petType = (PetType)data.pet_type;

        if (petType != PetType.kEgg)
        {
            updateStatusData();
            UpdateStat();
        }

        addPetPassive(passiveInfos);
    }

    public CreatureType GetCreatureType() { return CreatureType.kPet; }
    public int GetCreatureId() { return id; }

    /// <summary>
    /// The comparison is strict, so at exactly reviveTime the pet still counts as cooling down.
    /// </summary>
    public bool CanRevive()
    {
        return ClientTimeManager.Instance.UtcTime > reviveTime;
    }

    public DateTime GetReviveTime()
    {
        return reviveTime;
    }

    public void StartPassive(Passive passive)
    {
        StartPassiveEvent?.Invoke(passive);
    }

    #region IPassiveOwner Interface

    public PassiveOwnerType GetOwnerType()
    {
        return PassiveOwnerType.kPet;
    }

    public ulong GetOwnerId()
    {
        return instanceId;
    }

    /// <summary>
    /// The passive owner is active only while enabled and out of its death cooldown.
    /// </summary>
    public bool EnableOwner()
    {
        return isEnabled && CanRevive();
    }

    #endregion

    public double TotalAttack { get { return m_attack + m_attack_status; } }
    public double TotalHP { get { return m_hp + m_hp_status; } }
    public double OriginalAttack { get { return m_attack; } }
    public double OriginalHP { get { return m_hp; } }

    /// <summary>
    /// Indexed by symbol and then grade, so it must run again whenever grade changes.
    /// </summary>
    private void updateStatusData()
    {
        statusData = LogicDataManager.Instance.PetStatusDataStorage.PetStatusDataDict[data.symbol][grade];
    }

    /// <summary>
    /// Walks grades 1 through max_grade inclusive, so gradeData is indexed by grade number; a
    /// passive id of 0 means that grade grants no passive.
    /// </summary>
    private void addPetPassive(List<DSClientData.PassiveSkillInfo> passiveInfos)
    {
        // The list is replaced on each call, so passives never accumulate across repeated calls.
        passives = new List<Passive>();
        for (int i = 1; i <= data.max_grade; ++i)
        {
            int passiveId = data.gradeData[i].passive;

            if (passiveId != 0)
            {
                // A saved entry with the same id supplies the level; without one, the passive is
                // added at level 0.
                var passiveInfo = passiveInfos.Find(x => x.id == passiveId);

                if (passiveInfo != null)
                {
                    // 이팩트가 펫에 종속되도록 this를 인자로 전달합니다.
                    passives.Add(new Passive(passiveInfo.id, passiveInfo.level, this));
                }
                else
                {
                    passives.Add(new Passive(passiveId, 0, this));
                }
            }
        }
    }

    public void AddCount(int count)
    {
        this.count += count;
    }

    public void EnablePet()
    {
        isEnabled = true;
    }

    public void DisablePet()
    {
        isEnabled = false;
    }

    /// <summary>
    /// The cooldown starts from the current grade's table value, is adjusted by the player's
    /// modifiers, and is stored as an absolute UTC reviveTime. The pet is saved before DieEvent
    /// fires.
    /// </summary>
    public void Die()
    {
        int cooltime = data.gradeData[grade].revive_cooltime;
        cooltime = UserManager.Instance.userPlayer.CalculatePetReviveCooltime((SymbolType)data.symbol, cooltime, adjustReviveCooltimeValue, adjustReviveCooltimeRateValue);
        reviveTime = ClientTimeManager.Instance.UtcTime.AddSeconds(cooltime);

        SavePetData();

        DieEvent?.Invoke(this);
    }

    /// <summary>
    /// Ends an active cooldown by setting reviveTime to now; because CanRevive needs the clock to
    /// be strictly later, revival opens on the next tick. If the pet can already revive, nothing
    /// changes and nothing is saved.
    /// </summary>
    public void ResetReviveTime()
    {
        if (!CanRevive())
        {
            reviveTime = ClientTimeManager.Instance.UtcTime;
            SavePetData();
        }
    }

    /// <summary>
    /// Clears the cooldown and stat level while keeping grade and level. It does not save;
    /// UserPet.ReincarnationPets writes all pets afterward.
    /// </summary>
    public void ReincarnationPet()
    {
        reviveTime = ClientTimeManager.Instance.UtcTime;
        statLevel = 0;

        if (petType != PetType.kEgg)
        {
            updateStatusData();
            UpdateStat();
        }
    }

    /// <summary>
    /// Growth stats compound per level as base * (add / 100)^(level - 1). For attack 10 and
    /// attack_add 110 at level 3 this gives 10 * 1.1^2 = 12.1, and level 1 gives the base value.
    /// The stat-level bonus comes from CommonLogic.CalculateCost using the status row's base,
    /// increment and decrease settings, so statusData must be loaded.
    /// </summary>
    public void UpdateStat()
    {
        m_attack = data.gradeData[grade].attack * Math.Pow(data.gradeData[grade].attack_add * 0.01, level - 1);
        m_hp = data.gradeData[grade].hp * Math.Pow(data.gradeData[grade].hp_add * 0.01, level - 1);

        m_attack_status = CommonLogic.CalculateCost(statLevel, statusData.attack, statusData.attack_add, statusData.attack_add_decrease, (int)statusData.attack_add_decrease_range);
        m_hp_status = CommonLogic.CalculateCost(statLevel, statusData.hp, statusData.hp_add, statusData.hp_add_decrease, (int)statusData.hp_add_decrease_range);
    }

    /// <summary>
    /// The global rate is truncated to int before the multiply, so a rate of 5.0 at grade 3 allows
    /// 15 stat levels.
    /// </summary>
    public int GetStatMaxLevel()
    {
        return grade * (int)LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pet_grade_status_rate;
    }

    /// <summary>
    /// Adds the levels without checking IsMaxLevel; stats are recomputed before the event, so
    /// listeners read the updated totals.
    /// </summary>
    public void LevelUp(int addLevel = 1)
    {
        level += addLevel;
        UpdateStat();
        LevelUpEvent?.Invoke(level);
    }

    public void StatLevelUp(int addLevel = 1)
    {
        statLevel += addLevel;
        UpdateStat();
        StatLevelUpEvent?.Invoke(statLevel);
    }

    /// <summary>
    /// Moves to the next grade and restarts level at 1 and statLevel at 0. The collection record is
    /// updated, then statusData is reloaded before UpdateStat, because the status row depends on
    /// grade. The analytics event is logged after GradeUpEvent.
    /// </summary>
    public void GradeUp()
    {
        grade += 1;
        statLevel = 0;
        level = 1;
        UserManager.Instance.userPet.AddCollectionData(this);

        updateStatusData();
        UpdateStat();
        GradeUpEvent?.Invoke(grade);

        DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetPetGradeUpCategory(this), DSGoogleAnalyticsV4Support.GetPetGradeAction(this), id.ToString(), 1);
    }

    /// <summary>
    /// Applies the same compounding as UpdateStat to the grade's level-up cost, for example cost
    /// 100 with add 120 at level 2 gives 120. The player's symbol-based modifier is then applied.
    /// </summary>
    public double GetLevelUpCost()
    {
        var baseMoney = data.gradeData[grade].levelup_cost * Math.Pow(data.gradeData[grade].levelup_cost_add * 0.01, level - 1);
        return UserManager.Instance.userPlayer.CalculateLevelUpPetCost((SymbolType)data.symbol, baseMoney);
    }

    public bool IsMaxLevel()
    {
        return level >= data.gradeData[grade].max_level;
    }

    public bool IsMaxGrade()
    {
        return grade >= data.max_grade;
    }

    /// <summary>
    /// Discounts the cost by how much of the cooldown remains, measured against the grade's table
    /// cooltime. Example: a cooltime of 100 s with 60 s left gives a rate of 0.6, which returns 75%
    /// of the cost. Cooltimes of 10 s or less always charge the full cost. Once reviveTime has
    /// passed the rate is negative, so 25% is charged.
    /// </summary>
    public BigInteger GetReviveCost()
    {
        BigInteger cost = data.gradeData[grade].revive_cost;

        int cooltime = data.gradeData[grade].revive_cooltime;
        if (cooltime <= 10)
        {
            return cost;
        }

        double remainCooltime = (reviveTime - ClientTimeManager.Instance.UtcTime).TotalSeconds;
        double rate = remainCooltime / (double)cooltime;

        if (rate > 0.75)
        {
            return cost;
        }

        if (rate > 0.50)
        {
            return BigInteger.DoubleMultiplication(cost, 0.75);
        }

        if (rate > 0.25)
        {
            return BigInteger.DoubleMultiplication(cost, 0.50);
        }

        return BigInteger.DoubleMultiplication(cost, 0.25);
    }

    /// <summary>
    /// Builds a fresh PetGrowthInfo from the current fields plus every passive's id and level, and
    /// hands it to ClientSaveData.
    /// </summary>
    public void SavePetData()
    {
        DSClientData.PetGrowthInfo petInfo = new DSClientData.PetGrowthInfo();
        petInfo.instanceId = instanceId;
        petInfo.dataId = id;
        petInfo.awaken = awaken;
        petInfo.grade = grade;
        petInfo.petLevel = level;
        petInfo.statLevel = statLevel;
        petInfo.count = count;
        petInfo.reviveTime = reviveTime;

        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            DSClientData.PassiveSkillInfo passiveInfo = new DSClientData.PassiveSkillInfo();
            passiveInfo.id = passives[passiveIndex].id;
            passiveInfo.level = passives[passiveIndex].level;
            petInfo.passiveInfos.Add(passiveInfo);
        }

        ClientSaveData.SavePetGrowthInfo(petInfo);
    }

    /// <summary>
    /// Builds the same snapshot as SavePetData but passes it to RemovePetGrowthInfo.
    /// </summary>
    public void RemovePetData()
    {
        DSClientData.PetGrowthInfo petInfo = new DSClientData.PetGrowthInfo();
        petInfo.instanceId = instanceId;
        petInfo.dataId = id;
        petInfo.awaken = awaken;
        petInfo.grade = grade;
        petInfo.petLevel = level;
        petInfo.statLevel = statLevel;
        petInfo.count = count;
        petInfo.reviveTime = reviveTime;

        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            DSClientData.PassiveSkillInfo passiveInfo = new DSClientData.PassiveSkillInfo();
            passiveInfo.id = passives[passiveIndex].id;
            passiveInfo.level = passives[passiveIndex].level;
            petInfo.passiveInfos.Add(passiveInfo);
        }

        ClientSaveData.RemovePetGrowthInfo(petInfo);
    }

    /// <summary>
    /// Orders by level ascending, then grade ascending, then data id descending, then instanceId
    /// descending.
    /// </summary>
    public static int SortByLevel(Pet pet1, Pet pet2)
    {
        if (pet1.level == pet2.level)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.level.CompareTo(pet2.level);
        }
    }

    /// <summary>
    /// Same body as SortByLevel with the parameters named in reverse, which flips every key: level
    /// and grade descending, id and instanceId ascending.
    /// </summary>
    public static int SortByLevelDesc(Pet pet2, Pet pet1)
    {
        if (pet1.level == pet2.level)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.level.CompareTo(pet2.level);
        }
    }

    /// <summary>
    /// Like SortByLevel but compares TotalAttack first, using exact double equality to detect a
    /// tie.
    /// </summary>
    public static int SortByAttackPower(Pet pet1, Pet pet2)
    {
        if (pet1.TotalAttack == pet2.TotalAttack)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.TotalAttack.CompareTo(pet2.TotalAttack);
        }
    }

    /// <summary>
    /// The parameters are reversed as in SortByLevelDesc, so every key flips.
    /// </summary>
    public static int SortByAttackPowerDesc(Pet pet2, Pet pet1)
    {
        if (pet1.TotalAttack == pet2.TotalAttack)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.TotalAttack.CompareTo(pet2.TotalAttack);
        }
    }

    /// <summary>
    /// Same scheme as SortByAttackPower, keyed on TotalHP.
    /// </summary>
    public static int SortByHealth(Pet pet1, Pet pet2)
    {
        if (pet1.TotalHP == pet2.TotalHP)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.TotalHP.CompareTo(pet2.TotalHP);
        }
    }

    /// <summary>
    /// The parameters are reversed, so every key of SortByHealth flips.
    /// </summary>
    public static int SortByHealthDesc(Pet pet2, Pet pet1)
    {
        if (pet1.TotalHP == pet2.TotalHP)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet1.TotalHP.CompareTo(pet2.TotalHP);
        }
    }

    /// <summary>
    /// Orders by symbol descending first, then level ascending, then id and instanceId descending.
    /// </summary>
    public static int SortBySymbol(Pet pet1, Pet pet2)
    {
        if (pet1.data.symbol == pet2.data.symbol)
        {
            if (pet1.level == pet2.level)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.level.CompareTo(pet2.level);
            }
        }
        else
        {
            return pet2.data.symbol.CompareTo(pet1.data.symbol);
        }
    }

    /// <summary>
    /// The parameters are reversed, so symbol becomes ascending and every later key flips too.
    /// </summary>
    public static int SortBySymbolDesc(Pet pet2, Pet pet1)
    {
        if (pet1.data.symbol == pet2.data.symbol)
        {
            if (pet1.level == pet2.level)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.level.CompareTo(pet2.level);
            }
        }
        else
        {
            return pet2.data.symbol.CompareTo(pet1.data.symbol);
        }
    }

    /// <summary>
    /// Orders by PetType descending first, then grade ascending, then id and instanceId descending.
    /// </summary>
    public static int SortByType(Pet pet1, Pet pet2)
    {
        if (pet1.petType == pet2.petType)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet2.petType.CompareTo(pet1.petType);
        }
    }

    /// <summary>
    /// The parameters are reversed, so every key of SortByType flips.
    /// </summary>
    public static int SortByTypeDesc(Pet pet2, Pet pet1)
    {
        if (pet1.petType == pet2.petType)
        {
            if (pet1.grade == pet2.grade)
            {
                if (pet1.id == pet2.id)
                {
                    return pet2.instanceId.CompareTo(pet1.instanceId);
                }
                else
                {
                    return pet2.id.CompareTo(pet1.id);
                }
            }
            else
            {
                return pet1.grade.CompareTo(pet2.grade);
            }
        }
        else
        {
            return pet2.petType.CompareTo(pet1.petType);
        }
    }
}
