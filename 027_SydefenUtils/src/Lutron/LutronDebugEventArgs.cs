using System;

namespace Sydefen.Utils.Lutron
{
    /// <summary>
    /// A debug text of the Lutron connection.
    /// </summary>
    public class LutronDebugEventArgs : EventArgs
    {
        public string info;
    }
}
