/*
 * Codes for how a client connection ended: normally, or after an application exception.
 */
namespace Sydefen.WebServer.Definitions.ClientConnectionStatusCodes
{
    public enum eClientConnectionStatusCodes
    {
        NormalClosure = 0,
        ApplicationErrorExceptionOccurred = 1
    }
}
