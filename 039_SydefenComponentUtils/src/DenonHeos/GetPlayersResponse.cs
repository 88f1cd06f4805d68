using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The reply to player/get_players: the players of the system in its payload array.
    /// </summary>
    [DataContract]
    public class GetPlayersResponse : IResponse
    {
        [DataMember(Name = "heos")]
        public HeosTag heosTag { get; set; }

        [DataMember(Name = "payload")]
        public List<GetPlayersPayload> players { get; set; }
    }
}
