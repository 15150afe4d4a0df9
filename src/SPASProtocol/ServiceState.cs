/*
 * Open is 0, so an unset State field reads as Open.
 */
namespace SPASProtocol
{
    public enum ServiceState
    {
        Open,
        Busy,
        Disabled,
        UnderCheck,
    }
}
