/*
 * Models one leveled passive effect that loads its config row by id, derives a duration (time) and
 * a strength (option) from that row and its level, and pushes itself onto a list of targets when
 * its condition checker fires. The constructor clamps the level, copies the config type codes into
 * enums, builds the checker and calls update to compute the scaled values. Callers then fill
 * m_targets with SetTargets or SetPetWarModeTargets, and trigger ApplyPassive through
 * AddConditionCount or ReapplyPassive. ApplyPassive first removes an earlier application from each
 * target, then reapplies it, and playEndActionTimer decides whether the effect ends on a timer,
 * stays active, or ends at once. InAction, m_targets and the timer are shared by all these paths,
 * and changes to attack or health targets raise the static PassiveStatusChangedAboutPetStats
 * event.
 */
using PelbeLor.Network.Connection;
using System;
using System.Collections.Generic;
using UnityEngine;

using PelbeLor.Library;
using System.Text;

/// <summary>
/// Passive
/// </summary>
public class Passive
{
    // Component Related
    public ConditionChecker conditionChecker;
    // Related Data
    public int id;
    /// <summary>
    /// Only the constructor clamps this to data.max_level; LevelUp and ClearLevel write it
    /// directly. A value of 0 makes AddConditionCount and ApplyPassive return without doing
    /// anything.
    /// </summary>
    public int level;
    /// <summary>
    /// Looked up once by id in the constructor; update derives time, option and the checker
    /// threshold from it and never writes back to it.
    /// </summary>
    public PassiveData data; // config 원본(수치 보정 전)

    // copy original data
    public PassiveConditionType conditionType;
    /// <summary>
    /// Enum copies of the integer codes in data, cast once in the constructor: targetType selects
    /// which objects SetTargets collects, and timeType selects how playEndActionTimer ends an
    /// application.
    /// </summary>
    public PassiveTargetType targetType;
    public PassiveOptionType optionType;
    public PassiveTimeType timeType;
    /// <summary>
    /// Recomputed by update from data.time, data.time_add and the level; it is the timer length
    /// used for kSecond and kAfterSecond passives.
    /// </summary>
    public double time; // seconds  // -1: infinity
    /// <summary>
    /// Recomputed by update, either geometrically or linearly in the level depending on
    /// data.option_type.
    /// </summary>
    public double option; // %
    /// <summary>
    /// Created in the constructor and restarted by playEndActionTimer; a positive RemainTime means
    /// a timed application is still running.
    /// </summary>
    protected UpdateTimer m_updateTimer;
    /// <summary>
    /// AddConditionCount ignores counts while DateTime.Now is earlier than this; it starts at
    /// construction time, so the first count is accepted.
    /// </summary>
    public DateTime cooltime;

    /// <summary>
    /// True while the effect is applied to its targets; update, ApplyPassive and EndPassive use it
    /// to decide whether to remove the effect and reapply it or stop the timer.
    /// </summary>
    public bool InAction;
    /// <summary>
    /// Supplies the enable flag, owner type and owner id; passive id, owner type and owner id
    /// together identify an instance in GetInstanceKey and IsEqual.
    /// </summary>
    public IPassiveOwner owner; // 동일 ture/creature/item/stage/level 몬스터(스테이지)/player 모든 실행타입(KIND)별 영역(형식) 
    /// <summary>
    /// Empty until SetTargets or SetPetWarModeTargets runs, each of which clears it first, so
    /// applying before that only notifies the owner.
    /// </summary>
    public List<IPassiveTarget> m_targets;

    /// <summary>
    /// Order matters here: generateConditionChecker must run before update, because update sets the
    /// checker's required count.
    /// </summary>
    public Passive(int id, int level, IPassiveOwner owner)
    {
        this.data = TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[id];
        this.id = id;
        // Example: with max_level 10, a requested level of 15 becomes 10, while a level of 3 stays
        // 3.
        this.level = Math.Min(this.data.max_level, level);
        this.owner = owner;
        this.InAction = false;
        this.m_targets = new List<IPassiveTarget>();
        this.m_updateTimer = new UpdateTimer();
        // Setting the cooldown to now makes the passive ready to trigger immediately.
        this.cooltime = DateTime.Now;

        conditionType = (PassiveConditionType)data.condition_type;
        targetType = (PassiveTargetType)data.target_type;
        optionType = (PassiveOptionType)data.option_type;
        timeType = (PassiveTimeType)data.time_type;

        generateConditionChecker(conditionType);
        // InAction is still false and m_targets is empty here, so this call only computes time,
        // option and the checker threshold, and may raise the pet stats event.
        update();
    }

    /// <summary>
    /// Static, so it is shared across every Passive; it is raised only from
    /// checkAndSendPassiveStatusChangedAboutPetStatsEvent, for the attack and health target types
    /// listed there.
    /// </summary>
    public static event Action PassiveStatusChangedAboutPetStats;

    #region common
    /// <summary>
    /// Builds a multi-line debug text wrapped in a Unity rich-text color tag: white when the owner
    /// is enabled and level is above 0, red otherwise. It reads conditionChecker, which the
    /// constructor always sets.
    /// </summary>
    public string GetDescription()
    {
        var sb = new StringBuilder();
        // Example: a level 0 passive on an enabled owner is shown in red.
        var str_color = (owner.EnableOwner() && level > 0) ? "<color=white>" : "<color=red>";
        sb.Append(str_color);

        sb.AppendLine();
        sb.AppendLine("************************************************");
        sb.AppendLine(this.data.name);
        sb.AppendLine(this.data.desc);
        sb.AppendLine();
        sb.AppendLine("id: " + this.id);
        sb.AppendLine("level: " + this.level);
        sb.AppendLine("conditionType: " + this.conditionType);
        sb.AppendLine("targetType: " + this.targetType);
        sb.AppendLine("timeType: " + this.timeType);
        sb.AppendLine("conditionChecker.requireConditionCount: " + this.conditionChecker.requireConditionCount);
        sb.AppendLine("time: " + this.time);
        sb.AppendLine("option: " + this.option);
        sb.AppendLine();
        sb.AppendLine("owner Type: " + this.owner.GetOwnerType());
        sb.AppendLine("owner Id: " + this.owner.GetOwnerId());
        sb.AppendLine("owner is enabled: " + this.owner.EnableOwner());
        sb.AppendLine("************************************************");
        sb.AppendLine();
        sb.Append("</color>");

        return sb.ToString();
    }

    public string GetInstanceKey()
    {
        // Joins the passive id, the owner type name and the owner id with no separator. Example:
        // id 12, owner type kReward and owner id 3 give "12kReward3".
        return string.Format("{0}{1}{2}", this.id, owner.GetOwnerType(), this.owner.GetOwnerId());
    }

    /// <summary>
    /// Reports the timer's remaining time. It returns 0 only when the timer is null, and the
    /// constructor always creates one.
    /// </summary>
    public double RemainingBuffTime()
    {
        if (m_updateTimer != null)
            return m_updateTimer.RemainTime;
        else
            return 0;
    }

    /// <summary>
    /// Picks the checker class from the condition type. Three rate conditions get ChanceCondition,
    /// the collection and reincarnation count conditions get UpdateCondition, active-skill casting
    /// gets ActionCondition, and every other type gets BasicCondition. The new checker's progress
    /// is then reset.
    /// </summary>
    private void generateConditionChecker(PassiveConditionType type)
    {
        switch (type)
        {
            case PassiveConditionType.kAttackRate:
            case PassiveConditionType.kGetDamageRate:
            case PassiveConditionType.kNormalDungeonStageClearRate:
                this.conditionChecker = new ChanceCondition();
                break;
            case PassiveConditionType.kPetCollectionCount_Infinite_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade1_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade1_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade1_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade1_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade1_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade2_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade2_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade2_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade2_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade2_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade3_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade3_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade3_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade3_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade3_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade4_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade4_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade4_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade4_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade4_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade5_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade5_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade5_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade5_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade5_Wand:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade6_All:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade6_Hammer:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade6_Sword:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade6_Bow:
            case PassiveConditionType.kPetCollectionCount_Infinite_Grade6_Wand:
            case PassiveConditionType.kReincarnationCount_Infinite:
            case PassiveConditionType.kTreasureCollectionCount_Infinite_All:
                // ReapplyPassive treats UpdateCondition checkers specially and reapplies them only
                // while Check still passes.
                this.conditionChecker = new UpdateCondition();
                break;
            case PassiveConditionType.kCharacterActiveSkill:
                this.conditionChecker = new ActionCondition();
                break;
            default:
                this.conditionChecker = new BasicCondition();
                break;
        }
        // Runs for every branch so the chosen checker starts with no accumulated progress.
        this.conditionChecker.ResetCurrentCondition();
    }

    /// <summary>
    /// Level-up price for the current level. Type 2 is linear and every other type is geometric,
    /// with levelup_cost_add as a percent factor. Example: cost 100, add 20, level 3 under type 2
    /// gives 100 + 60 = 160. Cost 100, add 150, level 2 under the default gives 100 * 1.5^2 = 225.
    /// </summary>
    public double GetLevelUpCost()
    {
        if (data.levelup_cost_type == 2)
        {
            return data.levelup_cost + data.levelup_cost_add * level;
        }
        else
        {   //kFirstCostMulfiplyAdd (default)
            return data.levelup_cost * Math.Pow(data.levelup_cost_add * 0.01, level);
        }
    }

    /// <summary>
    /// Uses &gt;= so that a level pushed past max_level by LevelUp still counts as maxed.
    /// </summary>
    public bool IsMaxLevel()
    {
        return this.level >= this.data.max_level;
    }

    /// <summary>
    /// update removes the effect from the targets using the old values, then reapplies it at the
    /// new level if the passive is active.
    /// </summary>
    public void LevelUp(int addLevel = 1)
    {
        this.level += addLevel;
        this.update();
    }

    /// <summary>
    /// After this, AddConditionCount and ApplyPassive do nothing. update still runs, and it
    /// reapplies to the targets if InAction was true, using the values computed for level 0.
    /// </summary>
    public void ClearLevel()
    {
        this.level = 0;
        this.update();
    }

    // (precondition update) passive 정보 update
    protected void update()
    {
        // While the passive is active, each target drops the effect computed from the old time and
        // option before those values change, so the reapply below does not stack on the old
        // effect.
        if (this.InAction)
        {
            for (int index = 0; index < this.m_targets.Count; index++)
            {
                if (this.m_targets[index].IsApplied(this))
                {
                    this.m_targets[index].EndPassive(this);
                }
            }
        }

        // Zero-based level step: level 1 gives t = 0, so the base config values apply unchanged.
        var t = level - 1;
        // The checker receives the base, the per-level step and the level to compute its own
        // threshold.
        this.conditionChecker.SetRequireConditionCount(data.condition, data.condition_add, this.level);

        // time은 감소하는수치로 수정(과거 value가 option에 포함되는 수식)
        this.time = (data.time + data.time_add * t);

        // Compares the raw data.option_type against OptionChangeType, not the copied optionType
        // enum.
        if (data.option_type == (int)OptionChangeType.kRegenRateAdd)
        {
            // Geometric growth with option_add as a percent factor. Example: option 5, option_add
            // 110, level 3 give 5 * 1.1^2 = 6.05.
            this.option = this.data.option * Math.Pow(data.option_add * 0.01, (level - 1));
        }
        else
        {
            // Linear growth. Example: option 5, option_add 2, level 3 give 5 + 2 * 2 = 9.
            this.option = (data.option + data.option_add * (this.level - 1));
        }

        // Pushes the newly computed values onto every target, but only when the passive was
        // already active.
        if (this.InAction)
        {
            for (int index = 0; index < this.m_targets.Count; index++)
            {
                this.m_targets[index].ToTarget(this);
            }
        }

        // Notifies pet stat listeners after each recompute, whether or not anything was active.
        this.checkAndSendPassiveStatusChangedAboutPetStatsEvent();
    } // end update

    #endregion

    #region base condition calc
    /// <summary>
    /// Counts toward the condition and fires the passive when the checker passes. Counts that
    /// arrive at level 0, for a disabled owner, or during the cooldown are dropped, not queued. On
    /// success the passive is applied, the checker's progress is reset so the next trigger needs
    /// the full count again, the end timer is started, and the cooldown begins.
    /// </summary>
    public virtual void AddConditionCount(double count)
    {
        if (this.level == 0 || this.owner.EnableOwner() == false)
            return;

        // DateTime.Now is local wall-clock time, compared against the cooldown set by
        // setNextCooltime or ResetCooltime.
        if (DateTime.Now < this.cooltime)
            return;

        this.conditionChecker.AddConditionCount(count);
        if (this.conditionChecker.Check())
        {
            ApplyPassive();
            conditionChecker.ResetCurrentCondition();
            // Must follow ApplyPassive. ApplyPassive sets InAction to true, and this call then
            // either keeps it true, starts the end timer, or clears it, depending on timeType.
            playEndActionTimer();
            // The cooldown is counted from the moment of the trigger, not from the end of the
            // effect.
            setNextCooltime();
        }
    }

    /// <summary>
    /// Reapplies without touching the checker's progress or the cooldown. UpdateCondition passives
    /// reapply only if their current count still satisfies Check, and every other checker kind
    /// reapplies unconditionally.
    /// </summary>
    public void ReapplyPassive()
    {
        if (this.conditionChecker is UpdateCondition)
        {
            if (this.conditionChecker.Check())
            {
                ApplyPassive();
                playEndActionTimer();
            }
        }
        else
        {
            ApplyPassive();
            playEndActionTimer();
        }
    }


    /// <summary>
    /// Decides how long an application lasts, based on timeType and targetType.
    /// </summary>
    protected void playEndActionTimer()
    {
        // Timed kinds end through the timer callback below instead of staying active.
        if (this.timeType == PassiveTimeType.kSecond || this.timeType == PassiveTimeType.kAfterSecond)
        {
            // A still-running timer keeps its remaining time instead of restarting at the full
            // time. Example: with time 14, a remaining 5 seconds gives 5, and a remaining 0 gives
            // 14. ApplyPassive stops the timer only when the passive was active with time above 0.
            var nextTime =
                this.m_updateTimer.RemainTime > 0 ? this.m_updateTimer.RemainTime : this.time;
            // When the timer finishes, the effect is removed from each target that still reports
            // it applied, InAction is cleared, and pet stat listeners are notified.
            this.m_updateTimer.Start(nextTime, () =>
            {
                for (int index = 0; index < this.m_targets.Count; index++)
                {
                    if (this.m_targets[index].IsApplied(this))
                        this.m_targets[index].EndPassive(this);
                }
                this.InAction = false;
                this.checkAndSendPassiveStatusChangedAboutPetStatsEvent();
            }, this.targetType == PassiveTargetType.kGameSpeed_Add || this.targetType == PassiveTargetType.kGameSpeed_Fix || this.owner.GetOwnerType() == PassiveOwnerType.kReward, false);
        }
        else if (this.timeType == PassiveTimeType.kInfinity && this.targetType != PassiveTargetType.kGoldGain_Time)
        {
            if (this.targetType == PassiveTargetType.kCastingCharacterActiveSkill)
            {
                // Casting an active skill is a one-shot effect, so the passive is not kept active
                // afterwards.
                this.InAction = false;
            }
            else
            {
                this.InAction = true;
            }
        }
        else
        {
            // Here the effect is not tracked as ongoing. A later update or ApplyPassive therefore
            // does not remove it from the targets before reapplying.
            this.InAction = false;
        }
    }

    // ConditionType에 의해 Check 되었을경우 Apply한다.
    public virtual void ApplyPassive()
    {
        // This is the same gate as in AddConditionCount, so ReapplyPassive on a level-0 passive or
        // with a disabled owner also does nothing.
        if (this.level == 0 || this.owner.EnableOwner() == false)
            return;

        // The owner is told before any target is touched.
        this.owner.StartPassive(this);

        // 만약 현재 Action 되고 있다면 Restart한다.
        if (this.InAction)
        {
            // The timer is stopped only for a timed passive with time still pending, so the
            // restart below does not also get ended by the old callback.
            if (this.time > 0 && this.m_updateTimer.RemainTime > 0)
                this.m_updateTimer.Stop();

            // Removes the previous application from each target before reapplying, so one trigger
            // never leaves the effect on a target twice.
            for (int index = 0; index < this.m_targets.Count; index++)
            {
                if (this.m_targets[index].IsApplied(this))
                {
                    this.m_targets[index].EndPassive(this);
                }
            }

            this.InAction = false;
        }

        // Every target gets the effect, whether or not it reported it applied before.
        for (int index = 0; index < this.m_targets.Count; index++)
        {
            this.m_targets[index].ToTarget(this);
        }

        // Always set here, even for types whose playEndActionTimer call clears it right
        // afterwards.
        this.InAction = true;
        this.checkAndSendPassiveStatusChangedAboutPetStatsEvent();
    }

    // 패시브 매니져에 의해서만 호출되어야 하며, TimeType == Infinity 경우 User의 의지에 의해 호출될 수 있다.
    public void EndPassive()
    {
        // Stops a pending timer so its callback cannot end the passive a second time.
        if (this.InAction)
        {
            if (this.time > 0 && this.m_updateTimer.RemainTime > 0)
                this.m_updateTimer.Stop();

            this.InAction = false;
        }

        // Runs even when InAction was already false and relies on each target's IsApplied, so it
        // also removes effects applied by paths that cleared InAction.
        for (int index = 0; index < this.m_targets.Count; index++)
        {
            if (this.m_targets[index].IsApplied(this))
            {
                this.m_targets[index].EndPassive(this);
            }
        }

        // Listeners are notified even if nothing was removed.
        this.checkAndSendPassiveStatusChangedAboutPetStatsEvent();
    }
    #endregion

    #region game target calc
    /// <summary>
    /// Rebuilds m_targets from the current singletons. The list is a snapshot and does not follow
    /// later changes to the team, equipment or dungeon.
    /// </summary>
    public void SetTargets()
    {
        // Clearing first means a passive whose type matches no case ends up with no targets.
        this.m_targets.Clear();

        switch (this.targetType)
        {
            // game (System)
            case PassiveTargetType.kGameSpeed_Fix:
            case PassiveTargetType.kGameSpeed_Add:
                // The time manager singleton itself receives game-speed effects.
                this.m_targets.Add(TMonoSingleton<ClientTimeManager>.Instance);
                break;

            // normaldungeon
            case PassiveTargetType.kGoldGain_Time:
                // Gold-over-time effects go to the normal dungeon object.
                this.m_targets.Add(TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon());
                break;

            // user
            case PassiveTargetType.kGoldenKeyGain_Reincarnation:
            case PassiveTargetType.kSoulStone_DungeonClear:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_AllType:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Hammer:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Sword:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Bow:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Wand:
            case PassiveTargetType.kGoldGain_GoldDungeonClear:
            case PassiveTargetType.kSoulStoneGain_SellPet:
            case PassiveTargetType.kSoulStoneGain_SellTreasure:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_AllType:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Hammer:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Sword:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Bow:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Wand:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_AllType:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Hammer:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Sword:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Bow:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Wand:
            case PassiveTargetType.kSoulStoneConsumption_PurchaseTreasure:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_AllType:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Hammer:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Sword:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Bow:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Wand:
            case PassiveTargetType.kGoldConsumption_AllEquipmentAndCharacterPassive:
            case PassiveTargetType.kGoldConsumption_AllEquipment:
            case PassiveTargetType.kGoldConsumption_Weapon:
            case PassiveTargetType.kGoldConsumption_Armor:
            case PassiveTargetType.kGoldConsumption_CharacterPassive:
            case PassiveTargetType.kDeathPetReviveTime_AllType:
            case PassiveTargetType.kDeathPetReviveTime_Hammer:
            case PassiveTargetType.kDeathPetReviveTime_Sword:
            case PassiveTargetType.kDeathPetReviveTime_Bow:
            case PassiveTargetType.kDeathPetReviveTime_Wand:
            case PassiveTargetType.kFeverDuration:    // 급행 시간 증가량 (option% 만큼)
            case PassiveTargetType.kOfflineRewardSpeed:     // 방치보상 재획득시간 (opotion% 만큼)
                // Currency, cost, revive, fever and offline reward effects all target the user
                // player object.
                this.m_targets.Add(TMonoSingleton<UserManager>.Instance.userPlayer);
                break;

            // character ( combinework )
            case PassiveTargetType.kCharacterAttack_AllType:
            case PassiveTargetType.kCharacterHealth_AllType:
            case PassiveTargetType.kCurrentCharacterHealth:
            case PassiveTargetType.kCharacterAttackSpeed_AllType:
            case PassiveTargetType.kCharacterCriticalChance_AllType:
            case PassiveTargetType.kCharacterCriticalDamage_AllType:
            case PassiveTargetType.kCastingCharacterActiveSkill:
                // The character types take the first creature in the group as the character; an
                // empty group leaves the list empty.
                if (TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures().Count > 0)
                {
                    this.m_targets.Add(TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures()[0]);
                }
                break;

            // character ( combine )
            case PassiveTargetType.kCharacterAttack_Hammer:
            case PassiveTargetType.kCharacterHealth_Hammer:
            case PassiveTargetType.kCurrentCharacterHealth_Hammer:
            case PassiveTargetType.kCharacterAttackSpeed_Hammer:
            case PassiveTargetType.kCharacterCriticalChance_Hammer:
            case PassiveTargetType.kCharacterCriticalDamage_Hammer:
                if (TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures().Count > 0)
                {
                    // A weapon-specific character effect is added only when the hero's symbol
                    // matches the case's weapon kind, here hammer.
                    var character = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures()[0] as Character;
                    if (character.Hero.data.symbol == SymbolType.kHammer)
                    {
                        this.m_targets.Add(character);
                    }
                }
                break;

            case PassiveTargetType.kCharacterAttack_Sword:
            case PassiveTargetType.kCharacterHealth_Sword:
            case PassiveTargetType.kCurrentCharacterHealth_Sword:
            case PassiveTargetType.kCharacterAttackSpeed_Sword:
            case PassiveTargetType.kCharacterCriticalChance_Sword:
            case PassiveTargetType.kCharacterCriticalDamage_Sword:
                if (TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures().Count > 0)
                {
                    var character = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures()[0] as Character;
                    // Same check, for sword.
                    if (character.Hero.data.symbol == SymbolType.kSword)
                    {
                        this.m_targets.Add(character);
                    }
                }
                break;

            case PassiveTargetType.kCharacterAttack_Bow:
            case PassiveTargetType.kCharacterHealth_Bow:
            case PassiveTargetType.kCurrentCharacterHealth_Bow:
            case PassiveTargetType.kCharacterAttackSpeed_Bow:
            case PassiveTargetType.kCharacterCriticalChance_Bow:
            case PassiveTargetType.kCharacterCriticalDamage_Bow:
                if (TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures().Count > 0)
                {
                    var character = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures()[0] as Character;
                    // Same check, for bow.
                    if (character.Hero.data.symbol == SymbolType.kBow)
                    {
                        this.m_targets.Add(character);
                    }
                }
                break;

            case PassiveTargetType.kCharacterAttack_Wand:
            case PassiveTargetType.kCharacterHealth_Wand:
            case PassiveTargetType.kCurrentCharacterHealth_Wand:
            case PassiveTargetType.kCharacterAttackSpeed_Wand:
            case PassiveTargetType.kCharacterCriticalChance_Wand:
            case PassiveTargetType.kCharacterCriticalDamage_Wand:
                if (TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures().Count > 0)
                {
                    var character = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures()[0] as Character;
                    // Same check, for wand.
                    if (character.Hero.data.symbol == SymbolType.kWand)
                    {
                        this.m_targets.Add(character);
                    }
                }
                break;

            // all pet
            case PassiveTargetType.kPetAttack_AllType:
            case PassiveTargetType.kPetHealth_AllType:
            case PassiveTargetType.kCurrentPetHealth_AllType:
            case PassiveTargetType.kPetAttackSpeed_AllType:
                // When the group holds one creature or none, the loop below adds nothing.
                var creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                
                // 여기서 1이상 예외 처리된 이유는 1번이 캐릭터일수 있는 여지가 있음.
                for (int index = 1; index < creatures.Count; index++)
                {
                    this.m_targets.Add(creatures[index]);
                }
                break;

            case PassiveTargetType.kPetAttack_Hammer:
            case PassiveTargetType.kPetHealth_Hammer:
            case PassiveTargetType.kCurrentPetHealth_Hammer:
            case PassiveTargetType.kPetAttackSpeed_Hammer:

                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                for (int index = 1; index < creatures.Count; index++)
                {
                    // Each pet from index 1 on is cast to PetCreature and added only if its symbol
                    // matches the weapon kind, here hammer.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kHammer)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Sword:
            case PassiveTargetType.kPetHealth_Sword:
            case PassiveTargetType.kCurrentPetHealth_Sword:
            case PassiveTargetType.kPetAttackSpeed_Sword:
                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                for (int index = 1; index < creatures.Count; index++)
                {
                    // Same filter, for sword.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kSword)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Bow:
            case PassiveTargetType.kPetHealth_Bow:
            case PassiveTargetType.kCurrentPetHealth_Bow:
            case PassiveTargetType.kPetAttackSpeed_Bow:
                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                for (int index = 1; index < creatures.Count; index++)
                {
                    // Same filter, for bow.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kBow)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Wand:
            case PassiveTargetType.kPetHealth_Wand:
            case PassiveTargetType.kCurrentPetHealth_Wand:
            case PassiveTargetType.kPetAttackSpeed_Wand:
                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                for (int index = 1; index < creatures.Count; index++)
                {
                    // Same filter, for wand.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kWand)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            // pet
            case PassiveTargetType.kCurrentPetAttack:
            case PassiveTargetType.kCurrentPetMaxHealth:
            case PassiveTargetType.kCurrentPetHealth:
            case PassiveTargetType.kCurrentPetAttackSpeed:
            case PassiveTargetType.kDeathCurrentPetReviveTime:
                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                for (int index = 1; index < creatures.Count; index++)
                {
                    var pet = creatures[index] as PetCreature;
                    // Only a pet whose Pet has the same owner type and owner id as this passive's
                    // owner is added, so the effect goes to the pet the passive belongs to.
                    // Creatures that are not PetCreature are skipped by the null check.
                    if (pet != null && pet.Pet.GetOwnerId() == this.owner.GetOwnerId() && pet.Pet.GetOwnerType() == this.owner.GetOwnerType())
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            // all creature (pet game target object가 있기 때문에 이를 배제시킴)
            case PassiveTargetType.kUserCreatureAttackPower:
            case PassiveTargetType.kUserCreatureHealth:
            case PassiveTargetType.kUserCreatureAttackSpeed:
            case PassiveTargetType.kUserCreatureMoveSpeed:
                creatures = TMonoSingleton<UserManager>.Instance.userPlayer.GetCreatureGroup().GetCreatures();
                // Starts at index 0, so the character at the front of the group is included along
                // with every pet.
                for (int index = 0; index < creatures.Count; index++)
                {
                    this.m_targets.Add(creatures[index]);
                }
                break;

            // equipment
            case PassiveTargetType.kCurrentWeaponStat:
                // Looks up the equipped weapon slot; an empty slot adds no target.
                var weapon = TMonoSingleton<UserManager>.Instance.userPlayer.userEquipment.equipments[EquipmentType.kWeapon];
                if (weapon != null)
                    this.m_targets.Add(weapon);

                break;

            case PassiveTargetType.kCurrentArmorStat:
                // Same as the weapon slot, for the armor slot.
                var armor = TMonoSingleton<UserManager>.Instance.userPlayer.userEquipment.equipments[EquipmentType.kArmor];
                if (armor != null)
                    this.m_targets.Add(armor);
                break;

            // dungeon enemy all
            case PassiveTargetType.kGoldGain_KillEnemy:
            case PassiveTargetType.kCurrentDungeonEnemyAttack_All:
            case PassiveTargetType.kCurrentDungeonEnemyHealth_All:
                // Enemy-related effects target whichever dungeon is current when SetTargets runs.
                this.m_targets.Add(TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon());
                break;

        }
    }
    #endregion

    // 펫 전투력 관련 소스 풀 전투력으로 업데이트 하기 위해 건들지 않는게 좋을듯?
    private void checkAndSendPassiveStatusChangedAboutPetStatsEvent()
    {
        // Only attack and health types for creatures and pets raise the event. Attack speed,
        // current health and move speed types do not.
        if (this.targetType == PassiveTargetType.kUserCreatureAttackPower ||
            this.targetType == PassiveTargetType.kPetAttack_AllType ||
            this.targetType == PassiveTargetType.kPetAttack_Hammer ||
            this.targetType == PassiveTargetType.kPetAttack_Sword ||
            this.targetType == PassiveTargetType.kPetAttack_Bow ||
            this.targetType == PassiveTargetType.kPetAttack_Wand ||
            this.targetType == PassiveTargetType.kCurrentPetAttack ||
            this.targetType == PassiveTargetType.kUserCreatureHealth ||
            this.targetType == PassiveTargetType.kPetHealth_AllType ||
            this.targetType == PassiveTargetType.kPetHealth_Hammer ||
            this.targetType == PassiveTargetType.kPetHealth_Sword ||
            this.targetType == PassiveTargetType.kPetHealth_Bow ||
            this.targetType == PassiveTargetType.kPetHealth_Wand ||
            this.targetType == PassiveTargetType.kCurrentPetMaxHealth)
        {
            // The event is raised only when at least one listener is subscribed.
            if (PassiveStatusChangedAboutPetStats != null)
                PassiveStatusChangedAboutPetStats();
        }
    }

    #region cooltime
    private void setNextCooltime()
    {
        // The cooldown is data.cooltime seconds from now. Example: 30 blocks AddConditionCount for
        // 30 seconds, and 0 leaves it ready at once.
        this.cooltime = DateTime.Now.AddSeconds(this.data.cooltime);
    }

    public void ResetCooltime()
    {
        // Lets the very next AddConditionCount count toward the condition.
        this.cooltime = DateTime.Now;
    }
    #endregion

    public static bool IsEqual(Passive passive1, Passive passive2)
    {
        // Identity uses the same three parts as GetInstanceKey, so level and active state are
        // ignored. Both arguments and their owners are dereferenced.
        return passive1.id == passive2.id && passive1.owner.GetOwnerType() == passive2.owner.GetOwnerType() && passive1.owner.GetOwnerId() == passive2.owner.GetOwnerId();
    }

    #region petwar target calc
    /// <summary>
    /// 펫전용 펫배틀 모드 타겟
    /// </summary>
    public void SetPetWarModeTargets(Player player)
    {
        // Pet battle version of SetTargets. It draws creatures from the given player instead of
        // the user singleton and leaves empty every non-pet and non-system category.
        this.m_targets.Clear();

        switch (this.targetType)
        {
            // game (System)
            case PassiveTargetType.kGameSpeed_Fix:
            case PassiveTargetType.kGameSpeed_Add:
                this.m_targets.Add(TMonoSingleton<ClientTimeManager>.Instance);
                break;

            // normaldungeon
            case PassiveTargetType.kGoldGain_Time:
                // No target in pet battle mode; applying such a passive there only notifies its
                // owner.
                break;

            // user
            case PassiveTargetType.kGoldenKeyGain_Reincarnation:
            case PassiveTargetType.kSoulStone_DungeonClear:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_AllType:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Hammer:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Sword:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Bow:
            case PassiveTargetType.kGradeUpStoneGain_DungeonClear_Wand:
            case PassiveTargetType.kGoldGain_GoldDungeonClear:
            case PassiveTargetType.kSoulStoneGain_SellPet:
            case PassiveTargetType.kSoulStoneGain_SellTreasure:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_AllType:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Hammer:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Sword:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Bow:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Wand:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_AllType:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Hammer:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Sword:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Bow:
            case PassiveTargetType.kSoulStoneConsumption_PurchasePet_Wand:
            case PassiveTargetType.kSoulStoneConsumption_PurchaseTreasure:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_AllType:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Hammer:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Sword:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Bow:
            case PassiveTargetType.kGradeUpCurrencyConsumption_GradeUpPet_Wand:
            case PassiveTargetType.kGoldConsumption_AllEquipmentAndCharacterPassive:
            case PassiveTargetType.kGoldConsumption_AllEquipment:
            case PassiveTargetType.kGoldConsumption_Weapon:
            case PassiveTargetType.kGoldConsumption_Armor:
            case PassiveTargetType.kGoldConsumption_CharacterPassive:
            case PassiveTargetType.kDeathPetReviveTime_AllType:
            case PassiveTargetType.kDeathPetReviveTime_Hammer:
            case PassiveTargetType.kDeathPetReviveTime_Sword:
            case PassiveTargetType.kDeathPetReviveTime_Bow:
            case PassiveTargetType.kDeathPetReviveTime_Wand:
            case PassiveTargetType.kFeverDuration:    // 급행 시간 증가량 (option% 만큼)
            case PassiveTargetType.kOfflineRewardSpeed:     // 방치보상 재획득시간 (opotion% 만큼)
                // User-level effects get no target in pet battle mode.
                break;

            // character ( combinework )
            case PassiveTargetType.kCharacterAttack_AllType:
            case PassiveTargetType.kCharacterHealth_AllType:
            case PassiveTargetType.kCurrentCharacterHealth:
            case PassiveTargetType.kCharacterAttackSpeed_AllType:
            case PassiveTargetType.kCharacterCriticalChance_AllType:
            case PassiveTargetType.kCharacterCriticalDamage_AllType:
                // Character effects are left without targets in this mode.
                break;

            // character ( combine )
            case PassiveTargetType.kCharacterAttack_Hammer:
            case PassiveTargetType.kCharacterHealth_Hammer:
            case PassiveTargetType.kCurrentCharacterHealth_Hammer:
            case PassiveTargetType.kCharacterAttackSpeed_Hammer:
            case PassiveTargetType.kCharacterCriticalChance_Hammer:
            case PassiveTargetType.kCharacterCriticalDamage_Hammer:
                break;

            case PassiveTargetType.kCharacterAttack_Sword:
            case PassiveTargetType.kCharacterHealth_Sword:
            case PassiveTargetType.kCurrentCharacterHealth_Sword:
            case PassiveTargetType.kCharacterAttackSpeed_Sword:
            case PassiveTargetType.kCharacterCriticalChance_Sword:
            case PassiveTargetType.kCharacterCriticalDamage_Sword:
                break;

            case PassiveTargetType.kCharacterAttack_Bow:
            case PassiveTargetType.kCharacterHealth_Bow:
            case PassiveTargetType.kCurrentCharacterHealth_Bow:
            case PassiveTargetType.kCharacterAttackSpeed_Bow:
            case PassiveTargetType.kCharacterCriticalChance_Bow:
            case PassiveTargetType.kCharacterCriticalDamage_Bow:
                break;

            case PassiveTargetType.kCharacterAttack_Wand:
            case PassiveTargetType.kCharacterHealth_Wand:
            case PassiveTargetType.kCurrentCharacterHealth_Wand:
            case PassiveTargetType.kCharacterAttackSpeed_Wand:
            case PassiveTargetType.kCharacterCriticalChance_Wand:
            case PassiveTargetType.kCharacterCriticalDamage_Wand:
                break;

            // all pet
            case PassiveTargetType.kPetAttack_AllType:
            case PassiveTargetType.kPetHealth_AllType:
            case PassiveTargetType.kCurrentPetHealth_AllType:
            case PassiveTargetType.kPetAttackSpeed_AllType:
                // Unlike SetTargets, counting starts at index 0, so every creature in the given
                // player's group is treated as a pet.
                var creatures = player.GetCreatureGroup().GetCreatures();

                for (int index = 0; index < creatures.Count; index++)
                {
                    this.m_targets.Add(creatures[index]);
                }
                break;

            case PassiveTargetType.kPetAttack_Hammer:
            case PassiveTargetType.kPetHealth_Hammer:
            case PassiveTargetType.kCurrentPetHealth_Hammer:
            case PassiveTargetType.kPetAttackSpeed_Hammer:

                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    // Each creature is cast to PetCreature and added only if its symbol matches
                    // the weapon kind, here hammer.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kHammer)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Sword:
            case PassiveTargetType.kPetHealth_Sword:
            case PassiveTargetType.kCurrentPetHealth_Sword:
            case PassiveTargetType.kPetAttackSpeed_Sword:
                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    // Same filter, for sword.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kSword)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Bow:
            case PassiveTargetType.kPetHealth_Bow:
            case PassiveTargetType.kCurrentPetHealth_Bow:
            case PassiveTargetType.kPetAttackSpeed_Bow:
                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    // Same filter, for bow.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kBow)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            case PassiveTargetType.kPetAttack_Wand:
            case PassiveTargetType.kPetHealth_Wand:
            case PassiveTargetType.kCurrentPetHealth_Wand:
            case PassiveTargetType.kPetAttackSpeed_Wand:
                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    // Same filter, for wand.
                    var pet = creatures[index] as PetCreature;
                    if (pet.Pet.data.symbol == SymbolType.kWand)
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            // pet
            case PassiveTargetType.kCurrentPetAttack:
            case PassiveTargetType.kCurrentPetMaxHealth:
            case PassiveTargetType.kCurrentPetHealth:
            case PassiveTargetType.kCurrentPetAttackSpeed:
            case PassiveTargetType.kDeathCurrentPetReviveTime:
                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    var pet = creatures[index] as PetCreature;
                    // As in SetTargets, only the pet owned by this passive's owner is added, but
                    // the search now includes index 0.
                    if (pet != null && pet.Pet.GetOwnerId() == this.owner.GetOwnerId() && pet.Pet.GetOwnerType() == this.owner.GetOwnerType())
                    {
                        this.m_targets.Add(creatures[index]);
                    }
                }
                break;

            // all creature (pet game target object가 있기 때문에 이를 배제시킴)
            case PassiveTargetType.kUserCreatureAttackPower:
            case PassiveTargetType.kUserCreatureHealth:
            case PassiveTargetType.kUserCreatureAttackSpeed:
            case PassiveTargetType.kUserCreatureMoveSpeed:
                // All creatures of the given player, the same as the pet-wide case in this mode.
                creatures = player.GetCreatureGroup().GetCreatures();
                for (int index = 0; index < creatures.Count; index++)
                {
                    this.m_targets.Add(creatures[index]);
                }
                break;

            // equipment
            case PassiveTargetType.kCurrentWeaponStat:
                // Equipment effects have no target in pet battle mode.
                break;

            case PassiveTargetType.kCurrentArmorStat:
                break;

            // dungeon enemy all
            case PassiveTargetType.kGoldGain_KillEnemy:
            case PassiveTargetType.kCurrentDungeonEnemyAttack_All:
            case PassiveTargetType.kCurrentDungeonEnemyHealth_All:
                // Dungeon enemy effects have no target in pet battle mode.
                break;

        }
    }
    #endregion
}
