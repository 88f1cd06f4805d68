using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// The data point player's steps in the order they are played (by their number).
    /// </summary>
    [Serializable]
    public class CYTEZADataPointPlayerEntryList : List<CYTEZADataPointPlayerEntry>
    {
        public static int CompareCYTEZADataPointPlayerEntryByID(CYTEZADataPointPlayerEntry x, CYTEZADataPointPlayerEntry y)
        {
            return x.ID.CompareTo(y.ID);
        }
    }
}
