// Stand-in for Unity IAP's standard store module: the store behind the purchases, which here is none.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule ms_instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return ms_instance;
        }
    }
}
