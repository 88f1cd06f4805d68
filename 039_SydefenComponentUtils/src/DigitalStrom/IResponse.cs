/*
 * Common shape of digitalSTROM replies: the "ok" flag maps to Succsess, "message" to Message.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    internal interface IResponse
    {
        [DataMember(Name = "ok")]
        bool Succsess { get; set; }
        [DataMember(Name = "message")]
        string Message { get; set; }
    }
}
