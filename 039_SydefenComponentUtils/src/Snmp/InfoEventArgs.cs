namespace Sydefen.ComponentUtils.Snmp;

using System;

/// <summary>
/// class that triggers an Info event (SNMP App Info)
/// </summary>
public class InfoEventArgs : EventArgs
{
    /// <summary>
    /// Next update time
    /// </summary>
    public int? NextUpdate;

    /// <summary>
    /// Duration of the last update
    /// </summary>
    public int? UpdateTime;

    /// <summary>
    /// Shows if an update is in progress
    /// </summary>
    public bool? InProgress;
}
