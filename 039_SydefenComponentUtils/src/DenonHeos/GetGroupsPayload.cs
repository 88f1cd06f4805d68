using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// One group of group/get_groups: its name, group id (gid) and its players.
    /// </summary>
    [DataContract]
    public class GetGroupsPayload
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "gid")]
        public int gid { get; set; }

        [DataMember(Name = "players")]
        public List<GetGroupsPlayer> players { get; set; }
    }
}
