namespace Sydefen.Definitions.Profibus
{
    /// <summary>
    /// The way to the Profibus/MPI network: the IBH Link gateway over Ethernet.
    /// </summary>
    public enum Interface
    {
        ETHERNET = 0
    }
}
