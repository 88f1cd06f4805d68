namespace Sydefen.Definitions.FreeAtHome
{
    /// <summary>
    /// What an entry of the free@home channel tree is: a System Access Point, a device, a channel
    /// of a device (a function), or an input or output datapoint of a channel. The component names
    /// the same kinds in capitals (DEVICE_CHANNEL is a channel of a device); the list trimmer and
    /// the data point table of older versions name the datapoints by their use (switch and
    /// pushbutton: outputs, dimmer and virtual pushbutton: inputs) and a device by its state.
    /// </summary>
    public enum ChannelType
    {
        System,
        Device,
        Function,
        Input,
        Output,
        SYSTEM = System,
        DEVICE = Device,
        DEVICE_CHANNEL = Function,
        INPUT = Input,
        OUTPUT = Output,
        SydefenChannelTypeDevice = Device,
        DeviceState = Device,
        SydefenChannelTypeSwitch = Output,
        Pushbutton = Output,
        SydefenChannelTypeDimm = Input,
        VirtualPushbutton = Input
    }
}
