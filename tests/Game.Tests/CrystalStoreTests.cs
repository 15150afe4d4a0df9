/*
 * Starts a local backend and the game scene, enables the SPAS service and registers each IAP
 * product of the store data as consumable before the test. The test buys a crystal twice, unpaid
 * and then paid with the stub's receipt, and checks that neither purchase yields a post, a sale
 * count or crystals.
 */
using System.Linq;
using GameServer;
using PelbeLor.Library;
using SPASUnity;
using SPASUnity.Networks;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The crystal store's in-app purchase, with the backend running and the IAP products set as at
/// boot.
/// </summary>
public class CrystalStoreTests : System.IDisposable
{
    readonly BackendServer m_server = new BackendServer().Start();
    readonly GameScene m_scene = new GameScene();

    public CrystalStoreTests()
    {
        NetworkConfig.RequestUrl = m_server.Url;
        SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);
        SPASUnityManager.Instance.StartService();
        Frames.Until(SPASUnityManager.Instance.IsEnableService);
        IAPManager.Instance.SetProducts(LogicDataManager.Instance.StoreIAPDataStorage.StoreIAPDataDict.Values
            .Select(x => new IAPManager.PurchasingData { productId = x.GetProductID(), type = ProductType.Consumable }).ToList());
    }

    public void Dispose()
    {
        m_scene.Dispose();
        // The scene and managers go before the server they talk to.
        UnityEngine.Object.DestroyImmediate(SPASUnityManager.Instance.gameObject);
        UnityEngine.Object.DestroyImmediate(NetworkManager.Instance.gameObject);
        m_server.Dispose();
    }

    [Fact]
    public void APurchaseGivesNothingUnpaidNorWhenTheBackendRefusesItsReceipt()
    {
        m_scene.Click("UIMainStoreView.Tab", "3");

        m_scene.Click("UICrystalStoreCell.OnClickPurchaseButton");
        // Each purchase is awaited until the loading indicator hides.
        Frames.Until(() => !UIIndicator.IsEnable());
        Assert.Empty(ClientSaveData.LoadPostInfoList().postInfoList);

        // The paid purchase carries a receipt from no real store, which the backend must refuse.
        UnityPurchasing.SetNextPurchasePaid();
        m_scene.Click("UICrystalStoreCell.OnClickPurchaseButton");
        Frames.Until(() => !UIIndicator.IsEnable());

        Assert.Empty(ClientSaveData.LoadPostInfoList().postInfoList);
        Assert.Equal(0, ClientSaveData.LoadCrystalStoreInfo().products.Single(x => x.storeProductDataId == 401).soldCount);
        Assert.Equal(new BigInteger(0), m_scene.User.Crystal);
    }
}
