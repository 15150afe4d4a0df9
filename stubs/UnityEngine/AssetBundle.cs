// Stand-in for the engine's AssetBundle: a zip of asset files, loaded by asset name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_assets = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        AssetBundle(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    if (entry.Length == 0 && entry.FullName.EndsWith("/"))
                    {
                        continue;
                    }
                    using (var stream = entry.Open())
                    {
                        var bytes = new MemoryStream();
                        stream.CopyTo(bytes);
                        m_assets[Path.GetFileNameWithoutExtension(entry.Name)] = bytes.ToArray();
                    }
                }
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                return new AssetBundle(binary);
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public bool Contains(string name)
        {
            return m_assets.ContainsKey(Path.GetFileNameWithoutExtension(name));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            byte[] bytes;
            if (!m_assets.TryGetValue(Path.GetFileNameWithoutExtension(name), out bytes))
            {
                return null;
            }
            // The requested type is ignored and the result is a TextAsset in this stub, unlike
            // Unity, which returns an asset of the requested type.
            return new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(name) };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_assets.Clear();
            // The argument is ignored in this stub, unlike Unity, where true also destroys objects
            // already loaded from the bundle.
            m_destroyed = true;
        }
    }
}
