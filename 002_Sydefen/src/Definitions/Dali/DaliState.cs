using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// State of the DALI manager's tests, sent to its views.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliState
    {
    }
}
