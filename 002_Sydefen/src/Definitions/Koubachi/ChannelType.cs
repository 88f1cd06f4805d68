namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// Kind of a Koubachi channel: a device (sensor) or a plant. The files name each in capitals
    /// and in words: both stand for the one value.
    /// </summary>
    public enum ChannelType
    {
        DEVICE,
        PLANT,

        Device = DEVICE,
        Plant = PLANT
    }
}
