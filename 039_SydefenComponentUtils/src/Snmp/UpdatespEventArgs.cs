namespace Sydefen.ComponentUtils.Snmp;

using System;

/// <summary>
/// class that triggers a Updatesp Event
/// </summary>
public class UpdatespEventArgs : EventArgs
{
    /// <summary>
    /// storage place
    /// </summary>
    public string? SpName;

    /// <summary>
    /// variable to read or write
    /// </summary>
    public object? Value;
}
