/*
 * Event argument classes carrying a debug message with a verbose flag, a connection flag, and a
 * state value tagged with a CcuhvId byte.
 */
namespace Sydefen.ComponentUtils.CommeoCcuHV
{
  using System;

  public class DebugEventArgs : EventArgs
  {
    public string message;
    public bool verbose;
  }

  public class ConnectionEventArgs : EventArgs
  {
    public bool Connected;
  }

  public class StateEventArgs : EventArgs
  {
    /// <summary>
    /// Fills all three fields; they stay public and writable afterwards.
    /// </summary>
    public StateEventArgs(byte ccuhvId, States state, object value)
    {
      this.State = state;
      this.Value = value;
      this.CcuhvId = ccuhvId;
    }

    public byte CcuhvId;
    public States State;
    public object Value;
  }
}
