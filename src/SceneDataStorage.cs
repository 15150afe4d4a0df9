/*
 * Loads the Scene plist into SceneData keyed by SceneType, cast from each integer top-level key.
 * It is the only storage in these files that passes false as Load's second argument. Each scene
 * holds its scene names, lists of bundle names, initializer method names and UI entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "Scene"; 

	private Dictionary<SceneType, SceneData> m_sceneDataDict;

	public SceneDataStorage(string path)
	{
		Load<SceneDataStorage>(path + m_kPlistFileName, false);
	}

	public Dictionary<SceneType, SceneData> SceneDataDict
	{
		get { return m_sceneDataDict; }
	}
	public override void Load(PList plist)
	{
		m_sceneDataDict = new Dictionary<SceneType, SceneData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			SceneType sceneId = (SceneType)int.Parse(target.Key);
			m_sceneDataDict.Add(sceneId, SceneData.LoadFromPlist(target.Value as PList));
		}
	}

}

[System.Serializable]
public class SceneData
{
	public string sceneName;
	public string preloadSceneName;
	public List<string> preloadBundle;
	public List<string> assetBundles;
	public List<string> disposeBundle;
	public List<string> initializeMethods;
	public List<KeyValuePair<UIType, string>> uiList;

	static public SceneData LoadFromPlist(PList plist)
	{
		var data = new SceneData();

		data.sceneName = (string)plist["sceneName"];
		data.preloadSceneName = (string)plist["preloadSceneName"];

		// preloadBundle and disposeBundle start empty, and nothing in this loader adds to them.
		data.preloadBundle = new List<string>();
		data.disposeBundle = new List<string>();

		data.assetBundles = new List<string>();
		var assetBundlesPlist = plist["assetBundles"] as List<object>;

		foreach (var target in assetBundlesPlist)
		{
			// Entries are stored through ToString, so a non-string entry is kept as its text form.
			data.assetBundles.Add(target.ToString() );
		}
		data.uiList = new List<KeyValuePair<UIType, string>>();
		// uiList keys are parsed to int and cast to UIType, and the values must be strings. The
		// pairs follow the dictionary's enumeration order.
		foreach(var target in plist["uiList"] as PList)
		{
			data.uiList.Add(new KeyValuePair<UIType, string>((UIType)int.Parse(target.Key), (string)target.Value));
		}
		data.initializeMethods = new List<string>();
		var initPlist = plist["initializeMethods"] as List<object>;

		foreach (var target in initPlist)
		{
			data.initializeMethods.Add(target.ToString() );
		}

		return data;
	}

}
