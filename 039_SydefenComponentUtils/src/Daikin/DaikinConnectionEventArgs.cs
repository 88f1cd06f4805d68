using System;

namespace Sydefen.ComponentUtils.Daikin;

/// <summary>
/// Raised by DaikinWrapper when the unit becomes reachable or stops answering.
/// </summary>
public class DaikinConnectionEventArgs : EventArgs {
    public bool Connected { get; set; }

    public DaikinConnectionEventArgs(bool connected) {
        Connected = connected;
    }
}
