using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// Colours of the groups of consumption channels.
    /// </summary>
    [Serializable]
    public class GroupChannelColorList : List<GroupChannelColor>
    {
    }
}
