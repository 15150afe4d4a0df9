using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// Keeps one dungeon per type and which of them is being played; the normal dungeon is current
/// until another is entered.
/// </summary>
public class DungeonManager : TMonoSingleton<DungeonManager>
{
    private Dictionary<DungeonType, Dungeon> m_dungeons = new Dictionary<DungeonType, Dungeon>();
    private DungeonType m_currentType = DungeonType.kNormal;

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
        m_dungeons.Clear();
    }

    private Dungeon getDungeon(DungeonType type)
    {
        Dungeon dungeon;
        if (!m_dungeons.TryGetValue(type, out dungeon))
        {
            dungeon = new Dungeon(type);
            m_dungeons.Add(type, dungeon);
        }
        return dungeon;
    }

    public Dungeon GetNormalDungeon()
    {
        return getDungeon(DungeonType.kNormal);
    }

    public Dungeon GetCurrentDungeon()
    {
        return getDungeon(m_currentType);
    }
}
