using System;

namespace Sydefen.ComponentUtils.Daikin;

/// <summary>
/// A message of DaikinWrapper for the component's debug output; Verbose marks detail messages.
/// </summary>
public class DaikinDebugEventArgs : EventArgs {
    public string info { get; set; }
    public bool Verbose { get; set; }

    public DaikinDebugEventArgs(string info, bool verbose) {
        this.info = info;
        Verbose = verbose;
    }
}
