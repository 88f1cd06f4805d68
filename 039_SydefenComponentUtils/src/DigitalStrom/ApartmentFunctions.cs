using Sydefen.Definitions.DigitalStrom;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    /// <summary>
    /// Every method here follows the same contract: the out data always gets a fresh empty default
    /// first, the raw reply text goes back through response, and the result is true only when the
    /// request went through, the reply parsed and the expected payload was present. Callers can
    /// read the out values even on false.
    /// </summary>
    public static class ApartmentFunctions
    {
        /// <summary>
        /// Returniert Sensorwerte
        /// </summary>
        /// <param name="values"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool ReadSensorValues(out AppartmentSensorValues.AppartmentSensorValues values, DigitalStromSessionConnection session, out string response)
        {
            // This method parses through the reply type's own FromJson instead of the shared
            // GetResponseObject helper used everywhere else in this class.
            bool Succsess = false;
            values = new AppartmentSensorValues.AppartmentSensorValues();

            string command = "apartment/getSensorValues?" + "token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                AppartmentSensorValues.AppartmentSensorValues temp = AppartmentSensorValues.AppartmentSensorValues.FromJson(response);
                // Guards against a reply that FromJson could not turn into an object. In that case
                // values keeps its empty default and the method returns false.
                if (temp != null)
                {
                    if (temp.Ok == true)
                    {
                        // values is replaced only on an ok reply, so callers never receive a
                        // half-filled object from a failed call.
                        values = temp;
                        Succsess = temp.Ok;
                    }
                }
            }

            return Succsess;
        }

        /// <summary>
        /// False, wenn der Aufruf schiefgelaufen ist
        /// </summary>
        /// <param name="installationName"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetName(out string installationName, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;
            installationName = "";
            string command = "apartment/getName?" + "token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ApartmentGetNameResponse result = (ApartmentGetNameResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetNameResponse), response);
                // All three checks are needed: an ok reply may still carry no result, and a result
                // may have no name. installationName stays "" unless a name was actually present.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.InstallationName != null))
                {
                    installationName = result.Data.InstallationName;
                    Succsess = true;
                }
            }

            return Succsess;
        }

        #region Szenen
        /// <summary>
        /// Simple call with only group given.
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="groupName"></param>
        /// <param name="sceneNumber"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool CallScene(int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            // Scene calls parse only the generic ok/message reply, so success here means only that
            // the server accepted the call.
            bool Succsess = false;

            // The scene number comes first in the query, so the optional parameters after it can
            // each start with "&" without tracking whether a "?" separator is still needed.
            string command = "apartment/callScene?" + "sceneNumber=" + sceneNumber.ToString();
            // A groupID of -1 means no group: the parameter is left out of the query entirely
            // rather than sent as -1.
            if (groupID != -1)
                command += "&groupID=" + groupID.ToString();
            // An empty groupName leaves the parameter out. The name is appended exactly as given,
            // so any characters that matter in a query string go through as they stand.
            if (groupName != "")
                command += "&groupName=" + groupName;
            // The token is added last, after the optional parameters, so it comes after whichever
            // of them are present.
            command += "&token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                SimpleResponse result = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                Succsess = DigitalStromCommon.CheckSuccsess(result);
            }

            return Succsess;
        }

        /// <summary>
        /// Builds the same query as CallScene, but against the saveScene endpoint. A groupID of -1
        /// or an empty groupName leaves that parameter out.
        /// </summary>
        public static bool SaveScene(int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;

            string command = "apartment/saveScene?" + "sceneNumber=" + sceneNumber.ToString();
            if (groupID != -1)
                command += "&groupID=" + groupID.ToString();
            if (groupName != "")
                command += "&groupName=" + groupName;
            command += "&token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                SimpleResponse result = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                Succsess = DigitalStromCommon.CheckSuccsess(result);
            }

            return Succsess;
        }
        /// <summary>
        /// Builds the same query as CallScene, but against the undoScene endpoint. The sceneNumber
        /// is sent here as well.
        /// </summary>
        public static bool UndoScene(int groupID, string groupName, byte sceneNumber, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;

            string command = "apartment/undoScene?" + "sceneNumber=" + sceneNumber.ToString();
            if (groupID != -1)
                command += "&groupID=" + groupID.ToString();
            if (groupName != "")
                command += "&groupName=" + groupName;
            command += "&token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                SimpleResponse result = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                Succsess = DigitalStromCommon.CheckSuccsess(result);
            }

            return Succsess;
        }
        #endregion

        /// <summary>
        /// Returns the reachable groups of all zones.
        /// </summary>
        /// <param name="zoneList"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetReachableGroups(out List<ApartmentGetZoneGroupsData> zoneList, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;
            // The list starts out empty so callers can iterate it even when the method returns
            // false.
            zoneList = new List<ApartmentGetZoneGroupsData>();

            string command = "apartment/getReachableGroups?" + "token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ApartmentGetGroupsResponse result = (ApartmentGetGroupsResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetGroupsResponse), response);
                // Success needs both an ok reply and a non-null zones array. An ok reply with an
                // empty zones array still counts as success and returns an empty list.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.Zones != null))
                {
                    // The zones are copied into a new list, so later changes to the returned list
                    // do not touch the deserialized reply.
                    zoneList = new List<ApartmentGetZoneGroupsData>(result.Data.Zones);
                    Succsess = true;
                }
            }

            return Succsess;
        }

        /// <summary>
        /// Returns the structure of the apartment.
        /// All zones meta data.
        /// </summary>
        /// <param name="apartmentStructure"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetStructure(out ApartmentGetStructureApartmentData apartmentStructure, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;
            apartmentStructure = new ApartmentGetStructureApartmentData();

            string command = "apartment/getStructure?" + "token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ApartmentGetStructureResponse result = (ApartmentGetStructureResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetStructureResponse), response);
                // Success needs an ok reply with both a result and an apartment object. Otherwise
                // apartmentStructure stays a new, empty instance whose Zones is null.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.Apartment != null))
                {
                    apartmentStructure = result.Data.Apartment;
                    Succsess = true;
                }
            }
            return Succsess;
        }





        /// <summary>
        /// Returns the structure of the apartment from a file.
        /// All zones meta data.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="apartmentStructure"></param>
        /// <param name="_Session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetStructureFromFile(string file, out ApartmentGetStructureApartmentData apartmentStructure, DigitalStromSessionConnection _Session, out string response)
        {
            // Same parsing and success rule as GetStructure, but the JSON comes from a file
            // instead of the server. The session parameter is not used in this method.
            bool Succsess = false;
            response = "";
            apartmentStructure = new ApartmentGetStructureApartmentData();

            // A missing file returns false with response left as "" and no exception. The read
            // that follows is not guarded, though, so a file that exists but cannot be read
            // throws.
            if (File.Exists(file))
            {
                response = File.ReadAllText(file);

                // The file must hold the full server reply including "ok": true, not just the
                // apartment object. Without it the success check fails.
                ApartmentGetStructureResponse result = (ApartmentGetStructureResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetStructureResponse), response);
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.Apartment != null))
                {
                    apartmentStructure = result.Data.Apartment;
                    Succsess = true;
                }
            }
            return Succsess;
        }


        /// <summary>
        /// Returns all known circuits
        /// </summary>
        /// <param name="circuitList"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetCircuits(out List<CircuitData> circuitList, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;
            circuitList = new List<CircuitData>();
            string command = "apartment/getCircuits?" + "token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ApartmentGetCircuitsResponse result = (ApartmentGetCircuitsResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetCircuitsResponse), response);
                // Success needs an ok reply with a non-null circuits array. An ok reply with an
                // empty array returns true and an empty list.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.Circuits != null))
                {
                    circuitList = new List<CircuitData>(result.Data.Circuits);
                    Succsess = true;
                }
            }

            return Succsess;
        }




        /// <summary>
        /// Returns all circuits from a file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="circuitList"></param>
        /// <param name="_Session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetCircuitsFromFile(string file, out List<CircuitData> circuitList, DigitalStromSessionConnection _Session, out string response)
        {
            // File variant of GetCircuits. The file must contain a whole getCircuits reply with
            // its ok flag, and the session parameter is not used.
            bool Succsess = false;
            response = "";
            circuitList = new List<CircuitData>();
            

            // A missing file gives false, response "" and an empty circuitList.
            if (File.Exists(file))
            {
                response = File.ReadAllText(file);

                ApartmentGetCircuitsResponse result = (ApartmentGetCircuitsResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetCircuitsResponse), response);
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null) && (result.Data.Circuits != null))
                {
                    circuitList = new List<CircuitData>(result.Data.Circuits);
                    Succsess = true;
                }
            }

            return Succsess;
        }


        /// <summary>
        /// Liefert eine Liste der aktuell verbundenen und erreichbaren Devices zurück
        /// </summary>
        /// <param name="deviceList"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetDevices(out List<DeviceData> deviceList, DigitalStromSessionConnection session, out string response)
        {
            bool Succsess = false;
            deviceList = new List<DeviceData>();

            string command = "apartment/getDevices?" + "token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                ApartmentGetDevicesResponse result = (ApartmentGetDevicesResponse)DigitalStromCommon.GetResponseObject(typeof(ApartmentGetDevicesResponse), response);
                // This reply carries the device array directly under "result", with no wrapper
                // object. For that reason the check is on result.Devices instead of result.Data.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Devices != null))
                {
                    // The devices are copied into a new list, independent of the deserialized
                    // reply.
                    deviceList = new List<DeviceData>(result.Devices);
                    Succsess = true;
                }
            }

            return Succsess;
        }

        /// <summary>
        /// Requests the current sensor values and checks whether the call succeeded.
        /// </summary>
        /// <param name="deviceList"></param>
        /// <param name="session"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static bool GetSensorValues(out List<DeviceData> deviceList, DigitalStromSessionConnection session, out string response)
        {
            // This method checks only that the reply is ok and holds a result. deviceList is
            // always returned empty, and the parsed sensor data is not handed out.
            bool Succsess = false;
            deviceList = new List<DeviceData>();

            string command = "apartment/getSensorValues?" + "token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, command, out response))
            {
                GetSensorValuesResponse result = (GetSensorValuesResponse)DigitalStromCommon.GetResponseObject(typeof(GetSensorValuesResponse), response);
                // An ok reply without a result object returns false here.
                if ((DigitalStromCommon.CheckSuccsess(result) == true) && (result.Data != null))
                {
                    Succsess = true;
                }
            }

            return Succsess;
        }
    }

    #region Datacontrakt
    /// <summary>
    /// This reply type is internal, while the other reply types are public. The "ok", "message" and
    /// "result" member names give the common reply layout used by every apartment call.
    /// </summary>
    [DataContract]
    internal class ApartmentGetNameResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public ApartmentGetNameData Data { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetNameData
    {
        /// <summary>
        /// Name of the installation.
        /// </summary>
        [DataMember(Name = "name")]
        public string InstallationName { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetGroupsResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public ApartmentGetGroupsData Data { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetGroupsData
    {
        /// <summary>
        /// A collection of zones
        /// </summary>
        [DataMember(Name = "zones")]
        public List<ApartmentGetZoneGroupsData> Zones { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetStructureResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public ApartmentGetStructureData Data { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetStructureData
    {
        /// <summary>
        /// All zones meta data
        /// </summary>
        [DataMember(Name = "apartment")]
        public ApartmentGetStructureApartmentData Apartment { get; set; }
    }

    /// <summary>
    /// This is the object that GetStructure and GetStructureFromFile hand to callers. When the call
    /// fails it is the empty default, and Zones is null.
    /// </summary>
    [DataContract]
    public class ApartmentGetStructureApartmentData
    {
        /// <summary>
        /// All zones meta data.
        /// </summary>
        [DataMember(Name = "zones")]
        public List<ApartmentGetStructureZoneData> Zones { get; set; }
    }

    /// <summary>
    /// One zone in the structure reply. The devices and groups lists may be null if the reply
    /// leaves those members out.
    /// </summary>
    [DataContract]
    public class ApartmentGetStructureZoneData
    {
        /// <summary>
        /// ID of the zone.
        /// </summary>
        [DataMember(Name = "id")]
        public int ID { get; set; }

        /// <summary>
        /// Name of the zone.
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// True whether the devices in this zone are present - e.g have a heartbeat or response to ping.
        /// </summary>
        [DataMember(Name = "isPresent")]
        public bool IsPresent { get; set; }

        /// <summary>
        /// Full device records for the devices in this zone.
        /// </summary>
        [DataMember(Name = "devices")]
        public List<ApartmentGetStructureDevicesData> Devices { get; set; }

        /// <summary>
        /// Groups in this zone. Each one lists its member devices by ID string, not as full
        /// records.
        /// </summary>
        [DataMember(Name = "groups")]
        public List<ApartmentGetStructureGroupData> Groups { get; set; }
    }

    /// <summary>
    /// One group inside a zone. Its Devices member holds device ID strings, not device objects.
    /// </summary>
    [DataContract]
    public class ApartmentGetStructureGroupData
    {
        /// <summary>
        /// ID of the group
        /// </summary>
        [DataMember(Name = "id")]
        public int ID { get; set; }

        /// <summary>
        /// Name of the group
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Color of the group
        /// </summary>
        [DataMember(Name = "color")]
        public int Color { get; set; }

        /// <summary>
        /// Filled from the reply's isPresent member for this group.
        /// </summary>
        [DataMember(Name = "isPresent")]
        public bool IsPresent { get; set; }

        /// <summary>
        /// Filled from the reply's isValid member for this group.
        /// </summary>
        [DataMember(Name = "isValid")]
        public bool IsValid { get; set; }

        /// <summary>
        /// All devices that are part of this group.
        /// </summary>
        [DataMember(Name = "devices")]
        public List<string> Devices { get; set; }
    }

    /// <summary>
    /// The property names here are lower-case, matching the JSON names. Only the DataMember names
    /// matter for deserialization, so renaming a property does not change what it binds to, but
    /// changing a Name value does.
    /// </summary>
    [DataContract]
    public class ApartmentGetStructureDevicesData
    {
        /// <summary>
        /// dSID of the device described as hexadecimal number.
        /// </summary>
        [DataMember(Name = "id")]
        public string id { get; set; }

        /// <summary>
        /// dSUID of the device described as hexadecimal number.
        /// </summary>
        [DataMember(Name = "dSUID")]
        public string dSUID { get; set; }

        /// <summary>
        /// Name of the device.
        /// </summary>
        [DataMember(Name = "name")]
        public string name { get; set; }

        /// <summary>
        /// dSID of the dSM the device is connected to or meter-zone ID for meter-only normal meters
        /// </summary>
        [DataMember(Name = "meterDSID")]
        public string meterDSID { get; set; }
        
        /// <summary>
        /// Value that indicates in which zone the device is found. Attention! No virtual devices are automatically created by the vdSM for this feedback!
        /// </summary>
        [DataMember(Name = "zoneID")]
        public int zoneID { get; set; }

        /// <summary>
        /// if the device is present
        /// </summary>
        [DataMember(Name = "isPresent")]
        public bool isPresent { get; set; }

        /// <summary>
        /// True wenn das Gerät gültig ist. Bedeutet, ob die Gerätekonfiguration aus der Datenbank geladen wurde.
        /// </summary>
        [DataMember(Name = "isValid")]
        public bool isValid { get; set; }

        /// <summary>
        /// All groups this device is in as simple array of int.
        /// </summary>
        [DataMember(Name = "groups")]
        public List<int> groups { get; set; }

        /// <summary>
        /// All sensors and their current value, if the device is available.
        /// </summary>
        [DataMember(Name = "sensors")]
        public List<SensorDef> sensors { get; set; }

        /// <summary>
        /// Number of sensor inputs
        /// </summary>
        [DataMember(Name = "sensorInputCount")]
        public int sensorInputCount { get; set; }

        /// <summary>
        /// A list of all output channels
        /// </summary>
        [DataMember(Name = "outputChannels")]
        public List<OutputChannel> outputChannels { get; set; }
    }

    /// <summary>
    /// The channel ID arrives as a hex string and is kept as text, not converted to a number.
    /// </summary>
    [DataContract]
    public class OutputChannel
    {
        /// <summary>
        /// ID of the channel (hex).
        /// </summary>
        [DataMember(Name = "channelId")]
        public string channelId { get; set; }

        /// <summary>
        /// Type of the channel
        /// </summary>
        [DataMember(Name = "channelType")]
        public string channelType { get; set; }

        /// <summary>
        /// Consecutive number of channels starting with 0 for each device.
        /// </summary>
        [DataMember(Name = "channelIndex")]
        public int channelIndex { get; set; }

        /// <summary>
        /// Name of the channel.
        /// </summary>
        [DataMember(Name = "channelName")]
        public string channelName { get; set; }
    }

    /// <summary>
    /// The sensor value is read as float, while the Sensor class below uses double for the same
    /// kind of value.
    /// </summary>
    [DataContract]
    public class SensorDef
    {
        /// <summary>
        /// number of sensor type
        /// </summary>
        [DataMember(Name = "type")]
        public int type { get; set; }

        /// <summary>
        /// info if the value is valid
        /// </summary>
        [DataMember(Name = "valid")]
        public bool valid { get; set; }

        /// <summary>
        /// value of the sensor
        /// </summary>
        [DataMember(Name = "value")]
        public float value { get; set; }
    }

    //----------------------------------------------
    [DataContract]
    public class ApartmentGetCircuitsResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public ApartmentGetCircuitsData Data { get; set; }
    }
    //----------------------------------------------
    [DataContract]
    public class ApartmentGetCircuitsData
    {
        /// <summary>
        /// Filled from the "circuits" array of the getCircuits reply. It is null if the reply
        /// leaves that member out.
        /// </summary>
        [DataMember(Name = "circuits")]
        public List<CircuitData> Circuits { get; set; }
    }

    /// <summary>
    /// One circuit entry, as read from the server or from a saved reply file.
    /// </summary>
    [DataContract]
    public class CircuitData
    {
        /// <summary>
        /// Name der Einspeisung.
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }


        /// <summary>
        /// Metering dSID des circuits.
        /// </summary>
        [DataMember(Name = "dsid")]
        public string Dsid { get; set; }

        /// <summary>
        /// Hardwareversion des circuits.
        /// Number of version - if the device is available
        /// </summary>
        [DataMember(Name = "hwVersion")]
        public int HwVersion { get; set; }

        /// <summary>
        /// ARM Softwareversion des circuits.
        /// Number of version - if the device is available
        /// </summary>
        [DataMember(Name = "armSwVersion")]
        public int ArmSwVersion { get; set; }

        /// <summary>
        /// DSP Softwareversion des circuits.
        /// Number of version - if the device is available
        /// </summary>
        [DataMember(Name = "dspSwVersion")]
        public int DspSwVersion { get; set; }

        /// <summary>
        /// API Version for which the StartStop functionality is available.
        /// Number of version - if the device is available
        /// </summary>
        [DataMember(Name = "apiVersion")]
        public int ApiVersion { get; set; }

        /// <summary>
        /// Name der Hardware.
        /// String that displays information about the hardware version - if device is available
        /// </summary>
        [DataMember(Name = "hwName")]
        public string HwName { get; set; }

        /// <summary>
        /// Wert, der angibt, ob der Stromkreis gerade vorhanden ist - das heißt, ob das Gerät gerade verbunden und erreichbar ist.
        /// Value indicating whether the circuit is currently available - that is, whether the device is currently connected and accessible.
        /// </summary>
        [DataMember(Name = "isPresent")]
        public bool IsPresent { get; set; }

        /// <summary>
        /// Wert, der angibt, ob das Gerät gültig ist - in Bezug auf, ob die vDC-Gerätekonfiguration ordnungsgemäß aus der Datenbank geladen oder von Hardware gelesen wurde.
        /// Value indicating whether the device is valid - with respect to whether the vDC device configuration was properly loaded from the database or read from hardware.
        /// </summary>
        [DataMember(Name = "isValid")]
        public bool IsValid { get; set; }

        /// <summary>
        ///  Wert, der angibt, ob Aktionen von neuen Geräten ignoriert werden.
        ///  Value indicating whether actions from new devices are ignored.
        /// </summary>
        [DataMember(Name = "ignoreActionsFromNewDevices")]
        public bool IgnoreActionsFromNewDevices { get; set; }
    }

    //----------------------------------------------
    [DataContract]
    public class ApartmentGetDevicesResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public List<DeviceData> Devices { get; set; }
    }



    /// <summary>
    /// This type has no DataContract attributes, and nothing in this file uses it.
    /// </summary>
    public class Sensor
    {
        /// <summary>
        /// number of sensor type
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// info if the value is valid
        /// </summary>
        public bool valid { get; set; }

        /// <summary>
        /// value of the sensor
        /// </summary>
        public double value { get; set; }
    }

    /// <summary>
    /// This type carries DataMember attributes and a DataContract attribute on the class. The
    /// nested result types below carry no attributes at all.
    /// </summary>
    [DataContract]
    public class GetSensorValuesResponse : IResponse
    {
        /// <summary>
        /// Indicates whether the call could be processed successfully.
        /// Value that indicates whether the request was sent to vdSM. True or false. If true, also empty data reply will be returned.
        /// <para>Wert, der angibt, ob der Aufruf erfolgreich verarbeitet werden konnte. Wert der angibt, ob die Anfrage an den vdSM versendet wurde. Wahr / Falsch. Wenn wahr Werden auch leere Rückgabedaten zurückgegeben.</para>
        /// </summary>
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }

        /// <summary>
        /// String containing either the reason why the request failed or nothing if successful.
        /// String, der entweder den Grund enthält, falls die Anfrage nicht erfolgreich verarbeitet werden konnte oder falls erfolgreich nichts.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Data of response.
        /// </summary>
        [DataMember(Name = "result")]
        public GetSensorValuesResult Data { get; set; }
    }

    /// <summary>
    /// Sensor values of a zone
    /// </summary>
    public class GetSensorValuesZone
    {
        /// <summary>
        /// This zone sensor type and the types below it have no DataMember names. Their property
        /// names therefore have to match the JSON member names as they stand.
        /// </summary>
        public int id { get; set; }
        public string name { get; set; }
        public List<GetSensorValuesZoneResultValues> values { get; set; }
    }

    /// <summary>
    /// Sensor values of a zone
    /// </summary>
    public class GetSensorValuesZoneResultValues
    {
        /// <summary>
        /// current temperature measurement value [°C]
        /// </summary>
        public double TemperatureValue { get; set; }

        /// <summary>
        /// date of current temperature measurement value [UTC]
        /// </summary>
        public string TemperatureValueTime { get; set; }

        /// <summary>
        /// current humidity measurement value [%]
        /// </summary>
        public double? HumidityValue { get; set; }

        /// <summary>
        /// date of current humidity measurement value [UTC]
        /// </summary>
        public string HumidityValueTime { get; set; }
    }

    /// <summary>
    /// Apartment sensor values
    /// </summary>
    public class GetSensorValuesResult
    {
        /// <summary>
        /// average temperature of all zones
        /// </summary>
        public double TemperatureValue { get; set; }
        
        /// <summary>
        /// date of temperature measurement [UTC]
        /// </summary>
        public string TemperatureValueTime { get; set; }
        
        /// <summary>
        /// This member and the three below it are text values taken from the reply, without any
        /// parsing here.
        /// </summary>
        public string WeatherIconId { get; set; }
        
        public string WeatherConditionId { get; set; }
        
        public string WeatherServiceId { get; set; }
        
        public string WeatherServiceTime { get; set; }

        /// <summary>
        /// Per-zone sensor values. The lower-case name has to match the JSON member name as it
        /// stands.
        /// </summary>
        public List<GetSensorValuesZone> zones { get; set; }
    }
    #endregion
}
