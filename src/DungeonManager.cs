using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Keeps one dungeon per type and which of them is being played; the normal dungeon is current
/// until another is entered. When the game scene has loaded the normal dungeon starts, and each
/// frame the dungeon in play runs its players.
/// </summary>
public class DungeonManager : TMonoSingleton<DungeonManager>
{
    private Dictionary<DungeonType, Dungeon> m_dungeons = new Dictionary<DungeonType, Dungeon>();
    private DungeonType m_currentType = DungeonType.kNormal;

    public override void Initialize()
    {
        TMonoSingleton<SceneManager>.Instance.OnSceneLoaded += onSceneLoaded;
    }

    public override void Destroy()
    {
        m_dungeons.Clear();
    }

    private void onSceneLoaded(SceneType scene)
    {
        if (scene == SceneType.kGame)
            StartNormalDungeon();
    }

    public void StartNormalDungeon()
    {
        m_currentType = DungeonType.kNormal;
        GetNormalDungeon().Start();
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

    private void Update()
    {
        var dungeon = GetCurrentDungeon();
        if (dungeon.GetState() == DungeonState.kPlay)
            dungeon.Update(Time.deltaTime);
    }
}
