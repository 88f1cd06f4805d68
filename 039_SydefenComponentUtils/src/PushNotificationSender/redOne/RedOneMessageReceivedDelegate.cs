/*
 * Handler type that receives the arguments of a received redOne message.
 */
namespace Sydefen.ComponentUtils.PushNotificationSender.redOne
{
    public delegate void RedOneMessageReceivedDelegate(RedOneMessageReceivedEventArgs Args);
}
