/*
 * Sides an OCPP message travels between; FromStation is 0, not Undefined.
 */
namespace Sydefen.ComponentUtils.OCPP
{
    public enum MessageDirection
    {
        FromStation,
        ToStation,
        FromBackend,
        ToBackend,
        Undefined,
    }
}
