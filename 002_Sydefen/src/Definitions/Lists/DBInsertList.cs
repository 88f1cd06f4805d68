using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Lists
{
    /// <summary>
    /// Rows to insert into a database table: one object[] a row, the values in the order of the
    /// columns.
    /// </summary>
    [Serializable]
    public class DBInsertList : List<object[]>
    {
    }
}
