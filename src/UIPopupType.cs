/// <summary>
/// Each popup's prefab is "UI/Popup/UI" + the name without its k + "Popup", e.g. kAlert loads
/// UI/Popup/UIAlertPopup.
/// </summary>
public enum UIPopupType
{
    kAlert,
    kTerms,
    kSell,
    kGachaResult,
    kPurchaseGameSpeed,
    kPurchaseHealthBuff,
    kPurchasePetWarTicket,
    kRankingRewardDetail,
}
