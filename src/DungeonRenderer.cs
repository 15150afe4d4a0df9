using UnityEngine;

/// <summary>
/// The dungeon's objects in the scene: a root with a child that holds the creatures.
/// </summary>
public class DungeonRenderer
{
    private GameObject m_rootObject;
    private Transform m_creatureParent;

    public DungeonRenderer(DungeonType type)
    {
        m_rootObject = new GameObject(type.ToString());
        m_creatureParent = new GameObject("Creatures").transform;
        m_creatureParent.SetParent(m_rootObject.transform, false);
    }

    public Transform GetCreatureParent()
    {
        return m_creatureParent;
    }

    public void Dispose()
    {
        Object.Destroy(m_rootObject);
    }
}
