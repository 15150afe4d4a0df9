/*
 * Hosts the store tabs and switches between the store panels. Initialize sets up the tab view and
 * every store except the pet store, which is set up only when its tab is chosen. While enabled,
 * tab changes run tabChanged, which re-initializes the chosen store and picks the three currencies
 * shown in the game's cost bar. The Buff tab shows soul stones where the other tabs show golden
 * keys.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class UIMainStoreView : MonoBehaviour
{
    /// <summary>
    /// Values match the tab view's indices: Normal 0, Pet 1, Buff 2, Crystal 3, Package 4.
    /// </summary>
    public enum TabType
    {
        Normal = 0,
        Pet = 1,
        Buff,
        Crystal,
        Package,
    }

    [SerializeField]
    private TabView m_tabView = null;

    [SerializeField]
    private UINormalStore m_normal = null;

    [SerializeField]
    private UIPetStore m_petStore = null;

    [SerializeField]
    private UIItemStore m_item = null;

    [SerializeField]
    private UIBuffStore m_buff = null;

    [SerializeField]
    private UICrystalStore m_crystal = null;

	[SerializeField]
	private UIPackageStore m_package = null;

    public UIBuffStore GetBuffStore()
    {
        return m_buff;
    }

    private void OnEnable()
    {
        // The handler is attached on every enable and removed on disable, so it is registered once
        // while the view is active. Enabling also jumps to the Normal tab.
        m_tabView.TabChanged += tabChanged;
        m_tabView.Tab((int)TabType.Normal, false);
    }

    private void OnDisable()
    {
        m_tabView.TabChanged -= tabChanged;
    }

    public void Initialize()
    {
        m_tabView.Initialize();

		m_normal.Initialize();
        m_item.Initialize();
        m_buff.Initialize();
        m_crystal.Initialize();
		m_package.Initialize();
    }

    public void TabRefresh()
    {
        m_tabView.Tab(m_tabView.CurrentActiveTabIndex);
    }

    /// <summary>
    /// Only the pet store is refreshed, and only while its panel is active.
    /// </summary>
    public void RefreshView()
    {
        if (m_petStore.gameObject.activeSelf == true)
        {
            m_petStore.RefreshScrollView();
        }
    }

    /// <summary>
    /// Always reports the back press as unhandled.
    /// </summary>
    public bool OnBackPressed()
    {
        return false;
    }

    /// <summary>
    /// Each tab re-initializes its store on selection, so that store's list is reconciled and
    /// redrawn every time it is opened.
    /// </summary>
    private void tabChanged(int tabIndex, bool refresh)
    {
        switch ((TabType)tabIndex)
        {
            case TabType.Normal:
                {
					m_normal.Initialize();
                    (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).costView.Display(CostType.kGold, CostType.kGoldenKey, CostType.kCrystal);
				}
				break;
            case TabType.Pet:
                {
                    m_petStore.Initialize();
                    (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).costView.Display(CostType.kGold, CostType.kGoldenKey, CostType.kCrystal);
                }
                break;
            case TabType.Buff:
                {
                    m_buff.Initialize();
                    (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).costView.Display(CostType.kGold, CostType.kSoulStone, CostType.kCrystal);
                }
                break;
            case TabType.Crystal:
                {
                    m_crystal.Initialize();
                    (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).costView.Display(CostType.kGold, CostType.kGoldenKey, CostType.kCrystal);
                }
                break;
			case TabType.Package:
				{
					m_package.Initialize();
					(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).costView.Display(CostType.kGold, CostType.kGoldenKey, CostType.kCrystal);
				}
				break;
        }
    }

    public void Tab(int index)
    {
        m_tabView.Tab(index);
    }
}
