using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Outcome of the test of a single device.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaliTestResultInfo
    {
        /// <summary>
        /// When the test ended; DateTime.MinValue while it runs.
        /// </summary>
        [DataMember]
        public DateTime FinishedTimeStamp { get; set; }

        /// <summary>
        /// true when the test was stopped before it could end by itself.
        /// </summary>
        [DataMember]
        public bool TestStopped { get; set; }

        /// <summary>
        /// true when the device passed the test.
        /// </summary>
        [DataMember]
        public bool Pass { get; set; }

        /// <summary>
        /// true when the device did not report an end of the test in time.
        /// </summary>
        [DataMember]
        public bool TestTimedOut { get; set; }

        [DataMember]
        public bool FailureCircuitError { get; set; }

        [DataMember]
        public bool FailureBatteryInsufficient { get; set; }

        [DataMember]
        public bool FailureBatteryError { get; set; }

        [DataMember]
        public bool FailureEmergencyLightingError { get; set; }

        [DataMember]
        public bool FailureFunctionTestNotStarted { get; set; }

        [DataMember]
        public bool FailureDurationTestNotStarted { get; set; }

        [DataMember]
        public bool FailureFunctionTestFailed { get; set; }

        [DataMember]
        public bool FailureDurationTestFailed { get; set; }

        /// <summary>
        /// Battery charge in percent.
        /// </summary>
        [DataMember]
        public int BatteryPer { get; set; }

        /// <summary>
        /// Rated battery duration and the duration measured by the test, in minutes.
        /// </summary>
        [DataMember]
        public ushort BatteryDuration { get; set; }

        [DataMember]
        public ushort BatteryDurationMeassured { get; set; }

        /// <summary>
        /// The device's packed result word (address, test kinds and failure bits) and its text as
        /// the gateway sent it.
        /// </summary>
        [DataMember]
        public uint ResultValue;

        [DataMember]
        public string ResultValueStr { get; set; }
    }
}
