namespace Sydefen.ComponentUtils.Snmp;

using System;
using System.Collections.Generic;
using System.Net;

using Sydefen.Definitions.Snmp;

/// <summary>
/// Event that show we received a trap
/// </summary>
public class TrapReceivedEventArgs : EventArgs
{
    /// <summary>
    /// Version
    /// </summary>
    public SnmpVersion Version;

    /// <summary>
    /// Enterprise oid
    /// </summary>
    public string? EnterpriseOid;

    /// <summary>
    /// Originating IP adress
    /// </summary>
    public IPEndPoint? Origin;

    /// <summary>
    /// Trap oid
    /// </summary>
    public string? TrapOid;

    /// <summary>
    /// Trap vars
    /// </summary>
    public List<object>? Variables;

    /// <summary>
    /// Variable ids
    /// </summary>
    public List<string>? Ids;

    /// <summary>
    /// Generic type
    /// </summary>
    public int GenericType = -1;

    /// <summary>
    /// Specific type
    /// </summary>
    public int SpecificType = -1;

    /// <summary>
    /// Data type
    /// </summary>
    public Type? Type;

    /// <summary>
    /// Timestamp for trap
    /// </summary>
    public DateTime TimeStamp;
}
