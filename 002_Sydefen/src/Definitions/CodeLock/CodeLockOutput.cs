using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Definitions.CodeLock
{
    /// <summary>
    /// One output of a code lock: its name and code, the values it sends when locked and
    /// unlocked, and the seconds after which it locks again by itself (0: never).
    /// </summary>
    [Serializable]
    public class CodeLockOutput
    {
        public string Name { get; set; } = string.Empty;

        public string Code { get; set; } = string.Empty;

        public DataPointValue LockedValue { get; set; }

        public DataPointValue UnlockedValue { get; set; }

        public int AutoLockDelay { get; set; }
    }
}
