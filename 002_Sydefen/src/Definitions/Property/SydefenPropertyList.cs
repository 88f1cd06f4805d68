using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Property
{
    [Serializable]
    public class SydefenPropertyList : List<SydefenProperty>
    {
    }
}
