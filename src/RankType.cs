/// <summary>
/// Ranking kinds; kFixed, value zero, is its only member.
/// </summary>
public enum RankType
{
    kFixed,
}
