/*
 * Wraps the device calls of a DigitalStrom server's JSON HTTP interface as static methods, each
 * taking a device dsuid and a DigitalStromSessionConnection. Every method follows one pattern: it
 * builds a relative URI from the query values plus the session token, and sends it through
 * DigitalStromCommon.Request on session.Connection. It then turns the reply text into one of the
 * data-contract classes at the end of the file with GetResponseObject and passes that object to
 * CheckSuccsess. The raw reply text is handed back through response, so callers can log it when
 * the bool is false. Read methods also return a parsed value through an out parameter, which keeps
 * a fixed default unless every check passes.
 */
using Sydefen.Definitions.DigitalStrom;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// Holds no state of its own: the session argument supplies both the connection and the token,
    /// so one valid session serves every call here.
    /// </summary>
    public static class DeviceFunctions
    {
        /// <summary>
        /// deviceName starts as an empty string and receives the server's name only when the
        /// request succeeds, CheckSuccsess accepts the reply, and both result and its name are
        /// present; in every other case the method returns false with the empty name.
        /// </summary>
        public static bool GetName(string deviceDsuid, out string deviceName, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            deviceName = "";
            // The token is appended last, e.g. dsuid X and token T give
            // device/getName?dsuid=X&token=T.
            string Uri = "device/getName?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                // GetResponseObject returns object, so the cast must name the same type passed as
                // its first argument, or it throws.
                DeviceGetNameResponse deviceNameResponse = (DeviceGetNameResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetNameResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceNameResponse))
                {
                    // Data and Name are tested one after the other so that a successful reply
                    // without a result object or without a name returns false instead of
                    // dereferencing null.
                    if (deviceNameResponse.Data != null)
                    {
                        if (deviceNameResponse.Data.Name != null)
                        {
                            deviceName = deviceNameResponse.Data.Name;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// sceneNumber is a byte, so only 0 to 255 can be sent, e.g. scene 5 gives
        /// ...&amp;sceneNumber=5&amp;token=T. The result is true only when the request succeeds and
        /// CheckSuccsess accepts the SimpleResponse; nothing else is read from the reply.
        /// </summary>
        public static bool CallScene(string deviceDsuid, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/callScene?dsuid=" + deviceDsuid + "&sceneNumber=" + sceneNumber + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// Same request shape as CallScene against device/saveScene; the scene goes in the
        /// sceneNumber parameter, unlike GetSceneValue, GetSceneMode and SetSceneValue, which send
        /// it as sceneID.
        /// </summary>
        public static bool SaveScene(string deviceDsuid, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/saveScene?dsuid=" + deviceDsuid + "&sceneNumber=" + sceneNumber + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }
        /// <summary>
        /// Same shape as CallScene against device/undoScene, with the scene number in sceneNumber.
        /// </summary>
        public static bool UndoScene(string deviceDsuid, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/undoScene?dsuid=" + deviceDsuid + "&sceneNumber=" + sceneNumber + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// Takes no value; true means the request went through and CheckSuccsess accepted the
        /// SimpleResponse.
        /// </summary>
        public static bool TurnOn(string deviceDsuid, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/turnOn?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// Mirror of TurnOn against device/turnOff, with the same success rule.
        /// </summary>
        public static bool TurnOff(string deviceDsuid, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/turnOff?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// Calls the increaseValue endpoint, whose name differs from this method's; success is
        /// judged from the SimpleResponse as in TurnOn.
        /// </summary>
        public static bool Increase(string deviceDsuid, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/increaseValue?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// Calls decreaseValue, the counterpart of Increase, with the same success rule.
        /// </summary>
        public static bool Decrease(string deviceDsuid, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/decreaseValue?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse actionResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(actionResponse);
            }
            return result;
        }

        /// <summary>
        /// groupList is a new empty list from the start, so callers never get null back. On success
        /// it is replaced by a new list built from the server's groups, so changing that list
        /// leaves the parsed reply alone, although the DeviceGroupData items themselves are shared.
        /// </summary>
        public static bool GetGroups(string deviceDsuid, out List<DeviceGroupData> groupList, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            groupList = new List<DeviceGroupData>();
            string Uri = "device/getGroups?dsuid=" + deviceDsuid + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                DeviceGetGroupsResponse deviceGetGroupsResponse = (DeviceGetGroupsResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetGroupsResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceGetGroupsResponse))
                {
                    if ((deviceGetGroupsResponse.Data != null) && (deviceGetGroupsResponse.Data.Groups != null))
                    {
                        groupList = new List<DeviceGroupData>(deviceGetGroupsResponse.Data.Groups);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// sceneValue starts at 0 and sceneAngle at -1. The angle keeps -1 when the reply carries
        /// none, so -1 marks "no angle" while the method can still return true.
        /// </summary>
        public static bool GetSceneValue(string deviceDsuid, byte sceneNumber, out UInt16 sceneValue, out Int16 sceneAngle, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sceneValue = 0;
            sceneAngle = -1;
            // This endpoint takes the scene as sceneID, e.g. scene 17 gives
            // ...&sceneID=17&token=T.
            string Uri = "device/getSceneValue?dsuid=" + deviceDsuid + "&sceneID=" + sceneNumber + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                DeviceGetSceneValueResponse deviceGetSceneValueResponse = (DeviceGetSceneValueResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetSceneValueResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceGetSceneValueResponse))
                {
                    sceneValue = deviceGetSceneValueResponse.Data.SceneValue;
                    // SceneAngle is Nullable<Int16> and filled only when the reply has an angle;
                    // the explicit cast unwraps it and is reached only after this null test.
                    if (deviceGetSceneValueResponse.Data.SceneAngle != null)
                    {
                        sceneAngle = (Int16)deviceGetSceneValueResponse.Data.SceneAngle;
                    }
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the whole parsed envelope, not just its Data, so callers read the mode flags
        /// through sceneMode.Data; sceneMode stays null on any failure.
        /// </summary>
        public static bool GetSceneMode(string deviceDsuid, byte sceneNumber, out DeviceGetSceneModeResponse sceneMode, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sceneMode = null;
            string Uri = "device/getSceneMode?dsuid=" + deviceDsuid + "&sceneID=" + sceneNumber + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                DeviceGetSceneModeResponse deviceGetSceneModeResponse = (DeviceGetSceneModeResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetSceneModeResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceGetSceneModeResponse))
                {
                    sceneMode = deviceGetSceneModeResponse;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The value is a byte, so only 0 to 255 can be sent, e.g. scene 5 and value 128 give
        /// ...&amp;sceneID=5&amp;value=128&amp;token=T.
        /// </summary>
        public static bool SetSceneValue(string deviceDsuid, byte sceneNumber, byte sceneValue, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/setSceneValue?dsuid=" + deviceDsuid + "&sceneID=" + sceneNumber + "&value=" + sceneValue + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }

        /// <summary>
        /// Takes a short, so unlike SetSceneValue it can send negative numbers; concatenation
        /// writes it in decimal, e.g. -20 gives value=-20.
        /// </summary>
        public static bool SetValue(string deviceDsuid, short valueToSet, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/setValue?dsuid=" + deviceDsuid + "&value=" + valueToSet + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }
        /// <summary>
        /// offset is a byte here while GetOutputValue takes an int; both are written into the same
        /// offset parameter.
        /// </summary>
        public static bool SetOutputValue(string deviceDsuid, short valueToSet, byte offset, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "device/setOutputValue?dsuid=" + deviceDsuid + "&value=" + valueToSet + "&offset=" + offset + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }
        /// <summary>
        /// value stays 0 on failure, so a 0 alone does not tell a real reading from a failed call;
        /// check the returned bool.
        /// </summary>
        public static bool GetOutputValue(string deviceDsuid, int offset, out int value, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            value = 0;
            string Uri = "device/getOutputValue?dsuid=" + deviceDsuid + "&offset=" + offset + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                DeviceGetOutputValueResponse deviceGetOutputValueResponse = (DeviceGetOutputValueResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetOutputValueResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceGetOutputValueResponse))
                {
                    value = deviceGetOutputValueResponse.Data.Value;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// sensorValue stays 0 unless the reply is accepted and carries a result object.
        /// sensorIndex goes into the query as a decimal int, e.g. 2 gives sensorIndex=2.
        /// </summary>
        public static bool GetSensorValue(string deviceDsuid, int sensorIndex, out int sensorValue, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sensorValue = 0;
            string Uri = "device/getSensorValue?dsuid=" + deviceDsuid + "&sensorIndex=" + sensorIndex + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                DeviceGetSensorValueResponse deviceGetSensorValueResponse = (DeviceGetSensorValueResponse)DigitalStromCommon.GetResponseObject(typeof(DeviceGetSensorValueResponse), response);
                if (DigitalStromCommon.CheckSuccsess(deviceGetSensorValueResponse))
                {
                    if (deviceGetSensorValueResponse.Data != null)
                    {
                        sensorValue = deviceGetSensorValueResponse.Data.sensorValue;
                        result = true;
                    }

                }
            }
            return result;
        }
    }
    /// <summary>
    /// Maps the reply envelope: ok to Succsess, message to Message and result to Data. Every
    /// response class in this file uses the same three keys and differs only in the type of Data.
    /// </summary>
    [DataContract]
    internal class DeviceGetNameResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGetNameData Data { get; set; }
    }

    [DataContract]
    public class DeviceGetNameData
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }

    [DataContract]
    public class DeviceGetGroupsResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGroupsData Data { get; set; }
    }

    [DataContract]
    public class DeviceGroupsData
    {
        [DataMember(Name = "groups")]
        public List<DeviceGroupData> Groups { get; set; }
    }

    /// <summary>
    /// One group entry with its id and name; GetGroups hands these instances to callers.
    /// </summary>
    [DataContract]
    public class DeviceGroupData
    {
        [DataMember(Name = "id")]
        public int ID { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }

    [DataContract]
    public class DeviceGetSceneValueResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGetSceneValueData Data { get; set; }
    }

    /// <summary>
    /// value is unsigned 16-bit; angle is nullable so that a reply without it leaves null, which
    /// GetSceneValue turns into -1.
    /// </summary>
    [DataContract]
    public class DeviceGetSceneValueData
    {
        [DataMember(Name = "value")]
        public UInt16 SceneValue { get; set; }
        [DataMember(Name = "angle")]
        public Nullable<Int16> SceneAngle { get; set; }
    }

    /// <summary>
    /// Public because GetSceneMode passes the whole envelope to callers.
    /// </summary>
    [DataContract]
    public class DeviceGetSceneModeResponse : IResponse
    { 
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGetSceneModeData Data { get; set; }
    }

    /// <summary>
    /// The JSON keys ledconIndex and dimtimeIndex differ in case from LedConIndex and DimTimeIndex,
    /// so the DataMember names, not the property names, are what must match the server.
    /// </summary>
    [DataContract]
    public class DeviceGetSceneModeData
    {
        [DataMember(Name = "sceneID")]
        public UInt16 SceneId { get; set; }
        [DataMember(Name = "dontCare")]
        public bool DontCare { get; set; }
        [DataMember(Name = "localPrio")]
        public bool LocalPrio { get; set; }
        [DataMember(Name = "specialMode")]
        public bool SpecialMode { get; set; }
        [DataMember(Name = "flashMode")]
        public bool FlashMode { get; set; }
        [DataMember(Name = "ledconIndex")]
        public UInt16 LedConIndex { get; set; }
        [DataMember(Name = "dimtimeIndex")]
        public UInt16 DimTimeIndex { get; set; }
    }

    [DataContract]
    internal class DeviceGetOutputValueResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGetOutputValueData Data { get; set; }
    }

    [DataContract]
    public class DeviceGetOutputValueData
    {
        [DataMember(Name = "offset")]
        public int Offset { get; set; }
        [DataMember(Name = "value")]
        public int Value { get; set; }
    }

    [DataContract]
    internal class DeviceGetSensorValueResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public DeviceGetSensorValueData Data { get; set; }
    }
    /// <summary>
    /// Property names are lower-case, the same as the JSON keys sensorIndex and sensorValue;
    /// GetSensorValue reads only sensorValue.
    /// </summary>
    [DataContract]
    public class DeviceGetSensorValueData
    {
        [DataMember(Name = "sensorIndex")]
        public int sensorIndex { get; set; }
        [DataMember(Name = "sensorValue")]
        public int sensorValue { get; set; }
    }
}
