using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The media a player plays: type ("song", "station"), song, album, artist, cover image URL,
    /// album id, media id (mid), queue id (qid), source id (sid) and the station name.
    /// </summary>
    [DataContract]
    public class GetNowPlayingPayload
    {
        [DataMember(Name = "type")]
        public string type { get; set; }

        [DataMember(Name = "song")]
        public string song { get; set; }

        [DataMember(Name = "album")]
        public string album { get; set; }

        [DataMember(Name = "artist")]
        public string artist { get; set; }

        [DataMember(Name = "image_url")]
        public string image_url { get; set; }

        [DataMember(Name = "album_id")]
        public string album_id { get; set; }

        [DataMember(Name = "mid")]
        public string mid { get; set; }

        [DataMember(Name = "qid")]
        public int qid { get; set; }

        [DataMember(Name = "sid")]
        public int sid { get; set; }

        [DataMember(Name = "station")]
        public string station { get; set; }
    }
}
