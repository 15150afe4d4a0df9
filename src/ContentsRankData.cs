/// <summary>
/// Reads one ranking reward row from a plist dict; all five fields are unboxed as int, so each
/// entry must exist and carry the integer tag.
/// </summary>
[System.Serializable]
public class ContentsRankData
{
    public int contents_type;
    public int rank_type;
    public int rank_max;
    public int rank_reward;
    public int mail;

    public static ContentsRankData LoadFromPlist(PList plist)
    {
        ContentsRankData data = new ContentsRankData();

        data.contents_type = (int)plist["contents_type"];
        data.rank_type = (int)plist["rank_type"];
        data.rank_max = (int)plist["rank_max"];
        data.rank_reward = (int)plist["rank_reward"];
        data.mail = (int)plist["mail"];

        return data;
    }
}
