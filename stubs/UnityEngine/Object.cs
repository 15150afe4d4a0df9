// Stand-in for the engine's UnityEngine.Object: named objects that a destroy turns into "null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = string.Empty;
        internal bool m_destroyed;

        public string name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name, GetType().Name);
        }

        public override bool Equals(object other)
        {
            return other == null ? isNull(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        static bool isNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (isNull(a) || isNull(b))
            {
                return isNull(a) && isNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !isNull(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (isNull(obj))
            {
                return;
            }
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (isNull(obj))
            {
                return;
            }
            obj.destroyNow();
        }

        internal virtual void destroyNow()
        {
            m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in GameObject.AllActive())
            {
                foreach (var c in go.m_components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, (Transform)null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, (Transform)null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject go)
            {
                return Cloner.Clone(go, parent);
            }
            if (original is Component c)
            {
                return Cloner.Clone(c.gameObject, parent).GetComponent(c.GetType());
            }
            return original;
        }
    }
}
