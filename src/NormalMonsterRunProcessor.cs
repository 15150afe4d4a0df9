/// <summary>
/// Run state for a normal monster: Begin stores the creatures of the dungeon's enemy group and
/// plays the looping run animation. Update does nothing, so the monster does not move in this
/// state.
/// </summary>
public class NormalMonsterRunProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    private System.Collections.Generic.List<Creature> m_targetList;

    public NormalMonsterRunProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        // The group's own list is stored here, not a copy.
        m_targetList = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetEnemy().GetCreatureGroup().GetCreatures();
        m_parent.GetRenderer().Play(CreatureAnimationType.kRun, true);
    }

    public void Update(float dt)
    {
    }

    public void End()
    {
    }

    public bool IsInterruptable()
    {
        return true;
    }
    public void Pause(float time)
    {
    }
}
