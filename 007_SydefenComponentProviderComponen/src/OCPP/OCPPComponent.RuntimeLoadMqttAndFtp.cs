/*
 * Restores the component's saved runtime state (imported id tags, list versions, meter readings,
 * open transactions, per-connector timestamps and energy totals, database ids and buffered
 * messages) into its channels and meters. It also stages firmware files for download, publishes
 * values over MQTT, uploads files by HTTP or a user-defined FTP connection, and connects the data
 * store. Per-channel restores look channels up in _mapSerialToChannel, which FillChannelMap
 * builds, or by StationId among channels marked UseInProject. MQTT values go from _mqtt_Send
 * through mqtt_Encode into a shared queue that one background task at a time drains, guarded by
 * mqttQueueRunning under mqttQueueRunningLock. Many restore steps log or swallow a bad entry so
 * the remaining entries still load.
 */
using Cyteza.Falcon.Sdk;
using Sydefen.Definitions.OCPP;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.DataApplicationData;
using Sydefen.ComponentUtils.CYTEZA;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.ComponentUtils.VirtualPropertyClasses;
using Sydefen.DataPackets.DataApplication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataDefsEssential;
using Sydefen.Definitions.Documentation;
using Sydefen.Definitions.Enums;
using Sydefen.Definitions.ExpressionParser;
using Sydefen.Definitions.ExpressionParser.Facade;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.Paths;
using Sydefen.Interfaces.Database;
using Sydefen.Layer.Communication.Definitions.Recording;
using Sydefen.Utils;
using Sydefen.Utils.Database;
using Sydefen.Utils.DateTimeFunctions;
using Sydefen.Utils.FTP;
using Sydefen.Utils.CYTEZAEx;
using Sydefen.Utils.NetSnmp;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.Settings;
using MQTTnet.Protocol;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region load runtime values
        /// <summary>
        /// Fixed identifier built from a literal, so it is the same value on every run.
        /// </summary>
        public readonly static Guid AllUsersGuid = new Guid("11111111-2222-3333-4444-123456789012");
        public readonly static Guid AllStationsGuid = new Guid("11111111-2222-3333-4444-123456789012");
        /// <summary>
        /// Reads each stored runtime value by key and pushes it into component fields, meters or
        /// channels; a missing key (null) leaves the current state untouched. Progress and parse
        /// problems are collected in LoadDebugMessages rather than thrown.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            // Cleared first so LoadDebugMessages only holds the messages of this load run.
            this.LoadDebugMessages.Clear();

            // Id tag data is a newline-separated text block; after import the stored value is set
            // to an empty string so the same data is not imported again on the next load.
            string idTagData = (string)GetRTValue("IdTagData");
            if (!string.IsNullOrEmpty(idTagData))
            {
                string[] idTagLines = idTagData.Split('\n');
                ImportIdTags(idTagLines, true);
                SetRTValue("IdTagData", "");
            }


            object rtListVersion = GetRTValue("ListVersion");
            // The exact type check means a value stored with any type other than Int32 (for
            // example a long) is ignored and ListVersion keeps its current value.
            if (rtListVersion != null && rtListVersion.GetType() == typeof(Int32))
            {
                ListVersion = Convert.ToInt32(rtListVersion);
            }

            SerializableStringStringKeyValuePairList knownStationsHistory = new SerializableStringStringKeyValuePairList();
            knownStationsHistory = (SerializableStringStringKeyValuePairList)GetRTValue("KnownStationsHistory");
            // KnownStationsHistory is rebuilt from scratch; on a duplicate key the first pair wins
            // and later ones are skipped.
            if (knownStationsHistory != null)
            {
                KnownStationsHistory = new Dictionary<string, string>();
                foreach (var kwllElement in knownStationsHistory)
                {
                    if (!KnownStationsHistory.ContainsKey(kwllElement.Key))
                    {
                        KnownStationsHistory.Add(kwllElement.Key, kwllElement.Value);
                    }
                }
            }

            #region ExternalMeterValues
            // Each external-meter block has its own try so that a failing cast or lookup in one
            // block does not stop the next block from loading.
            try
            {
                SerializableStringLongKeyValuePairList externalMeterLastPeriodValuesList = new SerializableStringLongKeyValuePairList();
                externalMeterLastPeriodValuesList = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterLastPeriodValues");
                if (externalMeterLastPeriodValuesList != null)
                {
                    foreach (var item in externalMeterLastPeriodValuesList)
                    {
                        int id;
                        // Keys are meter IDs stored as text; a key that does not parse as an int
                        // is skipped, and the first meter with a matching ID takes the value.
                        if (Int32.TryParse(item.Key, out id))
                        {
                            foreach (OCPPMeter meter in this._Property_Meters.Values)
                            {
                                if (meter.ID == id)
                                {
                                    // Values are stored as longs scaled by 1000 and divided back
                                    // here; for example a stored 12345 becomes 12.345.
                                    meter.LastPeriodMeterValue = item.Value/1000.0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            try
            {
                SerializableStringLongKeyValuePairList externalMeterLastPeriodConsumptionList = new SerializableStringLongKeyValuePairList();
                externalMeterLastPeriodConsumptionList = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterLastPeriodConsumption");
                if (externalMeterLastPeriodConsumptionList != null)
                {
                    foreach (var item in externalMeterLastPeriodConsumptionList)
                    {
                        int id;
                        if (Int32.TryParse(item.Key, out id))
                        {
                            foreach (OCPPMeter meter in this._Property_Meters.Values)
                            {
                                if (meter.ID == id)
                                {
                                    // Same scaling as the last-period values: a stored 5000
                                    // becomes 5.0.
                                    meter.LastPeriodConsumption = item.Value/1000.0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            try
            {
                SerializableStringLongKeyValuePairList externalMeterCurrentValues = new SerializableStringLongKeyValuePairList();
                externalMeterCurrentValues = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterCurrentValues");
                if (externalMeterCurrentValues != null)
                {
                    foreach (var item in externalMeterCurrentValues)
                    {
                        int id;
                        if (Int32.TryParse(item.Key, out id))
                        {
                            foreach (OCPPMeter meter in this._Property_Meters.Values)
                            {
                                if (meter.ID == id)
                                {
                                    // Same scaling again: a stored 250 becomes 0.25.
                                    meter.CurrentMeterValue = item.Value/1000.0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            #endregion



            
            #region PerChannelLists

            SerializableStringStringKeyValuePairList perChannelLists = new SerializableStringStringKeyValuePairList();
            perChannelLists = (SerializableStringStringKeyValuePairList)GetRTValue("PerChannelLists");
            if (perChannelLists != null)
            {
                // Only stations already present in _mapSerialToChannel (built by FillChannelMap)
                // receive their stored list; other keys are ignored.
                foreach (var pcl in perChannelLists)
                {
                    if(this._mapSerialToChannel.ContainsKey(pcl.Key))
                    {
                        // The value is a ';'-separated id list, so "A;B" becomes ["A","B"]; an
                        // empty string yields a list with one empty entry, as String.Split returns
                        // one element for it.
                        this._mapSerialToChannel[pcl.Key].LocalIds = pcl.Value.Split(';').ToList();
                    }
                }
            }

            SerializableStringLongKeyValuePairList perChannelGlobalListVersions = new SerializableStringLongKeyValuePairList();
            perChannelGlobalListVersions = (SerializableStringLongKeyValuePairList)GetRTValue("PerChannelGlobalListVersions");
            if (perChannelGlobalListVersions != null)
            {
                foreach (var pcl in perChannelGlobalListVersions)
                {
                    if (this._mapSerialToChannel.ContainsKey(pcl.Key))
                    {
                        // Stored as long and narrowed to int for the channel's global list
                        // version.
                        this._mapSerialToChannel[pcl.Key].GlobalListVersion = (int)pcl.Value;
                    }
                }
            }

            perChannelGlobalListVersions = new SerializableStringLongKeyValuePairList();
            // This block reuses the same local variable but reads the local-list versions, which
            // go to StationListVersion.
            perChannelGlobalListVersions = (SerializableStringLongKeyValuePairList)GetRTValue("PerChannelLocalListVersions");
            if (perChannelGlobalListVersions != null)
            {
                foreach (var pcl in perChannelGlobalListVersions)
                {
                    if (this._mapSerialToChannel.ContainsKey(pcl.Key))
                    {
                        this._mapSerialToChannel[pcl.Key].StationListVersion = (int)pcl.Value;
                    }
                }
            }
            #endregion


            #region LastTransactionIds

            SerializableStringLongKeyValuePairList restoreLastTransactionIdList = new SerializableStringLongKeyValuePairList();
            restoreLastTransactionIdList = (SerializableStringLongKeyValuePairList)GetRTValue("LastTransactionIds");
            if (restoreLastTransactionIdList != null)
            {
                // Keys are station ids; each matching channel gets its last transaction id
                // restored so numbering continues from it.
                foreach (var item in restoreLastTransactionIdList)
                {
                    if (_mapSerialToChannel.ContainsKey(item.Key))
                    {
                        _mapSerialToChannel[item.Key].SetLastTransactionId((int)item.Value);
                    }
                }
            }

            object rtLastGlobalTransactionId = GetRTValue("LastGlobalTransactionId");
            // Same exact Int32 check as ListVersion: a value of any other stored type is ignored.
            if (rtLastGlobalTransactionId != null && rtLastGlobalTransactionId.GetType() == typeof(Int32))
            {
                LastGlobalTransactionId = (int)rtLastGlobalTransactionId;
            }


            #endregion



            #region CurrentTransactions

            // Each entry is keyed "stationId;connector" and valued
            // "transactionId;idTag;serverStart;selfStart;meterStart[;meterEnd]"; a bad entry is
            // logged and skipped, the rest still load.
            SerializableStringStringKeyValuePairList restoreTransactionList = new SerializableStringStringKeyValuePairList();
            restoreTransactionList = (SerializableStringStringKeyValuePairList)GetRTValue("CurrentTransactions");
            if (restoreTransactionList != null)
            {
                this.LoadDebugMessages.Add(String.Format("RuntimeValuesLoad({0}) -> {1} transaction elements loaded.", "CurrentTransactions", restoreTransactionList.Count));
                
                foreach (var item in restoreTransactionList)
                {
                    try
                    {
                        string[] keyParts = item.Key.Split(';');
                        string[] valueParts = item.Value.Split(';');

                        // Defaults used when an optional part is missing or fails to parse; the
                        // timestamps stay at MinValue when parsing fails.
                        int restoreConnector = -1;
                        int restoreTransactionId = -1;
                        int restoreMeterValueStart = 0;
                        int restoreMeterValueEnd = 0;
                        string restoreIdTag = "";
                        string restoreStationId = "";
                        DateTimeOffset restoreStartTimestampServer = DateTimeOffset.MinValue;
                        DateTimeOffset restoreStartTimestampSelf = DateTimeOffset.MinValue; 

                        // Example: key "ST1;2" gives station "ST1" and connector 2; a key with any
                        // other number of parts is logged and skipped, and a non-numeric connector
                        // is skipped without a message.
                        if (keyParts.Length == 2)
                        {
                            restoreStationId = keyParts[0];

                            if (!Int32.TryParse(keyParts[1], out restoreConnector))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            this.LoadDebugMessages.Add(String.Format("Unexpected number of elements ({0}) for value <{1}>", keyParts.Length, item.Key));
                            continue;
                        }

                        // At least five value parts are required; the transaction id and
                        // meterStart must parse or the entry is skipped, while an unparsable
                        // timestamp is only logged and left at DateTimeOffset.MinValue.
                        if (valueParts.Length >= 5)
                        {
                            restoreIdTag = valueParts[1];

                            if (!Int32.TryParse(valueParts[0], out restoreTransactionId))
                            {
                                this.LoadDebugMessages.Add("Error parsing transaction (" + valueParts[0] + ")");
                                continue; 
                            }

                            if(!DateTimeOffset.TryParse(valueParts[2], out restoreStartTimestampServer))
                            {
                                this.LoadDebugMessages.Add("Error parsing startDate (" + valueParts[2] + ")");
                            }

                            if (!DateTimeOffset.TryParse(valueParts[3], out restoreStartTimestampSelf))
                            {
                                this.LoadDebugMessages.Add("Error parsing startDateSelfMeassured (" + valueParts[3] + ")");
                            }

                            if (!Int32.TryParse(valueParts[4], out restoreMeterValueStart))
                            {
                                this.LoadDebugMessages.Add("Error parsing meterstart (" + valueParts[4] + ")");
                                continue;
                            }

                            // With no sixth part meterEnd equals meterStart; for example
                            // "42;ABC;t1;t2;1000" restores transaction 42 with meterStart and
                            // meterEnd both 1000.
                            restoreMeterValueEnd = restoreMeterValueStart;

                            if (valueParts.Length >= 6)
                            {
                                if (!Int32.TryParse(valueParts[5], out restoreMeterValueEnd))
                                {
                                    this.LoadDebugMessages.Add("Error parsing meterEnd (" + valueParts[5] + ")");
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            this.LoadDebugMessages.Add(String.Format("Unexpected number of elements ({0}) for value <{1}>", valueParts.Length, item.Value));
                            continue;
                        }

                        // The user is resolved from the id tag so the restored transaction carries
                        // the same user mapping as a live one.
                        string user = GetUser(restoreIdTag);
                        
                        LoadDebugMessages.Add(String.Format("Restore Transaction for station {0}({1}). TransactionId={2} / idTag={3} / user={4} / meterStart={5} / meterEnd(temporary)={6}",
                            restoreStationId, restoreConnector, restoreTransactionId, restoreIdTag, user, restoreMeterValueStart, restoreMeterValueEnd));

                        bool isStationFound = false;
                        // Matches only channels used in the project whose StationId equals the
                        // stored one; the first match wins.
                        foreach (var channell in _Property_Channels.Values)
                        {
                            if (channell.UseInProject && channell.StationId.Equals(restoreStationId))
                            {
                                isStationFound = true;
                                // The transaction is restored first and MeterEnd is then written
                                // on that connector's transaction data, so the stored end reading
                                // replaces whatever value the restore set.
                                this.SetCurrentTransaction(channell, restoreConnector, restoreTransactionId, restoreIdTag, user, "RuntimeValuesLoad()", restoreMeterValueStart, restoreStartTimestampServer, restoreStartTimestampSelf);
                                channell.GetTransactionDataByConnector(restoreConnector).MeterEnd = restoreMeterValueEnd;
                                break;
                            }
                        }
                        if (!isStationFound)
                        {
                            LoadDebugMessages.Add("Station with id " + restoreStationId + " not found.");
                        }

                    }
                    catch (Exception ex)
                    {
                        // The catch sits inside the loop, so an exception in one entry is logged
                        // and the loop carries on with the next entry.
                        LoadDebugMessages.Add("Exception processing entry <" + item.Key + " -> " + item.Value + ">: " + ex.Message);
                    }
                }
            }
            else
            {
                this.LoadDebugMessages.Add(String.Format("RuntimeValuesLoad(CurrentTransactions) -> no transaction data loaded."));
            }

            // Keys are "stationId;connector" and values a DateTime string; a key without a second
            // part throws and is swallowed by the catch below, and an unparsable connector or date
            // skips the entry.
            SerializableStringStringKeyValuePairList restoreFirstTransactionTimestampList = new SerializableStringStringKeyValuePairList();
            restoreFirstTransactionTimestampList = (SerializableStringStringKeyValuePairList)GetRTValue("FirstTransactionTimestamps");
            if (restoreFirstTransactionTimestampList != null)
            {
                foreach (var item in restoreFirstTransactionTimestampList)
                {
                    try
                    {
                        string[] keyParts = item.Key.Split(';');
                        string value = item.Value;

                        string chName = keyParts[0];
                        int connector;
                        if (!Int32.TryParse(keyParts[1], out connector))
                        {
                            continue;
                        }

                        DateTime ft;
                        if(!DateTime.TryParse(value, out ft))
                        {
                            continue;
                        }

                        // As with transactions, only channels used in the project can receive the
                        // timestamp, and the first matching StationId wins.
                        foreach (var channel in _Property_Channels.Values)
                        {
                            if (channel.UseInProject && channel.StationId.Equals(chName))
                            {
                                channel.SetFirstTransactionTimestamp(connector, ft);
                                break;
                            }
                        }
                    }
                    catch 
                    {
                    }
                }
            }

            // Same key format and skip rules as the first-transaction timestamps, applied to the
            // last-transaction timestamp.
            SerializableStringStringKeyValuePairList restoreLastTransactionTimestampList = new SerializableStringStringKeyValuePairList();
            restoreLastTransactionTimestampList = (SerializableStringStringKeyValuePairList)GetRTValue("LastTransactionTimestamps");
            if (restoreLastTransactionTimestampList != null)
            {
                foreach (var item in restoreLastTransactionTimestampList)
                {
                    try
                    {
                        string[] keyParts = item.Key.Split(';');
                        string value = item.Value;

                        string chName = keyParts[0];
                        int connector;
                        if (!Int32.TryParse(keyParts[1], out connector))
                        {
                            continue;
                        }

                        DateTime lt;
                        if (!DateTime.TryParse(value, out lt))
                        {
                            continue;
                        }

                        foreach (var channel in _Property_Channels.Values)
                        {
                            if (channel.UseInProject && channel.StationId.Equals(chName))
                            {
                                channel.SetLastTransactionTimestamp(connector, lt);
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Per-connector total energy, stored as an int string under "stationId;connector";
            // entries that fail to parse are skipped.
            SerializableStringStringKeyValuePairList restoreTotalEnergyMeterList = new SerializableStringStringKeyValuePairList();
            restoreTotalEnergyMeterList = (SerializableStringStringKeyValuePairList)GetRTValue("TotalEnergyMeters");
            if (restoreTotalEnergyMeterList != null)
            {
                foreach (var item in restoreTotalEnergyMeterList)
                {
                    try
                    {
                        string[] keyParts = item.Key.Split(';');
                        string value = item.Value;

                        string chName = keyParts[0];
                        int connector;
                        if (!Int32.TryParse(keyParts[1], out connector))
                        {
                            continue;
                        }

                        int meterValue;
                        if (!Int32.TryParse(value, out meterValue))
                        {
                            continue;
                        }

                        foreach (var channel in _Property_Channels.Values)
                        {
                            if (channel.UseInProject && channel.StationId.Equals(chName))
                            {
                                // Each successful restore is logged with the channel name,
                                // connector and value so the load can be traced afterwards.
                                LoadDebugMessages.Add(String.Format("RuntimeValuesLoad(TotalEnergyMeters) -> Restore {0} ({1}) = {2}.", channel.Name, connector, meterValue));
                                channel.SetTotalEnergy(connector, meterValue);
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Same format and rules as TotalEnergyMeters, restoring the energy total recorded at
            // reset.
            SerializableStringStringKeyValuePairList restoreTotalEnergyAtResetList = new SerializableStringStringKeyValuePairList();
            restoreTotalEnergyAtResetList = (SerializableStringStringKeyValuePairList)GetRTValue("TotalEnergyAtReset");
            if (restoreTotalEnergyAtResetList != null)
            {
                foreach (var item in restoreTotalEnergyAtResetList)
                {
                    try
                    {
                        string[] keyParts = item.Key.Split(';');
                        string value = item.Value;

                        string chName = keyParts[0];
                        int connector;
                        if (!Int32.TryParse(keyParts[1], out connector))
                        {
                            continue;
                        }

                        int meterValue;
                        if (!Int32.TryParse(value, out meterValue))
                        {
                            continue;
                        }

                        foreach (var channel in _Property_Channels.Values)
                        {
                            if (channel.UseInProject && channel.StationId.Equals(chName))
                            {
                                channel.SetTotalEnergyAtReset(connector, meterValue);
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            #endregion 


            // Keys are "station;connector;transactionId" with the database id as value; only keys
            // with exactly three parts and numeric connector and transaction id are passed to
            // AddDbIdToList.
            SerializableStringLongKeyValuePairList lpdbIds = new SerializableStringLongKeyValuePairList();
            lpdbIds = (SerializableStringLongKeyValuePairList)GetRTValue("DbIds");
            if (lpdbIds != null)
            {
                foreach (var entry in lpdbIds)
                {
                    string[] parts = entry.Key.Split(';');
                    int connector;
                    long transactionId;
                    if (parts.Length == 3 && Int32.TryParse(parts[1], out connector) && Int64.TryParse(parts[2], out transactionId))
                    {
                        AddDbIdToList(parts[0], connector, transactionId, entry.Value);
                    }
                }
            }

            // Buffered start/stop messages are stored under one key per channel name and restored
            // for every channel, whether or not it is used in the project; a stored value of
            // another type throws on the cast and is ignored.
            foreach (var channell in _Property_Channels.Values)
            {
                try
                {
                    List<string> messages = (List<string>)GetRTValue("BufferedStartStopTransactionMessages_" + channell.Name);
                    if (messages != null)
                    {
                        channell.BufferedStartStopTransactions = messages;
                    }
                }
                catch
                {
                }
            }

        }

        #endregion 
        /// <summary>
        /// Copies the firmware file into the custom web folder and builds the URL where it can be
        /// downloaded; returns true only when that URL is an absolute http or https URI.
        /// </summary>
        private bool PrepareFirmwareUpdate(string fwFile, out string url)
        {
            bool ok = false;
            url = "";
            try
            {
                // A missing source file is reported on the debug output and ends the preparation
                // with false and an empty url.
                if (!System.IO.File.Exists(fwFile))
                {
                    PrintMessageToDebugSp("File not found: " + fwFile, true, false);
                    return false;
                }


                System.IO.FileInfo fInfo = new System.IO.FileInfo(fwFile);

                //place firmware file to download location
                lock (fwPreperationObject)
                {
                    try
                    {
                        string dfile = PathDef.ApplicationCustomWww + @"\" + fInfo.Name;
                        // The target is copied when it does not yet exist; otherwise the check
                        // below decides.
                        bool copy = !System.IO.File.Exists(dfile);
                        if (!copy)
                        {
                            // Replacement happens when source and target carry different write
                            // times (a copy keeps the source's write time, not its creation time);
                            // a target with the same write time is kept as it is. An existing
                            // target is overwritten by the copy.
                            copy = !System.IO.File.GetLastWriteTime(fwFile).Equals(System.IO.File.GetLastWriteTime(dfile));
                        }
                        if (copy)
                        {
                            // Overwrite is allowed, so an outdated target is replaced in place.
                            System.IO.File.Copy(fwFile, dfile, true);
                        }
                    }
                    catch
                    {
                    }
                }

                // Address and port come from the server settings; https is used only on a server
                // whose REST port is in SSL mode, otherwise http.
                string ip = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
                string port = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
                string protocol = "http";

                if (AppFunctions.IsServer())
                {
                    protocol = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
                }
                url = protocol + "://" + ip + ":" + port + @"/Sydefen.RESTServices/CustomWebsite/" + fInfo.Name;
                Uri uriResult;
                // Validation catches an empty or malformed ip or port, which would make the URL
                // invalid.
                ok = Uri.TryCreate(url, UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                if (ok)
                {
                    PrintMessageToDebugSp("Firmware download prepared and available on: " + url, false, false);
                }
                else
                {
                    PrintMessageToDebugSp("Firmware download preperation failed. Error creating a valid url (maybe ip/port is invalid. May not work in Editor mode): " + url, false, false);
                }

            }
            catch (Exception ex)
            {
                // Any exception leaves ok false, so callers only see the boolean and the debug
                // message.
                PrintMessageToDebugSp("Exception preparing firmware download: " + ex.Message, true, false);
            }
            return ok;
        }

        /// <summary>
        /// Builds the lookup tables used elsewhere: station id to channel, and shared property id
        /// to the meter or proxy backend that owns that property. RuntimeValuesLoad's per-channel
        /// restores rely on _mapSerialToChannel being filled.
        /// </summary>
        private void FillChannelMap()
        {
            this._mapSerialToChannel = new Dictionary<string, OCPPChannel>();
            foreach (var channel in _Property_Channels.Values)
            {
                // On a duplicate StationId the first channel is kept and later ones are not
                // reachable through this map.
                if (!this._mapSerialToChannel.ContainsKey(channel.StationId))
                {
                    this._mapSerialToChannel.Add(channel.StationId, channel);
                }
            }

            // Each meter can be reached through up to two shared properties (meter value and
            // set-last-period value); properties that do not exist are left out.
            this.meterMap = new Dictionary<SharedPropertyID, OCPPMeter>();
            foreach (var m in this._Property_Meters.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(m.Name, "SpNameSuffixMeterValue"));
                if (sp != null)
                {
                    this.meterMap.Add(sp.SPID, m);
                }                
                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(m.Name, "SpNameSuffixMeterSetLastPeriodValue"));
                if (sp != null)
                {
                    this.meterMap.Add(sp.SPID, m);
                }
            }

            
            // Each proxy backend can be reached through up to three shared properties (required,
            // local authorization and transparent); missing properties are left out.
            this.backendMap = new Dictionary<SharedPropertyID, OCPPProxyConfig>();
            foreach (var proxy in this._Property_ProxyBackends.Values)
            {
                SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendRequired"));
                if (sp != null)
                {
                    this.backendMap.Add(sp.SPID, proxy);
                }
                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendLocalAuthorization"));
                if (sp != null)
                {
                    this.backendMap.Add(sp.SPID, proxy);
                }
                sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendTransparent"));
                if (sp != null)
                {
                    this.backendMap.Add(sp.SPID, proxy);
                }
            }
        }

        #region MQTT
        /// <summary>
        /// Replaces any existing MQTT client with a new one for the configured server, wires its
        /// events and connects; returns true only when the connection succeeds.
        /// </summary>
        private bool MqttInitialize()
        {
            bool res = false;
            try
            {
                // With no server configured nothing is created and the method returns false,
                // leaving any previous client in place.
                if (!String.IsNullOrEmpty(_Property_MqttConnection.Server))
                {
                    // The old client is closed before the new one is built, so events do not come
                    // from two clients at once.
                    _mqtt?.Close(true);
                    _mqtt = new MqttClientWrapper(_Property_MqttConnection);
                    _mqtt.OnConnectionChanged += _mqtt_OnConnectionChanged;
                    _mqtt.OnDebug += _mqtt_OnDebug;
                    _mqtt.OnMessagePublished += _mqtt_OnMessagePublished;
                    _mqtt.OnMessageReceived += _mqtt_OnMessageReceived;
                    // Handlers are attached before Connect so the first connection-changed and
                    // debug events are not lost.
                    if (_mqtt.Connect())
                    {
                        res = true;
                        _spOutDebugMqtt?.SendValue("Successfully connected to MQTT broker <" + _Property_MqttConnection.Server + ">");
                    }
                    else
                    {
                        _spOutDebugMqtt?.SendValue("Connection failed to MQTT broker <" + _Property_MqttConnection.Server + ">");
                    }
                }
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Received messages are only echoed to the MQTT debug output.
        /// </summary>
        private void _mqtt_OnMessageReceived(MqttClientWrapper.MessageReceivedArgs Args)
        {
            this._spOutDebugMqtt?.SendValue("OnMessageReceived(): " + Args.topic + " -> " + Args.payloadString);
        }

        private void _mqtt_OnMessagePublished(MqttClientWrapper.MessagePublishedArgs Args)
        {
            this._spOutDebugMqtt?.SendValue("OnMessagePublished(): " + Args.topic + " -> " + Args.payloadString);
        }

        private void _mqtt_OnDebug(MqttClientWrapper.DebugEventArgs Args)
        {
            _spOutDebugMqtt?.SendValue("OnDebug(): " + Args.message);
        }

        /// <summary>
        /// Updates the connected shared property and then asks each channel to send all its events
        /// again, on connect as well as on disconnect.
        /// </summary>
        private void _mqtt_OnConnectionChanged(MqttClientWrapper.ConnectionChangedEventArgs Args)
        {
            _spOutDebugMqtt?.SendValue(String.Format("OnConnectionChanged(): {0}", Args.connected));
            SetSp(_spOutMqttConnected, Args.connected, true);
            if (_Property_Channels != null)
            {
                foreach (var ch in _Property_Channels.Values)
                {
                    ch.SendAllEvents();
                }
            }
        }

        /// <summary>
        /// Builds the topic from MqttBaseTopic and the value name and queues the encoded payload;
        /// failures are swallowed so callers are never interrupted.
        /// </summary>
        private void _mqtt_Send(string name, object value)
        {
            try
            {
                // '#' in the name becomes a topic level separator, for example base "ocpp" and
                // name "ST1#Status" give "ocpp/ST1/Status"; '#' itself is the MQTT multi-level
                // wildcard and is not valid in a published topic.
                string topic = MqttBaseTopic + @"/" + name.Replace("#", @"/");
                byte[] raw = mqtt_Encode(value);
                this.AddToProcessQueue(topic, raw);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Encodes the value's ToString() text as UTF-8; a null value or empty text gives null,
        /// which AddToProcessQueue does not queue.
        /// </summary>
        private byte[] mqtt_Encode(object value)
        {
            byte[] raw = null;
            string json = "";
            if (value != null)
            {
                json = value.ToString();
            }
            if (!String.IsNullOrEmpty(json))
            {
                raw = Encoding.UTF8.GetBytes(json);
            }
            return raw;
        }

        /// <summary>
        /// Add values thread safe to a list in local memory and process them as long as there are new entries
        /// </summary>
        private void AddToProcessQueue(string topic, byte[] raw)
        {
            if (!String.IsNullOrEmpty(topic) && raw != null)
            {
                _mqttQueue.Enqueue(new MqttQueueObject(topic, raw));
            }
            bool process = false;
            lock (mqttQueueRunningLock)
            {
                // Trimming only happens while no worker is running; the oldest entries are dropped
                // until the queue fits, so with a maximum of 100 and 103 queued the first 3 are
                // discarded.
                if (!(mqttQueueRunning))
                {
                    try
                    {
                        while (_mqttQueue.Count > MqttQueueMaxSize)
                        {
                            _mqttQueue.TryDequeue(out MqttQueueObject result);
                        }
                    }
                    catch
                    {
                    }
                }

                // At most one worker is started: the flag is set under the lock, and no worker
                // starts while no client exists.
                if (!(mqttQueueRunning) && (_mqtt != null) && _mqttQueue.Count > 0)
                {
                    process = true;
                    mqttQueueRunning = true;
                }
            }

            if (process)
            {
                // The worker runs until the queue is empty; entries dequeued while the client is
                // missing or disconnected are dropped, not put back.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (true)
                        {
                            MqttQueueObject element = null;
                            if (_mqttQueue.Count == 0)
                            {
                                break;
                            }
                            if (_mqttQueue.TryDequeue(out element))
                            {
                                if (element != null)
                                {
                                    if (_mqtt != null)
                                    {
                                        if (_mqtt.IsConnected)
                                        {
                                            // Published with QoS at-least-once; the retain flag
                                            // comes from the component's MqttRetain setting.
                                            _mqtt.Publish(element.Topic, element.Raw, MqttQualityOfServiceLevel.AtLeastOnce, this._Property_MqttRetain);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // The running flag is reset under the lock even after an exception, so a later
                    // call can start a new worker.
                    lock (mqttQueueRunningLock)
                    {
                        mqttQueueRunning = false;
                    }

                });
            }

            
        }

        /// <summary>
        /// Pairs a topic with its encoded payload while it waits in the queue.
        /// </summary>
        private class MqttQueueObject
        {
            public string Topic;
            public byte[] Raw;

            public MqttQueueObject(string topic, byte[] raw)
            {
                Topic = topic;
                Raw = raw;
            }
        }

        #endregion 

        #region FTP Client
        /// <summary>
        /// Chooses the client type from the user-defined connection: SFTP wins over the encryption
        /// flags, no encryption gives plain FTP, otherwise the explicit flag picks explicit or
        /// implicit FTPS.
        /// </summary>
        private void SetFtpClient()
        {
            ClientType ct;
            if (this._Property_UserDefinedFtpConnection.UseSftp)
            {
                ct = ClientType.SFTP;
            }
            else if (!this._Property_UserDefinedFtpConnection.UseEncryption)
            {
                ct = ClientType.FTP;
            }
            else if (this._Property_UserDefinedFtpConnection.EncryptionExplicit)
            {
                ct = ClientType.FTPSExplicit;
            }
            else
            {
                ct = ClientType.FTPSImplicit;
            }

            string server = this._Property_UserDefinedFtpConnection.Server;
            int port = this._Property_UserDefinedFtpConnection.Port;
            string username = this._Property_UserDefinedFtpConnection.UserName;
            string password = this._Property_UserDefinedFtpConnection.Password;
            bool acceptCert = this._Property_UserDefinedFtpConnection.AcceptAnyCert;

            // The client captures the settings as they are now; UploadData only calls this when no
            // client exists, so later setting changes need a new call.
            this._FtpClient = new FtpClient(ct, server, port, username, password, acceptCert);
        }

        /// <summary>
        /// Uploads a file either by HTTP or, when a user-defined FTP connection is enabled, by FTP,
        /// and returns the resulting URL; on failure the error text is printed to the debug output.
        /// </summary>
        public bool UploadData(string fileName, out string url, string contentType = "text/csv")
        {
            bool ok = false;
            // The target name is prefixed with the component id: for compId 7 and "C:\tmp\a.csv"
            // it becomes "ocpp(7)_a.csv".
            string fileNameTargetProject = "ocpp(" + this.compId + ")_" + System.IO.Path.GetFileName(fileName) ;
            string errorMessage = "";
            url = "";
            if (!this._Property_UseUserDefinedFtpConnection)
            {

                // The HTTP upload also passes the solution id and the content type (CSV by
                // default).
                ok = UploadHelper.UploadFileHttp(fileName, fileNameTargetProject, this.componentNameData, out url, out errorMessage, Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.GetSolutionID().ID.ToString(), contentType);
            }
            else
            {
                try
                {
                    if (this._FtpClient == null)
                    {
                        SetFtpClient();
                    }

                    // The upload delay is read from settings only on a server; elsewhere it stays
                    // 0.
                    int delay = 0;
                    if (Sydefen.Definitions.AppFunctions.IsServer())
                    {
                        delay = ServerConfigSettingsManager.Singleton.GetEsankeyUploadDelay();
                    }

                    ok = UploadHelper.UploadFileFtp(this._FtpClient, fileName, fileNameTargetProject, "", this.componentNameData, delay, out url, out errorMessage, this._Property_UseUserDefinedFtpConnection ? this._Property_UserDefinedFtpConnection.SubFolder : null);

                }
                catch (Exception ex)
                {
                    // Setup and send exceptions are turned into an error message and a false
                    // result instead of propagating.
                    errorMessage = "Error setup FTP connection/sending per FTP: " + ex.Message;
                    ok = false;
                }
            }
            if (!ok)
            {
                PrintMessageToDebugSp(errorMessage, true, false);
            }
            return ok;
        }

        #endregion

        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// License value is 150 per channel used in the project, for example 4 used channels give
        /// 600.
        /// </summary>
        public override int GetComponentLicenseValue()
        {

            int numberOfUsedChannels = _Property_Channels.Values.Cast<OCPPChannel>().Where(channel => channel.UseInProject).Count();
            return 150 * numberOfUsedChannels;
        }


        #region IDataStoreAccess

        /// <summary>
        /// Identifier is "OcppDB" plus the auto-increment id, for example id 3 gives "OcppDB3".
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "OcppDB" + this.AutoIncrementID.ToString();
        }

        /// <summary>
        /// The database wrapper is initialized with the same auto-increment id that names the data
        /// store.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            this._DB.Initialize(this.AutoIncrementID.ToString(), acc);
        }

        public void DisconnectFromDataStore()
        {
            this._DB.Uninitialize();
        }
        #endregion




    }
}
