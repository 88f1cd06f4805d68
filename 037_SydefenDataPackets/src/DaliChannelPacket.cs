/*
 * Serializable state of one DALI channel. It holds identity and location (ids, name, gateway and
 * its type, device type, manufacturer code, floor and position), the channel's test group, whether
 * a test is running and which one, and the outcome flags of the last test.
 */
using Sydefen.Definitions.Dali;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class DaliChannelPacket
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public uint DeviceId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Gateway { get; set; }
        [DataMember]
        public DaliGatewayType GatewayType { get; set; }
        [DataMember]
        public DaliDeviceType DeviceType { get; set; }
        [DataMember]
        public string LuminaireManufacturerCode { get; set; }
        [DataMember]
        public string Floor { get; set; }
        [DataMember]
        public string Position { get; set; }
        /// <summary>
        /// This is a byte, the same type as DaliDbBatchRecordPacket.TestGroup, so group numbers lie
        /// between 0 and 255.
        /// </summary>
        [DataMember]
        public byte TestGroup { get; set; }
        [DataMember]
        public bool IsRunningTest { get; set; }
        [DataMember]
        public DaliTestCommands CurrentTestRunning { get; set; }
        /// <summary>
        /// The result and failure members are nullable, so each can be true, false or null when no
        /// value was assigned. A null stays null through data-contract serialization rather than
        /// becoming false.
        /// </summary>
        [DataMember]
        public bool? LastOverallTestPassed { get; set; }
        [DataMember]
        public bool? FailureCircuitError { get; set; }
        [DataMember]
        public bool? FailureBatteryInsufficient { get; set; }
        [DataMember]
        public bool? FailureBatteryError { get; set; }
        [DataMember]
        public bool? FailureEmergencyLightingError { get; set; }
        [DataMember]
        public bool? FailureFunctionTestNotStarted { get; set; }
        [DataMember]
        public bool? FailureDurationTestNotStarted { get; set; }
        [DataMember]
        public bool? FailureFunctionTestFailed { get; set; }
        [DataMember]
        public bool? FailureDurationTestFailed { get; set; }
    }
}
