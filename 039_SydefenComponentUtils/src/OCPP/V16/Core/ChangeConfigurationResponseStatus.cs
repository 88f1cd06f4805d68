/*
 * Answer to a configuration change, numbered like ConfigurationStatus, Accepted 0 to NotSupported
 * 3.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ChangeConfigurationResponseStatus
    {
        Accepted,
        Rejected,
        RebootRequired,
        NotSupported 
    }
}
