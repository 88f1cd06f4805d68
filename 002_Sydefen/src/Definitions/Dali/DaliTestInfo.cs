using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// A test to start on a device (from the DALI manager's history).
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliTestInfo
    {
        [DataMember]
        public uint DeviceId { get; set; }

        [DataMember]
        public DaliTestCommands TestType { get; set; }
    }
}
