namespace Sydefen.Definitions.Cim
{
    /// <summary>
    /// The capabilities a device offers. They are the list's device control commands (a channel keeps
    /// their IDs), which the channel editor offers in place of this enum's values; the enum names none
    /// of its own.
    /// </summary>
    public enum Capabilities
    {
    }
}
