using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// A dungeon of one type: its state, its two players, and the bonuses that passives aimed at it
/// give to gold (in percent) and to its enemies (as multipliers). The normal dungeon plays stage
/// after stage: the user's saved party against the stage's monster group, each kill paying gold,
/// one stage further at each clear.
/// </summary>
public class Dungeon : IPassiveTarget
{
    public double goldGainTimeRate;
    public double goldGainKillEnemyRate;
    public double enemyAttackBuff = 1;
    public float enemyAttackSpeedBuff = 1f;
    public double enemyHealthBuff = 1;

    private DungeonType m_type;
    private DungeonState m_state = DungeonState.kStop;
    private bool m_shouldReset;
    private int m_level;
    private DungeonRenderer m_renderer;
    private Player m_user;
    private Player m_enemy;
    private MonsterPosGroupData m_posGroupData;
    private List<Passive> m_appliedPassives = new List<Passive>();

    public Dungeon(DungeonType type)
    {
        m_type = type;
    }

    public int Level
    {
        get { return m_level; }
    }

    public DungeonType GetDungeonType()
    {
        return m_type;
    }

    public DungeonState GetState()
    {
        return m_state;
    }

    public void ChangeState(DungeonState state)
    {
        m_state = state;
    }

    /// <summary>
    /// Whether the dungeon starts its stage over when it next plays.
    /// </summary>
    public void ShouldReset(bool reset)
    {
        m_shouldReset = reset;
    }

    public DungeonRenderer GetRenderer()
    {
        return m_renderer;
    }

    public Player GetUser()
    {
        return m_user;
    }

    public Player GetEnemy()
    {
        return m_enemy;
    }

    /// <summary>
    /// Plays from the stage the user reached: the saved party enters against the stage's monster
    /// group. Started again, it begins anew with a fresh party, group and scene objects.
    /// </summary>
    public void Start()
    {
        var userManager = TMonoSingleton<UserManager>.Instance;

        if (m_renderer != null)
            m_renderer.Dispose();
        m_renderer = new DungeonRenderer(m_type);

        if (m_enemy != null)
            m_enemy.Dispose();
        TMonoSingleton<MonsterGroupManager>.Instance.ClearMonsterRenderers();
        userManager.DisableCurrentParty();

        m_level = ClientSaveData.LoadCurrentNormalDungeonLevel();
        m_user = userManager.userPlayer;
        userManager.ChangeUserParty(DungeonType.kNone, m_type, userManager.playerPartyData.PartyMembers[m_type].creatureIds);
        m_user.ChangeState(PlayerState.kEnter);
        enterStage();

        m_state = DungeonState.kPlay;
    }

    /// <summary>
    /// The monsters of the current level enter, made stronger by the level's adjustment.
    /// </summary>
    private void enterStage()
    {
        var logicData = TMonoSingleton<LogicDataManager>.Instance;
        m_posGroupData = logicData.MonsterPosGroupDataStorage.DungeonTypeMonsterPosGroupDataDict[m_type].Find(x => m_level <= x.last_stage_id);
        var monsters = logicData.MonsterGroupDataStorage.MonsterGroupDataDict[m_posGroupData.monster_group_id].monsters;
        var storyData = logicData.BattleStoryDataStorage.BattleStoryDataDict[1];
        double attackRate, healthRate;
        logicData.MonsterPosGroupDataStorage.GetAdjustDungeonLevelValue(m_type, m_level, out attackRate, out healthRate);

        TMonoSingleton<MonsterGroupManager>.Instance.UpdateMonsterRenderers(m_posGroupData);

        var info = new PlayerInfo { type = PlayerType.kNormalDungeonEnemy };
        for (int i = 0; i < m_posGroupData.monster_count; ++i)
        {
            var creatureInfo = new CreatureInfo();
            creatureInfo.type = CreatureType.kNormalMonster;
            creatureInfo.id = monsters[i];
            creatureInfo.attack = new BigInteger((storyData.monster_attack * attackRate).ToString("0"), 10);
            creatureInfo.health = new BigInteger((storyData.monster_hp * healthRate * enemyHealthBuff).ToString("0"), 10);
            info.creatureInfos.Add(creatureInfo);
        }

        m_enemy = PlayerFactory.CreatePlayer(info);
        foreach (var creature in m_enemy.GetCreatureGroup().GetCreatures())
            RegisterCreatureEvents(creature);
        m_enemy.ChangeState(PlayerState.kEnter);
    }

    /// <summary>
    /// The last monster gone clears the stage: the level is saved as cleared and the next one's
    /// monsters enter.
    /// </summary>
    private void clearStage()
    {
        var userManager = TMonoSingleton<UserManager>.Instance;
        if (m_level > userManager.LastClearNormalDungeonLevel)
        {
            userManager.LastClearNormalDungeonLevel = m_level;
            ClientSaveData.SaveLastNormalDungeonLevel(m_level);
        }

        var passives = userManager.userPlayer.userPassive.GetPassives(PassiveConditionType.kNormalDungeonStageClearRate);
        for (int i = 0; i < passives.Count; ++i)
            passives[i].AddConditionCount(1);

        m_level += 1;
        ClientSaveData.SaveCurrentNormalDungeonLevel(m_level);

        m_enemy.Dispose();
        enterStage();
    }

    public void Update(float dt)
    {
        m_user.GetStateController().Update(dt);
        m_enemy.GetStateController().Update(dt);
    }

    public void RegisterCreatureEvents(Creature creature)
    {
        creature.Died += onCreatureDied;
    }

    /// <summary>
    /// A monster's death pays its kill reward, raised by the kill gold passives; a fallen pet
    /// starts its revive time.
    /// </summary>
    private void onCreatureDied(Creature creature)
    {
        if (creature.IsEnemy())
        {
            m_user.AddKillCount();

            CostType costType;
            double reward = m_enemy.GetRewardCost(m_posGroupData, out costType);
            TMonoSingleton<UserManager>.Instance.AddCost(costType, reward + reward * goldGainKillEnemyRate * 0.01);

            if (m_enemy.GetCreatureGroup().GetCreatures().TrueForAll(x => x.m_isDisposed))
                clearStage();
        }
        else
        {
            m_user.DieCreature(creature);

            var pet = creature as PetCreature;
            if (pet != null)
                pet.Pet.Die();
        }
    }

    /// <summary>
    /// The nearest living creature of the other side, or null when none is left.
    /// </summary>
    public Creature GetNearestOpponent(Creature creature)
    {
        var opponents = (creature.IsEnemy() ? m_user : m_enemy).GetCreatureGroup().GetCreatures();
        var position = creature.GetRenderer().GetPosition();

        Creature nearest = null;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < opponents.Count; ++i)
        {
            if (opponents[i].m_isDisposed || opponents[i].IsDie())
                continue;

            float distance = Vector2.Distance(position, opponents[i].GetRenderer().GetPosition());
            if (distance < nearestDistance)
            {
                nearest = opponents[i];
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Puts an entering creature in the dungeon at its place, with its symbol mark.
    /// </summary>
    public void PlaceCreature(Creature creature, Vector3 position)
    {
        creature.GetRenderer().GetTransform().SetParent(m_renderer.GetCreatureParent(), false);
        creature.GetRenderer().SetPosition(position);
        creature.AttachSymbolMarkUI();
    }

    public void AttachHealthSlider(Creature creature)
    {
        creature.AttachHealthSlider();
    }

    /// <summary>
    /// Every creature of the player shows its health bar from now on.
    /// </summary>
    public void SetPlayerHealthSlider(Player player)
    {
        foreach (var creature in player.GetCreatureGroup().GetCreatures())
            creature.AttachHealthSlider();
    }

    public bool ToTarget(Passive passive)
    {
        m_appliedPassives.Add(passive);
        adjust(passive, passive.option);
        return true;
    }

    public bool EndPassive(Passive passive)
    {
        m_appliedPassives.Remove(passive);
        adjust(passive, -passive.option);
        return true;
    }

    public bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }

    private void adjust(Passive passive, double option)
    {
        switch (passive.targetType)
        {
            case PassiveTargetType.kGoldGain_Time:
                goldGainTimeRate += option;
                break;
            case PassiveTargetType.kGoldGain_KillEnemy:
                goldGainKillEnemyRate += option;
                break;
            case PassiveTargetType.kCurrentDungeonEnemyAttack_All:
                enemyAttackBuff += option * 0.01;
                break;
            case PassiveTargetType.kCurrentDungeonEnemyHealth_All:
                enemyHealthBuff += option * 0.01;
                break;
        }
    }
}
