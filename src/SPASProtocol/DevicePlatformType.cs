/*
 * Device platforms; Android, value zero, is the only member.
 */
namespace SPASProtocol
{
    public enum DevicePlatformType
    {
        Android,
    }
}
