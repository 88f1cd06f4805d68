namespace Sydefen.Definitions.eSankey
{
    /// <summary>
    /// The text encoding the eSankey chart writes its values in, in the order of the encoding
    /// editor's texts; Custom takes the encoding named by CustomEncoding (a name or code page).
    /// </summary>
    public enum eSankeyEncoding
    {
        Default,
        Custom,
        ASCII,
        BigEndianUnicode,
        Unicode,
        UTF32,
        UTF7,
        UTF8
    }
}
