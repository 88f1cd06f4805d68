using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Outcome of the test of a single device.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliTestResultInfo
    {
    }
}
