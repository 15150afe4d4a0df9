public enum UIPopupType
{
    kPurchaseGameSpeed,
    kPurchaseHealthBuff,
    kPurchasePetWarTicket,
    kRankingRewardDetail,
}
