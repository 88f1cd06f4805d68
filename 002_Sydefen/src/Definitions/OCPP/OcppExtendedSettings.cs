using System;
using System.Net;
using System.Security;
using System.Xml.Serialization;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// The extended settings of an OCPP charge point (channel): its credentials, which messages
    /// are requested on connection, how meter values are combined and converted, how the maximum
    /// current is sent as a charging profile, and the ramping of the current. Kept as presets in
    /// files too, so it is written with the XmlSerializer.
    /// </summary>
    [Serializable]
    public class OcppExtendedSettings : ICloneable
    {
        #region authentication

        public string User { get; set; } = "";

        [XmlIgnore]
        public SecureString Password { get; set; } = new SecureString();

        /// <summary>
        /// Password in the stored settings.
        /// </summary>
        [XmlElement("Password")]
        public string PasswordStored
        {
            get { return new NetworkCredential("", Password).Password; }
            set { Password = new NetworkCredential("", value ?? "").SecurePassword; }
        }

        #endregion authentication

        #region connection

        public bool RequestBootAndStatusMessagesOnConnection { get; set; } = true;

        public bool RequestStatusPerConnector { get; set; } = false;

        public bool RequestStationParameter { get; set; } = false;

        /// <summary>
        /// Transactions wait for the boot notification of the station.
        /// </summary>
        public bool WaitForBootReqest { get; set; } = false;

        /// <summary>
        /// Seconds to wait after the connection before the station is set up.
        /// </summary>
        public int StartDelay { get; set; } = 0;

        /// <summary>
        /// Seconds to wait for the station's authorization list before it is sent again.
        /// </summary>
        public int GetAuthorizationListWaitTime { get; set; } = 10;

        public bool SyncListToStation { get; set; } = false;

        public bool RestrictByCalendar { get; set; } = false;

        #endregion connection

        #region measurement

        public bool CombineConnectorValues { get; set; } = false;

        public bool CombinePhasePower { get; set; } = false;

        public bool UseOverallCurrentAsPhaseCurrent { get; set; } = false;

        public bool IntegratedTotalEnergyMeter { get; set; } = false;

        public bool SetPower { get; set; } = false;

        public bool CalcPower { get; set; } = false;

        public bool ConvertDC2AC { get; set; } = false;

        public bool SetDc { get; set; } = false;

        public double AC2DCEfficency { get; set; } = 0.95;

        public double ACVoltage { get; set; } = 230;

        public double DCVoltage { get; set; } = 400;

        public PhaseRotation PhaseRotation { get; set; } = PhaseRotation.Default;

        #endregion measurement

        #region charging profile

        public MaxCurrentProfileType MaxCurrentProfileType { get; set; } = MaxCurrentProfileType.Absolute;

        /// <summary>
        /// Duration of a charging profile in seconds.
        /// </summary>
        public int Duration { get; set; } = 60;

        /// <summary>
        /// Limit of the default profile the station falls back to.
        /// </summary>
        public int DefaultFallbackLimit { get; set; } = 0;

        public bool ProfileStackLevelConnectorBased { get; set; } = false;

        public int ProfileStackLevel { get; set; } = 0;

        public bool ProfileTypeRecurrance { get; set; } = false;

        public bool ProfileAddStartSchedule { get; set; } = false;

        public bool SendMaxCurrentOnPreperation { get; set; } = false;

        public bool DisableSmartCharging { get; set; } = false;

        public bool ClearProfilesBeforeSet { get; set; } = false;

        public bool SkipClearProfilesGlobal { get; set; } = false;

        public bool SkipClearProfilesConnectors { get; set; } = false;

        public bool SkipClearProfilesIds { get; set; } = false;

        public bool EnableRampming { get; set; } = false;

        public int RampIncrementPerTick { get; set; } = 1;

        #endregion charging profile

        /// <summary>
        /// Colour of the station in the charge power plots, kept as ARGB so the settings load
        /// without WPF.
        /// </summary>
        public uint ColorArgb { get; set; } = 0xFF008000;

        [XmlIgnore]
        public Sydefen.Definitions.Colors.ArgbColor Color
        {
            get { return new Sydefen.Definitions.Colors.ArgbColor(ColorArgb); }
            set { ColorArgb = value.Argb; }
        }

        public object Clone()
        {
            OcppExtendedSettings clone = (OcppExtendedSettings)MemberwiseClone();
            clone.Password = Password.Copy();
            return clone;
        }
    }
}
