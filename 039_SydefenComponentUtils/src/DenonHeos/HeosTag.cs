using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The "heos" object every reply and event of the device carries: the command it answers, its
    /// result ("success" or "fail") and the message, a query string of arguments (a=1&amp;b=2).
    /// </summary>
    [DataContract]
    public class HeosTag
    {
        [DataMember(Name = "command")]
        public string command { get; set; }

        [DataMember(Name = "result")]
        public string result { get; set; }

        [DataMember(Name = "message")]
        public string message { get; set; }
    }
}
