namespace Sydefen.Definitions.Net
{
    /// <summary>
    /// What the user chose when joining two shared properties that are in different nets.
    /// </summary>
    public enum NetConnectAction
    {
        None
    }
}
