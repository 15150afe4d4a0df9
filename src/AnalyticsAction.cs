/// <summary>
/// Enumerates reward, purchase, store refresh, ad video, summon and pet grade 2–6 actions.
/// </summary>
public enum AnalyticsAction
{
    Get_Reward,
    Purchase_Product,
    Purchase_StoreBuff,
    Purchase_Treasure,
    Refresh_TreasureStore,
    ShowADVideo,
    Summon_Treasure,
    PetGrade_2,
    PetGrade_3,
    PetGrade_4,
    PetGrade_5,
    PetGrade_6,
}
