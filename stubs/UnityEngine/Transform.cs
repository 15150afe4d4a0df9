// Stand-in for the engine's Transform: the parent and children of an object, and its placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // Adds only the parent's position, so unlike Unity, a parent's rotation and scale do
            // not move this child.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            // World rotation is the same as local rotation here; Unity combines it with every
            // parent's rotation.
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_parent == parent)
            {
                return;
            }
            var world = position;
            bool before = gameObject.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                GameObject.s_roots.Remove(gameObject);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
                gameObject.m_isAsset = parent.gameObject.m_isAsset;
            }
            else if (!gameObject.m_destroyed && !gameObject.m_isAsset)
            {
                GameObject.s_roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            bool after = gameObject.activeInHierarchy;
            if (before != after)
            {
                Lifecycle.HierarchyActiveChanged(gameObject, after);
            }
        }

        public void SetAsLastSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Add(this);
            }
        }

        public void SetAsFirstSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(0, this);
            }
        }

        public int GetSiblingIndex()
        {
            return m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        /// <summary>A name, or a path of names separated by '/', below this transform.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.m_children.Find(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        /// <summary>The names from the root down, separated by '/'.</summary>
        internal string GetPath()
        {
            return m_parent == null ? name : m_parent.GetPath() + "/" + name;
        }
    }
}
