using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app products on sale, given at boot from the IAP table.
/// </summary>
public class IAPManager : TMonoSingleton<IAPManager>
{
    public class PurchasingData
    {
        public string productId;
        public ProductType type;
    }

    private List<PurchasingData> m_products = new List<PurchasingData>();

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void SetProducts(List<PurchasingData> products)
    {
        m_products = products;
    }
}
