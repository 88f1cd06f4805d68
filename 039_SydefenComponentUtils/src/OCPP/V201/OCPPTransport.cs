/*
 * Names the two message transports: JSON and SOAP.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum OCPPTransport
    {
        JSON,
        SOAP
    }
}
