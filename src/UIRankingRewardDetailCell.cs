using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ranking reward tier: the ranks it covers (up to a rank, or a top percentage) and the
/// crystals it gives.
/// </summary>
public class UIRankingRewardDetailCell : MonoBehaviour
{
    [SerializeField]
    private Text m_textRank;
    [SerializeField]
    private Text m_textReward;

    public void SetRankingData(int rankType, int rankMax, int reward)
    {
        m_textRank.text = (RankType)rankType == RankType.kFixed ? string.Format("~{0}", rankMax) : string.Format("{0}%", rankMax);
        m_textReward.text = CommonLogic.ConvertScalingNumber(reward, CostType.kCrystal);
    }
}
