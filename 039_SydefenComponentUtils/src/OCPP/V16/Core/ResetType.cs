/*
 * Same members and order as ResetRequestType; Hard is the default.
 */
namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    public enum ResetType
    {
        Hard,
        Soft 
    }
}
