// The host's part: starts the server stand-in on loopback (unless --server URL names another),
// builds the boot scene's roots and runs the player on the typed commands of standard input or a file.
using System;
using System.IO;
using GameServer;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        BackendServer server = null;
        TextReader commands = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--server" && i + 1 < args.Length)
            {
                NetworkConfig.RequestUrl = args[++i];
            }
            else
            {
                commands = File.OpenText(args[i]);
            }
        }
        if (string.IsNullOrEmpty(NetworkConfig.RequestUrl))
        {
            server = new BackendServer(null, Path.Combine(Application.persistentDataPath, "ServerAccounts.json")).Start();
            NetworkConfig.RequestUrl = server.Url;
        }

        var uiRoot = new GameObject("UI Root");
        new GameObject("PopupCanvas").transform.SetParent(uiRoot.transform, false);
        new GameObject("ApplicationMain").AddComponent<ApplicationMain>();
        new GameObject("AppsFlyer").AddComponent<AppsFlyerComponent>();
        // The scene shows the start button only once ApplicationMain allows play.
        GameObject.Find("ApplicationMain/m_objectStartButton").SetActive(false);

        PlayerLoop.Run(commands, Console.Out);

        if (server != null)
        {
            server.Dispose();
        }
    }
}
