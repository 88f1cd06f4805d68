/*
 * Lists the authentication methods for a mobile network access point.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum APNAuthentication
    {
        CHAP,
        NONE,
        PAP,        
        AUTO
    }
}
