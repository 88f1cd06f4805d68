namespace Sydefen.Definitions.WagoPfc
{
    /// <summary>
    /// The column separator of the controller's variable list (CSV) the WAGO PFC channel list
    /// editor imports; Automatical takes the one the file's first line uses.
    /// </summary>
    public enum Seperator
    {
        Semicolon,
        Comma,
        Tabulator,
        Automatical
    }
}
