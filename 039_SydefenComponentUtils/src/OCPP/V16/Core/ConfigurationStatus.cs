/*
 * Same members and order as ChangeConfigurationResponseStatus; Accepted is 0.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ConfigurationStatus
    {
        Accepted,
        Rejected ,
        RebootRequired,
        NotSupported 
    }
}
