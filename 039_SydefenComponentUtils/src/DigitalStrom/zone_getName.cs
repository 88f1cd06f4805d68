/*
 * Maps the name reply, used for both zone and scene names, by data contract names: ok to Succsess,
 * message to Message and result to Data, whose name key holds the name.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    [DataContract]
    class ZoneGetNameResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "result")]
        public ZoneGetNameData Data { get; set; }
    }

    [DataContract]
    public class ZoneGetNameData
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
}
