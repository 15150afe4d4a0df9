// Stand-in for the engine's SystemLanguage.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }
}
