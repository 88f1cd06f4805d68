namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// Progress of a log upload that the charging station reports.
    /// </summary>
    public enum UploadLogStatus
    {
        BadMessage,
        Idle,
        NotSupportedOperation,
        PermissionDenied,
        Uploaded,
        UploadFailure,
        Uploading,
        AcceptedCanceled,
    }
}
