using System;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// Changes of a fault message on which it is mailed or printed; several can be combined.
    /// </summary>
    [Flags]
    public enum MalfunctionMessageAutoTrigger
    {
        NONE = 0
    }
}
