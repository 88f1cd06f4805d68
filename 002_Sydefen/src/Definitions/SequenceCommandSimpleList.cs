using System;
using System.Collections.Generic;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The steps of a sequence of ten outputs, in their order.
    /// </summary>
    [Serializable]
    public class SequenceCommandSimpleList : List<SequenceCommandSimple>
    {
    }
}
