/*
 * Priority levels a bus monitor message reports, coded zero through three.
 */
namespace Sydefen.CYTEZA.BusMonitor
{
    public enum BusmonitorMessagePriority
    {
        SYSTEM = 0x00,
        HIGH = 0x01,
        ALARM = 0x02,
        LOW = 0x03
    }
}
