using System;
using System.Collections.Generic;
using PelbeLor.Library;
using SPASProtocol;
using SPASUnity;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app products on sale, given at boot from the IAP table, and their purchase: the backend
/// readies it, the store takes the payment, and the store's receipt goes to the backend.
/// </summary>
public class IAPManager : TMonoSingleton<IAPManager>, IStoreListener
{
    public class PurchasingData
    {
        public string productId;
        public ProductType type;
    }

    private List<PurchasingData> m_products = new List<PurchasingData>();
    private IStoreController m_storeController;

    private int m_storeProductId;
    private bool m_isConsumable;
    private string m_developerPayload;
    private Action<bool, PurchaseEventArgs, RequestErrorType> m_purchaseResult;

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void SetProducts(List<PurchasingData> products)
    {
        m_products = products;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var product in m_products)
        {
            builder.AddProduct(product.productId, product.type);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The store's listing of the product, or null while the store has none.
    /// </summary>
    public ProductMetadata GetMetaData(string productID)
    {
        var product = m_storeController == null ? null : m_storeController.products.WithID(productID);
        return product == null ? null : product.metadata;
    }

    /// <summary>
    /// The price the store last showed, or else the table's price for the language.
    /// </summary>
    public string LoadPriceString(string productID, StoreIAPData data)
    {
        string key = "iapprice_" + productID;
        if (PlayerPrefs.HasKey(key))
            return PlayerPrefs.GetString(key);
        return TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage == SupportLanguage.kKorean ? data.price_kr : data.price_en;
    }

    public void SavePriceString(string productID, string priceString)
    {
        PlayerPrefs.SetString("iapprice_" + productID, priceString);
    }

    /// <summary>
    /// Buys the IAP row's product for the store product. The result tells whether the store was
    /// paid and the backend validated the receipt, with the purchase and the backend's answer; a
    /// consumable is used up once answered.
    /// </summary>
    public void IAPReadyRequest(int storeProductId, bool isConsumable, int iapId, Action<bool, PurchaseEventArgs, RequestErrorType> result)
    {
        Product product = m_storeController == null ? null : m_storeController.products.WithID(TMonoSingleton<LogicDataManager>.Instance.StoreIAPDataStorage.StoreIAPDataDict[iapId].GetProductID());
        if (product == null)
        {
            result(false, null, RequestErrorType.NONE);
            return;
        }

        SPASUnityManager.Instance.PurchaseReady(PurchasePlatformType.GooglePlay, product.definition.id, developerPayload =>
        {
            m_storeProductId = storeProductId;
            m_isConsumable = isConsumable;
            m_developerPayload = developerPayload;
            m_purchaseResult = result;
            m_storeController.InitiatePurchase(product, developerPayload);
        },
        error => result(false, null, error));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAP initialize failed: " + error);
    }

    /// <summary>
    /// The store was paid: the backend is given its receipt, and the purchase counts only when
    /// the backend validates it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var result = m_purchaseResult;
        m_purchaseResult = null;
        DSGoogleAnalyticsV4Support.LogEvent(AnalyticsCategory.Consume_Cash, AnalyticsAction.Purchase_Product, m_storeProductId.ToString(), 1);

        SPASUnityManager.Instance.PurchaseValidation(m_developerPayload, e.purchasedProduct.definition.id, e.purchasedProduct.receipt, PurchasePlatformType.GooglePlay, ApplicationMain.CountryCode,
            () => deliver(result, e, RequestErrorType.NONE),
            error => deliver(result, e, error));
        return PurchaseProcessingResult.Pending;
    }

    private void deliver(Action<bool, PurchaseEventArgs, RequestErrorType> result, PurchaseEventArgs e, RequestErrorType error)
    {
        if (m_isConsumable)
            m_storeController.ConfirmPendingPurchase(e.purchasedProduct);
        if (result != null)
            result(error == RequestErrorType.NONE, e, error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        var result = m_purchaseResult;
        m_purchaseResult = null;
        if (result != null)
            result(false, null, RequestErrorType.NONE);
    }
}
