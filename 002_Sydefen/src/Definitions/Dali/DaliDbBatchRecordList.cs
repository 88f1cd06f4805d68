using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Rows of the DALI batch test results, as the database layer reads them.
    /// </summary>
    [Serializable]
    public class DaliDbBatchRecordList : List<DaliDbBatchRecord>
    {
    }
}
