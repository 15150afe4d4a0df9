/*
 * Holds one in-app purchase row read from a PList: the product IDs for each store variant, the
 * prices in two locales, and integer flags. LoadFromPlist builds it, and GetProductID picks which
 * ID is used.
 */
using UnityEngine;

[System.Serializable]
public class StoreIAPData
{
    public int type;
    public int type_id;
    public string google;
    public string apple;
    public string google_plus;
    public string apple_plus;
    public string price_kr;
    public string price_en;
    public int mail;
    public int open;
    public int season2reward;

    public StoreIAPData()
    {

    }

    public string GetProductID()
    {
        // The flag is fixed at false, so the result is always google_plus, never google.
        bool useDefaultProduct = false;
		if (useDefaultProduct)
		{
			return google;
		}
		else
		{
			return google_plus;
		}
	}

    /// <summary>
    /// Each cast unboxes the stored object, so every key must hold exactly that type or the cast
    /// throws InvalidCastException.
    /// </summary>
    public static StoreIAPData LoadFromPlist(PList plist)
    {
        StoreIAPData temp = new StoreIAPData();

        temp.type = (int)plist["type"];
        temp.type_id = (int)plist["type_id"];
        temp.google = (string)plist["google"];
        temp.apple = (string)plist["apple"];
        temp.google_plus = (string)plist["google_plus"];
        temp.apple_plus = (string)plist["apple_plus"];
        temp.price_kr = (string)plist["price_kr"];
        temp.price_en = (string)plist["price_en"];
        temp.mail = (int)plist["mail"];
        temp.open = (int)plist["open"];
        temp.season2reward = (int)plist["season2reward"];

        return temp;
    }
}
