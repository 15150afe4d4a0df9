// Stand-in for the engine's Resources: text files, prefab files and blank art from Resources/ next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static string root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (s_loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            asset = find(path, type);
            if (asset != null)
            {
                s_loaded[key] = asset;
            }
            return asset;
        }

        static Object find(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                var prefab = loadPrefab(path);
                if (prefab != null)
                {
                    return type == typeof(GameObject) || type == typeof(Object) ? prefab : (Object)prefab.GetComponent(type);
                }
                if (type != typeof(Object))
                {
                    return null;
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var file = findFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            // A type with no prefab or text handling gets a new blank object named after the path,
            // even when no file exists, whereas Unity's Resources.Load returns null for a path it
            // cannot find.
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }

        static string findFile(string path)
        {
            var full = Path.Combine(root, path);
            var directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            var name = Path.GetFileName(full);
            return Directory.GetFiles(directory)
                .Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".prefab"))
                .OrderBy(f => f)
                .FirstOrDefault();
        }

        static GameObject loadPrefab(string path)
        {
            var file = Path.Combine(root, path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            var prefab = new GameObject(Path.GetFileName(path), true);
            var lines = File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            foreach (var typeName in lines.Where(l => !l.Contains(':')))
            {
                var type = FindType(typeName);
                if (type == null)
                {
                    Debug.LogError(string.Format("Prefab {0}: no component type {1}", path, typeName));
                    continue;
                }
                prefab.AddComponent(type);
            }
            // "field: N" gives a serialized list or array of the root's components N blank elements.
            foreach (var line in lines.Where(l => l.Contains(':')))
            {
                var parts = line.Split(':');
                foreach (var component in prefab.m_components.ToArray())
                {
                    SerializedFill.FillElements(component, parts[0].Trim(), int.Parse(parts[1]));
                }
            }
            return prefab;
        }

        internal static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                var found = types.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return PlayerLoop.Schedule(null);
        }
    }
}
