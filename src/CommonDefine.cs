/*
 * Fetches a platform-specific plist of server settings over HTTP, parses it into
 * NetworkConfigData, and runs the startup checks that decide whether play can go on.
 * ServerStatus.Load picks the iOS or Android file, builds NetworkConfigData from it and records
 * whether the download succeeded. NetworkConfigData keys ServerConfigData entries by parsed
 * version, and its lookups prefer a top-level ServerStatusData over the per-version one.
 * ServerStatusChecker.CheckServerStatus is a coroutine that can first connect the SPAS service,
 * then fetches the service status into a static field, then checks the client version, the server
 * state and the asset bundle URL in that order, waiting on popup flags between steps before it
 * invokes taskDone.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using SPASProtocol;
using PelbeLor.Library;

////=======================================================
////
//// @Network Config class
//// 
////=======================================================
public class ServerStatus
{
    /// <summary>
    /// Base URL of the status file; the platform file name is appended to it directly, so it needs
    /// to end with a path separator.
    /// </summary>
    public static string kServerStatusUrl = string.Empty;
    
    public static string kDevUrl = string.Empty;
    public static string kTestUrl = string.Empty;

    /// <summary>
    /// iPhone players request the iOS file; every other platform, including the editor, requests
    /// the Android one.
    /// </summary>
    public static string kFileNameIOS = "NetworkConfig_IOS.xml";
    public static string kFileNameAOS = "NetworkConfig_AOS.xml";

    /// <summary>
    /// Replaced on each successful Load and left untouched when a request fails, so it can still
    /// hold data from an earlier load.
    /// </summary>
    public NetworkConfigData networkConfigData;
    
    /// <summary>
    /// Set true once an error-free download has been parsed, and false when the request reports an
    /// error.
    /// </summary>
    private bool m_canPlay = false;
	//==================================================
	// @Data
	//==================================================
    //------------------------------
    //
    public bool CanPlay()
    {
        return m_canPlay;
    }

    //------------------------------
    //
    public IEnumerator Load()
    {
        string url = kServerStatusUrl + ((Application.platform == RuntimePlatform.IPhonePlayer) ? kFileNameIOS : kFileNameAOS);
        // The random query value runs from 1 to 99,999,999, since Range excludes its int maximum.
        // It makes each request URL differ, so caches in between are unlikely to serve an old copy
        // of the file.
        WWW www = new WWW(url + "?p=" + UnityEngine.Random.Range(1, 100000000));

		// Yielding a WWW suspends the coroutine until the request finishes, so callers run Load
		// with StartCoroutine and wait on it before reading CanPlay.
		yield return www;

		if(www.error == null)
		{
			// Server OK
			XmlReaderSettings settings = new XmlReaderSettings();
			// Plist XML normally opens with a DOCTYPE declaration, which the reader would reject
			// if DTDs were prohibited; the null resolver keeps it from fetching any external DTD
			// that the declaration names.
			settings.ProhibitDtd = false;
			settings.XmlResolver = null;

			// Trim drops leading whitespace or newlines in the response, since an XML declaration
			// is only valid at the very start of the text.
			XmlReader xmlReader = XmlReader.Create(new StringReader(www.text.Trim()), settings);
			networkConfigData = NetworkConfigData.LoadFromPlist(new PList(xmlReader));
			
            m_canPlay = true;
		}
        else
        {
            m_canPlay = false;
        }
        yield return null;
    }
}
////=======================================================
////
//// @Web Network Data class
//// 
////=======================================================
public class NetworkConfigData
{
    public ServerStatusData status;
    public Dictionary<int, ServerConfigData> serverConfigDict;

    //------------------------------
    //
    public ServerConfigData GetConfig(int version)
    {
        // Returns the entry with the largest version key that is not above the requested version,
        // or null when every key is larger, and the result does not depend on dictionary order.
        // For keys 100, 200 and 300 and version 250, the search ends on 200; version 50 returns
        // null.
        int found = 0;
        ServerConfigData foundConfig = null;
        foreach (KeyValuePair<int, ServerConfigData> item in serverConfigDict)
        {
            // Seeds the search with the first key that does not exceed version; in that same pass
            // found equals the key, so the check below skips it.
            if (foundConfig == null)
            {
                if (item.Key > version)
                    continue;

                foundConfig = item.Value;
                found = item.Key;
            }

            // Moves to a larger key only while that key still does not exceed version.
            if (found < item.Key)
            {
                if (item.Key <= version)
                {
                    foundConfig = item.Value;
                    found = item.Key;
                }
            }
        }
        
        return foundConfig;
    }

    //------------------------------
    //
    public ServerStateType GetServerState(int version)
    {
        // A top-level status overrides every per-version status; kInvalid comes back when neither
        // exists or when no config matches the version.
        if (this.status != null)
            return this.status.state;

        ServerConfigData data = GetConfig(version);
        if (data != null && data.status != null)
            return data.status.state;

        return ServerStateType.kInvalid;
    }

    //------------------------------
    //
    public string GetSystemNotice(int version)
    {
        // Same precedence as GetServerState: the top-level notice wins unless it is empty, then
        // the matching version's notice, else an empty string.
        if (this.status != null && string.Empty != this.status.notice)
            return this.status.notice;

        ServerConfigData data = GetConfig(version);
        if (data != null && data.status != null && string.Empty != data.status.notice)
            return data.status.notice;

        return string.Empty;
    }
    //==================================================
    // @Data
    //==================================================
    //------------------------------
    //
    public static NetworkConfigData LoadFromPlist(PList plist)
    {
        NetworkConfigData data = new NetworkConfigData();
        data.serverConfigDict = new Dictionary<int, ServerConfigData>();

        // The top-level status is optional, while the server table is read unconditionally.
        if ((plist.ContainsKey("status")))
            data.status = ServerStatusData.LoadFromPlist((PList)plist["status"]);

        foreach (KeyValuePair<string, object> item in (PList)plist["server"])
        {
            // Keys under server are version strings converted by ParseVersion; two keys that
            // convert to the same number make Dictionary.Add throw ArgumentException.
            int version = CommonLogic.ParseVersion(item.Key);

            data.serverConfigDict.Add(version, ServerConfigData.LoadFromPlist((PList)item.Value));
        }
        
        return data;
    }
}
////=======================================================
////
//// @Server Data class
//// 
////=======================================================
public class ServerConfigData
{
    public ServerStatusData status;

    public string join;
    public string login;
    public string request;
    public string cash;
    public string assetBundle;
    public string assetBundle_china;
    //------------------------------
    //
    public static ServerConfigData LoadFromPlist(PList plist)
    {
        ServerConfigData data = new ServerConfigData();

        // The per-version status is optional, while the endpoint URLs below are cast straight to
        // string, so a non-string value there throws InvalidCastException.
        if (plist.ContainsKey("status"))
            data.status = ServerStatusData.LoadFromPlist((PList)plist["status"]);

        data.join = (string)plist["join"];
        data.login = (string)plist["login"];
        data.request = (string)plist["request"];
        data.cash = (string)plist["cash"];        
        data.assetBundle = (string)plist["assetBundle"];
        data.assetBundle_china = (string)plist["assetBundle_china"];
             
        return data;
    }
}
////=======================================================
////
//// @Client Status Data class
//// 
////=======================================================
public class ServerStatusData
{
    public string notice;
    /// <summary>
    /// Defaults to kInvalid, so a status that was never parsed reads as invalid.
    /// </summary>
    public ServerStateType state = ServerStateType.kInvalid;
    public int minDataVersion = 0;
    public int minClientVersion = 0;
    public int lastClientVersion = 0;

    //------------------------------
    //
    public static ServerStatusData LoadFromPlist(PList plist)
    {
        // state is stored as an integer and cast to the enum, and minDataVersion is read as a
        // plain integer. minClientVersion is a version string converted with ParseVersion, so it
        // takes the same numeric form as the parsed client version.
        return new ServerStatusData
        {
            notice = (string)plist["notice"],
            state = (ServerStateType)((int)plist["state"]),
            minDataVersion = (int)plist["minDataVersion"],
            minClientVersion = CommonLogic.ParseVersion((string)plist["minClientVersion"]),
        }; 
    }
}
////=======================================================
////
//// @ServerStatusChecker
//// 
////=======================================================
public class ServerStatusChecker : MonoBehaviour
{
    /// <summary>
    /// Shared across instances and filled by checkServiceStatusRoutine; CheckServerStatus reads it
    /// right after that routine finishes, so it holds the latest fetched status.
    /// </summary>
    static public SPASProtocol.ServiceStatusInfo serviceStatusInfo = null;
    /// <summary>
    /// Set by the SPAS banned event while this component is enabled; nothing in this class clears
    /// it.
    /// </summary>
    public bool UserBanned = false;

    /// <summary>
    /// True while a version popup is open and cleared from its button handler; CheckServerStatus
    /// polls it each frame before moving on.
    /// </summary>
    private bool m_versionChecking = false;
    /// <summary>
    /// Same role as m_versionChecking, for the server-state popup.
    /// </summary>
    private bool m_serverChecking = false;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling into a
    /// disabled component.
    /// </summary>
    void OnEnable()
    {
        SPASUnity.SPASUnityManager.UserBannedEvent += userBanned;
    }

    void OnDisable()
    {
        SPASUnity.SPASUnityManager.UserBannedEvent -= userBanned;
    }

    private void userBanned()
    {
        UserBanned = true;
    }

    /// <summary>
    /// Steps run strictly in order. Each check that opens a popup sets a flag that the popup's
    /// button handler clears, and the loops below wait on those flags, so the next step never
    /// starts while such a popup is pending.
    /// </summary>
    public IEnumerator CheckServerStatus(bool reconnectServer, bool downloadBundle, bool checkNotice, bool checkVersion, Action taskDone)
    {
        if (reconnectServer)
        {
            // Reconnecting initializes and starts the SPAS service before the status request that
            // follows.
            yield return StartCoroutine(this.connectServer());
        }

        yield return StartCoroutine(checkServiceStatusRoutine());

        int currentClientVersion = CommonLogic.ParseVersion(ApplicationMain.ClientVersion);

        UIIndicator.Display(true);
        // checkClientVersion only opens its popup and returns at once; the wait loop after it is
        // what holds the sequence.
        yield return StartCoroutine(checkClientVersion(currentClientVersion, serviceStatusInfo.MinClientVersion, serviceStatusInfo.AllowClientVersion, NetworkConfig.marketUrl, checkVersion));
        UIIndicator.Display(false);

		while (m_versionChecking)
			yield return null;

        UIIndicator.Display(true);
        // The notice arrives with HTML line breaks, which become newlines for the popup text; a
        // notice of A<br>B shows on two lines.
        checkServerState(serviceStatusInfo.State, serviceStatusInfo.Notice.Replace("<br>", "\n"), checkNotice);
        UIIndicator.Display(false);

		while (m_serverChecking)
			yield return null;

        UIIndicator.Display(true);

        // Either downloads the bundle now or, when the downloader already points at a URL other
        // than the server's bundle, offers a restart through the refresh scene. That popup is not
        // waited on, so taskDone runs while it is still open.
        if (downloadBundle)
        {
            yield return StartCoroutine(downloadAssetData(serviceStatusInfo.Bundle));
        }
        else
        {
            if (TMonoSingleton<AssetBundleDownLoader>.Instance.DownloadURL != serviceStatusInfo.Bundle)
            {
				PopupViewDelegate d = new PopupViewDelegate();
				d.ButtonClicked += (index) =>
				{
					if (1 == index)
						TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kRefreshGame);
				};

				// Falls back to fixed English text when the logic data manager or its string table
				// is not available.
				if(null != TMonoSingleton<LogicDataManager>.Instance && TMonoSingleton<LogicDataManager>.Instance.StringBagStorage != null)
				{
					TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
						TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_logicdatachanged"), d, isUseCloseButton: true);
				}
				else
				{
					TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup("Information", 
						"Game data changed.", d, isUseCloseButton: true);
				}
            }
        }

        UIIndicator.Display(false);
        
        if (null != taskDone)
            taskDone();
    }

    /// <summary>
    /// Initializes the SPAS service with the configured service credentials, registers tracking for
    /// this device, market, platform, country and client version, starts the service and creates
    /// the client time manager. It yields one frame and does not wait for the service to report
    /// anything.
    /// </summary>
    private IEnumerator connectServer()
    {
        SPASUnity.SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);

        MarketType marketType = NetworkConfig.serviceMarketType;
        DevicePlatformType platform = NetworkConfig.servicePlatform;
        
        SPASUnity.Library.TMonoSingleton<SPASUnity.SPASUnityManager>.Instance.SetTracking(SystemInfo.deviceUniqueIdentifier, marketType, platform, ApplicationMain.CountryCode, ApplicationMain.ClientVersion);
        SPASUnity.Library.TMonoSingleton<SPASUnity.SPASUnityManager>.Instance.StartService();

		ClientTimeManager.Create();

		yield return null;    
    }

    IEnumerator checkServiceStatusRoutine()
    {
        // Keeps polling until the status request succeeds. An error shows a popup, and pressing
        // button 1 sets retry, which starts a nested run of this routine and ends this loop once
        // that run returns.
        UIIndicator.Display(true);

        MarketType marketType = NetworkConfig.serviceMarketType;
        bool checkServiceStatus = false;
        bool retry = false;

        SPASUnity.Library.TMonoSingleton<SPASUnity.SPASUnityManager>.Instance.ServiceStatus(marketType,
            (serviceStatusInfo) =>
            {
                ServerStatusChecker.serviceStatusInfo = serviceStatusInfo;

                UIIndicator.Display(false);

                checkServiceStatus = true;
            }, 
            (error) =>
            {
				PopupViewDelegate d = new PopupViewDelegate();
				d.ButtonClicked += (index) =>
				{
					if (1 == index)
						retry = true;
				};

                UIIndicator.Display(false);
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_networknotconnected"), d);
            }
        );

        while (!checkServiceStatus)
        {
            yield return null;

            if (retry == true)
            {
                retry = false;
                // The nested run repeats the request inside its own loop, so each retry adds one
                // nested coroutine, and all of them finish once the innermost request succeeds.
                yield return StartCoroutine(checkServiceStatusRoutine());
                checkServiceStatus = true;
            }
        }
    }

    /// <summary>
    /// Compares parsed versions: below min forces an update, and between min and allow one is only
    /// offered. With min 100 and allow 120, current 90 forces the store page and a quit, 110 asks
    /// only when checkVersion is set, and 120 or more passes with no popup.
    /// </summary>
    private IEnumerator checkClientVersion(int current, int min, int allow, string marketURL, bool checkVersion)
    {
        if (current < min)
        {
            PopupViewDelegate d = new PopupViewDelegate();
            d.ButtonClicked += (index) =>
            {
                // Any button on the forced popup opens the store and quits.
                Application.OpenURL(marketURL);
                CommonLogic.ApplicationQuit();
                m_versionChecking = false;
            };

            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_loaddata_fail1"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_loaddata_fail1"), d, isUseCloseButton: true);
            m_versionChecking = true;
            yield break;
        }
        else if (current < allow)
        {
            if (checkVersion)
            {
                PopupViewDelegate d = new PopupViewDelegate();
                d.ButtonClicked += (index) =>
                {
                    // Only button 1 opens the store; any other button just clears the flag and
                    // lets startup continue on the older client.
                    if(1 == index)
                    {
                        Application.OpenURL(marketURL);
                        CommonLogic.ApplicationQuit();
                    }

                    m_versionChecking = false;
                };

                m_versionChecking = true;

                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_loaddata_fail1"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_loaddata_fail1"), d, true);
            }
        }
    }

    /// <summary>
    /// Busy and Disabled share the closed popup and UnderCheck shows the maintenance one, and both
    /// quit on any button. In other states the notice appears only when it is non-empty and
    /// checkNotice is set; with no popup, m_serverChecking stays false and CheckServerStatus goes
    /// on at once.
    /// </summary>
    private void checkServerState(ServiceState state, string notice, bool checkNotice)
    {
        if (state == ServiceState.Busy || state == ServiceState.Disabled)
        {
			PopupViewDelegate d = new PopupViewDelegate();
			d.ButtonClicked += (index) =>
			{
                CommonLogic.ApplicationQuit();
                m_serverChecking = false;
			};

			m_serverChecking = true;
            // An empty notice falls back to a fixed message.
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup("Server closed", string.IsNullOrEmpty(notice) ? "Server closed." : notice, d, isUseCloseButton: true);
        }
        else if (state == ServiceState.UnderCheck)
        {
            PopupViewDelegate d = new PopupViewDelegate();
            d.ButtonClicked += (index) =>
            {
                CommonLogic.ApplicationQuit();
                m_serverChecking = false;
            };

            m_serverChecking = true;
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup("Maintenance", string.IsNullOrEmpty(notice) ? "Maintenance." : notice, d, isUseCloseButton: true);
        }
		else
		{
			if (false == string.IsNullOrEmpty(notice) && checkNotice)
			{
				PopupViewDelegate d = new PopupViewDelegate();
				d.ButtonClicked += (index) =>
				{
                    m_serverChecking = false;
				};

				m_serverChecking = true;
				TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup("Information", notice, d);
			}
		}
    }

    /// <summary>
    /// Points the downloader at the bundle URL, waits for the version check to report, then runs
    /// the download.
    /// </summary>
    IEnumerator downloadAssetData(string bundleUrl)
    {
        bool isDone = false;

        TMonoSingleton<AssetBundleDownLoader>.Instance.SetURL(bundleUrl, bundleUrl);

        // The callback's result is not used; Download always runs afterward.
        yield return StartCoroutine(TMonoSingleton<AssetBundleDownLoader>.Instance.CheckNewVersion((r) => {
                                        isDone = true;
                                      }));

        // Waits on the callback flag and not just on the coroutine, so Download starts only after
        // the check has reported.
        while (!isDone)
        {
            yield return null;
        }

        yield return StartCoroutine(TMonoSingleton<AssetBundleDownLoader>.Instance.Download((info) => { }));
    }
}
