 using Sydefen.Definitions; 

namespace Sydefen.DataPackets.SpNetLogger
{
    /// <summary>
    /// Data is 0, so an unset action field reads as Data.
    /// </summary>
    public enum SpNetLoggerAction
    {
        Data,
        Clear,
        Delete,
        GetLatestValue,
        Pause,
        Filter
    }

}
