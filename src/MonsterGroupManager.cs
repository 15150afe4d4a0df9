/*
 * Keeps a pool of monster renderers so they can be built ahead of time and reused instead of
 * created on each use. UpdateMonsterRenderers brings the pool in line with one position group: it
 * keeps one renderer per listed monster, creates any missing ones, and destroys the rest.
 * GetFreeMonsterRenderer and FreeMonsterRenderer then check renderers out and back in using each
 * entry's isFree flag, enabling and disabling their root objects. All methods share
 * m_monsterRenderers, which exists only after Initialize has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// monster renderer의 할당이 많아지는걸 막기 위하여 할당을 미리 할수 있도록 한다.
/// </summary>
public class MonsterGroupManager : PelbeLor.Library.TMonoSingleton<MonsterGroupManager>
{
    public const int maxMonsterRenderer = 20;
    /// <summary>
    /// Pool entries; the same monster id can appear more than once, one entry per renderer needed.
    /// </summary>
    List<MonsterRendererData> m_monsterRenderers;
    /// <summary>
    /// The group last passed to UpdateMonsterRenderers; stays null until then and is not reset by
    /// ClearMonsterRenderers.
    /// </summary>
    MonsterPosGroupData m_currentMonsterPosGroupData = null;

    public MonsterGroupManager()
    {

    }


    public override void Initialize()
    {
        m_monsterRenderers = new List<MonsterRendererData>();
    }


    public override void Destroy()
    {
    }


    public bool IsEqualGroupData(MonsterPosGroupData data)
    {
        return m_currentMonsterPosGroupData == data;
    }


    public MonsterPosGroupData GetCurrentGroupData()
    {
        return m_currentMonsterPosGroupData;
    }


    public void ClearMonsterRenderers()
    {
        for (int i = 0; i < m_monsterRenderers.Count; i++)
        {
            // Object.Destroy removes the root object at the end of the frame, not right away.
            UnityEngine.Object.Destroy(m_monsterRenderers[i].normalMonsterRenderer.GetRootObject());
        }
        m_monsterRenderers.Clear();
    }


    /// <summary>
    /// 이미 생성된 monster renderer와 그렇지 않은 renderer들을 구분하여 
    /// 생성하거나 할당해제 한다.
    /// </summary>
    /// <param name="groupData"></param>
    public void UpdateMonsterRenderers(MonsterPosGroupData groupData)
    {
        // The dictionary lookup throws for an unknown monster_group_id; it runs before the current
        // group is replaced, so the stored group is unchanged when it fails.
        var monsterGroupData = LogicDataManager.Instance.MonsterGroupDataStorage.MonsterGroupDataDict[groupData.monster_group_id];

        m_currentMonsterPosGroupData = groupData;

        // 사용여부 설정
        for (int i = 0; i < m_monsterRenderers.Count; i++)
        {
            // Marking pass: every entry starts unclaimed, and each monster in the group then
            // claims one.
            m_monsterRenderers[i].useable = false;
        }

        // 몬스터 할당
        for (int i = 0; i < monsterGroupData.monsters.Count; i++)
        {
            // Only unclaimed entries match, so a group listing the same id twice claims two
            // separate renderers. Example: pool ids [3,3,5], group [3,7]: the first 3 is claimed,
            // 7 is created, and the second 3 and 5 are removed, leaving [3,7].
            var data = m_monsterRenderers.Find(x => x.id == monsterGroupData.monsters[i] && x.useable == false);
            if (data != null)
            {
                data.useable = true;
                continue;
            }

            // New entries start with useable true, so later iterations cannot claim them again and
            // the removal pass keeps them.
            m_monsterRenderers.Add(new MonsterRendererData(monsterGroupData.monsters[i]));
        }

        // 등록되지 못한 renderer는 제거한다.
        m_monsterRenderers.ForEach(x =>
        {
            if (x.useable == false)
            {
                // DestroyImmediate destroys the object at once, before the entry is dropped from
                // the list below.
                GameObject.DestroyImmediate(x.normalMonsterRenderer.GetRootObject());
            }
        });

        m_monsterRenderers.RemoveAll(x => x.useable == false);
    }

    public MonsterRendererData GenerateMonsterRenderer(int monsterId)
    {
        MonsterRendererData data = new MonsterRendererData(monsterId);
        m_monsterRenderers.Add(data);
        return data;
    }


    public NormalMonsterRenderer GetFreeMonsterRenderer(int monsterId)
    {
        // Reuses a checked-in renderer for the same id; if there is none, the pool grows by one.
        var data = m_monsterRenderers.Find(x => x.id == monsterId && x.isFree);
        if (data == null)
        {
            data = GenerateMonsterRenderer(monsterId);
        }

        // A new entry starts free and disabled, so both new and reused entries are marked busy and
        // enabled here.
        data.isFree = false;
        data.Enable();
        return data.normalMonsterRenderer;
    }


    public void FreeMonsterRenderer(CreatureRenderer renderer)
    {
        NormalMonsterRenderer mr = renderer as NormalMonsterRenderer;
        var data = m_monsterRenderers.Find(x => x.normalMonsterRenderer == mr);

        // Freeing a renderer that is already free, or one not in the pool, does nothing.
        if (data != null && data.isFree == false)
        {
            data.isFree = true;
            data.Disable();
        }
    }




    /// <summary>
    /// monster renderer의 data를 가지는 class.
    /// </summary>
    public class MonsterRendererData
    {
        public int id;
        public NormalMonsterRenderer normalMonsterRenderer;
        /// <summary>
        /// True while the renderer is checked in; set false by GetFreeMonsterRenderer and true by
        /// FreeMonsterRenderer.
        /// </summary>
        public bool isFree;

        /// <summary>
        /// Used in UpdateMonsterRenderers method
        /// </summary>
        public bool useable;

        public MonsterRendererData(int id)
        {
            this.id = id;
            this.normalMonsterRenderer = new NormalMonsterRenderer(id);
            this.isFree = true;
            this.useable = true;

            // Every renderer starts hidden until it is checked out.
            this.Disable();
        }


        public void Enable()
        {
            // The root object check uses Unity's null comparison, so a destroyed root object is
            // skipped as well.
            if (normalMonsterRenderer != null
                && null != normalMonsterRenderer.GetRootObject())
            {
                normalMonsterRenderer.GetRootObject().SetActive(true);
            }
        }


        public void Disable()
        {
            if (normalMonsterRenderer != null
                && null != normalMonsterRenderer.GetRootObject())
            {
                normalMonsterRenderer.GetRootObject().SetActive(false);
            }
        }
    }
}
