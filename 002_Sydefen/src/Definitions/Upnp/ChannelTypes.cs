namespace Sydefen.Definitions.Upnp
{
    /// <summary>
    /// Kind of an entry of a UPnP component's channel list: the device and its services (the
    /// model the editor reads from the device description; the trimmer calls a service a model
    /// channel), the actions (triggers), their arguments and the state variables.
    /// </summary>
    public enum ChannelTypes
    {
        Device = 0,
        Service = 1,
        Action = 2,
        ActionArgument = 3,
        StateVariable = 4,
        ModelChannel = Service,
        Trigger = Action,
        Argument = ActionArgument,
        Variable = StateVariable,
    }
}
