/*
 * Loads the prohibited word list from the word_filter text asset, one word per line, through an
 * asset bundle loader. Each word is regex-escaped before it is stored, so ProhibitableWords holds
 * patterns that match the words literally.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// WordFilter 테이블 (금지단어 리스트)
/// 	
/// 액세스방식 : WordFilterDataStorage.ProhibitableWords 로 액세스
/// </summary>
[System.Serializable]
public class WordFilterDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "word_filter";
    private string[] m_prohibitableWords;
    /// <summary>
    /// Both line ending styles are listed, so files saved on different platforms split the same
    /// way.
    /// </summary>
    private string[] delimiterChars = { "\r\n", "\n" };
    public WordFilterDataStorage(string path)
    {
        LoadTextFile(m_kPlistFileName);
    }

    /// <summary>
    /// 금지 단어들을 가져온다.
    /// </summary>
    public string[] ProhibitableWords
    {
        get { return m_prohibitableWords; }
    }

    public override void Load(PList plist)
    {

    }

    public void LoadTextFile(string path)
    {
        // This always reads through the asset bundle loader; the constructor passes only the file
        // name.
        AssetBundleTextLoader loader = new AssetBundleTextLoader();
        loader.LoadTextAsset(path);

        string str = loader.m_textAsset.text;
        // Splits on CRLF or LF line endings.
        string[] temp = str.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < temp.Length; i++)
        {
            // Escaping makes characters such as "." or "*" match literally. Example: "a.b" becomes
            // "a\.b".
            temp[i] = Regex.Escape(temp[i]);
        }

        m_prohibitableWords = temp;
    }
}
