using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.CodeLock
{
    /// <summary>
    /// The outputs of a code lock, in their order (the lock's CodeLockOutputs property).
    /// </summary>
    [Serializable]
    public class CodeLockOutputList : List<CodeLockOutput>
    {
    }
}
