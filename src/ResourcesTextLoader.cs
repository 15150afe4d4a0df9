/*
 * Loads a TextAsset from Resources under LogicData; when none is found, m_textAsset keeps its
 * earlier value.
 */
using UnityEngine;

public class ResourcesTextLoader : LogicDataTextLoader
{
	public override void LoadTextAsset(string path)
	{
        TextAsset textAsset = Resources.Load<TextAsset>(string.Format("LogicData/{0}", path));

        // 파일을 찾지 못한 경우
        if (textAsset == null)
        {
            return;
        }
        m_textAsset = textAsset;
    }
}
