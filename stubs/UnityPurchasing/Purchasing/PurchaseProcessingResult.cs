// Stand-in for Unity IAP's answer to a purchase: done, or pending until confirmed.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }
}
