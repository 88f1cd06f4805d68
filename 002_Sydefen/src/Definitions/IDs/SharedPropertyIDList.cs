using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.IDs
{
    [Serializable]
    public class SharedPropertyIDList : List<SharedPropertyID>
    {
    }
}
