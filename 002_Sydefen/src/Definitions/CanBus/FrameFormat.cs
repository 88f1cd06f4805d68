namespace Sydefen.Definitions.CanBus
{
    /// <summary>
    /// The identifier format of the CAN frames: 11 bit (CAN 2.0A) or 29 bit (CAN 2.0B).
    /// </summary>
    public enum FrameFormat
    {
        Standard11Bit,
        Extended29Bit
    }
}
