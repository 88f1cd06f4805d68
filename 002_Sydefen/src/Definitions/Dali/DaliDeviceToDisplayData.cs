using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// State of one DALI device as the DALI display shows it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliDeviceToDisplayData
    {
    }
}
