namespace Sydefen.Client.UI.ZoomControl
{
    /// <summary>
    /// The options of the client that change while it runs.
    /// </summary>
    public enum ClientOptionSettings
    {
        PageCachingParams
    }
}
