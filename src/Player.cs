/*
 * Defines the shared base for battle participants and the factory that builds them. A Player owns
 * a creature group built from PlayerInfo and a state controller, keeps kill, death, attack and
 * play-time tallies, and leaves targeting, passive handling and rewards to subclasses.
 * PlayerFactory maps each PlayerType to a creator that constructs the subclass and registers its
 * enter and play state processors, so a player returned by CreatePlayer has those states available
 * at once.
 */
using PelbeLor.Library;
using System;
using System.Collections.Generic;

public abstract class Player : IStatable<PlayerState>, IDisposable, IPassiveTarget
{
    protected CreatureGroup m_creatureGroup;
    private bool m_isDisposed;
    protected PlayerInfo m_info;
    protected TStateController<PlayerState> m_stateController;

    protected long m_killCount;
    protected long m_deathCount;
    protected long m_attackCount;
    protected long m_criticalAttackCount;

    protected double m_playTime;

    /// <summary>
    /// Only the kill count and play time are reset explicitly; the other counters start at their
    /// default of zero.
    /// </summary>
    public Player(PlayerInfo info)
    {
        m_stateController = new TStateController<PlayerState>();
        m_creatureGroup = new CreatureGroup(info.creatureInfos);
        m_isDisposed = false;

        m_killCount = 0;
        m_playTime = 0;

        m_info = info;
    }

    public abstract double GetRewardCost(MonsterPosGroupData posGroupData, out CostType costType);
    public abstract void updatePlayTime(double dt);
    public abstract bool ToTarget(Passive passive);
    public abstract bool EndPassive(Passive passive);
    public abstract bool IsApplied(Passive passive);

    #region IDisposable Interface Methods

    /// <summary>
    /// Guarded by a flag, so repeated calls do nothing; creatures are disposed before the state
    /// controller.
    /// </summary>
    public virtual void Dispose()
    {
        if (m_isDisposed)
        {
            return;
        }

        foreach (var creature in m_creatureGroup.GetCreatures())
        {
            creature.Dispose();
        }

        m_stateController.Dispose();

        m_isDisposed = true;
    }

    #endregion

    #region IStatable Interface Methods

    public TStateController<PlayerState> GetStateController()
    {
        return m_stateController;
    }

    public PlayerState GetState()
    {
        return m_stateController.CurrentState;
    }

    public IStateProcessor ChangeState(PlayerState state, bool isForce = false)
    {
        return m_stateController.ChangeState(state, isForce);
    }

    #endregion

    public CreatureGroup GetCreatureGroup()
    {
        return m_creatureGroup;
    }

    public PlayerInfo GetPlayerInfo()
    {
        return m_info;
    }

    public virtual void AddKillCount()
    {
        m_killCount += 1;
    }

    public virtual void DieCreature(Creature creature)
    {
        m_deathCount += 1;
    }

    public virtual void AddAttackCount(Creature creature)
    {
        m_attackCount += 1;
    }

    public virtual void AddCriticalAttackCount(Creature creature)
    {
        m_criticalAttackCount += 1;
    }

    /// <summary>
    /// Adds to the running total first, then calls the subclass hook with the same delta.
    /// </summary>
    public void AddPlayTime(double seconds)
    {
        m_playTime += seconds;
        updatePlayTime(seconds);
    }
}

public class PlayerFactory
{
    /// <summary>
    /// Filled once in the static constructor; both dungeon enemy types share the monster creator.
    /// </summary>
    private static Dictionary<PlayerType, Func<PlayerInfo, Player>> m_createFunc;

    static PlayerFactory()
    {
        m_createFunc = new Dictionary<PlayerType, Func<PlayerInfo, Player>>();
        m_createFunc[PlayerType.kUser] = createUserPlayer;
        m_createFunc[PlayerType.kNormalDungeonEnemy] = createMonsterPlayer;
        m_createFunc[PlayerType.kGoldDungeonEnemy] = createMonsterPlayer;
        m_createFunc[PlayerType.kPet] = createPetPlayer;
    }

    /// <summary>
    /// A PlayerType with no registered creator makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public static Player CreatePlayer(PlayerInfo info)
    {
        return m_createFunc[info.type].Invoke(info);
    }

    private static Player createUserPlayer(PlayerInfo info)
    {
        var returnValue = new UserPlayer(info);

        var stateController = returnValue.GetStateController();
        stateController.AddState(PlayerState.kEnter, new UserEnterProcessor(returnValue));
        stateController.AddState(PlayerState.kPlay, new PlayerPlayProcessor(returnValue));

        return returnValue;
    }

    private static Player createMonsterPlayer(PlayerInfo info)
    {
        var returnValue = new NormalMonsterPlayer(info);

        var stateController = returnValue.GetStateController();
        stateController.AddState(PlayerState.kEnter, new NormalMonsterEnterProcessor(returnValue));
        stateController.AddState(PlayerState.kPlay, new PlayerPlayProcessor(returnValue));

        return returnValue;
    }

    private static Player createPetPlayer(PlayerInfo info)
    {
        var returnValue = new PetPlayer(info);

        var stateController = returnValue.GetStateController();
        stateController.AddState(PlayerState.kEnter, new PetPlayerEnterProcessor(returnValue));
        stateController.AddState(PlayerState.kPlay, new PlayerPlayProcessor(returnValue));

        return returnValue;
    }
}
