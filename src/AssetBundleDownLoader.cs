using System;
using System.Collections;
using System.IO;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Downloads the logic-data bundle named by the service status and keeps it in the persistent
/// data folder. The bundle URL is a folder that holds "version" and "logicdata".
/// </summary>
public class AssetBundleDownLoader : TMonoSingleton<AssetBundleDownLoader>
{
    private const string m_kBundleName = "logicdata";
    private const string m_kVersionName = "version";
    private const string m_kVersionKey = "assetbundle_version";

    private string m_downloadURL = string.Empty;
    private string m_versionURL = string.Empty;
    private string m_remoteVersion = null;
    private AssetBundle m_bundle = null;

    public string DownloadURL
    {
        get { return m_downloadURL; }
    }

    private string bundlePath
    {
        get { return Path.Combine(Application.persistentDataPath, m_kBundleName); }
    }

    private bool keptIsCurrent
    {
        get { return m_remoteVersion == PlayerPrefs.GetString(m_kVersionKey, null) && File.Exists(bundlePath); }
    }

    /// <summary>
    /// The bundle last downloaded, or null when there is none.
    /// </summary>
    public AssetBundle Bundle
    {
        get
        {
            if (m_bundle == null)
            {
                m_bundle = AssetBundle.LoadFromFile(bundlePath);
            }
            return m_bundle;
        }
    }

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
        if (m_bundle != null)
        {
            m_bundle.Unload(true);
        }
    }

    public void SetURL(string downloadURL, string versionURL)
    {
        m_downloadURL = downloadURL;
        m_versionURL = versionURL;
    }

    /// <summary>
    /// Reports true when the server's version differs from the one kept, or nothing is kept yet.
    /// A failed request reports false, so the kept bundle stays in use.
    /// </summary>
    public IEnumerator CheckNewVersion(Action<bool> result)
    {
        WWW www = new WWW(m_versionURL + m_kVersionName);
        yield return waitOrTimeOut(www);

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            m_remoteVersion = www.text.Trim();
        }
        www.Dispose();

        result(m_remoteVersion != null && !keptIsCurrent);
    }

    /// <summary>
    /// Fetches the bundle when CheckNewVersion found a new one, then reports whether the kept
    /// bundle is current.
    /// </summary>
    public IEnumerator Download(Action<bool> done)
    {
        if (m_remoteVersion == null || keptIsCurrent)
        {
            done(File.Exists(bundlePath));
            yield break;
        }

        WWW www = new WWW(m_downloadURL + m_kBundleName);
        yield return waitOrTimeOut(www);

        bool saved = false;
        if (www.isDone && string.IsNullOrEmpty(www.error) && AssetBundle.LoadFromMemory(www.bytes) != null)
        {
            if (m_bundle != null)
            {
                m_bundle.Unload(true);
                m_bundle = null;
            }
            File.WriteAllBytes(bundlePath, www.bytes);
            PlayerPrefs.SetString(m_kVersionKey, m_remoteVersion);
            PlayerPrefs.Save();
            saved = true;
        }
        www.Dispose();

        done(saved);
    }

    private IEnumerator waitOrTimeOut(WWW www)
    {
        DateTime limit = DateTime.UtcNow + NetworkConfig.TimeOutAssetBundle;
        while (!www.isDone && DateTime.UtcNow < limit)
        {
            yield return null;
        }
    }
}
