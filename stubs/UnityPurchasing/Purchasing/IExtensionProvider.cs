// Stand-in for Unity IAP's store-specific extensions: there is no store here to extend.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
