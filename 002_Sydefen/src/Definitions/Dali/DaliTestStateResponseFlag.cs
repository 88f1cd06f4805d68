namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Flags of a DALI test state word (bits 8-10: the test, 11-12: its state).
    /// </summary>
    public enum DaliTestStateResponseFlag
    {
        Invalid = 15
    }
}
