using System;

namespace Sydefen.Definitions.Casambi
{
    /// <summary>
    /// The channel whose delayed timer ran out and the command it asks for.
    /// </summary>
    public class DelayedCommandEventArgs : EventArgs
    {
        public CasambiChannel channel { get; set; }

        public DelayedCommandType type { get; set; }
    }
}
