// Stand-in for Unity IAP's product listing: the price as the store shows it.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }
    }
}
