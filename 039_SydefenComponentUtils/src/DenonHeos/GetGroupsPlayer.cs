using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// A player of a group: name, player id and role ("leader" or "member").
    /// </summary>
    [DataContract]
    public class GetGroupsPlayer
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "pid")]
        public int pid { get; set; }

        [DataMember(Name = "role")]
        public string role { get; set; }
    }
}
