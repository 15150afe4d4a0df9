using UnityEngine;
using PelbeLor.Library;

public class AssetBundleTextLoader : LogicDataTextLoader
{
	/// <summary>
	/// Reads the table from the downloaded bundle. Without a bundle, or when the bundle lacks the
	/// file, the table built into Resources is used.
	/// </summary>
	public override void LoadTextAsset(string fileName)
	{
		AssetBundle bundle = TMonoSingleton<AssetBundleDownLoader>.Instance.Bundle;
		if (bundle != null)
		{
			m_textAsset = bundle.LoadAsset<TextAsset>(fileName);
		}

		if (m_textAsset == null)
		{
			ResourcesTextLoader loader = new ResourcesTextLoader();
			loader.LoadTextAsset(fileName);
			m_textAsset = loader.m_textAsset;
		}
	}
}
