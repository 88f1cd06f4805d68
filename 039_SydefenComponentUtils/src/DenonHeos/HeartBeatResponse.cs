using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The reply to system/heart_beat.
    /// </summary>
    [DataContract]
    public class HeartBeatResponse : IResponse
    {
        [DataMember(Name = "heos")]
        public HeosTag heosTag { get; set; }
    }
}
