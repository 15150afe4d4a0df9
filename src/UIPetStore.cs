using UnityEngine;

/// <summary>
/// The pet store tab: the treasure store's relics and pet summons, paid in soul stones and
/// crystals.
/// </summary>
public class UIPetStore : MonoBehaviour
{
    [SerializeField]
    private UITreasureStore m_treasureStore;

    public void Initialize()
    {
        m_treasureStore.Initialize();
    }

    public void RefreshScrollView()
    {
        m_treasureStore.RefreshScrollView();
    }
}
