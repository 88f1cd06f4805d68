/*
 * Declares the data classes that Json.NET fills from Fibaro Home Center responses in
 * ZWaveFunctions, with lower-case property names that mirror the JSON keys. Each *List class has
 * one list property whose name matches the key ZWaveFunctions wraps around a bare array body; that
 * wrapping is how arrays reach these types. Keys missing from the JSON leave C# defaults (0,
 * false, null), so a missing non-nullable number reads the same as a real zero. JsonErrorData
 * alone carries DataContract attributes, which DataContract serializers read; its namespace is
 * imported here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace Sydefen.Utils.ZWave.FibaroHomeCenter
{
    /// <summary>
    /// Target for GetSections after its body is wrapped under sections. The property must keep
    /// matching that key, or the list stays null.
    /// </summary>
    public class FibaroJsonSectionList
    {
        public List<FibaroJsonSection> sections { get; set; }
    }

    public class FibaroJsonSection
    {
        public int id { get; set; }
        public string name { get; set; }
        public int sortOrder { get; set; }
    }

    /// <summary>
    /// Target for GetScenes after its body is wrapped under scenes. The property must keep matching
    /// that key.
    /// </summary>
    public class FibaroJsonSceneList
    {
        public List<FibaroJsonScene> scenes { get; set; }
    }

    /// <summary>
    /// One scene from the scenes endpoint. Its ints and bools take defaults when keys are absent,
    /// so a scene without roomID reads as room 0.
    /// </summary>
    public class FibaroJsonScene
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string properties { get; set; }
        public int roomID { get; set; }
        public int iconID { get; set; }
        public bool enabled { get; set; }
        public bool autostart { get; set; }
        public bool protectedByPIN { get; set; }
        public bool killable { get; set; }
        public int maxRunningInstances { get; set; }
        public int runningInstances { get; set; }
        public bool isLua { get; set; }
        public Triggers triggers { get; set; }
        public string liliStartCommand { get; set; }
        public string liliStopCommand { get; set; }
        public int sortOrder { get; set; }
    }

    /// <summary>
    /// properties and globals are List&lt;object&gt;, so Json.NET keeps each element as its own
    /// token type (for example a JObject for a JSON object) rather than a typed class. events are
    /// typed through the top-level Event class.
    /// </summary>
    public class Triggers
    {
        public List<object> properties { get; set; }
        public List<object> globals { get; set; }
        public List<Event> events { get; set; }
    }

    /// <summary>
    /// The top-level Event used by Triggers. It is distinct from FibaroJsonEvent.Event, which
    /// shares the same simple name.
    /// </summary>
    public class Event
    {
        public int deviceId { get; set; }
        public string eventName { get; set; }
        public List<string> args { get; set; }
    }

    /// <summary>
    /// Target for GetRooms after its body is wrapped under rooms.
    /// </summary>
    public class FibaroJsonRoomList
    {
        public List<FibaroJsonRoom> rooms { get; set; }
    }

    public class FibaroJsonRoom
    {
        public int id { get; set; }
        public string name { get; set; }
        public int sectionID { get; set; }
        public string icon { get; set; }
        /// <summary>
        /// A nested object whose ints default to 0 when the room JSON omits them.
        /// </summary>
        public DefaultSensors defaultSensors { get; set; }
        public int defaultThermostat { get; set; }
        public int sortOrder { get; set; }
    }

    public class DefaultSensors
    {
        public int temperature { get; set; }
        public int humidity { get; set; }
        public int light { get; set; }
    }

    /// <summary>
    /// Target for GetEvents. A body of [] gives an empty events list, while fields missing inside
    /// an event take their defaults.
    /// </summary>
    public class FibaroJsonEventList
    {
        public List<FibaroJsonEvent> events { get; set; }
    }

    /// <summary>
    /// oldValue and newValue are doubles. A value that Json.NET cannot convert to double makes the
    /// whole event list fail to deserialize, which GetEvents logs and reports as false.
    /// </summary>
    public class FibaroJsonEvent
    {
        public int id { get; set; }
        public string type { get; set; }
        public int timestamp { get; set; }
        public int deviceID { get; set; }
        public string deviceType { get; set; }
        public string propertyName { get; set; }
        public double oldValue { get; set; }
        public double newValue { get; set; }
        /// <summary>
        /// Inside this class, the simple name Event resolves to the nested FibaroJsonEvent.Event,
        /// not the top-level Event. The @ lets the C# keyword serve as the property name, which
        /// Json.NET sees as event.
        /// </summary>
        public Event @event { get; set; }

        /// <summary>
        /// Has no members, so any icon object in the JSON is accepted and its contents dropped.
        /// </summary>
        public class Icon
        {
        }

        public class Data
        {
            public int deviceId { get; set; }
            public int keyId { get; set; }
            public string keyAttribute { get; set; }
            public Icon icon { get; set; }
        }

        public class Event
        {
            public string type { get; set; }
            public Data data { get; set; }
        }
    }

    /// <summary>
    /// Deserialized straight from the settings/info body with no wrapping, since that endpoint
    /// returns one object; sunsetHour and sunriseHour are kept as strings.
    /// </summary>
    public class FibaroJsonInfo
    {
        public string serialNumber { get; set; }
        public string mac { get; set; }
        public string softVersion { get; set; }
        public bool beta { get; set; }
        public string zwaveVersion { get; set; }
        public int timeFormat { get; set; }
        public string zwaveRegion { get; set; }
        public int serverStatus { get; set; }
        public string defaultLanguage { get; set; }
        public string sunsetHour { get; set; }
        public string sunriseHour { get; set; }
        public bool hotelMode { get; set; }
        public bool updateStableAvailable { get; set; }
        public string temperatureUnit { get; set; }
        public string newestStableVersion { get; set; }
        public bool updateBetaAvailable { get; set; }
        public string newestBetaVersion { get; set; }
        public bool batteryLowNotification { get; set; }
        public bool smsManagement { get; set; }
    }

    /// <summary>
    /// The DataMember names fix each JSON key for a DataContract serializer, independent of the C#
    /// property names. Being internal, the class is reachable only inside its assembly.
    /// </summary>
    [DataContract]
    internal class JsonErrorData
    {
        [DataMember(Name = "type")]
        public int type { get; set; }

        [DataMember(Name = "address")]
        public string address { get; set; }

        [DataMember(Name = "description")]
        public string description { get; set; }
    }

    /// <summary>
    /// Same fields as JsonErrorData but without attributes, so it relies on Json.NET name matching.
    /// </summary>
    public class Error
    {
        public int type { get; set; }
        public string address { get; set; }
        public string description { get; set; }
    }

    public class Errors
    {
        public Error error { get; set; }
    }

    /// <summary>
    /// root is a list of Errors, each holding one error object.
    /// </summary>
    public class ErrorResponse
    {
        public List<Errors> root { get; set; }
    }

    public class FibaroJsonDeviceList
    {
        public List<FibaroJsonDevice> devices { get; set; }
    }

    /// <summary>
    /// properties and actions are dictionaries, so any set of keys from the device JSON is accepted
    /// without a fixed class; action values are read as long.
    /// </summary>
    public class FibaroJsonDevice
    {
        public int id { get; set; }
        public string name { get; set; }
        public int roomID { get; set; }
        public string type { get; set; }
        public string baseType { get; set; }
        public bool enabled { get; set; }
        public bool visible { get; set; }
        public bool isPlugin { get; set; }
        public int parentId { get; set; }
        public int remoteGatewayId { get; set; }
        public bool viewXml { get; set; }
        public bool configXml { get; set; }
        public List<object> interfaces { get; set; }
        public Dictionary<string, object> properties { get; set; }
        public Dictionary<string, long> actions { get; set; }
        public int created { get; set; }
        public int modified { get; set; }
        public int sortOrder { get; set; }

        /// <summary>
        /// GetDevices overwrites these two after deserializing, using FibaroCommon on the raw
        /// response. parsedActionList holds int values, whereas actions holds long.
        /// </summary>
        public Dictionary<string, int> parsedActionList { get; set; }
        public List<string> parsedPropertyList { get; set; }

    }

    /// <summary>
    /// One entry of Properties.parameters; every field is an int that defaults to 0 when absent.
    /// </summary>
    public class Parameter
    {
        public int id { get; set; }
        public int lastSetValue { get; set; }
        public int size { get; set; }
        public int value { get; set; }
    }

    /// <summary>
    /// A fixed-field view of device properties. The nullable types (int?, bool?) let a missing or
    /// null JSON value stay null instead of becoming 0 or false.
    /// </summary>
    public class Properties
    {
        public string centralSceneSupport { get; set; }
        public string UIMessageSendTime { get; set; }
        public string autoConfig { get; set; }
        public List<object> associationSet { get; set; }
        public List<object> associationView { get; set; }
        public int? batteryLevel { get; set; }
        public bool? batteryLowNotification { get; set; }
        public string configured { get; set; }
        public string date { get; set; }
        public bool? dead { get; set; }
        public string defInterval { get; set; }
        public string deviceControlType { get; set; }
        public string deviceIcon { get; set; }
        public string deviceSpecificData { get; set; }
        public string deviceSpecificIdType { get; set; }
        public string disabled { get; set; }
        public string emailNotificationID { get; set; }
        public string emailNotificationType { get; set; }
        public string endPoint { get; set; }
        public string endPointId { get; set; }
        public string liliOffCommand { get; set; }
        public string liliOnCommand { get; set; }
        public string log { get; set; }
        public string logTemp { get; set; }
        public string manufacturer { get; set; }
        public string markAsDead { get; set; }
        public string maxInterval { get; set; }
        public string minInterval { get; set; }
        public string model { get; set; }
        /// <summary>
        /// nodeID and nodeId differ only in case. Json.NET tries an exact name match before a
        /// case-insensitive one, so each JSON spelling lands in its own property.
        /// </summary>
        public string nodeID { get; set; }
        public string nodeId { get; set; }
        public List<Parameter> parameters { get; set; }
        public string parametersTemplate { get; set; }
        public string pollingDeadDevice { get; set; }
        public string pollingTime { get; set; }
        public string pollingTimeNext { get; set; }
        /// <summary>
        /// Unlike most neighbouring fields, this is a plain int, so an absent value reads as 0.
        /// </summary>
        public int pollingTimeSec { get; set; }
        public string productInfo { get; set; }
        public string pushNotificationID { get; set; }
        public string pushNotificationType { get; set; }
        public string remoteGatewayId { get; set; }
        public string requestNodeNeighborStat { get; set; }
        public string requestNodeNeighborStatTimeStemp { get; set; }
        public string requestNodeNeighborState { get; set; }
        public string requestNodeNeighborStateTimeStemp { get; set; }
        public string saveLogs { get; set; }
        public string showChildren { get; set; }
        public string smsNotificationID { get; set; }
        public string smsNotificationType { get; set; }
        public string status { get; set; }
        public string stepInterval { get; set; }
        public string sunriseHour { get; set; }
        public string sunsetHour { get; set; }
        public string useTemplate { get; set; }
        public string userDescription { get; set; }
        public string value { get; set; }
        public int? wakeUpTime { get; set; }
        public string zwaveBuildVersion { get; set; }
        public string zwaveCompany { get; set; }
        public string zwaveInfo { get; set; }
        public string zwaveRegion { get; set; }
        public string zwaveVersion { get; set; }
        public string alarmDelay { get; set; }
        public bool? alarmExclude { get; set; }
        public string alarmTimeTimestamp { get; set; }
        public string armConditions { get; set; }
        public string armConfig { get; set; }
        public string armDelay { get; set; }
        public string armError { get; set; }
        public string armTimeTimestamp { get; set; }
        public bool? armed { get; set; }
        public bool? fibaroAlarm { get; set; }
        public string lastBreached { get; set; }
        public bool? tamper { get; set; }
        public string offset { get; set; }
        public string showFireAlarm { get; set; }
        public string showFreezeAlarm { get; set; }
        public string unit { get; set; }
        public string pollingInterval { get; set; }
        public string alarmLevel { get; set; }
        public string alarmType { get; set; }
        public string color { get; set; }
        public string energy { get; set; }
        public string power { get; set; }
        public string showEnergy { get; set; }
        public string sceneActivation { get; set; }
        public string smokeSensitivityMode { get; set; }
        public string Email { get; set; }
        public string HotelModeRoom { get; set; }
        public string Latitude { get; set; }
        public string Location { get; set; }
        public string LocationTime { get; set; }
        public string LocationTimestamp { get; set; }
        public string Longitude { get; set; }
        public string PreviousLatitude { get; set; }
        public string PreviousLocation { get; set; }
        public string PreviousLocationTime { get; set; }
        public string PreviousLocationTimestamp { get; set; }
        public string PreviousLongitude { get; set; }
        public string SendNotifications { get; set; }
        public string TrackUser { get; set; }
        public string UserType { get; set; }
        public string initialWizard { get; set; }
        public string sipDisplayName { get; set; }
        public string sipUserID { get; set; }
        public string sipUserPassword { get; set; }
        public string useOptionalArmPin { get; set; }
        public string usePin { get; set; }
        public string ConditionCode { get; set; }
        public string Humidity { get; set; }
        public string PreviousConditionCode { get; set; }
        public string PreviousHumidity { get; set; }
        public string PreviousTemperature { get; set; }
        public string PreviousWeatherConditionConverted { get; set; }
        public string PreviousWind { get; set; }
        public string Temperature { get; set; }
        public string WeatherCondition { get; set; }
        public string WeatherConditionConverted { get; set; }
        public string Wind { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceUID { get; set; }
        public string Push { get; set; }
    }
}
