namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// Separator of the fields of an exported CSV file (CommonHelperFunctions.GetSeperator gives
    /// its character).
    /// </summary>
    public enum Seperators
    {
        Semicolon,
        Komma,
        Tab
    }
}
