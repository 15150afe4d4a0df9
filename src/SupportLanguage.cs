/// <summary>
/// kKorean is 0; the rest follow in order, with kPortuguese at 9.
/// </summary>
public enum SupportLanguage
{
    kKorean,
    kEnglish,
    kJapanese,
    kChineseSC,
    kChineseTC,
    kRussian,
    kFrench,
    kDutch,
    kSpanish,
    kPortuguese,
}
