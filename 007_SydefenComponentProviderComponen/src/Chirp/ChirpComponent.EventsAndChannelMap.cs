/*
 * Handles the Chirp connection, debug and MQTT message events, and rebuilds the lookup tables that
 * map device names, application devices, profile fields and gateways. Connection events send the
 * API, event-system and combined driver state to output properties. They also reset the uptime
 * counters whenever the driver is not fully connected. Debug and message handlers route their text
 * through PrintMessageToDebugSp, which applies the Verbose filter and optional trace logging.
 * FillChannelMap clears and refills its maps from the current device, profile and gateway
 * properties, building the profile id maps before the field lists that use them.
 */
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections.Generic;
using System.Data.Common;


namespace Sydefen.ComponentProvider.Components.Chirp
{
    using Sydefen.ComponentUtils.Chirp.Api;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.ComponentModel;
    using Sydefen.ComponentModel.Attributes;
    using Sydefen.Definitions.SharedPropertyCandidate;
    using Sydefen.Definitions;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.Chirp;
    using Sydefen.Definitions.Info;
    using Sydefen.Xml.Serializer;
    using Sydefen.ComponentUtils.Mqtt;
    using ICSharpCode.SharpZipLib.GZip;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    public partial class ChirpComponent : SydefenComponent
    {
        #region Events

        /// <summary>
        /// Combines the two connection flags into _DriverState: both true gives true, either false
        /// gives false, and any other combination gives null. The combined value is sent after the
        /// two individual flags.
        /// </summary>
        private void _chirp_OnConnection(ComponentUtils.Chirp.ChirpConnectionEventArgs Args)
        {
            PrintMessageToDebugSp($"API Connection = {Args.apiConnected} / MQTT connection = {Args.eventSystemConnected}", false, false);
            _spOutConnectionApi.SendValue(Args.apiConnected);
            _spOutConnectionEventSystem.SendValue(Args.eventSystemConnected);
            if (Args.eventSystemConnected == true && Args.apiConnected == true) _DriverState = true;
            else if (Args.eventSystemConnected == false || Args.apiConnected == false) _DriverState = false;
            else _DriverState = null;

            // Every event that does not report full connection moves the uptime start to the
            // current TickCount and zeroes the seconds. A fully connected event leaves both
            // untouched, so the start mark stays at the last event that was not fully connected.
            if(_DriverState!=true)
            {
                _uptimeStart = System.Environment.TickCount;
                _uptimeSeconds = 0;
            }
            _spOutConnectionOverall.SendValue(_DriverState);
        }

        private void _chirp_OnDebug(ComponentUtils.Chirp.ChirpDebugEventArgs Args)
        {
            // Non-verbose debug messages also go to the error trace; verbose ones reach the debug
            // output only when Verbose is set.
            PrintMessageToDebugSp(Args.message, !Args.verbose, Args.verbose);
        }

        private void OnMessage(ComponentUtils.Mqtt.MqttClientWrapper.MessageReceivedArgs Args)
        {
            PrintMessageToDebugSp($"Message received for topic " + Args.topic + ": " + Args.payloadString, false, true);
            // The raw payload is published as the last message for every topic, before any topic
            // parsing.
            if (_spOutLastMessage != null)
            {
                _spOutLastMessage.SendValue(Args.payloadString);
            }
            // Expects topics shaped like application/{application}/device/{EUI}/event/up, and each
            // length check guards the next index. So "application/7/device/00aa/event/up" splits
            // into six parts and reaches the innermost test, while a shorter topic stops at the
            // first missing segment.
            string[] topic = Args.topic.Split('/');
            if (topic.Length >= 2 && topic[0].Equals("application"))
            {
                string applicationId = topic[1];
                if (topic.Length >= 4 && topic[2].Equals("device"))
                {
                    string deviceEiud = topic[3];
                    if (topic.Length >= 6 && topic[4].Equals("event"))
                    {
                        if (topic[5].Equals("up"))
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the child token under objectName when it is a JObject, JValue or JArray, and
        /// null when the key is missing or the token is of another type. An exception is logged to
        /// the trace and also yields null, so callers must check the result.
        /// </summary>
        private object GetJObject(string objectName, JObject parent)
        {
            object jObject = null;
            try
            {
                if (parent.ContainsKey(objectName))
                {
                    dynamic obj = parent[objectName];
                    Type t = obj.GetType();
                    if (obj.GetType() == typeof(JObject))
                    {
                        jObject = obj as JObject;
                    }
                    else
                    if (obj.GetType() == typeof(JValue))
                    {
                        jObject = obj as JValue;
                    }
                    else
                    if (obj.GetType() == typeof(JArray))
                    {
                        jObject = obj as JArray;

                    }
                }
            }
            catch (Exception)
            {
                PrintMessageToDebugSp("Error getting jason object " + objectName + " from parent " + parent.ToString(), true, false);
            }
            return jObject;
        }

        #endregion

        #region Datapoints
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        #endregion


        #region Component View & Info


        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return ChirpConnectionComponentInfoCreator.Create(this, lst);
        }

        #endregion

        #region DebugPrint
        /// <summary>
        /// Messages flagged verboseOnly are dropped unless Verbose is set. Shown messages go to the
        /// debug output when it exists, and with traceLog also to the error trace, prefixed with
        /// "Chirp: ".
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string printmessage = message;
                if (_spOutDebug != null)
                {
                    _spOutDebug.SendValue(printmessage);
                }
                if (traceLog)
                {
                    SimpleTrace.Error("Chirp: " + message);
                }
            }
        }
        #endregion

        #region Runtime Values
        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }



        /// <summary>
        /// Pairs a device with one of its profiles.
        /// </summary>
        private class DeviceProfileData
        {
            public ChirpDevice device;
            public DeviceProfile profile;
        }
        #endregion


        #region Channelmap
        /// <summary>
        /// Clears all four lookup maps first so that removed devices, profiles or gateways leave no
        /// stale entries. The id maps are rebuilt before the profile loop because the field-name
        /// collection is given _ProfilesById.
        /// </summary>
        private void FillChannelMap()
        {
            _ProfileFields.Clear();
            devicesByAppId.Clear();
            _channelMapNameToId.Clear();
            _gatewaysById.Clear();

            _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_DeviceProfiles);
            _ProfilesByProfileId = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(_Property_DeviceProfiles);

            foreach (ChirpDevice device in _Property_Devices.Values)
            {
                // When two devices share a name, the first one keeps the name-to-ID entry; the ID
                // is stored as a string.
                if (!_channelMapNameToId.ContainsKey(device.Name))
                {
                    _channelMapNameToId.Add(device.Name, device.ID.ToString());
                }
                // Devices are grouped per application and keyed by EUI within it; a repeated EUI
                // in the same application keeps the first device.
                if (!devicesByAppId.ContainsKey(device.ApplicationId))
                {
                    devicesByAppId.Add(device.ApplicationId, new Dictionary<string, ChirpDevice>());
                }
                if (!devicesByAppId[device.ApplicationId].ContainsKey(device.DeviceEuid))
                {
                    devicesByAppId[device.ApplicationId].Add(device.DeviceEuid, device);
                }
            }
            foreach (DeviceProfile profile in _Property_DeviceProfiles.Values)
            {
                // Container profiles get no field list. Profiles sharing a ProfileId merge into
                // one list, and each field name is added once.
                if (!profile.IsContainer)
                {
                    if (!_ProfileFields.ContainsKey(profile.ProfileId))
                    {
                        _ProfileFields.Add(profile.ProfileId, new List<string>());
                    }
                    List<string> tmpfieldList = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, _ProfilesById, null);

                    foreach (string field in tmpfieldList)
                    {
                        if (!_ProfileFields[profile.ProfileId].Contains(field))
                            _ProfileFields[profile.ProfileId].Add(field);
                    }
                }
            }
            foreach (ChirpGateway gateway in _Property_Gateways.Values)
            {
                // The first gateway with a given GatewayId wins.
                if (!_gatewaysById.ContainsKey(gateway.GatewayId))
                {
                    _gatewaysById.Add(gateway.GatewayId, gateway);
                }
            }
        }
        #endregion


        #region ComponentLicense
        public override bool IsConnection()
        {
            return true;
        }
        public override int GetComponentLicenseValue()
        {
            return 500;
        }

        #endregion
    }
}
