/*
 * Handler type that receives the OCPP client's connection event arguments.
 */
namespace Sydefen.ComponentUtils.OcppClient
{
    public delegate void ConnectionDelegate(ConnectionEventArgs Args);
}
