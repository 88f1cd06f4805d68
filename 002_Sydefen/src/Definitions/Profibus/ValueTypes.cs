namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// How a channel's objects are read: unsigned byte, word and double word, signed word and
    /// double word, 32-bit float. The editor names the signed ones Int16/Int32 and the float Real;
    /// those names stand for the same values.
    /// </summary>
    public enum ValueTypes
    {
        Byte = 0,
        Word = 1,
        DWord = 2,
        SWord = 3,
        SDWord = 4,
        Float = 5,
        Int16 = SWord,
        Int32 = SDWord,
        Real = Float
    }
}
