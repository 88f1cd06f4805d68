namespace Sydefen.Definitions.EVIS
{
    /// <summary>
    /// The line protocol of the EVIS card readers.
    /// </summary>
    public enum Protocoll
    {
        ASCII_Mode = 0,
        Binary_Mode = 1
    }
}
