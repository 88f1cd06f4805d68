namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// Commands of the C-Bus enable control application: set a network variable (0x02).
    /// </summary>
    public enum EnableCommands : byte
    {
        ENABLE_SET = 0x02
    }
}
