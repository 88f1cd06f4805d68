/*
 * Handler type that receives the OCPP client's debug event arguments.
 */
namespace Sydefen.ComponentUtils.OcppClient
{
    public delegate void DebugDelegate(DebugEventArgs Args);
}
