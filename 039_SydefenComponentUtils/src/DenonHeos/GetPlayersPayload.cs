using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// One player of player/get_players: its name, player id (pid), model, firmware version, IP
    /// address, network ("wired", "wifi") and the group id (gid) when it is in a group.
    /// </summary>
    [DataContract]
    public class GetPlayersPayload
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "pid")]
        public int pid { get; set; }

        [DataMember(Name = "gid")]
        public int gid { get; set; }

        [DataMember(Name = "model")]
        public string model { get; set; }

        [DataMember(Name = "version")]
        public string version { get; set; }

        [DataMember(Name = "ip")]
        public string ip { get; set; }

        [DataMember(Name = "network")]
        public string network { get; set; }
    }
}
