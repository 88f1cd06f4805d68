using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// The values of one row (the connection components' data point tables).
    /// </summary>
    [Serializable]
    public class ObjectList : List<object>
    {
    }
}
