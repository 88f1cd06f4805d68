namespace Sydefen.Definitions.DenonHeos
{
    /// <summary>
    /// The change events the device sends once registered for them (event/...).
    /// </summary>
    public enum EventTypes
    {
        SourcesChanged,
        PlayersChanged,
        GroupsChanged,
        SourceDataChanged,
        PlayerStateChanged,
        PlayerNowPlayingChanged,
        PlayerNowPlayingProgress,
        PlayerPlaybackError,
        PlayerQueueChanged,
        PlayerVolumeChanged,
        PlayerMuteChanged,
        RepeatModeChanged,
        ShuffleModeChanged,
        GroupChanged,
        GroupVolumeChanged,
        GroupMuteChanged,
        UserChanged
    }
}
