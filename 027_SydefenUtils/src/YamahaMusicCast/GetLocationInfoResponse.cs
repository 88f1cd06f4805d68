/*
 * Data contracts for the getLocationInfo reply that map snake-case JSON keys to properties. The
 * reply type implements IResponse, so CheckSuccsess can read response_code. ZoneList holds only
 * the main flag, and any other keys inside zone_list are ignored when read.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.YamahaMusicCast
{
    [DataContract]
    public class ZoneList
    {
        [DataMember(Name = "main")]
        public bool main { get; set; }
    }

    [DataContract]
    public class GetLocationInfoResponse : IResponse
    {
        [DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [DataMember(Name = "id")]
        public string id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "stereo_pair_status")]
        public string stereo_pair_status { get; set; }

        [DataMember(Name = "zone_list")]
        public ZoneList zone_list { get; set; }
    }
}
