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
        Paused,

        // The media viewer view's names of the same states.
        Playing = Play,
        Stop = Stopped,
        Pause = Paused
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
        VolumeChanged = Volume,

        // The media viewer view's names: the component is to send the stream's address to its
        // output, the media ended, playing started, the snapshot's file.
        SendUrlToModel = CurrentStreamUrl,
        EndOfMedia = MediaEnded,
        RequestNetworkStatistics = MediaStarted,
        SendSnapshotPath = SnapshotPath
    }
}
