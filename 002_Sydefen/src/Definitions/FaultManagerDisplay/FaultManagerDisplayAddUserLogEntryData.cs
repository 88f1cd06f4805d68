using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// An entry a user of the fault manager display writes about a message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayAddUserLogEntryData
    {
    }
}
