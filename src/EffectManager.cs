/*
 * Keeps one object pool per placed effect type, filled by GenerateEffect and drawn from by
 * GetEffect. Each pool gets this class's delegates to create an effect from a Resources prefab
 * named after its type, test if it is free, activate and play it, and destroy it. GenerateEffect
 * must run before GetEffect returns anything.
 */
using PelbeLor.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;

public class EffectManager : TMonoSingleton<EffectManager>
{
    Dictionary<EffectType, ObjectPool<EffectFunc>> m_pool;

    // 코드상에서 컴포넌트 추가되는 객체는 preserve가 추가되지 않으면 접근이 안되는것 같습니다.
    [Preserve]
    public EffectManager() { }

    public override void Initialize()
    {
    }

    public void GenerateEffect()
    {
        m_pool = new Dictionary<EffectType, ObjectPool<EffectFunc>>();
        // An active object with exactly this name must exist in the scene, or reading its
        // transform fails.
        Transform parent = GameObject.Find("UIEffectParent").transform;

        foreach (EffectType elem in Enum.GetValues(typeof(EffectType)))
        {
            // 배치되지 않는 이펙트는 제외
            if (elem == EffectType.UI_EFFECT ||
                elem == EffectType.PASSIVE_EFFECT)
                continue;

            //시퀀스 생성중 버프버튼을 미리 누르면 빈 이펙트를 생성합니다 선처리.
            if (elem == EffectType.attack_up)
            {
                var isUIAttackUp = elem > EffectType.UI_EFFECT;
                m_pool.Add(elem, new ObjectPool<EffectFunc>(8, Reusable, getCreateFunc(elem, isUIAttackUp ? parent : null), ResetEffect, DestroyEffect));
                continue;
            }

            // Relies on enum order: types declared after UI_EFFECT get the UI parent, earlier ones
            // get no parent.
            bool isUIEffect = elem > EffectType.UI_EFFECT;

            m_pool.Add(elem, new ObjectPool<EffectFunc>(5, Reusable, getCreateFunc(elem, isUIEffect ? parent : null), ResetEffect, DestroyEffect));
        }
    }

    Func<EffectFunc> getCreateFunc(EffectType type, Transform parent)
    {
        return (() =>
        {
            EffectFunc effect = InstantiationHelper.Instantiate<EffectFunc>(getEffectPrefab(type), parent, false);
            effect.gameObject.SetActive(false);
            effect.Initialize(parent, type);
            return effect;
        });
    }

    bool Reusable(EffectFunc effect)
    {
        // A null effect counts as not reusable.
        return effect != null ? effect.IsFree() : false;
    }

    GameObject getEffectPrefab(EffectType type)
    {
        // Resources.Load returns null when no prefab matches the type name.
        return Resources.Load<GameObject>(string.Format("{0}", type.ToString()));
    }

    void ResetEffect(EffectFunc effect)
    {
        effect.gameObject.SetActive(true);
        effect.Play();
    }

    void DestroyEffect(EffectFunc effect)
    {
        UnityEngine.GameObject.Destroy(effect.gameObject);
    }

    public EffectFunc GetEffect(EffectType type)
    {
        // Returns null before GenerateEffect runs, and for UI_EFFECT and PASSIVE_EFFECT, which get
        // no pool.
        if (null != m_pool && m_pool.ContainsKey(type))
            return m_pool[type].PopObject();

        return null;
    }

    public override void Destroy() { }
}
