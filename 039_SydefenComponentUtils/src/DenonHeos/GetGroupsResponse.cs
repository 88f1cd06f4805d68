using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The reply to group/get_groups: the groups of the system in its payload array.
    /// </summary>
    [DataContract]
    public class GetGroupsResponse : IResponse
    {
        [DataMember(Name = "heos")]
        public HeosTag heosTag { get; set; }

        [DataMember(Name = "payload")]
        public List<GetGroupsPayload> groups { get; set; }
    }
}
