namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// The kind of a C-Bus output unit as the project import reads it from the unit catalogue:
    /// its groups become shutters or lights; relays and ignored units add no channel.
    /// </summary>
    public enum UnitTypes
    {
        UNKNOWN,
        SHUTTER,
        DIMMER,
        RELAY,
        IGNORE
    }
}
