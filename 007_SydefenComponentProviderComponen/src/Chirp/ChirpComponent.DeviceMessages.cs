/*
 * Processes events from the Chirp client for the devices this component knows in `devicesByAppId`,
 * keyed first by application id and then by device id. An uplink message is parsed as JSON and
 * split into per-device shared properties: the whole message, last-seen time, port, decoded
 * payload, raw bytes, frame counter, gateway reception data and transmit settings. Decoded payload
 * values also go through profile field handling: `HandleProfileFields` walks the JSON tree and
 * builds a path for each leaf, `TriggerFieldSp` matches that path against the device's profile
 * field names, and `CastValue` converts and scales the value. Device info events fill the device's
 * info properties. Both handlers write the shared `_devicesLastSeen` map, and a set of data rate
 * tables supplies spreading factor, bandwidth, bitrate and code rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Base;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.PythonHelper;
using Sydefen.Component.Definitions.XMLStructure;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Helper;
using Sydefen.Definitions.Python;
using Sydefen.Definitions.Timer;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Language;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sydefen.ComponentUtils.Chirp;



namespace Sydefen.ComponentProvider.Components.Chirp
{
    public partial class ChirpComponent : SydefenComponent
    {
        /// <summary>
        /// Handles one uplink message. The debug output and the last-message property come first
        /// and run for every message. Everything after them runs only for a registered device whose
        /// text parses as JSON. Each field section has its own try block, so a missing or malformed
        /// field skips only that section. `loraPort` is read early because profile matching later
        /// in the method depends on it.
        /// </summary>
        private void _chirp_OnDeviceMessage(ChirpDeviceMessageEventArgs Args)
        {
            PrintMessageToDebugSp("Message received for topic " + Args.deviceId + ": " + Args.message, false, true);
            // Written before the device lookup, so messages from devices that are not registered
            // still reach this property.
            if (_spOutLastMessage != null)
                _spOutLastMessage.SendValue(Args.message);

            // Both levels of the lookup must hit. Messages for unknown application or device ids
            // end here, after the debug print.
            if (devicesByAppId.ContainsKey(Args.appId) && devicesByAppId[Args.appId].ContainsKey(Args.deviceId))
            {
                JObject messageAsJson = null;
                // A parse failure leaves `messageAsJson` null, which skips every per-device update
                // below.
                try
                {
                    messageAsJson = JObject.Parse(Args.message);
                }
                catch
                {
                    PrintMessageToDebugSp("Exception parsing message to json object: " + Args.message, true);
                }

                ChirpDevice connectedDevice = devicesByAppId[Args.appId][Args.deviceId];
                // -1 means no port has been read. It stays -1 when `fPort` is missing or does not
                // convert to an int. It is then matched only by profiles whose `LoraPort` is zero
                // or below.
                int loraPort = -1;

                if (connectedDevice != null && messageAsJson != null)
                {
                    {
                        // Shared property names are built from the device plus a suffix key. Every
                        // property here is optional: when the lookup yields null, the value is
                        // simply not sent.
                        SharedProperty spWholeMessage = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixWholeMessage"));
                        if (spWholeMessage != null)
                            spWholeMessage.SendValue(Args.message);
                    }

                    {
                        SharedProperty spLastSeenAt = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAt"));
                        // `DateTime.Now` is converted implicitly to a local-offset
                        // `DateTimeOffset`, and only its `DateTime` part is sent.
                        DateTimeOffset now = DateTime.Now;
                        if (spLastSeenAt != null)
                            spLastSeenAt.SendValue(now.DateTime);


                        SharedProperty spLastSeenAgo = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAgo"));
                        DateTimeOffset lastSeen = DateTime.Now;
                        // `_devicesLastSeen` is keyed by `DeviceEuid` and is also written by
                        // `_chirp_OnDeviceInfo`, which stores the time the server reports.
                        // Whichever handler runs last wins.
                        if (!_devicesLastSeen.ContainsKey(connectedDevice.DeviceEuid))
                            _devicesLastSeen.Add(connectedDevice.DeviceEuid, lastSeen);
                        else
                            _devicesLastSeen[connectedDevice.DeviceEuid] = lastSeen;

                        if (spLastSeenAgo != null)
                        {
                            // The span is measured from `now`, which was read a moment earlier, so
                            // it is close to zero; a negative span is clamped to zero. Zero is
                            // formatted as days.hours:minutes:seconds, giving "00.00:00:00".
                            TimeSpan seenAgo = DateTimeOffset.Now - now;
                            if (seenAgo.TotalSeconds < 0)
                                seenAgo = new TimeSpan();
                            spLastSeenAgo.SendValue(seenAgo.ToString("dd\\.hh\\:mm\\:ss"));
                        }
                    }

                    try
                    {
                        // Only a plain `JValue` counts as a port. The port property gets the raw
                        // value before the int conversion, so it is set even when
                        // `Convert.ToInt32` throws and `loraPort` stays -1.
                        object fPort = GetJObject("fPort", messageAsJson);
                        if (fPort != null && fPort.GetType() == typeof(JValue))
                        {
                            SharedProperty spLoraPort = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixPort"));
                            if (spLoraPort != null)
                                spLoraPort.SendValue(((JValue)fPort).Value);

                            loraPort = Convert.ToInt32(fPort);
                        }
                    }
                    catch { }

                    try
                    {
                        // Records which key holds the decoded payload, "objectJSON" or, as a
                        // fallback, "object". `HandleProfileFields` strips this name from token
                        // paths.
                        string mainObjectName = "objectJSON";
                        object objectJSON = GetJObject("objectJSON", messageAsJson);

                        string messageAsString = messageAsJson.ToString();

                        if (objectJSON == null)
                        {
                            objectJSON = GetJObject("object", messageAsJson);
                            mainObjectName = "object";
                        }

                        if (objectJSON != null)
                        {
                            // A compact text form for the data-json property: every space and
                            // every CR LF pair is removed from the serialized token.
                            string datajson = objectJSON.ToString().Replace(" ", "").Replace("\r\n", "");

                            SharedProperty spWholeMessagePart = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDataJson"));
                            if (spWholeMessagePart != null)
                                spWholeMessagePart.SendValue(datajson);

                            // Profile field handling runs only for devices with at least one
                            // profile id. The walk starts with an empty hierarchy string.
                            if (connectedDevice.ProfileIds.Count > 0)
                            {
                                string objectHierarchie = "";
                                HandleProfileFields(loraPort, connectedDevice, objectJSON, objectHierarchie, mainObjectName);
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        object data = GetJObject("data", messageAsJson);
                        if (data != null && data.GetType() == typeof(JValue))
                        {
                            // The raw-data array starts with one extra zero byte, followed by the
                            // decoded payload. For example, "AQI=" decodes to 01 02 and is sent as
                            // 00 01 02. Text that is not valid base64 throws, and the catch leaves
                            // the raw property unset.
                            List<byte> factor = new List<byte>();
                            factor.Add(0);
                            factor.AddRange(Convert.FromBase64String(((JValue)data).Value.ToString()));
                            SharedProperty spProfilesAvailable = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDataRaw"));
                            if (spProfilesAvailable != null)
                                spProfilesAvailable.SendValue(new DataPointByteArrayValue(factor.ToArray()));
                        }
                    }
                    catch { }

                    try
                    {
                        // The frame counter is forwarded as the raw JSON value, without
                        // conversion.
                        object fCnt = GetJObject("fCnt", messageAsJson);
                        if (fCnt != null && fCnt.GetType() == typeof(JValue))
                        {
                            SharedProperty spFrameCounter = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixFrameCounter"));
                            if (spFrameCounter != null)
                                spFrameCounter.SendValue(((JValue)fCnt).Value);
                        }
                    }
                    catch { }

                    // Reception info is handled only when it is a JSON array, with one entry per
                    // receiving gateway.
                    object rxInfo = GetJObject("rxInfo", messageAsJson);
                    if (rxInfo != null && rxInfo.GetType() == typeof(JArray))
                    {
                        // The best gateway is the entry with the highest rssi. Starting at
                        // `int.MinValue` lets any readable rssi win, and the strict `>` keeps the
                        // earlier entry on a tie.
                        JObject bestGateway = null;
                        int bestRssi = int.MinValue;


                        // Each list gets one item per object entry, each followed by ";". A
                        // missing field leaves an empty item. For example, two gateways with rssi
                        // -80 and -95 give "-80;-95;", and the first becomes the best gateway.
                        string gatewayIdList = "";
                        string nameList = "";
                        string rssiList = "";
                        string snrList = "";
                        string cmlList = "";

                        int nroOfGateways = 0;

                        foreach (JToken rxInfoEntry in ((JArray)rxInfo))
                        {
                            try
                            {
                                if (rxInfoEntry.GetType() == typeof(JObject))
                                {
                                    // The count is increased before any field is read. An entry
                                    // whose rssi conversion throws is still counted, but its items
                                    // are missing from every list.
                                    nroOfGateways++;

                                    object rssi = GetJObject("rssi", (JObject)rxInfoEntry);
                                    if (rssi != null && rssi.GetType() == typeof(JValue))
                                    {
                                        JValue rssiJValue = (JValue)rssi;
                                        object rssiValue = (object)rssiJValue.Value;

                                        // `Convert.ToInt16` throws for values outside
                                        // -32768..32767 and for non-numeric text. The catch then
                                        // skips that entry's list items.
                                        int actualRssi = Convert.ToInt16(rssiValue);
                                        if (actualRssi > bestRssi)
                                        {
                                            bestGateway = (JObject)rxInfoEntry;
                                            bestRssi = actualRssi;
                                        }
                                    }
                                    gatewayIdList += (GetJObject("gatewayID", (JObject)rxInfoEntry)?.ToString()) + ";";
                                    nameList += (GetJObject("name", (JObject)rxInfoEntry)?.ToString()) + ";";
                                    rssiList += (GetJObject("rssi", (JObject)rxInfoEntry)?.ToString()) + ";";
                                    snrList += (GetJObject("loRaSNR", (JObject)rxInfoEntry)?.ToString()) + ";";
                                    cmlList += (GetJObject("channel", (JObject)rxInfoEntry)?.ToString()) + ";";
                                }
                            }
                            catch { }


                        }

                        {
                            // These summary properties are sent even when the array is empty, with
                            // a count of 0 and empty lists.
                            SharedProperty spNumberOfGateways = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoNumberOfGateways"));
                            if (spNumberOfGateways != null)
                                spNumberOfGateways.SendValue(nroOfGateways);

                            SharedProperty spGatewayList = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoGatewayIdList"));
                            if (spGatewayList != null)
                                spGatewayList.SendValue(gatewayIdList);

                            SharedProperty spGatewayNameList = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoGatewayNameList"));
                            if (spGatewayNameList != null)
                                spGatewayNameList.SendValue(nameList);

                            SharedProperty spGatewayRssiList = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoGatewayRssiList"));
                            if (spGatewayRssiList != null)
                                spGatewayRssiList.SendValue(rssiList);

                            SharedProperty spGatewaySnrList = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoGatewaySnrList"));
                            if (spGatewaySnrList != null)
                                spGatewaySnrList.SendValue(snrList);

                            SharedProperty spGatewayChannelList = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoGatewayChannelList"));
                            if (spGatewayChannelList != null)
                                spGatewayChannelList.SendValue(cmlList);
                        }

                        // If no entry had a usable rssi, `bestGateway` stays null. Each
                        // best-gateway field has its own try block, so one failed lookup does not
                        // stop the others.
                        try
                        {
                            object gwMac = GetJObject("gatewayID", bestGateway);
                            if (gwMac != null && gwMac.GetType() == typeof(JValue))
                            {
                                SharedProperty spRXBestGatewayMac = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoBestGatewayId"));
                                if (spRXBestGatewayMac != null)
                                    spRXBestGatewayMac.SendValue(((JValue)gwMac).Value);
                            }
                        }
                        catch { }

                        try
                        {
                            object name = GetJObject("name", bestGateway);
                            if (name != null && name.GetType() == typeof(JValue))
                            {
                                SharedProperty spRXBestGatewayName = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoBestGatewayName"));
                                if (spRXBestGatewayName != null)
                                    spRXBestGatewayName.SendValue(((JValue)name).Value);
                            }
                        }
                        catch { }

                        try
                        {
                            object rssi = GetJObject("rssi", bestGateway);
                            if (rssi != null && rssi.GetType() == typeof(JValue))
                            {
                                SharedProperty spRXBestGatewayRssi = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoBestGatewayRssi"));
                                if (spRXBestGatewayRssi != null)
                                    spRXBestGatewayRssi.SendValue(((JValue)rssi).Value);
                            }
                        }
                        catch { }

                        try
                        {
                            object snr = GetJObject("loRaSNR", bestGateway);
                            if (snr != null && snr.GetType() == typeof(JValue))
                            {
                                SharedProperty spRXBestGatewaySnr = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoBestGatewaySnr"));
                                if (spRXBestGatewaySnr != null)
                                    spRXBestGatewaySnr.SendValue(((JValue)snr).Value);
                            }
                        }
                        catch { }

                        try
                        {
                            object channel = GetJObject("channel", bestGateway);
                            if (channel != null && channel.GetType() == typeof(JValue))
                            {
                                SharedProperty spRXChannel = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixRxInfoBestGatewayChannel"));
                                if (spRXChannel != null)
                                    spRXChannel.SendValue(((JValue)channel).Value);
                            }
                        }
                        catch { }
                    }

                    // Transmit info is handled only when it is a JSON object.
                    object txInfo = GetJObject("txInfo", messageAsJson);
                    if (txInfo != null && txInfo.GetType() == typeof(JObject))
                    {
                        try
                        {
                            object freq = GetJObject("frequency", (JObject)txInfo);
                            if (freq != null && freq.GetType() == typeof(JValue))
                            {
                                SharedProperty spTXFrequency = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixTxInfoFrequency"));
                                // The frequency is sent as an int and the data rate as its raw
                                // JSON value.
                                if (spTXFrequency != null)
                                    spTXFrequency.SendValue(Convert.ToInt32(((JValue)freq).Value));
                            }
                        }
                        catch { }

                        try
                        {
                            // The data rate index is sent as-is, and the tables below derive
                            // bandwidth, spreading factor and code rate from it. An index outside
                            // 0 to 7 makes each derived value null.
                            object dr = GetJObject("dr", (JObject)txInfo);
                            if (dr != null && dr.GetType() == typeof(JValue))
                            {
                                SharedProperty spTXDataRate = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDataRate"));
                                if (spTXDataRate != null)
                                    spTXDataRate.SendValue(((JValue)dr).Value);


                                SharedProperty spTXBandwidth = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixTxInfoBandwidth"));
                                if (spTXBandwidth != null)
                                    spTXBandwidth.SendValue(GetBandwithFromDatarate(((JValue)dr).Value));

                                SharedProperty spTXSf = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixTxInfoSpreadingFactor"));
                                if (spTXSf != null)
                                    spTXSf.SendValue(GetSpreadingFactorFromDatarate(((JValue)dr).Value));

                                SharedProperty spTXCodeRate = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixTxInfoCodeRate"));
                                if (spTXCodeRate != null)
                                    spTXCodeRate.SendValue(GetCodeRateFromDatarate(((JValue)dr).Value));
                            }
                        }
                        catch { }

                    }
                }
            }
        }

        /// <summary>
        /// Walks a JSON token tree depth-first. Objects, arrays and properties recurse into their
        /// child tokens, and leaf values are reported to `TriggerFieldSp` with a field path. Each
        /// call catches its own exceptions, so a failure abandons the rest of that node while the
        /// caller carries on with the node's siblings.
        /// </summary>
        private void HandleProfileFields(int loraPort, ChirpDevice channel, dynamic jsonObject, string objectHierarchie, string mainObjectName)
        {
            try
            {
                // `jsonObject` is dynamic, and the branches compare exact runtime types. A token
                // of any other type falls through and is ignored.
                if (jsonObject.GetType() == typeof(JObject))
                {
                    JObject jObject = (JObject)jsonObject;

                    foreach (dynamic sensor in jObject.Children())
                    {
                        HandleProfileFields(loraPort, channel, sensor, objectHierarchie, mainObjectName);
                    }
                }
                else if (jsonObject.GetType() == typeof(JArray))
                {
                    JArray jArray = (JArray)jsonObject;

                    foreach (dynamic sensor in jArray.Children())
                    {
                        HandleProfileFields(loraPort, channel, sensor, objectHierarchie, mainObjectName);
                    }
                }
                else if (jsonObject.GetType() == typeof(JProperty))
                {
                    JProperty jProperty = (JProperty)jsonObject;

                    // A property's single child is its value. Both branches recurse into it, and
                    // every leaf ends in the `JValue` case, which builds the field path from the
                    // token's own `Path`.
                    foreach (dynamic jObject in jProperty.Children())
                    {
                        if (!jObject.HasValues)
                        {
                            HandleProfileFields(loraPort, channel, jObject, objectHierarchie, mainObjectName);
                        }
                        else
                        {
                            objectHierarchie = objectHierarchie + jProperty.Name;
                            HandleProfileFields(loraPort, channel, jObject, objectHierarchie, mainObjectName);
                        }
                    }
                }
                else if (jsonObject.GetType() == typeof(JValue))
                {
                    JValue jValue = (JValue)jsonObject;

                    // Json.NET writes property names that contain dots or other special characters
                    // in bracket form, such as object.sensor['t.c'].
                    string fullPath = jValue.Path;
                    // Each bracketed name is unwrapped into a dotted segment, and its inner dots
                    // are masked as "#$#" so they survive the separator replacement below. For
                    // example, object.sensor['t.c'] becomes object.sensor.t#$#c.
                    while (fullPath.Contains("['"))
                    {
                        int beginIndex = fullPath.IndexOf("['");
                        int endIndex = fullPath.IndexOf("']");

                        string firstHalf = fullPath.Substring(0, beginIndex);
                        string secondHalf = fullPath.Substring(beginIndex + 2, endIndex - beginIndex - 2)
                            .Replace(".", "#$#");//$# neither in url encoding nor in base64 encoding!
                        string thirdHalf = fullPath.Substring(endIndex + 2, fullPath.Length - endIndex - 2);
                        if (!string.IsNullOrEmpty(firstHalf))
                            firstHalf = firstHalf + ".";
                        fullPath = firstHalf + secondHalf + thirdHalf;
                    }
                    // Removes the main object name, turns the remaining "." separators into "#",
                    // and then restores the masked dots. For example, object.sensor.t#$#c becomes
                    // sensor#t.c. Array indices stay as written, so object.values[0] becomes
                    // values[0].
                    string path = fullPath.Replace(mainObjectName + ".", "");
                    path = path.Replace(".", "#");
                    path = path.Replace("#$#", ".");
                    TriggerFieldSp(loraPort, channel, path, jValue.Value);
                }
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Looks for the profile field whose name equals `path`, among the profiles assigned to the
        /// device. It converts and scales the value, stores it on the device, and sends it to the
        /// field's shared property. The scan stops after the first profile whose property is found
        /// and sent.
        /// </summary>
        private void TriggerFieldSp(int loraPort, ChirpDevice device, string path, dynamic value)
        {
            foreach (DeviceProfile item in _Property_DeviceProfiles.Values)
            {
                if (device.ProfileIds.Contains(item.ProfileId))
                {
                    // A profile with `LoraPort` of zero or below accepts any port, including -1
                    // when no port was read. Otherwise the ports must be equal.
                    if (item.LoraPort == loraPort || item.LoraPort <= 0)
                    {
                        DeviceProfile matchingDev = null;
                        // The path is compared against every property name the profile channel
                        // defines, using ordinal and case-sensitive `string.Equals`.
                        List<string> spNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(item, _ProfilesById, null);
                        foreach (string name in spNames)
                        {
                            if (name.Equals(path))
                            {
                                matchingDev = item;
                                break;
                            }
                        }

                        if (matchingDev != null)
                        {
                            // The value is cast to the profile type first, and numeric results are
                            // then multiplied by the factor as a double. For example, an int field
                            // with raw "215" and factor 0.1 becomes 215, then 21.5.
                            value = CastValue(item.Type, value);
                            if (SydefenValueChecker.IsNumeric(value))
                            {
                                if (matchingDev != null)
                                    value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * matchingDev.Factor;
                            }
                            else if (value != null && value.GetType() == typeof(DateTime))
                            {
                                try
                                {
                                    value = Convert.ToDateTime(value);
                                }
                                catch { }
                            }
                            else if (value != null && value.GetType() == typeof(string))
                            {

                                // A string is turned into a `DateTime` only when the profile type
                                // is `DateTime` and `DateTime.TryParse` succeeds, using the
                                // current culture. Otherwise the string is kept.
                                DateTime dateValue = DateTime.Now;
                                if (matchingDev != null &&
                                    matchingDev.Type.DataType == TypeSurrogate.Create(typeof(DateTime).FullName).DataType &&
                                    DateTime.TryParse((string)value, out dateValue))
                                    value = dateValue;
                            }
                            // The device keeps the value unless the profile direction is
                            // `FromServer`. The shared property below is sent in either case.
                            if (item.Direction != CommonDirection.FromServer)
                                device.SetFieldValue(item.ProfileId, path, value);
                            // The property name comes from the profile registered under the same
                            // id in `_ProfilesByProfileId`. If there is none, nothing is sent and
                            // the loop goes on to the next profile.
                            DeviceProfile profile = _ProfilesByProfileId.ContainsKey(item.ProfileId) ? _ProfilesByProfileId[item.ProfileId] : null;
                            if (profile != null)
                            {
                                SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceField(device, profile, path));
                                if (sharedProperty != null)
                                {
                                    // The value is cast to the profile type a second time, so a
                                    // scaled double goes back to that type. For example, 21.5 for
                                    // an int field becomes 22, because `Convert.ToInt32` rounds
                                    // half to even. The break is reached only after a send, so a
                                    // profile whose property is missing still lets later profiles
                                    // try.
                                    sharedProperty.SendValue(CastValue(item.Type, value));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts a value to the .NET type behind the surrogate. Numeric strings have commas
        /// turned into dots, are parsed as invariant-culture doubles, and are then converted. Any
        /// failure (parse error, overflow, or a null value, whose `GetType` throws) is caught and
        /// returns the input unchanged. Types not listed here also pass through unchanged.
        /// </summary>
        private dynamic CastValue(TypeSurrogate type, dynamic value)
        {
            dynamic newValue = value;
            try
            {
                #region datatype deduction
                if (type.DataType.Equals(TypeSurrogate.Create(typeof(bool).FullName).DataType))//bool
                {
                    // `bool.Parse` accepts only "true" or "false", in any case and with
                    // surrounding spaces. Numbers go through `Convert.ToBoolean`, where any
                    // nonzero value is true.
                    if (value.GetType().Equals(typeof(string)))
                    {
                        newValue = bool.Parse(value);
                    }
                    else
                    {
                        newValue = Convert.ToBoolean(value);
                    }
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(byte).FullName).DataType))//byte
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        // For example, "12,7" parses to 12.7 and becomes byte 13. "300" overflows
                        // a byte, and the catch returns the original string "300".
                        newValue = Convert.ToByte(double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        newValue = Convert.ToByte(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(uint).FullName).DataType))//uint
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        newValue = Convert.ToUInt32(double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        newValue = Convert.ToUInt32(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(ulong).FullName).DataType))//ulong
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        newValue = Convert.ToUInt64(double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        newValue = Convert.ToUInt64(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(int).FullName).DataType))//int
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        // `Convert.ToInt32` on a double rounds half to even, so "2,5" gives 2 and
                        // "3,5" gives 4.
                        newValue = Convert.ToInt32(double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        newValue = Convert.ToInt32(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(long).FullName).DataType))//long
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        newValue = Convert.ToInt64(double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        newValue = Convert.ToInt64(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(float).FullName).DataType))//float
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        // Unlike the integer branches, this parses straight to `float`, with no
                        // intermediate double.
                        newValue = float.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        newValue = Convert.ToSingle(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(double).FullName).DataType))//double
                {
                    if (value.GetType().Equals(typeof(string)))
                    {
                        newValue = double.Parse(((string)value).Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                        
                    }
                    else
                    {
                        newValue = Convert.ToDouble(value);
                    }
                    return newValue;
                }
                else if (type.DataType.Equals(TypeSurrogate.Create(typeof(string).FullName).DataType))//string
                {
                    // `Convert.ToString` formats numbers with the current culture. The other
                    // branches parse with the invariant culture.
                    newValue = Convert.ToString(value);
                    return newValue;
                }
                #endregion

            }
            catch { }
            // Reached by the bool branch, by unlisted types, and after a caught exception.
            return newValue;
        }
        /// <summary>
        /// Derives the code rate from the data rate tables as 4000·bits·BW / (bitrate·2^SF),
        /// rounded to the nearest whole number, the denominator of the rate: for DR5 this is
        /// 4000·7·125 / (5470·128) = 4.999, so 5 for the rate 4/5. A symbol longer than 16 ms
        /// (SF11 and SF12 at 125 kHz) carries SF - 2 bits, as the bitrates of DR0 and DR1 show.
        /// DR7 returns null because its SF and BW are strings.
        /// </summary>
        private dynamic GetCodeRateFromDatarate(dynamic dr)
        {
            // For indices 0 to 6, `sf` and `bw` are ints. Index 7 gives strings, and any other
            // index gives null.
            dynamic sf = GetSpreadingFactorFromDatarate(dr);
            dynamic bw = GetBandwithFromDatarate(dr);
            int? br = GetBitrateFromDatarate(dr);
            if (sf != null && bw != null && br != null && sf.GetType() == typeof(int) && bw.GetType() == typeof(int))
            {
                // 2^SF divided by the bandwidth in kHz is the symbol time in ms. SF12 gives
                // 4096/125 = 32.8 ms and so 10 bits. SF10 gives 8.2 ms and keeps 10 bits.
                int bits = Math.Pow(2, sf) / bw > 16 ? sf - 2 : sf;
                // For DR0: 4000·10·125 / (250·4096) = 4.88, which rounds to 5. For DR6: 4000·7·250
                // / (11000·128) = 4.97, which also rounds to 5.
                return (int)Math.Round((4000d * bits * bw) / (br * Math.Pow(2, sf)));
            }
            return null;
        }

        /// <summary>
        /// Bitrate in bits per second for data rate indices 0 to 7. `Convert.ToInt32` also accepts
        /// numeric strings. Values that cannot be converted, or that fall outside the table, return
        /// null.
        /// </summary>
        private int? GetBitrateFromDatarate(dynamic dr)
        {
            try
            {
                switch (Convert.ToInt32(dr))
                {
                    case 0:
                        return 250;
                    case 1:
                        return 440;
                    case 2:
                        return 980;
                    case 3:
                        return 1760;
                    case 4:
                        return 3125;
                    case 5:
                        return 5470;
                    case 6:
                        return 11000;
                    case 7:
                        return 50000;
                    default:
                        break;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// DR5 and DR6 share SF7 and differ only in bandwidth. DR7 returns the string "FSK" instead
        /// of a number, which the code rate calculation rejects.
        /// </summary>
        private dynamic GetSpreadingFactorFromDatarate(dynamic dr)
        {
            try
            {
                switch (Convert.ToInt32(dr))
                {
                    case 0:
                        return 12;
                    case 1:
                        return 11;
                    case 2:
                        return 10;
                    case 3:
                        return 9;
                    case 4:
                        return 8;
                    case 5:
                        return 7;
                    case 6:
                        return 7;
                    case 7:
                        return "FSK";
                    default:
                        break;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Bandwidth in kHz: 125 for indices 0 to 5 and 250 for index 6. Index 7 returns a string.
        /// </summary>
        private dynamic GetBandwithFromDatarate(dynamic dr)
        {
            try
            {
                switch (Convert.ToInt32(dr))
                {
                    case 0:
                        return 125;
                    case 1:
                        return 125;
                    case 2:
                        return 125;
                    case 3:
                        return 125;
                    case 4:
                        return 125;
                    case 5:
                        return 125;
                    case 6:
                        return 250;
                    case 7:
                        return "50kbps";
                    default:
                        break;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Copies the device list of an info response into each registered device's info properties
        /// and last-seen state. Devices whose application id or EUI is not in `devicesByAppId` are
        /// skipped, and each device is handled in its own try block.
        /// </summary>
        private void _chirp_OnDeviceInfo(ChirpDeviceDataEventArgs Args)
        {
            // Reused for both last-seen properties of the current device.
            SharedProperty spLastUpdate = null;
            foreach (ComponentUtils.Chirp.DevicesResponse.DeviceData device in Args.devices.Result)
            {
                try
                {
                    if (devicesByAppId.ContainsKey(device.ApplicationId) && devicesByAppId[device.ApplicationId].ContainsKey(device.DevEui))
                    {
                        ChirpDevice connectedDevice = devicesByAppId[device.ApplicationId][device.DevEui];
                        if (connectedDevice != null)
                        {
                            // These lookups are chained without null checks. Any exception here
                            // ends this device's update at that point, and the catch moves on to
                            // the next device.
                            var sps = SharedProperties;
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoOrganization")).SendValue(Args.organization);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoApplication")).SendValue(Args.Application);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoName")).SendValue(device.Name);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoDescription")).SendValue(device.Description);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoEuid")).SendValue(device.DevEui);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoBatteryLevel")).SendValue(device.DeviceStatusBatteryLevel);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoBatteryLevelAvailable")).SendValue(device.DeviceStatusBatteryLevelUnavailable);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoBatteryState")).SendValue(device.DeviceStatusBattery);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoExternalPowerSource")).SendValue(device.DeviceStatusExternalPowerSource);
                            sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoDeviceStateMargin")).SendValue(device.DeviceStatusMargin);
                            if (device.LastSeenAt != null)
                            {
                                spLastUpdate = sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAt"));
                                // The server's last-seen time is converted with `ToLocalTime`
                                // before it is sent and stored.
                                DateTimeOffset seenAt = device.LastSeenAt.Value.DateTime.ToLocalTime();
                                if (spLastUpdate != null)
                                    spLastUpdate.SendValue(seenAt.DateTime);

                                // Overwrites the time the message handler recorded with the time
                                // the server reports.
                                if (!_devicesLastSeen.ContainsKey(connectedDevice.DeviceEuid))
                                    _devicesLastSeen.Add(connectedDevice.DeviceEuid, device.LastSeenAt.Value.DateTime.ToLocalTime());
                                else
                                    _devicesLastSeen[connectedDevice.DeviceEuid] = device.LastSeenAt.Value.DateTime.ToLocalTime();

                                spLastUpdate = sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAgo"));
                                if (spLastUpdate != null)
                                {
                                    // For example, a device last seen 1 day, 1 hour, 30 minutes
                                    // and 5 seconds ago shows "01.01:30:05". A future timestamp is
                                    // clamped to "00.00:00:00".
                                    TimeSpan seenAgo = DateTimeOffset.Now - seenAt;
                                    if (seenAgo.TotalSeconds < 0)
                                        seenAgo = new TimeSpan();
                                    spLastUpdate.SendValue(seenAgo.ToString("dd\\.hh\\:mm\\:ss"));
                                }
                            }
                            else
                            {
                                // Without a last-seen time, both properties are cleared with null,
                                // and `_devicesLastSeen` keeps its previous entry.
                                sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAt")).SendValue(null);
                                sps.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromDeviceName(connectedDevice, "SpNameSuffixDeviceInfoLastSeenAgo")).SendValue(null);
                            }
                        }
                    }
                }
                catch
                { }
            }

        }

    }
}
