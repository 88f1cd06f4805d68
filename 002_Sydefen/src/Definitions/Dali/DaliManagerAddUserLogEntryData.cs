using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// An entry a user adds to the DALI manager's log.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliManagerAddUserLogEntryData
    {
    }
}
