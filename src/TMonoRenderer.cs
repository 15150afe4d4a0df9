using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The drawn side of a game object: a root object in the scene with the loaded prefab under it,
/// animated by states of type T through the prefab's Animator. initializeAnimation gives each
/// state its clip length, as the art's clips would.
/// </summary>
public abstract class TMonoRenderer<T>
{
    protected GameObject m_rootObject;
    protected GameObject m_prefabObject;

    private Animator m_animator;
    private Dictionary<T, float> m_animationLengths = new Dictionary<T, float>();

    protected TMonoRenderer()
    {
        m_rootObject = new GameObject();
    }

    protected virtual void initializeAnimation()
    {
    }

    protected void setAnimationLength(T type, float length)
    {
        m_animationLengths[type] = length;
    }

    protected void loadPrefab(string path)
    {
        m_prefabObject = InstantiationHelper.Instantiate(Resources.Load<GameObject>(path), m_rootObject.transform);
        m_animator = m_prefabObject.GetComponent<Animator>();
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

    public Vector3 GetPosition()
    {
        return m_rootObject.transform.position;
    }

    public void SetPosition(Vector3 position)
    {
        m_rootObject.transform.position = position;
    }

    public void SetScale(Vector3 scale)
    {
        m_rootObject.transform.localScale = scale;
    }

    /// <summary>
    /// Plays the clip of the state from its start at the given speed. Without isForce a clip that
    /// is already playing goes on as it is.
    /// </summary>
    public void Play(T type, bool isForce = false, float speed = 1f)
    {
        string state = type.ToString();
        if (!isForce && m_animator.currentState == state)
            return;

        m_animator.speed = speed;
        m_animator.Play(state, 0, 0f);
    }

    /// <summary>
    /// The clip's length in seconds at speed 1; 0 for a state without a clip.
    /// </summary>
    public float GetLenth(T type)
    {
        float length;
        m_animationLengths.TryGetValue(type, out length);
        return length;
    }

    public virtual void Dispose()
    {
        Object.Destroy(m_rootObject);
    }
}
