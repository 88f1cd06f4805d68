namespace Sydefen.Definitions.DigitalStrom
{
    /// <summary>
    /// Offsets of a device's output values at the dSS (device/getOutputValue): 4 is the slat angle
    /// of a blind (BlindOutputAngle: the same offset as device/setOutputValue takes it).
    /// </summary>
    public enum DigitalStromChannelType : byte
    {
        shading_angle_blind = 4,
        BlindOutputAngle = shading_angle_blind
    }
}
