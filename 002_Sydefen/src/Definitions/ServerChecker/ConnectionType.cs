namespace Sydefen.Definitions.ServerChecker
{
    /// <summary>
    /// How the server checker tests that a server answers; TCP and HTTP are the editor's
    /// spellings of the same kinds.
    /// </summary>
    public enum ConnectionType
    {
        Ping,
        Tcp,
        Http,
        TCP = Tcp,
        HTTP = Http
    }
}
