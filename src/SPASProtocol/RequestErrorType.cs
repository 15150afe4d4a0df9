/*
 * NetworkManager passes any code but NONE to onFail, and raises CONNECTION_FAIL itself on timeout,
 * transport error or an unreadable answer.
 */
namespace SPASProtocol
{
    public enum RequestErrorType
    {
        NONE,
        CONNECTION_FAIL,
        UNKNOWN_REQUEST,
        SESSION_AUTH_FAIL,
        SESSION_ENDED,
        SESSION_DUPLICATED,
        USER_AUTH_FAIL,
        USER_HAS_BEEN_BANNED,
        NICKNAME_DUPLICATED,
        MOVE_KEY_NOT_FOUND,
        COUPON_NOT_FOUND,
        COUPON_USED,
        PURCHASE_VALIDATION_FAIL,
    }
}
