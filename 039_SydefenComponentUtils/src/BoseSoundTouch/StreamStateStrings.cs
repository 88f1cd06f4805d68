/*
 * Stream-state values as exact text: on-demand track, radio stream, radio with tracks, or no
 * transport controls.
 */
namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    //---------------------------------------------------------------
    public class StreamStateStrings
    {
        public const string TrackOnDemand = "TRACK_ONDEMAND";
        public const string RadioStreaming = "RADIO_STREAMING";
        public const string RadioTracks = "RADIO_TRACKS";
        public const string NoTransportControls = "NO_TRANSPORT_CONTROLS";
    }
}
