namespace Sydefen.ComponentUtils.Snmp;

using System;

/// <summary>
/// class that triggers a Debug event
/// </summary>
public class DebugEventArgs : EventArgs
{
    /// <summary>
    /// The debug message to be displayed
    /// </summary>
    public string? Message;

    /// <summary>
    /// Shows this message only in verbose mode
    /// </summary>
    public bool VerboseOnly;
}
