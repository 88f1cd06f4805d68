namespace Sydefen.Editors.BacNetCommon
{
    /// <summary>
    /// The column separator of an EDE file (the BACnet engineering data exchange list) the
    /// channel editors import and export: found from the file, or semicolon, comma, tabulator.
    /// The editors name the values in long and short forms.
    /// </summary>
    public enum EDESeperator
    {
        AUTO = 0,
        Auto = 0,
        Semicolon = 1,
        SEM = 1,
        Comma = 2,
        COM = 2,
        Tabulator = 3,
        TAB = 3,
        // the BACnet server channel editor's names
        AUTO_SEPERATOR = AUTO,
        SEMICOLON_SEPERATOR = Semicolon,
        COMMA_SEPERATOR = Comma,
        TABULATOR_SEPERATOR = Tabulator
    }
}
