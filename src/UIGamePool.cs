/*
 * Holds named GameObject pools. Intialize creates the dictionary, AddPool registers one pool per
 * key, and NextFreeObject pops from that key's pool and returns component T.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library;
using System.Collections.Generic;
using System;

public class UIGamePool : MonoBehaviour
{
    /// <summary>
    /// Null until Intialize runs, so calling AddPool or NextFreeObject before it throws
    /// NullReferenceException.
    /// </summary>
    private Dictionary<string, ObjectPool<GameObject>> m_gameUIPool;
    public Transform uiParent;
    public Transform objectParent;

    public void Intialize()
    {
        m_gameUIPool = new Dictionary<string, ObjectPool<GameObject>>();
    }

    public void AddPool(string key, int defaultCount, Func<GameObject,bool> Reuser, Func<GameObject> CreateFunc, Action<GameObject> InitializeFunc, Action<GameObject> Destroyer)
    {
        // Dictionary.Add throws ArgumentException on a duplicate key.
        m_gameUIPool.Add(key, new ObjectPool<GameObject>(defaultCount, Reuser, CreateFunc, InitializeFunc, Destroyer));
    }

    public T NextFreeObject<T>(string key)
    {
        // An unknown key throws KeyNotFoundException.
        return m_gameUIPool[key].PopObject().GetComponent<T>();
    }
}
