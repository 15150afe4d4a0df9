using System.Collections.Generic;

/// <summary>
/// A dungeon of one type: its state, the user's creatures fighting in it, and the percent
/// bonuses that passives aimed at it give to gold and to its enemies.
/// </summary>
public class Dungeon : IPassiveTarget
{
    public double goldGainTimeRate;
    public double goldGainKillEnemyRate;
    public double enemyAttackBuff;
    public double enemyHealthBuff;

    private DungeonType m_type;
    private DungeonState m_state = DungeonState.kStop;
    private bool m_shouldReset;
    private DungeonRenderer m_renderer;
    private Player m_user;
    private List<Creature> m_creatures = new List<Creature>();
    private List<Passive> m_appliedPassives = new List<Passive>();

    public Dungeon(DungeonType type)
    {
        m_type = type;
        m_renderer = new DungeonRenderer(type);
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

    public void RegisterCreatureEvents(Creature creature)
    {
        m_creatures.Add(creature);
    }

    /// <summary>
    /// The player whose health the dungeon's health bar follows.
    /// </summary>
    public void SetPlayerHealthSlider(Player player)
    {
        m_user = player;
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
                enemyAttackBuff += option;
                break;
            case PassiveTargetType.kCurrentDungeonEnemyHealth_All:
                enemyHealthBuff += option;
                break;
        }
    }

    /// <summary>
    /// The stage being played, as saved; the stores scale gold rewards by the normal dungeon's.
    /// </summary>
    public int Level
    {
        get { return ClientSaveData.LoadCurrentNormalDungeonLevel(); }
    }
}
