namespace Sydefen.ComponentUtils.OPC
{
  using System;

  /// <summary>
  /// Debug event
  /// </summary>
  public class DebugEventArgs : EventArgs
  {
    /// <summary>
    /// Debug Message
    /// </summary>
    public string Message;

    /// <summary>
    /// Flag if the event is (not) verbose only
    /// </summary>
    public bool VerboseOnly;
  }
}
