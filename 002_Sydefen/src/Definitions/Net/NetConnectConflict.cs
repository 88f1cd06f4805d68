namespace Sydefen.Definitions.Net
{
    /// <summary>
    /// The kind of conflict when two shared properties to be joined are in different nets; the
    /// editor names it when it asks the user (AskForNetConflictResolution).
    /// </summary>
    public enum NetConnectConflict
    {
    }
}
