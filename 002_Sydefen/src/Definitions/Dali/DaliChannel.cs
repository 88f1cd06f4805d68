using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// One DALI emergency-lighting device (channel) of the DALI component: where it is, which
    /// gateway reaches it, which test group it belongs to and the failures it reported. Nullable
    /// flags stay null while the device has not reported them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliChannel : ISharedPropertyCandidate, ICloneable
    {
        [NonSerialized]
        private bool _InUse;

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

        /// <summary>
        /// Length (minutes) of the device's partial duration test, and the lowest battery value
        /// (percent) that passes it.
        /// </summary>
        [DataMember]
        public byte PartialDurationTestTime { get; set; }

        [DataMember]
        public byte PartialDurationMinBatValue { get; set; }

        /// <summary>
        /// When the device's first duration test ran; DateTime.MinValue while it has had none.
        /// </summary>
        [DataMember]
        public DateTime FirstDurationTest { get; set; }

        /// <summary>
        /// Row of the batch test the device's running test belongs to.
        /// </summary>
        [DataMember]
        public long TestBatchDbId { get; set; }

        /// <summary>
        /// The channel's shared property id (the editor's list keeps it in a hidden column).
        /// </summary>
        [DataMember]
        public SharedPropertyID Spid { get; set; }

        /// <summary>
        /// More recipients of the mails the component sends on each result of this device.
        /// </summary>
        [DataMember]
        public List<string> EmailToAddresses { get; set; } = new List<string>();

        #region Runtime state of the test (not stored)

        /// <summary>
        /// Where a partial duration test of the device stands.
        /// </summary>
        [XmlIgnore]
        public PartialDurationTestStates PartialDurationTestState { get; set; }

        /// <summary>
        /// Tick count (Environment.TickCount) when the running test was started, 0 while none
        /// runs; the timeouts are counted from it.
        /// </summary>
        [XmlIgnore]
        public int TestStartTimeStamp { get; set; }

        /// <summary>
        /// Tick counts when the device reported its duration test, and the discharge of its partial
        /// duration test, running; 0 while not known.
        /// </summary>
        [XmlIgnore]
        public int DurationTestStartTimestamp { get; set; }

        [XmlIgnore]
        public int PartialDurationTestStartTimestamp { get; set; }

        [XmlIgnore]
        public bool TimedOut { get; set; }

        [XmlIgnore]
        public bool TestWasStartedByBatchJob { get; set; }

        /// <summary>
        /// The history row of the running test (-1 while none), and of the last test.
        /// </summary>
        [XmlIgnore]
        public long CurrentDbEntryId { get; set; } = -1;

        [XmlIgnore]
        public long LastDbEntryId { get; set; } = -1;

        /// <summary>
        /// The last result word the device's gateway sent.
        /// </summary>
        [XmlIgnore]
        public uint LastResultValue { get; set; }

        /// <summary>
        /// Whether the state messages of the gateway may change the device's test state; off
        /// once a test is started here.
        /// </summary>
        [XmlIgnore]
        public bool enableStateUpdateByStateInput { get; set; } = true;

        /// <summary>
        /// Battery charge (percent, -1 when the device gave none) and rated battery duration
        /// (minutes) from the last battery check; measured duration of the last duration test.
        /// </summary>
        [XmlIgnore]
        public int BatteryPer { get; set; } = -1;

        [XmlIgnore]
        public ushort BatteryDuration { get; set; }

        [XmlIgnore]
        public ushort LastDurationTestDurationMeassured { get; set; }

        [XmlIgnore]
        public bool PartialTestTimerRunningMessagePRinted { get; set; }

        [XmlIgnore]
        public int PartialDurationTestBatteryCheckRetries { get; set; }

        #endregion Runtime state of the test (not stored)

        /// <summary>
        /// Gateways whose devices each get their own communication points (test trigger, result,
        /// state) instead of one set a gateway.
        /// </summary>
        [XmlIgnore]
        public bool NeedsDeviceSpecificCommunicationSPs
        {
            get
            {
                return GatewayType == DaliGatewayType.Helvar910 || GatewayType == DaliGatewayType.NotifierDigiDali ||
                    GatewayType == DaliGatewayType.FigaroDaliBalanced || GatewayType == DaliGatewayType.BokuGw;
            }
        }

        /// <summary>
        /// The emergency devices (luminaires, exit signs, converters) run the tests; a plain DALI
        /// light has none. Every device counts its operating time.
        /// </summary>
        private bool IsEmergencyDevice
        {
            get { return DeviceType != DaliDeviceType.DaliLight && DeviceType != DaliDeviceType.Luminaire; }
        }

        public bool SupportsFunctionTestTrigger() { return IsEmergencyDevice; }

        public bool SupportsDurationTestTrigger() { return IsEmergencyDevice; }

        public bool SupportsPartialDurationTestTrigger() { return IsEmergencyDevice; }

        public bool SupportsBatteryTestTrigger() { return IsEmergencyDevice; }

        public bool SupportsStopTestTrigger() { return IsEmergencyDevice; }

        public bool SupportsOperationTime() { return true; }

        #region ISharedPropertyCandidate

        /// <summary>
        /// The device's name in its shared properties: gateway, description and address, as
        /// "Gateway#Description (Address)" (the form the DALI manager names a device in).
        /// </summary>
        public string GetName()
        {
            return GatewayName + "#" + Description + " (" + Address + ")";
        }

        /// <summary>
        /// The list keys its channels by ID.
        /// </summary>
        public object GetIdentifier()
        {
            return Id;
        }

        public SharedPropertyID GetSPID()
        {
            return Spid;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            Spid = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        /// <summary>
        /// Takes the configuration of another channel (what the editor sets), not its runtime
        /// state.
        /// </summary>
        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            DaliChannel other = isc as DaliChannel;
            if (other == null)
            {
                return;
            }
            Id = other.Id;
            Description = other.Description;
            Floor = other.Floor;
            Position = other.Position;
            GatewayName = other.GatewayName;
            GatewayType = other.GatewayType;
            DeviceType = other.DeviceType;
            DeviceId = other.DeviceId;
            Address = other.Address;
            LuminaireManufacturerCode = other.LuminaireManufacturerCode;
            TestGroup = other.TestGroup;
            PartialDurationTestTime = other.PartialDurationTestTime;
            PartialDurationMinBatValue = other.PartialDurationMinBatValue;
            Spid = other.Spid;
            EmailToAddresses = new List<string>(other.EmailToAddresses ?? new List<string>());
        }

        public Type GetTypeSending()
        {
            return typeof(DaliDeviceToDisplayData);
        }

        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(bool) };
        }

        #endregion ISharedPropertyCandidate

        public object Clone()
        {
            DaliChannel clone = (DaliChannel)MemberwiseClone();
            clone.EmailToAddresses = new List<string>(EmailToAddresses ?? new List<string>());
            return clone;
        }

        /// <summary>
        /// State of the device's indicator LED and its emergency operating mode. The DALI component
        /// names both (as DaliLed and EmergencyOperatingMode) without using a value of them yet.
        /// </summary>
        public enum LedState
        {
            Unknown
        }

        public enum EmOpModeState
        {
            Unknown
        }
    }
}
