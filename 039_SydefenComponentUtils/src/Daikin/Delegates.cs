/*
 * Handler types for Daikin connection, status and debug events, one argument each.
 */
namespace Sydefen.ComponentUtils.Daikin;

public delegate void DaikinConnectionDelegate(DaikinConnectionEventArgs Args);
public delegate void DaikinStatusDelegate(DaikinStatusEventArgs Args);
public delegate void DaikinDebugDelegate(DaikinDebugEventArgs Args);
