using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// Last values of nets: net id and value.
    /// </summary>
    [Serializable]
    public class NetValueList : List<KeyValuePair<uint, object>>
    {
    }
}
