using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display confirms.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayMessageConfirmData
    {
    }
}
