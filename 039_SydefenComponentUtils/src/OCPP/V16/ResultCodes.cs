/*
 * Call outcomes, with Unknown as 0 so unset values read Unknown.
 */
namespace Sydefen.ComponentUtils.OCPP.V16
{
    public enum ResultCodes
    {
        Unknown,
        OK,
        Partly,
        NotAuthorized,
        InvalidId,
        Server,
        Format,
    }
}
