/*
 * Keeps the component's SharedProperties in line with its device, profile and gateway lists,
 * routes values written to those SharedProperties into the Chirp downlink path, and runs the
 * driver's start-up and per-second status work. Changed device or profile lists go to trimmer
 * classes that add or remove per-device SharedProperties and wire them to the SpHandler_
 * callbacks; the channel map is then rebuilt. Each downlink handler finds its device by rebuilding
 * every device's SharedProperty name and comparing it with the sender's name, then stores the
 * value on the device or sends it through _chirp. Field updates queue JSON regeneration, which a
 * one-shot timer flushes in one batch. Switching the driver on creates and wires _chirp and starts
 * a one-second callback that publishes uptime and last-seen ages.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.ComponentUtils.Chirp.QueueResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.TimeTools;
using Sydefen.Component.Definitions.Communication;
using System.Net;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.IO;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    public partial class ChirpComponent : SydefenComponent
    {
        private void RemoveSp(string spsuffix)
        {
            // The internal name is "SpNameFolderGateways#" followed by the suffix. If no
            // SharedProperty has that name, nothing is removed and no error is raised.
            SharedProperty spFolder = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#" + spsuffix);

            if (spFolder != null)
            {
                SharedProperties.RemoveSharedProperty(spFolder);
            }
        }

        /// <summary>
        /// Value must be a DeviceProfileList. Any other type makes the cast throw, and the catch
        /// turns that into ErrorMessage and a false return. The result comes only from the trimmer
        /// call, so if a later step throws after the trimmer succeeded, rc stays true while
        /// ErrorMessage is still set.
        /// </summary>
        private bool TriggerDeviceProfiles(Object Value, ref string ErrorMessage)
        {
            bool rc = false;
            try
            {
                var dl = (Definitions.Common.DeviceProfileList)Value;

                rc = SetDynamicSharedPropertiesProfiles(dl);
                // The profile list gets the current connection and is then attached to the device
                // list, so device-side work sees the new profiles before FillChannelMap runs.
                _Property_DeviceProfiles.Connection = _Property_Connection;

                _Property_Devices.Profiles = _Property_DeviceProfiles;

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rc;
        }

        /// <summary>
        /// Value must be a ChirpDeviceList, and a wrong type ends in the catch. Unlike the profile
        /// trigger, the channel map is rebuilt here before the device list is given the connection
        /// and profiles.
        /// </summary>
        private bool TriggerChannelsChanged(Object Value, ref string ErrorMessage)
        {
            bool rc = false;
            try
            {
                var dl = (Definitions.Chirp.ChirpDeviceList)Value;

                rc = SetDynamicSharedProperties(dl);

                FillChannelMap();

                _Property_Devices.Connection = _Property_Connection;

                _Property_Devices.Profiles = _Property_DeviceProfiles;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return rc;
        }

        /// <summary>
        /// The five SpHandler_ methods passed in become the callbacks of the per-device
        /// SharedProperties the trimmer creates. Each handler later matches an incoming value back
        /// to its device by name. A true result means only that Trim did not throw.
        /// </summary>
        private bool SetDynamicSharedProperties(Definitions.Chirp.ChirpDeviceList newList)
        {
            var done = true;

            try
            {
                //Build a candidate list for all uplink spes that must be present for the given device list.
                ChirpDevicesSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    SpHandler_FieldValueReceived,
                    SpHandler_SetDownlinkPort,
                    SpHandler_RawPayloadReceived,
                    SpHandler_JsonReceived,
                    SpHandler_TriggerFieldDownlink,
                    newList,
                    _Property_Devices,
                    _Property_DeviceProfiles,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                done = false;
            }

            return done;
        }

        /// <summary>
        /// Only the field-value and trigger-downlink handlers are passed, so SharedProperties built
        /// from profiles route to just those two callbacks. Both the profile and device lists are
        /// given so the trimmer can build names per device and profile.
        /// </summary>
        private bool SetDynamicSharedPropertiesProfiles(Definitions.Common.DeviceProfileList newList)
        {
            var done = true;

            try
            {
                //Build a candidate list for all uplink spes that must be present for the given device list.
                DeviceProfilesSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    this.SharedProperties,
                    SpHandler_FieldValueReceived,
                    SpHandler_TriggerFieldDownlink,
                    newList,
                    _Property_DeviceProfiles,
                    _Property_Devices,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                done = false;
            }

            return done;
        }

        /// <summary>
        /// No callbacks are passed, so gateway SharedProperties created here only carry values out
        /// and never trigger a handler. Exceptions are logged and reported as false.
        /// </summary>
        private bool SetDynamicSharedPropertiesGateways(Definitions.Chirp.ChirpGatewayList newList)
        {
            var done = true;

            try
            {
                //Build a candidate list for all uplink spes that must be present for the given device list.
                ChirpGatewaysSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    newList,
                    _Property_Gateways,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                done = false;
            }

            return done;
        }

        /// <summary>
        /// Writes to a device's SetDownlinkPort SharedProperty. The port stored here is the one the
        /// raw and JSON downlink handlers below send to.
        /// </summary>
        private void SpHandler_SetDownlinkPort(Object value,
           DateTime timestamp,
           SharedProperty sharedProperty)
        {
            if (DriverActivated == false)
            {
                return;
            }

            ChirpDevice device = null;

            // Linear scan over all devices. The first device whose built name equals the sender's
            // name wins, so if two devices build the same name, the first in enumeration order is
            // used.
            foreach (ChirpDevice dev in _Property_Devices.Values)
            {
                if (HelperFunctions.GetSpNameFromDeviceName(dev, "SpNameSuffixSetDownlinkPort").Equals(sharedProperty.Name))
                {
                    //found
                    device = dev;
                    break;
                }
            }

            if (device == null)
            {
                return;
            }

            bool transmissionDone = false;

            try
            {
                // Non-numeric values are rejected with a debug message. A numeric value goes
                // through Int32 to UInt16, so 85 sets port 85, while a value outside 0 to 65535
                // makes Convert.ToUInt16 throw an OverflowException, which the catch reports to
                // the debug SharedProperty.
                if (SydefenValueChecker.IsNumeric(value))
                {
                    device.PortToSendTo = Convert.ToUInt16(SydefenValueConverter.ConvertToInt32(value));
                    transmissionDone = true;
                    PrintMessageToDebugSp(string.Format("Sucessfully set downlink port to {0}", value), false, true);
                }
                else
                {
                    PrintMessageToDebugSp(string.Format("SpHandler_SetDownlinkPort Error - Value must be of integer type."), false, false);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_SetDownlinkPort: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Handles a single field value for a device profile. It finds the device, the profile
        /// entry and the field name, then scales and converts the value, stores it on the device,
        /// schedules a JSON refresh and may queue a downlink.
        /// </summary>
        private void SpHandler_FieldValueReceived(Object value,
            DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (DriverActivated == false)
            {
                return;
            }

            ChirpDevice device = null;
            DeviceProfile selectedDeviceProfile = null;
            DeviceProfile profileelectedWithType = null;
            string fieldname = "";
            // Nested search over every device and every non-container profile assigned to it. The
            // SharedProperty name is built with the typed profile from _ProfilesByProfileId, while
            // selectedDeviceProfile keeps the matching entry from _Property_DeviceProfiles, whose
            // Factor, Type and UseAsTrigger drive the steps below.
            foreach (ChirpDevice dev in _Property_Devices.Values)
            {
                foreach (var p in _Property_DeviceProfiles.Values)
                {
                    if (p.IsContainer == false && dev.ProfileIds.Contains(p.ProfileId))
                    {
                        var fields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, _ProfilesById, null);
                        profileelectedWithType = _ProfilesByProfileId.ContainsKey(p.ProfileId) ? _ProfilesByProfileId[p.ProfileId] : null;
                        // Profiles with no entry in _ProfilesByProfileId are never matched.
                        // selectedDeviceProfile is set for every typed candidate, even one with no
                        // matching field, so only device being non-null marks a real match.
                        if (profileelectedWithType != null)
                        {
                            selectedDeviceProfile = p;
                            foreach (var f in fields)
                            {
                                if (HelperFunctions.GetSpNameFromDeviceField(dev, profileelectedWithType, f).Equals(sharedProperty.Name))
                                {
                                    fieldname = f;
                                    device = dev;
                                    break;
                                }
                            }
                        }

                        // These two breaks carry the inner match out of the profile loop and then
                        // the device loop, so the first match found ends the search.
                        if (device != null)
                        {
                            break;
                        }
                    }
                }

                if (device != null)
                {
                    break;

                }
            }

            if (device == null || selectedDeviceProfile == null)
            {
                return;
            }

            // Numeric values are divided in double precision by the profile Factor. For example,
            // 250 with Factor 10 becomes 25.0. A Factor of 0 gives infinity or NaN, which the
            // integer conversions below reject with an OverflowException. This method has no try,
            // so that exception leaves the handler.
            if (SydefenValueChecker.IsNumeric(value))
            {
                value = (Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) / selectedDeviceProfile.Factor);
            }

            // The value is converted to the .NET type that the profile's DataType names, by
            // comparing it with the DataType of a TypeSurrogate built from each candidate type's
            // full name. For example, 25.0 with a ushort profile is stored as a UInt16. Types not
            // listed, such as double, keep the scaled value unchanged.
            if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(short).FullName).DataType)
            {
                value = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(ushort).FullName).DataType)
            {
                value = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(int).FullName).DataType)
            {
                value = SydefenValueConverter.ConvertToInt32(value).Value;

            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(uint).FullName).DataType)
            {
                value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));

            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(long).FullName).DataType)
            {
                value = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));

            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(ulong).FullName).DataType)
            {
                value = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));

            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(bool).FullName).DataType)
            {
                value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            else if (selectedDeviceProfile.Type.DataType == TypeSurrogate.Create(typeof(string).FullName).DataType)
            {
                value = SydefenValueConverter.ConvertToStringDotNetType(value);
            }

            // The value is stored under the profile id and field name, so the same field name in
            // two profiles of one device is kept apart.
            device.SetFieldValue(selectedDeviceProfile.ProfileId, fieldname, value);

            // neededFields is null when _ProfileFields has no entry for this profile, and it is
            // passed on as it is to AllFieldValuesSet.
            List<string> neededFields = _ProfileFields.ContainsKey(selectedDeviceProfile.ProfileId) ? _ProfileFields[selectedDeviceProfile.ProfileId] : null;

            // Every received field schedules a JSON refresh, whether or not a downlink follows.
            StartJsonGenerationDelayed(new DeviceProfileData() { device = device, profile = profileelectedWithType });

            // A downlink is queued only while _chirp exists, and only if this profile entry is a
            // trigger or the typed profile has AutoTrigger and all needed fields are set. The port
            // is the typed profile's LoraPort.
            if (_chirp != null && (selectedDeviceProfile.UseAsTrigger || (profileelectedWithType.AutoTrigger && device.AllFieldValuesSet(selectedDeviceProfile.ProfileId, neededFields))))
            {
                QueueMessage(device, profileelectedWithType, profileelectedWithType.LoraPort);
            }
        }

        /// <summary>
        /// Adds the device and profile pair to the pending set under the list lock, and skips it if
        /// Contains finds an equal entry. With AutoReset off, calling Start on a timer that is
        /// already running does not restart its interval, so the first update in a burst decides
        /// when the batch is flushed.
        /// </summary>
        private void StartJsonGenerationDelayed(DeviceProfileData deviceData)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    //is the device which needs an json update already in the list of devices to update?
                    if(!_channelsToGenerateJsonFor.Contains(deviceData))
                    {
                        _channelsToGenerateJsonFor.Add(deviceData);
                    }
                }
                catch { }
            }

            //start the timer (if not already started)
            delayTimerJsonGeneration.Start();
        }

        /// <summary>
        /// Runs on a timer thread and takes the same lock as StartJsonGenerationDelayed, so entries
        /// added meanwhile wait for the flush. Each pending entry sends its device's JSON only if
        /// its CurrentJson SharedProperty exists and has a NETID above zero. If anything throws,
        /// Clear is skipped and the entries stay for the next flush.
        /// </summary>
        private void DelayTimerJsonGeneration_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_channelsToGenerateJsonFor)
            {
                try
                {
                    foreach (DeviceProfileData device in _channelsToGenerateJsonFor)
                    {
                        SharedProperty rSP0a = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device.device, device.profile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                        if (rSP0a != null && rSP0a.NETID > 0)
                        {
                            rSP0a.SendValue(device.device.GetFieldValueJsonString(device.profile.ProfileId));
                        }
                    }

                    _channelsToGenerateJsonFor.Clear();
                }
                catch { }
            }
        }

        /// <summary>
        /// Any value written to a field SharedProperty of a device's profile sends the whole
        /// profile. The value itself is ignored. Unlike the field-value handler, the name is built
        /// here with the entry from _Property_DeviceProfiles rather than the typed profile.
        /// </summary>
        private void SpHandler_TriggerFieldDownlink(Object value,
            DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (DriverActivated == false || _chirp == null)
            {
                return;
            }

            ChirpDevice device = null;

            DeviceProfile selectedDeviceProfile = null;
            foreach (ChirpDevice dev in _Property_Devices.Values)
            {
                foreach (var p in _Property_DeviceProfiles.Values)
                {
                    if (p.IsContainer == false && dev.ProfileIds.Contains(p.ProfileId))
                    {
                        var fields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(p, _ProfilesById, null);
                        selectedDeviceProfile = p;
                        foreach (var f in fields)
                        {
                            if (HelperFunctions.GetSpNameFromDeviceField(dev, p, f).Equals(sharedProperty.Name))
                            {
                                device = dev;
                                break;
                            }
                        }

                        if (device != null)
                        {
                            break;
                        }
                    }
                }

                if (device != null)
                {
                    break;
                }
            }

            if (device == null || selectedDeviceProfile == null)
            {
                return;
            }

            bool transmissionDone = false;

            try
            {
                // The typed profile supplies the JSON and the LoraPort. A profile id missing from
                // _ProfilesByProfileId sends nothing.
                DeviceProfile profileelectedWithType = _ProfilesByProfileId.ContainsKey(selectedDeviceProfile.ProfileId) ? _ProfilesByProfileId[selectedDeviceProfile.ProfileId] : null;
                if (profileelectedWithType != null)
                {
                    QueueMessage(device, profileelectedWithType, profileelectedWithType.LoraPort);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_TriggerFieldDownlink: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        /// <summary>
        /// Sends the device's current field values for the profile as a JSON downlink. Callers
        /// check _chirp for null first. The JSON goes to the LastSentJson SharedProperty before the
        /// send, so it shows the payload even when queuing fails.
        /// </summary>
        private void QueueMessage(ChirpDevice device, DeviceProfile baseProfile, int port)
        {
            string sndValue = device.GetFieldValueJsonString(baseProfile.ProfileId);

            // LastQueued Json
            var lastQueuedJson = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device, baseProfile, "SpNameSuffixFieldsDownlinkLastSentJson"));
            if (lastQueuedJson != null)
            {
                lastQueuedJson.SendValue(sndValue);
            }
            var dbgString = string.Format("Queue message {0} for device {1} on port {2}", sndValue, device.DeviceEuid, port);
            PrintMessageToDebugSp(dbgString, false, true);
            // The byte payload is null and the JSON string is the body. A false return leaves
            // every field value in place and only logs errorMessage.
            if (_chirp.SendDownstreamMessage(device, port, null, sndValue, true, out string errorMessage, out QueueResponse response, out HttpStatusCode status))
            {
                PrintMessageToDebugSp(string.Format("Successfully queued message."), false, true);
                // Every profile entry with this id and DiscardAfterTrigger clears all its fields
                // on the device, so the next automatic trigger needs a full set of fields again.
                foreach (var dp in _Property_DeviceProfiles.Values)
                {
                    if (dp.ProfileId == baseProfile.ProfileId && dp.DiscardAfterTrigger)
                    {
                        var fields = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(dp, _ProfilesById, null);
                        foreach (var f in fields)
                        {
                            //discard after transmission for all fields
                            device.DiscardFieldValue(dp.ProfileId, f);
                        }
                    }
                }

                // Current Device Json
                var currentJson = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device, baseProfile, "SpNameSuffixFieldsDownlinkCurrentJson"));
                // CurrentJson is refreshed after the discard, so it shows the state after the send
                // rather than the payload that was sent.
                if (currentJson != null)
                {
                    currentJson.SendValue(device.GetFieldValueJsonString(baseProfile.ProfileId));
                }
            }
            else
            {
                PrintMessageToDebugSp("Error queing message: " + errorMessage, true, false);
            }
        }

        /// <summary>
        /// Sends a binary payload to device.PortToSendTo. The value must be a data point, and it is
        /// cast to DataPointByteArrayValue before the device lookup.
        /// </summary>
        private void SpHandler_RawPayloadReceived(Object value,
            DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (DriverActivated == false || _chirp == null)
            {
                return;
            }

            if (SydefenValueChecker.IsDataPointValue(value))
            {
                DataPointByteArrayValue byteArrayValue = (DataPointByteArrayValue)value;

                ChirpDevice device = null;

                foreach (ChirpDevice dev in _Property_Devices.Values)
                {
                    if (HelperFunctions.GetSpNameFromDeviceName(dev, "SpNameSuffixDataRawDownlink").Equals(sharedProperty.Name))
                    {
                        //found
                        device = dev;
                        break;
                    }
                }

                if (device == null)
                {
                    return;
                }

                bool transmissionDone = false;

                try
                {
                    // The first byte is dropped and the rest is sent, so a 5-byte value sends its
                    // last 4 bytes. An empty array gives a length of -1, which throws inside the
                    // try and is reported to the debug SharedProperty.
                    byte[] data = new byte[byteArrayValue.Data.Length - 1];

                    Array.Copy(byteArrayValue.Data, 1, data, 0, byteArrayValue.Data.Length - 1);
                    if (_chirp.SendDownstreamMessage(device, device.PortToSendTo, data, null, true, out string errorMessage, out QueueResponse response, out HttpStatusCode status))
                    {
                        PrintMessageToDebugSp(string.Format("Successfully queued message."), false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error queing message: " + errorMessage, true, false);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
                }
            }
        }

        /// <summary>
        /// Sends a string value unchanged as a JSON downlink to device.PortToSendTo. Non-string
        /// values are ignored, and so is a name that matches no device.
        /// </summary>
        void SpHandler_JsonReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (DriverActivated == false || _chirp == null)
            {
                return;
            }

            if (SydefenValueChecker.IsString(value))
            {
                string sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                ChirpDevice device = null;

                foreach (ChirpDevice dev in _Property_Devices.Values)
                {
                    if (HelperFunctions.GetSpNameFromDeviceName(dev, "SpNameSuffixDataJsonDownlink").Equals(sharedProperty.Name))
                    {
                        //found
                        device = dev;
                        break;
                    }
                }

                if (device == null)
                {
                    return;
                }

                bool transmissionDone = false;

                try
                {
                    if (_chirp.SendDownstreamMessage(device, device.PortToSendTo, null, sValue, true, out string errorMessage, out QueueResponse response, out HttpStatusCode status))
                    {
                        PrintMessageToDebugSp(string.Format("Successfully queued message."), false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error queing message: " + errorMessage, true, false);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
                }
            }
        }

        /// <summary>
        /// Only boolean values change Verbose. Other types leave it as it is.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value,
            DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Only a real state change starts InitChirp or CleanUp, so writing the same value twice
        /// does nothing. Both run on background tasks, and DriverActivated is set at once, before
        /// they finish, so handlers that also check _chirp for null are the ones that wait for
        /// initialization.
        /// </summary>
        private void SPHandler_DriverOnOff(Object value,
            DateTime timestamp,
            SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var newState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newState == true && DriverActivated == false)
                {
                    Task.Factory.StartNew(() => { InitChirp(); });

                }
                else if (newState == false && DriverActivated == true)
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }
                DriverActivated = newState;
            }
        }

        /// <summary>
        /// Brings the driver up on a background task. It clears the status outputs, builds the
        /// Chirp wrapper, subscribes to its events, arms the JSON timer and starts the per-second
        /// callback only when the wrapper's Init succeeds.
        /// </summary>
        private void InitChirp()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int start = Environment.TickCount;

            StopRequested = false;

            string lastGWEUI = "";

            // These values of -1 and null cannot be a real hour, day of week, month or year.
            lastHour = -1;
            lastDayOfWeek = null;
            lastMonth = -1;
            lastYear = -1;

            // _ProfilesById is rebuilt from the current profile list before any handler uses it
            // for field-name lookups.
            _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_DeviceProfiles);

            try
            {
                // Connection outputs are cleared to null, and _DriverState null keeps the uptime
                // counter idle until some other code sets it to true.
                _spOutConnectionApi?.SendValue(null);
                _spOutConnectionEventSystem?.SendValue(null);
                _spOutConnectionOverall?.SendValue(null);
                _DriverState = null;

                _chirp = new ComponentUtils.Chirp.ChirpWrapper(_Property_Connection);

                _chirp.OnDebug += _chirp_OnDebug;
                _chirp.OnConnection += _chirp_OnConnection;
                _chirp.OnGatewayInfo += _chirp_OnGatewayInfo;
                _chirp.OnDeviceInfo += _chirp_OnDeviceInfo;
                _chirp.OnDeviceMessage += _chirp_OnDeviceMessage;

                // AutoReset false makes the JSON timer one-shot, so each Start from
                // StartJsonGenerationDelayed causes one flush.
                delayTimerJsonGeneration.AutoReset = false;
                delayTimerJsonGeneration.Elapsed += DelayTimerJsonGeneration_Elapsed;

                // True here only means setup was accepted, and the connection state arrives later
                // through OnConnection. The cyclic timer that drives _secondTimerCallback is
                // registered only on success.
                if (_chirp.Init(_Property_Devices) == true)
                {
                    PrintMessageToDebugSp("Init done - Connection initialized (Status will be reported assynchronously).", false, false);

                    _cyclicTimerProvider = new CyclicTimerProvider();
                    _secondTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _secondTimerCallback);
                }
                else
                {
                    PrintMessageToDebugSp("Error initializing Chirp.", true);
                }

            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing Chirp: " + ex.Message);
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }

            // Start-up time is logged as the difference between two Environment.TickCount readings
            // in milliseconds.
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - start));
        }

        /// <summary>
        /// Function is called each second to calculate the uptime
        /// </summary>
        private void _secondTimerCallback(string s)
        {
            // Three separate try blocks keep a failure in uptime, gateway or device updates from
            // stopping the other two. Uptime counts only while both uptime outputs exist and
            // _DriverState is true.
            try
            {
                if (_spOutUptimeSeconds != null && _spOutUptime != null && _DriverState == true)
                {
                    int? newUptimeSeocnds = null;
                    _uptimeSeconds++;
                    // Between resyncs the count is just the number of callbacks, so late or
                    // skipped ticks are corrected at each multiple of 60. For example, a start of
                    // 1,000,000 ms and a current count of 1,185,500 resync to 185 seconds.
                    if (_uptimeSeconds % 60 == 0) //recalculate every 60 seconds, to avoid miscounts due to overflow
                    {
                        _uptimeSeconds = (Environment.TickCount - _uptimeStart) / 1000;
                    }

                    newUptimeSeocnds = _uptimeSeconds;
                    // Both outputs are sent only when the value changed. For example, 93784
                    // seconds becomes "01.02:03:04". The dd specifier pads days to two digits.
                    if (lastUptimeSent != newUptimeSeocnds)
                    {
                        _spOutUptimeSeconds.SendValue(newUptimeSeocnds);
                        var span = new TimeSpan(newUptimeSeocnds.Value * TimeSpan.TicksPerSecond);
                        _spOutUptime.SendValue(span.ToString("dd\\.hh\\:mm\\:ss"));
                    }

                    //remember last sent value
                    lastUptimeSent = newUptimeSeocnds;
                }
            }
            catch { }

            //update last seen properties
            try
            {
                // Gateways with a last-seen entry but no entry in _gatewaysById are skipped. The
                // age is now minus the last-seen time, and a last-seen time in the future is
                // clamped to zero.
                foreach (var gw in _gatewaysLastSeen.Keys)
                {
                    if (_gatewaysById.ContainsKey(gw))
                    {
                        var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(_gatewaysById[gw], "SpNameSuffixGatewayLastSeenAgo"));

                        if (sp != null)
                        {
                            var lastSeenLocal = _gatewaysLastSeen[gw].ToLocalTime();
                            TimeSpan duration = new DateTimeOffset(DateTime.Now) - lastSeenLocal;
                            if (duration.TotalSeconds < 0)
                            {
                                duration = new TimeSpan();
                            }

                            //[d].[hh]:[mm]:[ss]
                            sp.SendValue(duration.ToString("dd\\.hh\\:mm\\:ss"));
                        }
                    }
                }
            }
            catch { }
            try
            {
                // Each device key is looked up across the per-application dictionaries in
                // devicesByAppId, and the first one holding it wins. A key found in none of them
                // publishes nothing.
                foreach (var d in _devicesLastSeen.Keys)
                {
                    if (_devicesLastSeen.ContainsKey(d))
                    {
                        Definitions.Chirp.ChirpDevice dev = null;
                        foreach (var apdev in devicesByAppId.Values)
                        {
                            if (apdev.ContainsKey(d))
                            {
                                dev = apdev[d];
                                break;
                            }
                        }
                        if (dev != null)
                        {
                            var sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(dev, "SpNameSuffixDeviceInfoLastSeenAgo"));

                            if (sp != null)
                            {
                                var lastSeenLocal = _devicesLastSeen[d].ToLocalTime();
                                // As with gateways, a future last-seen time gives a negative span,
                                // which is clamped to zero before it is formatted.
                                TimeSpan duration = new DateTimeOffset(DateTime.Now) - lastSeenLocal;
                                if (duration.TotalSeconds < 0)
                                {
                                    duration = new TimeSpan();
                                }

                                //[d].[hh]:[mm]:[ss]
                                sp.SendValue(duration.ToString("dd\\.hh\\:mm\\:ss"));
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
