/*
 * Holds one member, kInvalid, equal to 0 and the default value.
 */
namespace SPASProtocol
{
    public enum ServerStateType
    {
        kInvalid,
    }
}
