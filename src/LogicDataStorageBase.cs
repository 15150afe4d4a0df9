/*
 * Base for data storages: subclasses implement Load(PList), and Load(path) picks an asset-bundle
 * or Resources text loader, reads its TextAsset, wraps the bytes in an XML reader and hands the
 * resulting PList to the subclass. Load<T> stores the asset-bundle flag on the instance, so a
 * later plain Load(path) reuses it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using SPASProtocol;

using PelbeLor.Library;

[Serializable]
public abstract class LogicDataStorageBase : ILogicDataStorage {
    #region Variables.

    public static string m_dataVersion;

    protected bool m_useAssetBundle = false;

    #endregion

    #region Constructor.

    protected LogicDataStorageBase() { }
    
    #endregion

    #region Abstract methods.

    public abstract void Load(PList plist);

    #endregion

    #region Implements methods.

    // bundleName과 fileName이 같아야한다.
    public void Load<T>(string path, bool useAssetBundle = false) where T : class
    {
        m_useAssetBundle = useAssetBundle;
        Load(path);
    }

    public void Load(string path)
    {
        LogicDataTextLoader textLoader;

        if (m_useAssetBundle)
        {
            textLoader = new AssetBundleTextLoader();
        }
        else
        {
            textLoader = new ResourcesTextLoader();
        }
		textLoader.LoadTextAsset (path);
		loadTextAsset (textLoader.m_textAsset);
    }

    protected void loadTextAsset (TextAsset textAsset)
    {
		// 물리적으로 메모리 copy 를 수행하여 byte 배열에서 속도문제가 생길수 있으면 원본의 byte 배열을 바로 참조하여 처리하도록 변경하여야한다.
		MemoryStream ms = new MemoryStream(textAsset.bytes);
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTD processing stays allowed, while the null XmlResolver keeps external resources from
		// being fetched.
		settings.ProhibitDtd = false;
		settings.XmlResolver = null;
		Load(new PList(XmlReader.Create(ms, settings)));
    }

    #endregion
}
