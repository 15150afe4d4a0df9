public enum AnalyticsAction
{
    Get_Reward,
    Purchase_Product,
    Purchase_StoreBuff,
    Purchase_Treasure,
    Refresh_TreasureStore,
    ShowADVideo,
    Summon_Treasure,
}
