namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// The holding registers of a CMS control unit (Modbus, function 03 to read, 06 to write): the
    /// first register of each block of 32 sensors (sensor n at the block's start + n - 1), in
    /// hundredths of an ampere, and the control registers. The blocks of the ongoing and minimum
    /// values and the control registers are those of the control units' published register map; the
    /// maximum and held blocks follow the same spacing (no file of the tree names them).
    /// </summary>
    public enum CMS_Offsets : ushort
    {
        Rms = 0x0000,
        Ac = 0x0100,
        Dc = 0x0200,
        MinRms = 0x0400,
        MinAc = 0x0500,
        MinDc = 0x0600,
        MaxRms = 0x0800,
        MaxAc = 0x0900,
        MaxDc = 0x0A00,
        StoredMaximumRms = 0x0C00,
        StoredMaximumAc = 0x0D00,
        StoredMaximumDc = 0x0E00,
        /// <summary>Bit 0 resets the minimum and maximum values, bit 4 triggers the held values.</summary>
        MinMaxControl = 0x3010,
        /// <summary>The sensor ID whose LED blinks (bit 12 set) or stops blinking.</summary>
        Identify = 0x3011
    }
}
