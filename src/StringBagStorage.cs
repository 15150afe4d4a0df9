/*
 * Holds the localized string table for the current language, plus the culture used to format
 * dates. The constructor only picks the language, from the saved preference or else the device
 * language, and saves it; strings are loaded when ChangeLanguage runs. ChangeLanguage creates a
 * fresh table, loads the file named "string_" plus the language code, updates the culture, sets
 * LoadingDone and raises LanguageChanged. Lookups need m_stringBag, which exists only after
 * ChangeLanguage has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class StringBagStorage : LogicDataStorageBase
{
    // 언어가 변경되었다.
    public static System.Action<SupportLanguage> LanguageChanged;

    /// <summary>
    /// The languages that ChangeLanguage accepts; any other value falls back to English.
    /// </summary>
    private List<SupportLanguage> m_supportLanguages;
    /// <summary>
    /// Key to localized text; created in ChangeLanguage and filled through Load.
    /// </summary>
    private Dictionary<string, string> m_stringBag;
    private readonly string m_kDatabasePath;

    private const SupportLanguage DefaultLanguage = SupportLanguage.kEnglish;
    /// <summary>
    /// Used only by GetDateTimeCultureStringFormat.
    /// </summary>
    private CultureInfo m_cultureInfo;

    public SupportLanguage CurrentSupportedLanguage;
    public bool LoadingDone = false;
    private const string m_kLanguageString = "StringBagLanguage";

    public StringBagStorage(string path)
    {
        m_kDatabasePath = path;

        m_supportLanguages = new List<SupportLanguage>();

        addSupportLanguage(SupportLanguage.kEnglish, "en");
        addSupportLanguage(SupportLanguage.kKorean, "ko");
        addSupportLanguage(SupportLanguage.kJapanese, "jp");
        addSupportLanguage(SupportLanguage.kChineseSC, "cn");
        addSupportLanguage(SupportLanguage.kChineseTC, "tw");
        
        var language = DefaultLanguage;

        // A saved choice takes priority over the device language.
        if (PlayerPrefs.HasKey(m_kLanguageString))
        {
            language = (SupportLanguage)PlayerPrefs.GetInt(m_kLanguageString);
        }
        else
        {
            // Both generic and simplified Chinese map to simplified; languages not listed fall
            // back to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    language = SupportLanguage.kKorean;
                    break;
                case SystemLanguage.English:
                    language = SupportLanguage.kEnglish;
                    break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                    language = SupportLanguage.kChineseSC;
                    break;
                case SystemLanguage.ChineseTraditional:
                    language = SupportLanguage.kChineseTC;
                    break;
                case SystemLanguage.Japanese:
                    language = SupportLanguage.kJapanese;
                    break;
                default:
                    language = SupportLanguage.kEnglish;
                    break;
            }
        }


        // This only records and saves the choice; no strings are loaded here.
        ChangeSupportLanguage(language);
        m_cultureInfo = new CultureInfo(ConvertCultureTypeString(language));
    }

    public string GetLanguageCode(SupportLanguage language)
    {
        // Starts at "ko", so a language not listed in the switch below, such as kRussian, gets
        // "ko".
        var code = "ko";

        switch (language)
        {
            case SupportLanguage.kKorean:
                code = "ko";
                break;
            case SupportLanguage.kEnglish:
                code = "en";
                break;
            case SupportLanguage.kJapanese:
                code = "jp";
                break;
            case SupportLanguage.kChineseSC:
                code = "cn";
                break;
            case SupportLanguage.kChineseTC:
                code = "tw";
                break;
        }

        return code;
    }

    /// <summary>
    /// GetDateTimeCultureStringFormat에서 사용할 CultureInfo를 가져온다
    /// CultureInfo는 간단하게 지역, 언어 등을 표현하는 문자열 형식이다.
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    private string ConvertCultureTypeString(SupportLanguage language)
    {
        string culture = "en-us";

        switch (language)
        {
            case SupportLanguage.kEnglish:
                culture = "en-us";
                break;
            case SupportLanguage.kKorean:
                culture = "ko-kr";
                break;
            case SupportLanguage.kJapanese:
                culture = "ja-jp";
                break;
            case SupportLanguage.kChineseSC:
                culture = "zh-cn";
                break;
            case SupportLanguage.kChineseTC:
                // Traditional Chinese uses the Hong Kong culture.
                culture = "zh-hk";
                break;
            case SupportLanguage.kRussian:
                culture = "ru-ru";
                break;
            case SupportLanguage.kFrench:
                culture = "fr-ch";
                break;
            case SupportLanguage.kDutch:
                culture = "nl-nl";
                break;
            case SupportLanguage.kSpanish:
                culture = "es-es";
                break;
            case SupportLanguage.kPortuguese:
                culture = "pt-pt";
                break;
            default:
                culture = "en-us";
                break;
        }

        return culture;
    }

    private void addSupportLanguage(SupportLanguage language, string code)
    {
        m_supportLanguages.Add(language);
    }

    public override void Load(PList plist)
    {
        // Add throws on a repeated key, and each value must be a string.
        foreach (var item in plist)
        {
            m_stringBag.Add(item.Key, (string)item.Value);
        }
    }

    public bool ContainsKey(string key)
    {
        return m_stringBag.ContainsKey(key);
    }

    /// <summary>
    /// Key를 기반으로 StringBag에서 String을 찾아온다. 없으면 Error메시지 보냄.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetString(string key)
    {
        // A missing or null key returns a visible message that includes the key, instead of
        // throwing.
        if (key == null || m_stringBag.ContainsKey(key) == false)
        {
            return string.Format("String Bag Key Not Found\n{0}", key);
        }
        return m_stringBag[key];
    }

    /// <summary>
    /// Key를 기반으로 StringBag에서 String을 찾아온다. 없으면 Error메시지 보냄.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="item">key가 가진 variable을 넘겨줌</param>
    public string GetString(string key, string item)
    {
        // The text found for key is used as the format and item fills {0}. Example: "Gold: {0}"
        // with "100" gives "Gold: 100".
        return string.Format(GetString(key), item);
    }

    #region 언어 변경 함수

    /// <summary>
    /// 이것은 언어를 변경한다. 동시에 마지막 언어 설정 값도 바뀌므로,
    /// 어플을 껐다 킬 때에도 언어는 그대로 유지되게 된다.
    /// </summary>
    /// <param name="language"></param>
    public void ChangeSupportLanguage(SupportLanguage language)
    {
        CurrentSupportedLanguage = language;

        PlayerPrefs.SetInt(m_kLanguageString, (int)language);
    }

    public void ChangeLanguage(SupportLanguage language, bool useAssetBundle = false)
    {
        // A new table replaces the old one, so strings from the previous language are dropped
        // before loading.
        m_stringBag = new Dictionary<string, string>();

        m_useAssetBundle = useAssetBundle;

        // Example: kRussian is not in the supported list, so it becomes kEnglish and the file
        // "string_en" is loaded.
        language = m_supportLanguages.Contains(language) ? language : SupportLanguage.kEnglish;
        CurrentSupportedLanguage = language;
        LoadString("string_" + GetLanguageCode(language));

        PlayerPrefs.SetInt(m_kLanguageString, (int)language);

        m_cultureInfo = new CultureInfo(ConvertCultureTypeString(language));
        // Set only after the strings and culture are in place, and before listeners are told of
        // the change.
        LoadingDone = true;

        if (LanguageChanged != null)
        {
            LanguageChanged(language);
        }
    }


    /// <summary>
    /// 주어진 경로의 문자열 테이블을 불러온다.
    /// </summary>
    /// <param name="path">테이블 경로</param>
    public void LoadString(string path)
    {
        LogicDataTextLoader loader;

        // The loader is chosen by the flag set in ChangeLanguage; the loaded text asset is then
        // handed to loadTextAsset.
        if (m_useAssetBundle)
        {
            loader = new AssetBundleTextLoader();
        }
        else
        {
            loader = new ResourcesTextLoader();
        }

        loader.LoadTextAsset(path);
        loadTextAsset(loader.m_textAsset);
    }
    #endregion


    /// <summary>
    /// String.Format 함수 형식을 이용해서 Culture(지역정보)를 이용해 DateTime을 문자열로 변환해줌.
    /// </summary>
    public string GetDateTimeCultureStringFormat(string format, System.DateTime time)
    {
        // Formats with the culture of the last chosen language, for example "ko-kr" after
        // switching to Korean.
        return time.ToString(format, m_cultureInfo);
    }
}
