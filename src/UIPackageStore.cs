/*
 * Lists the packages on sale, sorted by their order field, one line each with the localized name
 * and the price string that the IAP manager gives for the linked IAP entry.
 */
using System.Linq;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The package tab: each package on sale with its price, in the table's order.
/// </summary>
public class UIPackageStore : MonoBehaviour
{
    [SerializeField]
    private Text m_textPackages;

    public void Initialize()
    {
        var logicData = TMonoSingleton<LogicDataManager>.Instance;
        // Only entries whose open equals 1 appear; each one's iap_id must be in the IAP table or
        // the lookup throws.
        m_textPackages.text = string.Join("\n", logicData.StorePackageDataStorage.StorePackageDataDict.Values
            .Where(x => x.open == 1)
            .OrderBy(x => x.order)
            .Select(x =>
            {
                var iapData = logicData.StoreIAPDataStorage.StoreIAPDataDict[x.iap_id];
                return string.Format("{0} {1}", logicData.StringBagStorage.GetString(x.name), TMonoSingleton<IAPManager>.Instance.LoadPriceString(iapData.GetProductID(), iapData));
            }));
    }
}
