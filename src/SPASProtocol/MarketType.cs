/*
 * GooglePlay is 0, so an unset Market field reads as GooglePlay.
 */
namespace SPASProtocol
{
    public enum MarketType
    {
        GooglePlay,
    }
}
