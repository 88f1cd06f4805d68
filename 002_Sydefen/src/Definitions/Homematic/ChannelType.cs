namespace Sydefen.Definitions.Homematic
{
    /// <summary>
    /// What a Homematic channel entry stands for: a device (its reachability and radio levels), a
    /// datapoint state, a master (configuration) value, a controller channel, a system variable,
    /// or a channel of a device (the folder of its datapoints, no value of its own). The editor
    /// names a datapoint Property: the same value as State.
    /// </summary>
    public enum ChannelType
    {
        Device,
        State,
        MasterValue,
        Controller,
        Sysvar,
        Channel,
        Property = State
    }
}
