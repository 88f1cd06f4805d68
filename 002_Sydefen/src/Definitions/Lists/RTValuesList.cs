using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// Runtime values a component stores to restore them after a restart: name and value.
    /// </summary>
    [Serializable]
    public class RTValuesList : List<KeyValuePair<string, object>>
    {
    }
}
