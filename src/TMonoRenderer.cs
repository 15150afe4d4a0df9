using UnityEngine;

/// <summary>
/// The drawn side of a game object: a root object in the scene with the loaded prefab under it,
/// animated by states of type T.
/// </summary>
public abstract class TMonoRenderer<T>
{
    protected GameObject m_rootObject;
    protected GameObject m_prefabObject;

    protected TMonoRenderer()
    {
        m_rootObject = new GameObject();
    }

    protected virtual void initializeAnimation()
    {
    }

    public GameObject GetRootObject()
    {
        return m_rootObject;
    }

    public GameObject GetPrefabObject()
    {
        return m_prefabObject;
    }

    public Transform GetTransform()
    {
        return m_rootObject.transform;
    }

    public virtual void Dispose()
    {
        Object.Destroy(m_rootObject);
    }
}
