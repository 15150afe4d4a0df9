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
                // A null field of an engine object type is given a new blank child or component
                // here, whereas Unity leaves an unassigned serialized reference null.
                var value = blank(field.FieldType, field.Name, component);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }

        internal static void FillElements(Component component, string fieldName, int count)
        {
            foreach (var field in SerializedFields(component.GetType()))
            {
                if (field.Name != fieldName)
                {
                    continue;
                }
                var type = field.FieldType;
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var elements = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                for (int i = 0; i < count; ++i)
                {
                    elements.Add(blank(elementType, fieldName + i, component, true));
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, count);
                    elements.CopyTo(array, 0);
                    field.SetValue(component, array);
                }
                else
                {
                    field.SetValue(component, elements);
                }
            }
        }

        static object blank(Type type, string name, Component owner, bool own = false)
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
                for (var t = own ? null : owner.transform; t != null; t = t.parent)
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
