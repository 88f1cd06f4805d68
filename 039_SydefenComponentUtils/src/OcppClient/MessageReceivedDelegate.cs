/*
 * Handler type that receives the arguments of a received OCPP message.
 */
namespace Sydefen.ComponentUtils.OcppClient
{
    public delegate void MessageReceivedDelegate(MessageReceivedEventArgs Args);
}
