/*
 * Maps the reachable scenes reply by data contract names: ok, message and result.
 * result.reachableScenes is read as a list of byte scene numbers, which GetReachableScenes copies
 * for its caller.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Sydefen.ComponentUtils.DigitalStrom
{
    [DataContract]
    public class ZoneGetReachableScenesResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "result")]
        public ZoneGetReachableScenesData Data { get; set; }
    }

    [DataContract]
    public class ZoneGetReachableScenesData
    {
        [DataMember(Name = "reachableScenes")]
        public List<byte> Scenes { get; set; }
    }
}
