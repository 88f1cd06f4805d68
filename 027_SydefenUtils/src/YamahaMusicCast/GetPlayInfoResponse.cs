/*
 * Data contract for the netusb/getPlayInfo reply read by NetUsb_GetPlayInfo; it implements
 * IResponse so CheckSuccsess can test response_code. Each other property mirrors the JSON key of
 * the same name. Times are integers, and a key missing from the reply leaves its property at the
 * default (0, false or null) with no error raised.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.YamahaMusicCast
{
    [DataContract]
    public class GetPlayInfoResponse:IResponse
    {
        [DataMember(Name = "response_code")]
        public int ResponseCode { get; set; }

        [DataMember(Name = "input")]
        public string input { get; set; }

        [DataMember(Name = "play_queue_type")]
        public string play_queue_type { get; set; }

        [DataMember(Name = "playback")]
        public string playback { get; set; }

        [DataMember(Name = "repeat")]
        public string repeat { get; set; }

        [DataMember(Name = "shuffle")]
        public string shuffle { get; set; }

        [DataMember(Name = "play_time")]
        public int play_time { get; set; }

        [DataMember(Name = "total_time")]
        public int total_time { get; set; }

        [DataMember(Name = "artist")]
        public string artist { get; set; }

        [DataMember(Name = "album")]
        public string album { get; set; }

        [DataMember(Name = "track")]
        public string track { get; set; }

        [DataMember(Name = "albumart_url")]
        public string albumart_url { get; set; }

        [DataMember(Name = "albumart_id")]
        public int albumart_id { get; set; }

        [DataMember(Name = "usb_devicetype")]
        public string usb_devicetype { get; set; }

        [DataMember(Name = "auto_stopped")]
        public bool auto_stopped { get; set; }

        [DataMember(Name = "attribute")]
        public int attribute { get; set; }
    }
}
