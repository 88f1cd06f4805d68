namespace Sydefen.Utils.Update
{
    /// <summary>
    /// Subscribers tell results apart through the UpdaterEvents value in the args.
    /// </summary>
    public delegate void UpdaterEventDelegate(UpdaterEventArgs args);

    /// <summary>
    /// Each download outcome has a completed and a failed member.
    /// </summary>
    public enum UpdaterEvents
    {
        NO_UPDATE_AVAILABLE,
        NEW_UPDATE_AVAILABLE,
        UPDATE_DOWNLOAD_COMPLETED,
        UPDATE_DOWNLOAD_FAILED,
        CHANGESET_DOWNLOAD_COMPLETED,
        CHANGESET_DOWNLOAD_FAILED,

        // The names the editor's main form and update dialog give the same events.
        UPDATE_AVAILABLE = NEW_UPDATE_AVAILABLE,
        UpdateAvailable = NEW_UPDATE_AVAILABLE,
        UpdateNotAvailable = NO_UPDATE_AVAILABLE,
        DownloadComplete = UPDATE_DOWNLOAD_COMPLETED,
        DownloadFailed = UPDATE_DOWNLOAD_FAILED,
        ChangeSet = CHANGESET_DOWNLOAD_COMPLETED,
        ErrorOccured = CHANGESET_DOWNLOAD_FAILED,

        // The names the server update page gives them (a change set that could not be fetched:
        // its condition failed).
        NewVersionAvailable = NEW_UPDATE_AVAILABLE,
        NoUpdate = NO_UPDATE_AVAILABLE,
        DownloadCompleted = UPDATE_DOWNLOAD_COMPLETED,
        ChangeSetReceived = CHANGESET_DOWNLOAD_COMPLETED,
        ConditionFailed = CHANGESET_DOWNLOAD_FAILED
    }
}
