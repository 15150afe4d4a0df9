using System.Text.RegularExpressions;

/// <summary>
/// Matches any of the prohibited words, which arrive regex-escaped, to mask them with the
/// replacement.
/// </summary>
public class BadWordFilter
{
    private readonly Regex m_pattern;
    private readonly string m_replacement;

    public BadWordFilter(string[] prohibitableWords, string replacement)
    {
        m_pattern = new Regex(string.Join("|", prohibitableWords), RegexOptions.IgnoreCase);
        m_replacement = replacement;
    }
}
