namespace Sydefen.ComponentUtils.Snmp;

using System;

/// <summary>
/// class that triggers a ConnectionEvent
/// </summary>
public class ConnectionEventArgs : EventArgs
{
    /// <summary>
    /// Defines if the connection is connected or disconnected
    /// </summary>
    public bool Connected;
}
