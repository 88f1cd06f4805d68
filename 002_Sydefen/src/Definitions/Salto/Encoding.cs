namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// Text encoding of the SHIP (Salto host interface protocol) XML: UTF-8 or Latin-1 (also
    /// written LATIN_ISO_8859_1).
    /// </summary>
    public enum Encoding
    {
        UTF8,
        ISO_8859_1,
        LATIN_ISO_8859_1 = ISO_8859_1
    }
}
