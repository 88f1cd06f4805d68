using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    /// <summary>
    /// The reply to player/get_now_playing_media: what the player plays, in its payload object.
    /// </summary>
    [DataContract]
    public class GetNowPlayingResponse : IResponse
    {
        [DataMember(Name = "heos")]
        public HeosTag heosTag { get; set; }

        [DataMember(Name = "payload")]
        public GetNowPlayingPayload nowPlaying { get; set; }
    }
}
