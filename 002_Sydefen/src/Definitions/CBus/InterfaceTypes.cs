namespace Sydefen.Definitions.CBus
{
    /// <summary>
    /// The interface of a C-Bus network in a C-Bus Toolkit project (its InterfaceType text).
    /// </summary>
    public enum InterfaceTypes
    {
        UNKNOWN,
        CNI,
        PCI,
        SERIAL
    }
}
