using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// The tests a view of the DALI manager asks to start.
    /// </summary>
    [Serializable]
    public class DaliTestInfoList : List<DaliTestInfo>
    {
    }
}
