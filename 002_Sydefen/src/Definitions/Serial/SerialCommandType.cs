namespace Sydefen.Definitions.Serial
{
    /// <summary>
    /// How a command's text is sent: as text (ascii) or as hex bytes written "01 0A FF" (hex).
    /// The component names the same values SerialCommandTypeText and SerialCommandTypeHex.
    /// </summary>
    public enum SerialCommandType
    {
        ascii = 0,
        SerialCommandTypeText = 0,
        hex = 1,
        SerialCommandTypeHex = 1
    }
}
