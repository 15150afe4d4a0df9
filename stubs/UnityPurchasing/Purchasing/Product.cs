// Stand-in for Unity IAP's product: no store lists it here, so it has no metadata; a paid purchase gives it a receipt.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }
}
