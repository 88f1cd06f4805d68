using System;

namespace Sydefen.Definitions.HomeConnect
{
    /// <summary>
    /// The flags the Home Connect component gives its properties (AddProperty's flags).
    /// </summary>
    [Flags]
    public enum ValueFlags : ushort
    {
        None = 0
    }
}
