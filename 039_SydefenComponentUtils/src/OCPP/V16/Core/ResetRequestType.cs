/*
 * Requested reset kind; Hard is 0, as in ResetType.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ResetRequestType
    {
        Hard,
        Soft 
    }
}
