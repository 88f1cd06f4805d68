using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.ConsumptionValueStorage
{
    /// <summary>
    /// A user picked for a channel or message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SelectedUser
    {
    }
}
