/*
 * Describes a portal reply whose DataMember attributes map the wire names success and msg to
 * Succsess and Message.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal
{
    internal interface IResponse
    {
        [DataMember(Name = "success")]
        bool Succsess { get; set; }

        [DataMember(Name = "msg")]
        string Message { get; set; }
    }
}
