/*
 * GooglePlay is 0, the value of any unset PlatformType field.
 */
namespace SPASProtocol
{
    public enum PurchasePlatformType
    {
        GooglePlay,
    }
}
