using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Daikin;

/// <summary>
/// The result of one status poll: the raw reply, its key-value pairs and the control info read
/// from them (null when the reply held none).
/// </summary>
public class DaikinStatusEventArgs : EventArgs {
    public ControlInfo controlInfo { get; set; }
    public Dictionary<string, string> values { get; set; }
    public string response { get; set; }

    public DaikinStatusEventArgs(ControlInfo controlInfo, Dictionary<string, string> values, string response) {
        this.controlInfo = controlInfo;
        this.values = values;
        this.response = response;
    }
}
