namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The separator of the CSV files a component writes; AUTOMATIC takes the list separator of
    /// the component's culture. Each row of names is one value.
    /// </summary>
    public enum CsvSepartor
    {
        AUTOMATIC,
        Automatic = AUTOMATIC,
        SEMICOLON,
        Semicolon = SEMICOLON,
        COMMA,
        Comma = COMMA,
        TAB,
        Tabulator = TAB,
    }
}
