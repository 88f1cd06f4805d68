/*
 * Maps peripheral trouble flags from JSON. ActiveTroubles holds one bool per trouble key, and
 * every one passes through PurpleParseStringConverter. The converter reads the value with
 * bool.TryParse and writes it back as a quoted "true" or "false". ToJson serializes a
 * Peripheral_GetStatusResponse with this namespace's Settings, and the input state reply uses the
 * same converter. Many property names differ from their JSON keys, so the JsonProperty strings,
 * not the C# names, decide which key fills each flag.
 */
namespace Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse
{
    using Newtonsoft.Json;
    using System.Globalization;

    public partial class ActiveTroubles
    {
        /// <summary>
        /// A key missing from the JSON never reaches the converter and leaves its flag at false,
        /// the bool default.
        /// </summary>
        [JsonProperty("tamper")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Tamper { get; set; }

        [JsonProperty("coverContactRemoved")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CoverContactRemoved { get; set; }

        [JsonProperty("masked")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Masked { get; set; }

        /// <summary>
        /// The C# name here and on several following members differs from the key. For example,
        /// "CommsFailure" fills CommunicationError and "ACLoss" fills PowerLoss.
        /// </summary>
        [JsonProperty("CommsFailure")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CommunicationError { get; set; }

        [JsonProperty("SignalStrengthTooLow")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool SignalStrengthToLow { get; set; }

        [JsonProperty("JamSignal")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool JamSignal { get; set; }

        [JsonProperty("ACLoss")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool PowerLoss { get; set; }

        [JsonProperty("LowAccu")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowAccu { get; set; }

        [JsonProperty("LowBattery")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowBattery { get; set; }

        [JsonProperty("RAMError")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool RamError { get; set; }

        [JsonProperty("ROMError")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool RomError { get; set; }

        [JsonProperty("BootloaderError")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool BootloaderError { get; set; }

        [JsonProperty("FirmwareIncompatible")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool FirmwareIncompatible { get; set; }

        [JsonProperty("WalkTestFailure")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool WalkTestFailure { get; set; }

        /// <summary>
        /// From here on each key ends in a colon, and the colon is part of the name being matched.
        /// A JSON key "FtCRCFailure:" sets CrcFailure, "FtCRCFailure" without the colon sets
        /// nothing, and ToJson writes the colon back.
        /// </summary>
        [JsonProperty("FtCRCFailure:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CrcFailure { get; set; }

        [JsonProperty("FtWireFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool WireFault { get; set; }

        [JsonProperty("FtGeneralFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool GereralFault { get; set; }

        /// <summary>
        /// The delayed and high variants are separate keys, so each must be present on its own. A
        /// true ACLoss does not set PowerLossDelayed.
        /// </summary>
        [JsonProperty("FtACLossDelayed:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool PowerLossDelayed { get; set; }

        [JsonProperty("FtACLossDelayedHigh:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool PowerLossDelayedHigh { get; set; }

        [JsonProperty("FtEarthGroundFailure:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool EarthGroundFailure { get; set; }

        [JsonProperty("FtLowAccuDelayed:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowAccuDelayed { get; set; }

        [JsonProperty("FtLowAccu2:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowAccu2 { get; set; }

        [JsonProperty("FtLowAccu2Delayed:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowAccu2Delayed { get; set; }

        [JsonProperty("FtAccu1Bad:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Accu1Bad { get; set; }

        [JsonProperty("FtAccu2Bad:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Accu2Bad { get; set; }

        [JsonProperty("FtAccu1Loss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Accu1Loss { get; set; }

        [JsonProperty("FtAccu2Loss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool Accu2Loss { get; set; }

        [JsonProperty("FtBatteryLoss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool BatteryLoss { get; set; }

        [JsonProperty("FtBatteryOverLoad:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool BatteryOverload { get; set; }

        [JsonProperty("FtBatteryOverTemp:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool BatteryOverTemperature { get; set; }

        [JsonProperty("FtElectricCurrentBig:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool ElectricCurrentBig { get; set; }

        [JsonProperty("FtPowerSupplyUnitLoss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool PowerSupplyUnitLoss { get; set; }

        [JsonProperty("FtVoltagePanelLow:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltagePanelLow { get; set; }

        [JsonProperty("FtVoltageExtern1Low:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern1Low { get; set; }

        [JsonProperty("FtVoltageExtern2Low:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern2Low { get; set; }

        [JsonProperty("FtVoltageExtern3Low:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern3Low { get; set; }

        [JsonProperty("FtVoltagePanelLoss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltagePanelLoss { get; set; }

        [JsonProperty("FtVoltageExtern1Loss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern1Loss { get; set; }

        [JsonProperty("FtVoltageExtern2Loss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern2Loss { get; set; }

        [JsonProperty("FtVoltageExtern3Loss:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool VoltageExtern3Loss { get; set; }

        [JsonProperty("FtAccuTest:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool AccuTest { get; set; }

        [JsonProperty("FtWiFiFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool WifiFault { get; set; }

        [JsonProperty("FtWANFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool WanFault { get; set; }

        [JsonProperty("FtLANFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LanFault { get; set; }

        [JsonProperty("FtZWaveFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool ZwaveFault { get; set; }

        [JsonProperty("FtAudioFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool AudioFault { get; set; }

        [JsonProperty("FtUSBOTGFault:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool UsbotgFault { get; set; }

        [JsonProperty("FtCellularFailure:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CallularFailure { get; set; }

        [JsonProperty("FtReportingFailure:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool ReportingFailure { get; set; }

        [JsonProperty("FtDownloaderFailure:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool DownloaderFailure { get; set; }

        [JsonProperty("FtDoorLockingError:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool DoorLockingError { get; set; }

        [JsonProperty("FtHighSense:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool HighSense { get; set; }

        [JsonProperty("FtLowSense:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LowSense { get; set; }

        [JsonProperty("FtWrongHead:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool WrongHead { get; set; }

        [JsonProperty("FtCellTrouble:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CellTrouble { get; set; }

        [JsonProperty("FtCellEndOfLife:")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool CellEndOfLife { get; set; }
    }

    public partial class BypassStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    public static class Serialize
    {
        public static string ToJson(this Peripheral_GetStatusResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// Ignoring metadata leaves $-prefixed keys unprocessed. DateParseHandling.None stops the
        /// reader from turning date-like text into a DateTime before a converter sees it. The ISO
        /// converter applies to DateTime members only.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }

    /// <summary>
    /// Bridges bool properties and JSON strings. When attached through a [JsonConverter] attribute
    /// it is used directly for that member, and CanConvert matters only when the converter is added
    /// to a converter list.
    /// </summary>
    internal class PurpleParseStringConverter : JsonConverter
    {
        public static readonly PurpleParseStringConverter Singleton = new PurpleParseStringConverter();

        /// <summary>
        /// Covers both bool and bool?, and the null branches in ReadJson and WriteJson handle the
        /// nullable case.
        /// </summary>
        public override bool CanConvert(System.Type t) => t == typeof(bool) || t == typeof(bool?);

        /// <summary>
        /// Runs once per attributed member during FromJson and returns a boxed bool that Newtonsoft
        /// assigns to the property.
        /// </summary>
        public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null returns null at once, before any parse is attempted.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            bool b;
            // bool.TryParse ignores case and surrounding whitespace. "true", "True" and " FALSE "
            // all parse, while "1", "yes" or an empty string fail and fall through to the throw.
            if (bool.TryParse(value, out b))
            {
                return b;
            }
            // Any unparsable value aborts the whole FromJson call instead of leaving the flag at
            // false.
            throw new System.Exception("Cannot unmarshal type bool");
        }

        /// <summary>
        /// Output is always a JSON string or null, never a JSON boolean, so anything reading ToJson
        /// output has to parse the text.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // A null is written as JSON null, mirroring the null branch in ReadJson.
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            // The cast expects a bool or a boxed bool?, and any other object throws
            // InvalidCastException.
            var value = (bool)untypedValue;
            // The lower-case text is built explicitly because bool.ToString gives "True".
            // Serializing the string keeps the quoted form the reader accepts, so true is written
            // as "true".
            var boolString = value ? "true" : "false";
            serializer.Serialize(writer, boolString);
            return;
        }
    }
}
