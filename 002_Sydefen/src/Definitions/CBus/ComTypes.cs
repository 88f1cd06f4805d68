namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// How the component reaches the C-Bus network: through a C-Gate server or a serial interface.
    /// </summary>
    public enum ComTypes
    {
        Cgate,
        Com
    }
}
