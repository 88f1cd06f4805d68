/*
 * Runs fixed queries against the server's property tree through property/query; each query names a
 * path with * wildcards and, in parentheses, the properties to return at that level. The query is
 * sent with DigitalStromCommon.Request, and the whole parsed reply object goes to the caller
 * through an out parameter instead of being unpacked. One method reads the zones, groups and
 * sensors reply from a saved file instead of the server, so it and GetZonesGroupsSensors share
 * PropertyTreeGetZonesGroupsSensorsResponse.
 */
using Sydefen.Definitions.DigitalStrom;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    public static class PropertyTreeFunctions
    {
        /// <summary>
        /// meterData is assigned as soon as the reply is parsed, so after a false result it can
        /// still hold that object; test the returned bool, not null. True needs CheckSuccsess to
        /// accept the reply and result to be present.
        /// </summary>
        public static bool GetMeter(out PropertyTreeGetMeterResponse meterData, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            meterData = null;
            string Uri = "property/query?query=/apartment/dSMeters/*(dSID, name, powerConsumption, energyMeterValue, energyMeterValueWs)&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                meterData = (PropertyTreeGetMeterResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetMeterResponse), response);
                if (DigitalStromCommon.CheckSuccsess(meterData))
                {
                    if (meterData.Data != null)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks zones, then their devices, then each device's sensorInputs, so the reply nests in
        /// that order; it parses into the same type as GetDeviceInfo.
        /// </summary>
        public static bool GetDeviceSensors(out PropertyTreeGetDeviceInfoResponse sensorData, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sensorData = null;
            string Uri = "property/query?query=/apartment/zones/*(ZoneID, name)/devices/*(dSID, dSUID, name)/sensorInputs/*(type, index, valid, value, valueDS, timestamp)&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                sensorData = (PropertyTreeGetDeviceInfoResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetDeviceInfoResponse), response);
                if (DigitalStromCommon.CheckSuccsess(sensorData))
                {
                    if (sensorData.Data != null)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks zones, their groups and each group's sensor node; true needs an accepted reply
        /// with result present.
        /// </summary>
        public static bool GetZonesGroupsSensors(out PropertyTreeGetZonesGroupsSensorsResponse sensorData, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sensorData = null;
            string Uri = "property/query?query=/apartment/zones/*(ZoneID,name)/groups/*(group,name )/sensor/*(type,value,time,timestamp)&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                sensorData = (PropertyTreeGetZonesGroupsSensorsResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetZonesGroupsSensorsResponse), response);
                if (DigitalStromCommon.CheckSuccsess(sensorData))
                {
                    if (sensorData.Data != null)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// response holds the file text, and result comes straight from the parsed Succsess flag,
        /// with neither CheckSuccsess nor a result test. A missing file gives false, an empty
        /// response and a null sensorData.
        /// </summary>
        public static bool GetZonesGroupsSensorsFromFile(string file, out PropertyTreeGetZonesGroupsSensorsResponse sensorData, out string response)
        {
            bool result = false;
            response = "";
            sensorData = null;

            if (File.Exists(file))
            {
                response = File.ReadAllText(file);
                sensorData = (PropertyTreeGetZonesGroupsSensorsResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetZonesGroupsSensorsResponse), response);
                result = sensorData.Succsess;
            }
            return result;
        }

        /// <summary>
        /// Same zone and device path as GetDeviceSensors but asks for presence and discovery fields
        /// instead of sensor inputs.
        /// </summary>
        public static bool GetDeviceInfo(out PropertyTreeGetDeviceInfoResponse sensorData, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            sensorData = null;
            string Uri = "property/query?query=/apartment/zones/*(ZoneID, name)/devices/*(dSID, dSUID, name, present, lastDiscovered, inactiveSince)&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                sensorData = (PropertyTreeGetDeviceInfoResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetDeviceInfoResponse), response);
                if (DigitalStromCommon.CheckSuccsess(sensorData))
                {
                    if (sensorData.Data != null)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the queries above, result is true as soon as CheckSuccsess accepts the reply; no
        /// field of actions is checked further.
        /// </summary>
        public static bool GetUserDefinedActions(  out PropertyTreeGetUserDefinedActionsResponse actions, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            actions = null;
            string Uri = "property/query?query=/scripts/system-addon-user-defined-actions/*(name,id)&token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                actions = (PropertyTreeGetUserDefinedActionsResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetUserDefinedActionsResponse), response);
                if (DigitalStromCommon.CheckSuccsess(actions))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Queries under /usr/addon-states rather than /apartment, and, as in
        /// GetUserDefinedActions, only CheckSuccsess decides the result.
        /// </summary>
        public static bool GetUserDefinedStates(out PropertyTreeGetUserDefinedStatesResponse states, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            states = null;
            string Uri = "property/query?query=/usr/addon-states/system-addon-user-defined-states/*(name, displayName, state, setName, resetName, value)&token=" + session.SessionToken;

            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                states = (PropertyTreeGetUserDefinedStatesResponse)DigitalStromCommon.GetResponseObject(typeof(PropertyTreeGetUserDefinedStatesResponse), response);
                if (DigitalStromCommon.CheckSuccsess(states))
                {
                    result = true;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Reply envelope for GetMeter: ok, message and result, with result mapped to Data, which
    /// GetMeter tests for null before returning true.
    /// </summary>
    [DataContract]
    public class PropertyTreeGetMeterResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public MeterDataList Data { get; set; }
    }
}
