using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display parks.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayMessageParkData
    {
    }
}
