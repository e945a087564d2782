/*
 * Results for a profile lookup by Facebook id.
 */
namespace DraviBex.ServerClientUtils
{
    public enum GetProfileByFacebookIdCode
    {
        SUCCESS,
        NOT_FOUND
    }
}
