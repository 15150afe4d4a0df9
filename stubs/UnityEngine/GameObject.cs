// Stand-in for the engine's GameObject: a node with a Transform, components and an active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_isAsset;
        internal static readonly List<GameObject> s_roots = new List<GameObject>();

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_isAsset = isAsset;
            m_components.Add(new RectTransform { m_gameObject = this });
            if (!isAsset)
            {
                s_roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf || m_isAsset)
                {
                    return false;
                }
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                Lifecycle.HierarchyActiveChanged(this, after);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            SerializedFill.Fill(component);
            if (activeInHierarchy)
            {
                Lifecycle.Activate(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_activeSelf)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.m_children)
            {
                collect(child.gameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Lifecycle.Send(this, methodName, value))
            {
                Debug.LogError(string.Format("SendMessage {0} has no receiver on {1}", methodName, name));
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in s_roots.ToArray())
                {
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        var found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            return AllActive().FirstOrDefault(go => go.name == name);
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (var root in s_roots.ToArray())
            {
                foreach (var go in root.descendants())
                {
                    if (go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
            }
        }

        internal IEnumerable<GameObject> descendants()
        {
            yield return this;
            foreach (var child in transform.m_children.ToArray())
            {
                foreach (var go in child.gameObject.descendants())
                {
                    yield return go;
                }
            }
        }

        internal override void destroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Lifecycle.HierarchyActiveChanged(this, false);
            }
            foreach (var go in descendants().Reverse().ToArray())
            {
                foreach (var c in go.m_components.ToArray())
                {
                    Lifecycle.Destroyed(c);
                    c.m_destroyed = true;
                }
                go.m_destroyed = true;
            }
            transform.SetParent(null, false);
            s_roots.Remove(this);
        }
    }
}
