using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// One DALI emergency-lighting device (channel) of the DALI component: where it is, which
    /// gateway reaches it, which test group it belongs to and the failures it reported. Nullable
    /// flags stay null while the device has not reported them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliChannel
    {
        /// <summary>
        /// Number of the channel within its channel list.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Name of the device as shown in the lists.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Floor { get; set; }

        [DataMember]
        public string Position { get; set; }

        /// <summary>
        /// Name of the gateway that reaches the device.
        /// </summary>
        [DataMember]
        public string GatewayName { get; set; }

        [DataMember]
        public DaliGatewayType GatewayType { get; set; }

        [DataMember]
        public DaliDeviceType DeviceType { get; set; }

        /// <summary>
        /// Address of the device at its gateway.
        /// </summary>
        [DataMember]
        public uint DeviceId { get; set; }

        /// <summary>
        /// The device's DALI short address at its gateway (1 to 64).
        /// </summary>
        [DataMember]
        public byte Address { get; set; }

        /// <summary>
        /// Number of the DALI component the device belongs to (with the device ID, the device's
        /// code on its label).
        /// </summary>
        [DataMember]
        public int ComponentAutoId { get; set; }

        /// <summary>
        /// When the test running now was started.
        /// </summary>
        [DataMember]
        public DateTime TestStartTimeStampDT { get; set; }

        [DataMember]
        public string LuminaireManufacturerCode { get; set; }

        /// <summary>
        /// Group whose devices are tested together.
        /// </summary>
        [DataMember]
        public byte TestGroup { get; set; }

        [DataMember]
        public bool IsRunningTest { get; set; }

        /// <summary>
        /// The test the device runs now; None when idle.
        /// </summary>
        [DataMember]
        public DaliTestCommands CurrentTestRunning { get; set; }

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

        /// <summary>
        /// Operating time the device reports.
        /// </summary>
        [DataMember]
        public long OperatingTime { get; set; }
    }
}
