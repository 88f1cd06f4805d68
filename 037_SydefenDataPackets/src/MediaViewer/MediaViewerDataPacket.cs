 using Sydefen.DataPackets; 

namespace Sydefen.DataPackets.MediaViewer
{
    /// <summary>
    /// The playback state a viewer reports.
    /// </summary>
    public enum MediaViewerState
    {
        Undefined,
        Play,
        Stopped,
        Paused
    }

    /// <summary>
    /// Events and properties a viewer sends.
    /// </summary>
    public enum MediaViewerAction
    {
        Unkonwn,
        Playing,
        Paused,
        Stopped,
        SnapshotPath,
        CurrentStreamUrl,
        Volume,
        MediaEnded,
        MediaStarted,

        // The media viewer component's names of the same reports.
        GetCurrentMediaSource = CurrentStreamUrl,
        GetSnapshotFileName = SnapshotPath,
        VolumeChanged = Volume
    }
}
