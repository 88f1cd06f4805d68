/*
 * Declares the data-contract shapes that KebaWrapper.GetResponseObject fills from the JSON text of
 * a device reply. Report1Response, Report2Response and Report3Response are used for replies whose
 * first key reads ID 1, 2 or 3, and ReportHistoryResponse for IDs 100 to 130. Each DataMember Name
 * is the exact JSON key, spaces, brackets and percent sign included, so renaming a property is
 * harmless but changing a Name breaks matching. The classes hold no logic; the wrapper passes each
 * filled object to the matching report event.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.Utils.Keba
{
    /// <summary>
    /// One history record, parsed when the reply's ID is between 100 and 130 inclusive. No member
    /// is marked IsRequired, so keys absent from the reply leave the property at its default, 0 or
    /// null.
    /// </summary>
    [DataContract]
    public class ReportHistoryResponse
    {
        /// <summary>
        /// Kept as a string. The wrapper chooses the target type by reading the numeric ID from the
        /// raw text, not from this property.
        /// </summary>
        [DataMember(Name = "ID")]
        public string ID { get; set; }

        /// <summary>
        /// Declared UInt32, so a negative or non-integer JSON value makes ReadObject throw, and
        /// GetResponseObject then returns null for the whole record; the same holds for every
        /// UInt32 member in this file.
        /// </summary>
        [DataMember(Name = "Session ID")]
        public UInt32 SessionId { get; set; }

        [DataMember(Name = "Curr HW")]
        public UInt32 CurrHW { get; set; }

        [DataMember(Name = "E start")]
        public UInt32 EnergyTotalAtStart { get; set; }

        [DataMember(Name = "E pres")]
        public UInt32 EnergyTransferedInSession { get; set; }

        /// <summary>
        /// The key with [s] and the plain started key are separate JSON members. Both are mapped,
        /// one as a number and one as text, and nothing here relates them.
        /// </summary>
        [DataMember(Name = "started[s]")]
        public UInt32 StartedS { get; set; }

        [DataMember(Name = "ended[s]")]
        public UInt32 EndedS { get; set; }

        [DataMember(Name = "started")]
        public string Started { get; set; }

        [DataMember(Name = "ended")]
        public string Ended { get; set; }

        [DataMember(Name = "reason")]
        public UInt32 Reason { get; set; }

        [DataMember(Name = "timeQ")]
        public UInt32 TimeQuality { get; set; }

        [DataMember(Name = "RFID tag")]
        public string RfidTag { get; set; }

        [DataMember(Name = "RFID class")]
        public string RfidClass { get; set; }

        [DataMember(Name = "Serial")]
        public string Serial { get; set; }

        /// <summary>
        /// Unlike the other report types, this record keeps Sec as UInt32 rather than int.
        /// </summary>
        [DataMember(Name = "Sec")]
        public UInt32 Sec { get; set; }
    }



    /// <summary>
    /// Parsed from replies whose first key normalizes to id:1, the reply the wrapper asks for with
    /// the command report 1.
    /// </summary>
    [DataContract]
    public class Report1Response
    {
        [DataMember(Name = "ID")]
        public string ID { get; set; }

        [DataMember(Name = "Product")]
        public string Product { get; set; }

        [DataMember(Name = "Serial")]
        public string Serial { get; set; }

        [DataMember(Name = "Firmware")]
        public string Firmware { get; set; }

        /// <summary>
        /// Mapped as int, so the JSON value must be numeric; a quoted or boolean value fails the
        /// whole parse.
        /// </summary>
        [DataMember(Name = "COM-module")]
        public int CommunicationModulePresent { get; set; }

        [DataMember(Name = "Backend")]
        public int BackendPresent { get; set; }

        [DataMember(Name = "timeQ")]
        public int TimeSyncQuiality { get; set; }

        [DataMember(Name = "Sec")]
        public int UptimeSeconds { get; set; }
    }

    /// <summary>
    /// Parsed from id:2 replies. Besides raising OnReport2Received, the wrapper reads State here:
    /// the values 3 and 4 set its charging flag, which decides whether report 3 keeps being
    /// requested.
    /// </summary>
    [DataContract]
    public class Report2Response
    {
        [DataMember(Name = "ID")]
        public string ID { get; set; }

        [DataMember(Name = "State")]
        public int State { get; set; }

        [DataMember(Name = "Error1")]
        public UInt32 Error1 { get; set; }

        [DataMember(Name = "Error2")]
        public UInt32 Error2 { get; set; }

        [DataMember(Name = "Plug")]
        public int PlugState { get; set; }

        [DataMember(Name = "AuthON")]
        public int AuthorizationEnabled { get; set; }

        [DataMember(Name = "Authreq")]
        public int AuthorizationRequired { get; set; }

        [DataMember(Name = "Enable sys")]
        public int SystemEnabled { get; set; }

        [DataMember(Name = "Enable user")]
        public int DeviceEnabled { get; set; }

        [DataMember(Name = "Max curr")]
        public UInt32 MaxCurrentByPilotSignal { get; set; }

        /// <summary>
        /// This key contains spaces and a percent sign, and the DataMember Name must match it
        /// character for character.
        /// </summary>
        [DataMember(Name = "Max curr %")]
        public UInt32 PilotSignalPwmDutyCyclePercentage { get; set; }

        [DataMember(Name = "Curr HW")]
        public UInt32 MaxCurrentByHardware { get; set; }

        [DataMember(Name = "Curr user")]
        public UInt32 ChargingCurrentDefinedByUSer { get; set; }

        [DataMember(Name = "Curr FS")]
        public UInt32 MaxChargingCurrentInFailsafe { get; set; }

        [DataMember(Name = "Tmo FS")]
        public UInt32 FailsafeTimeout { get; set; }

        [DataMember(Name = "Curr timer")]
        public UInt32 NextTimedCurrent { get; set; }

        [DataMember(Name = "Tmo CT")]
        public UInt32 NextCurrentDelay { get; set; }

        [DataMember(Name = "Setenergy")]
        public UInt32 Setenergy { get; set; }

        [DataMember(Name = "Output")]
        public UInt32 Output { get; set; }

        [DataMember(Name = "Input")]
        public UInt32 Input { get; set; }

        [DataMember(Name = "Serial")]
        public string Serial { get; set; }

        [DataMember(Name = "Sec")]
        public int UptimeSeconds { get; set; }
    }

    /// <summary>
    /// Parsed from id:3 replies, which the wrapper requests only while charging, or once after
    /// charging stops.
    /// </summary>
    [DataContract]
    public class Report3Response
    {
        [DataMember(Name = "ID")]
        public string ID { get; set; }

        /// <summary>
        /// The short keys U1 through I3, P and PF are mapped as given; no unit or scaling is
        /// applied here.
        /// </summary>
        [DataMember(Name = "U1")]
        public UInt32 U1 { get; set; }

        [DataMember(Name = "U2")]
        public UInt32 U2 { get; set; }

        [DataMember(Name = "U3")]
        public UInt32 U3 { get; set; }

        [DataMember(Name = "I1")]
        public UInt32 I1 { get; set; }

        [DataMember(Name = "I2")]
        public UInt32 I2 { get; set; }

        [DataMember(Name = "I3")]
        public UInt32 I3 { get; set; }

        [DataMember(Name = "P")]
        public UInt32 Power { get; set; }

        [DataMember(Name = "PF")]
        public UInt32 PowerFactor { get; set; }

        [DataMember(Name = "E pres")]
        public UInt32 EnergyInSession { get; set; }

        [DataMember(Name = "E total")]
        public UInt32 EnergyTotal { get; set; }

        [DataMember(Name = "Serial")]
        public string Serial { get; set; }

        [DataMember(Name = "Sec")]
        public int UptimeSeconds { get; set; }
    }


}
