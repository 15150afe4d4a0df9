using System;
using PelbeLor.Library;

/// <summary>
/// Opens a tutorial when what the user did reaches its count: the first one of that kind not
/// yet cleared whose previous tutorial is cleared.
/// </summary>
public class TutorialManager : TMonoSingleton<TutorialManager>
{
    /// <summary>
    /// The tutorial table's type.
    /// </summary>
    public enum TutorialOpenCondition
    {
        kGetFirstPet,
        kPurchaseFirstTreasure,
    }

    public event Action<TutorialData> TutorialOpened;

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void CheckTutorialOpenCount(TutorialOpenCondition condition, int count)
    {
        foreach (var data in TMonoSingleton<LogicDataManager>.Instance.TutorialDataStorage.TutorialDataDict.Values)
        {
            if (data.type == (int)condition && count >= data.type_count && !ClientSaveData.CheckTutorial(data.id)
                && (data.pre_tutorial == 0 || ClientSaveData.CheckTutorial(data.pre_tutorial)))
            {
                if (TutorialOpened != null)
                    TutorialOpened(data);
                return;
            }
        }
    }
}
