using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Outcome of the test run of a test group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliBatchTestResultInfo
    {
    }
}
