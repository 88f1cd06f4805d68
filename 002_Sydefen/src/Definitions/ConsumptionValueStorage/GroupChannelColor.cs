using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// Colour of a group of consumption channels in the charts.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupChannelColor
    {
    }
}
