namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Kind of a component property (the flags of AddProperty): INTERNAL ones are kept by the
    /// component and edited with their own editor.
    /// </summary>
    public enum StaticPropertyKinds : ushort
    {
        Standard = 0,
        INTERNAL = 0x800
    }
}
