// Stand-in for Unity IAP's entry point and its store: with no billing here every purchase ends unpaid, unless a test's own SetNextPurchasePaid makes the next one paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        private static bool ms_nextPurchasePaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Succeeds at once with null extensions; Unity IAP answers after reaching the store,
            // with an extension provider.
            listener.OnInitialized(new Store(listener, new ProductCollection(builder.m_products)), null);
        }

        public static void SetNextPurchasePaid()
        {
            ms_nextPurchasePaid = true;
        }

        private class Store : IStoreController
        {
            private readonly IStoreListener m_listener;

            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                m_listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product, string payload)
            {
                if (!ms_nextPurchasePaid)
                {
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                ms_nextPurchasePaid = false;
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = string.Format("{{\"Store\":\"none\",\"TransactionID\":\"{0}\",\"Payload\":\"{1}\"}}", product.transactionID, payload);
                // The answer is ignored; Unity IAP holds a Pending purchase until it is confirmed.
                m_listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product)
            {
                product.receipt = null;
            }
        }
    }
}
