// Stand-in for the engine's Instantiate: copies a tree with its components, pointing references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly HashSet<string> s_engineState = new HashSet<string>
        {
            "m_gameObject", "m_awoken", "m_started", "m_onEnabled", "m_destroyed", "m_children", "m_parent",
        };

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = copyTree(original, map, true);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    copyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent, false);
            copy.SetActive(original.m_activeSelf);
            return copy;
        }

        static GameObject copyTree(GameObject original, Dictionary<Object, Object> map, bool root)
        {
            var copy = new GameObject(original.name, false);
            copy.m_activeSelf = !root && original.m_activeSelf;
            copy.layer = original.layer;
            copy.tag = original.tag;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.m_gameObject = copy;
                copy.m_components.Add(component);
                map[c] = component;
            }
            foreach (var child in original.transform.m_children)
            {
                var childCopy = copyTree(child.gameObject, map, false);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void copyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? s_engineState.Contains(field.Name) : !isSerialized(field))
                    {
                        continue;
                    }
                    // Serialized values are copied by reference, with only arrays and List<T>
                    // copied one level deep, unlike Unity's Instantiate, which deep-copies nested
                    // serializable objects, so such an object here is shared between the original
                    // and the copy.
                    field.SetValue(to, remap(field.GetValue(from), map));
                }
            }
        }

        static bool isSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))
                && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
