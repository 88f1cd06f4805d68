namespace Sydefen.ComponentUtils.CommeoCcuHV
{
    /// <summary>
    /// Control bytes that frame the CAN messages of the CCU on its TCP link: DLE STX starts a
    /// frame, DLE ETX ends it.
    /// </summary>
    public enum FrameContent : byte
    {
        STX = 0x02,
        ETX = 0x03,
        DLE = 0x10
    }
}
