/*
 * IEC 60870 control commands; SaveSequenceNumbers is 0 and the default.
 */
namespace Sydefen.ComponentUtils.IEC60870
{
    public enum Commands
    {
        SaveSequenceNumbers,
        FreezeCounters,
        UnfreezeCounters,
        ResetCounters,
        ClockSync,
        ResetProcess,
    }
}
