using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// Rows of the fault manager's history table.
    /// </summary>
    public class FaultManagerDBRecordList : List<FaultManagerDBRecord>
    {
    }
}
