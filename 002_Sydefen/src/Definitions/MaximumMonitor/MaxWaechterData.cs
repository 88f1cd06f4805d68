using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// State of the maximum monitor (load management) for its editor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MaxWaechterData
    {
    }
}
