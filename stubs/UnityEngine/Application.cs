// Stand-in for the engine's Application: paths on this machine, the platform, scene loading and quit.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentDataPathVariable = "GAME_PERSISTENT_DATA_PATH";

        public static int targetFrameRate = -1;

        public static string loadedLevelName { get; private set; } = string.Empty;

        public static RuntimePlatform platform
        {
            // The platform is fixed to LinuxPlayer in this stub, unlike Unity, which reports the
            // platform the player is actually running on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                // Taken from an environment variable or a fixed folder under local application
                // data, and created if missing, unlike Unity, which derives the path from the
                // company and product names.
                var path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko":
                        return SystemLanguage.Korean;
                    case "ja":
                        return SystemLanguage.Japanese;
                    case "zh":
                        return CultureInfo.CurrentUICulture.Name.Contains("Hant") || CultureInfo.CurrentUICulture.Parent.Name == "zh-Hant" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en":
                        return SystemLanguage.English;
                    default:
                        // Only these four languages are recognised in this stub, unlike Unity,
                        // which reports many more system languages.
                        return SystemLanguage.Unknown;
                }
            }
        }

        public static bool isQuitting
        {
            get { return PlayerLoop.s_quit; }
        }

        public static void Quit()
        {
            PlayerLoop.s_quit = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL in this stub, unlike Unity, which opens it.
            Debug.Log("OpenURL " + url);
        }

        /// <summary>Unloads every root object not kept by DontDestroyOnLoad and leaves an empty scene on the next frame.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            // No scene content is loaded in this stub; it only unloads roots and records the name,
            // unlike Unity, which loads the named scene.
            return PlayerLoop.Schedule(() =>
            {
                foreach (var root in GameObject.s_roots.ToArray())
                {
                    if (!root.m_keepOnLoad)
                    {
                        Object.DestroyImmediate(root);
                    }
                }
                loadedLevelName = name;
            });
        }
    }
}
