using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// Result of a database query: one object[] a row, the values in the order of the queried
    /// columns.
    /// </summary>
    [Serializable]
    public class DBQueryList : List<object>
    {
    }
}
