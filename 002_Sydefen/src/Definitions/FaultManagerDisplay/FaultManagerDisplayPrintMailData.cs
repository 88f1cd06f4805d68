using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// A message the user of the fault manager display prints or mails.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayPrintMailData
    {
    }
}
