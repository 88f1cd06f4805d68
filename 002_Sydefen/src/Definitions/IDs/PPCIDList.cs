using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.IDs
{
    [Serializable]
    public class PPCIDList : List<PPCID>
    {
        public PPCIDList()
        {
        }

        public PPCIDList(IEnumerable<PPCID> IDs)
            : base(IDs)
        {
        }
    }
}
