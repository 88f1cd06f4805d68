using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// One stored test of a single DALI device, as kept in the test history.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliDBRecord
    {
        /// <summary>
        /// Row id in the test history.
        /// </summary>
        [DataMember]
        public long DBID { get; set; }

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public string Floor { get; set; }

        [DataMember]
        public string Position { get; set; }

        [DataMember]
        public DateTime StartedTimeStamp { get; set; }

        [DataMember]
        public DaliTestCommands TestType { get; set; }

        /// <summary>
        /// The outcome; filled when the test has ended.
        /// </summary>
        [DataMember]
        public DaliTestResultInfo Result { get; set; } = new DaliTestResultInfo();

        /// <summary>
        /// The device tested (its ID, not zero based).
        /// </summary>
        [DataMember]
        public uint DeviceId { get; set; }

        [DataMember]
        public byte TestGroup { get; set; }

        [DataMember]
        public DaliDeviceType DeviceType { get; set; }

        /// <summary>
        /// Duration (minutes) and lowest battery value of a partial duration test.
        /// </summary>
        [DataMember]
        public ushort PartialDurationTestTime { get; set; }

        [DataMember]
        public ushort PartialDurationMinBatValue { get; set; }

        /// <summary>
        /// true for the first duration test of the device.
        /// </summary>
        [DataMember]
        public bool IsFirstDurationTest { get; set; }

        /// <summary>
        /// The state messages the device sent during the test.
        /// </summary>
        [DataMember]
        public string StateMessages { get; set; }

        /// <summary>
        /// The comments users wrote on the test.
        /// </summary>
        [DataMember]
        public List<DaliManagerUserLog> UserLogEntries { get; set; } = new List<DaliManagerUserLog>();

        public List<DaliManagerUserLog> GetUserLog()
        {
            return UserLogEntries;
        }
    }
}
