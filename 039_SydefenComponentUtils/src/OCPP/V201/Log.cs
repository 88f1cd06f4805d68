/*
 * Names two kinds of log: diagnostics and security.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum Log
    {
        DiagnosticsLog,
        SecurityLog,
    }
}
