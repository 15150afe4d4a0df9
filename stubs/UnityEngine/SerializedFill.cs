// Stand-in for the editor's serialized references: blank objects for the engine fields the code leaves null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFill
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static void Fill(Component component)
        {
            foreach (var field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                var value = blank(field.FieldType, field.Name, component);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }

        static object blank(Type type, string name, Component owner)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return child(name, owner).gameObject;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return child(name, owner);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                for (var t = owner.transform; t != null; t = t.parent)
                {
                    var found = t.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return child(name, owner).gameObject.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static Transform child(string name, Component owner)
        {
            var go = new GameObject(name, owner.gameObject.m_isAsset);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }
    }
}
