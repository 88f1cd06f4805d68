using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Rows of the DALI test history, as the database layer reads them.
    /// </summary>
    [Serializable]
    public class DaliDBRecordList : List<DaliDBRecord>
    {
    }
}
