namespace Sydefen.Utils.HoneywellMbSecure.DoorGetStateResponse
{
    using Newtonsoft.Json;
    using Sydefen.Utils.HoneywellMbSecure.PeripheralGetStatusResponse;

    /// <summary>
    /// States of the doors asked for (GET /ISOM/DeviceMgmt/Doors/state?q=(id=LIST(...))), one entry a door.
    /// </summary>
    public partial class Door_GetStateResponse
    {
        [JsonProperty("state")]
        public State[] State { get; set; }

        public static Door_GetStateResponse FromJson(string json) => JsonConvert.DeserializeObject<Door_GetStateResponse>(json, Converter.Settings);
    }

    public partial class State
    {
        [JsonProperty("id")]
        [JsonConverter(typeof(FluffyParseStringConverter))]
        public long Id { get; set; }

        [JsonProperty("latchState")]
        public DoorStateClass LatchState { get; set; }

        [JsonProperty("latchPhysicalState")]
        public DoorStateClass LatchPhysicalState { get; set; }

        [JsonProperty("latchSenseState")]
        public DoorStateClass LatchSenseState { get; set; }

        [JsonProperty("doorSenseState")]
        public DoorStateClass DoorSenseState { get; set; }

        [JsonProperty("boltSenseState")]
        public DoorStateClass BoltSenseState { get; set; }

        [JsonProperty("blockSenseState")]
        public DoorStateClass BlockSenseState { get; set; }

        [JsonProperty("blockState")]
        public DoorStateClass BlockState { get; set; }

        [JsonProperty("bypassState")]
        public DoorStateClass BypassState { get; set; }

        [JsonProperty("omitState")]
        public DoorStateClass OmitState { get; set; }

        [JsonProperty("releaseState")]
        public DoorStateClass ReleaseState { get; set; }

        [JsonProperty("tamperState")]
        public DoorStateClass TamperState { get; set; }

        [JsonProperty("activeTroubles")]
        public DoorActiveTroubles ActiveTroubles { get; set; }
    }

    public partial class DoorStateClass
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    /// <summary>
    /// The door's trouble flags, sent as the text "true" or "false" like the peripherals' flags.
    /// </summary>
    public partial class DoorActiveTroubles
    {
        [JsonProperty("doorHeldOpen")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool DoorHeldOpen { get; set; }

        [JsonProperty("doorHeldOpenPreWarn")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool DoorHeldOpenPreWarn { get; set; }

        [JsonProperty("lockError")]
        [JsonConverter(typeof(PurpleParseStringConverter))]
        public bool LockError { get; set; }
    }
}
