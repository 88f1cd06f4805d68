namespace Sydefen.ComponentUtils.OPC
{
  using System;

  /// <summary>
  /// Connection event
  /// </summary>
  public class ConnectionEventArgs : EventArgs
  {
    /// <summary>
    /// Nullable, so an unknown state can be told apart from a disconnected one.
    /// </summary>
    public bool? Connected;

    /// <summary>
    /// Free text that goes with the connection state.
    /// </summary>
    public string Info;
  }
}
