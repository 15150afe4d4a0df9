/*
 * Keeps a list pairing each registered GameObject with its renderers, gathered once at
 * registration, and sets all of those renderers' sorting layer by name on request. Initialize must
 * run before Regist, SetLayer or Delete, because it creates the list. SetLayer registers an object
 * if needed, then applies the layer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PelbeLor.Library
{
    // Renderer.sortingLayerName 은 Unity 4.3 이상에서만 사용가능하다
    public class LayerSortingManager : TMonoSingleton<LayerSortingManager>
    {
        private List<Tuple<GameObject, List<Renderer>>> m_list;

        #region "[System]"        
        public override void Initialize()
        {
            m_list = new List<Tuple<GameObject, List<Renderer>>>();
        }
        public override void Destroy()
        {
            m_list.Clear();
        }
        #endregion

        #region "[Public Methods]"
        public void Regist(GameObject go)
        {
            // For an object already registered, generateSortingInfo removes the old entry and
            // returns it, so the entry moves to the end with its renderer list unchanged.
            m_list.Add(generateSortingInfo(go));
        }

        private Tuple<GameObject, List<Renderer>> generateSortingInfo(GameObject go)
        {
            Tuple<GameObject, List<Renderer>> findInfo = m_list.Find(x => x.Item1 == go);
            if (findInfo == null)
            {
                // Renderers are collected only here, so renderers added to the object later are
                // not included.
                findInfo = new Tuple<GameObject, List<Renderer>>(go, findRendererReculsive(go));
            }
            else
            {
                m_list.Remove(findInfo);
            }

            return findInfo;
        }

        public void Delete(GameObject go)
        {
            Tuple<GameObject, List<Renderer>> findInfo =
                m_list.Find(x => x.Item1 == go);

            if (findInfo == null)
            {
                return;
            }

            // delete
            m_list.Remove(findInfo);
        }
        #endregion

        #region "[Private Methods]"
        /// <summary>
        /// Writes the enum name as the sorting layer name, so each SortingType member must match a
        /// sorting layer defined in the project.
        /// </summary>
        void sort(GameObject go, SortingType sortingType)
        {
            if (m_list.Count == 0)
            {
                return;
            }

            foreach (Tuple<GameObject, List<Renderer>> info in m_list)
            {
                foreach (Renderer render in info.Item2)
                {
                    if (info.Item1 == go)
                    {
                        render.sortingLayerName = sortingType.ToString();
                    }
                }
            }
        }

        public void SetLayer(GameObject go, SortingType sortingType = SortingType.Attacker)
        {
            Tuple<GameObject, List<Renderer>> findInfo = m_list.Find(x => x.Item1 == go);
            if (findInfo == null)
            {
                Regist(go);
                sort(go, sortingType);
            }
            else
            {
                sort(go, sortingType);
            }
        }

        private List<Renderer> findRendererReculsive(GameObject go)
        {
            List<Renderer> result = new List<Renderer>();

            // 나의 렌더러 체크
            Renderer myRenderer = go.GetComponent<Renderer>();
            if (null != myRenderer)
            {
                result.Add(myRenderer);
            }

            // 나의 자식 렌더러 체크
            foreach (Transform child in go.transform)
            {
                // Children with these names are skipped along with their whole subtrees, so their
                // renderers keep their own sorting layer.
                if (child.gameObject.name == "back_gr" ||
                    child.gameObject.name == "effect")
                {
                    continue;
                }

                result.AddRange(findRendererReculsive(child.gameObject));

            }

            return result;
        }
        #endregion

        #region [Enum Type]
        public enum SortingType
        {
            Default,
            Attacker,
        };
        #endregion
    }
}
