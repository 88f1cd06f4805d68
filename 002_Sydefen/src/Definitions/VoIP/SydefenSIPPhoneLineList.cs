using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The SIP phone lines of a door phone.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SydefenSIPPhoneLineList
    {
    }
}
