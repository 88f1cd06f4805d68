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
        Filter,

        /// <summary>
        /// The component's names: a line added, the pause state, all lines cleared, the filter
        /// text, all lines for a view that connects.
        /// </summary>
        AppendText = Data,
        SetPause = Pause,
        ClearAll = Clear,
        SetFilter = Filter,
        ShowAll = GetLatestValue,

        /// <summary>
        /// The view's names of the same: a line added, the pause state, all lines, the filter text.
        /// </summary>
        AddText = Data,
        UpdateText = Pause,
        SetText = GetLatestValue,
        FilterText = Filter
    }

}
