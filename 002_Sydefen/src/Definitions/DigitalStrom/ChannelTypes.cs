namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// The kinds of digitalSTROM channels: a device (a dSUID the component switches, dims and
    /// reads), the sensor value of a zone and group (group 0: the whole apartment), or another
    /// entry. The component's files name the same kinds under several names.
    /// </summary>
    public enum ChannelTypes
    {
        Other = 0,
        UnspecifiedDevice = 1,
        ZoneGroupSensor = 2,

        Device = UnspecifiedDevice,
        DEVICE = UnspecifiedDevice,
        DeviceChannel = UnspecifiedDevice,
        ChannelTypeDevice = UnspecifiedDevice,
        OutDevice = UnspecifiedDevice,

        SENSOR = ZoneGroupSensor,
        SensorChannel = ZoneGroupSensor,
        ZoneSensor = ZoneGroupSensor,
        Group = ZoneGroupSensor,
        ChannelTypeGroup = ZoneGroupSensor
    }
}
