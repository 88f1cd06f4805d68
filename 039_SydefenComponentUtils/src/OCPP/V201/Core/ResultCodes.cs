/*
 * Classifies a result; Unknown is 0, so it is the default value.
 */
namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
    public enum ResultCodes
    {
        Unknown,
        OK,
        Partly,
        NotAuthorized,
        InvalidId,
        Server,
        Format
    }
}
