/*
 * Runs once every other component is on: it publishes configuration values and counters to shared
 * properties, then goes through each channel used in the project. For each of those channels it
 * pushes station and per-connector values to shared properties, MQTT and the charge station
 * bridge, and rebuilds or creates charge power plots from files in the history tmp folder. It then
 * merges station names from the database into the known-station table and, if the driver is
 * active, starts OCPP communication on a background task. SetSp writes a shared property and
 * mirrors it to MQTT. The history helpers build CSV paths under the service folder and rename
 * files that use the older naming to the newer one before returning the path.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// OCPP component for managing charging stations.
    /// </summary>
    public partial class OCPPComponent
    : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Initializes the component after all other components are initialized. 
        /// Sends initial values to shared properties and starts OCPP communication tasks.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            compId = ID.ToString();
            compName = Name.ToString();
            MqttBaseTopic = _Property_MqttBaseTopic;

            SetSp(_spInOutDriverOnOff, DriverActivated);
            GenerateResourceListForCalendar();
            SendDataToCalendarEditor();

            _LocalIp = _Property_Connection.LocalIp;

            // Configure shared properties
            SetSp(_spOutStationCountTotal, GetTotalStationCount()); ;
            SetSp(_spOutStationCountOnline, 0);
            SetSp(_spOutChargePointCountTotal, GetTotalChargePointCount());
            SetSp(_spOutChargePointCountOnline, 0);
            SetSp(_spOutChargePointCountTotalNotAvailable, GetTotalChargePointCount());
            SetSp(_spOutChargePointCountAvailable, 0);
            SetSp(_spOutChargePointCountOccupied, 0);
            SetSp(_spOutChargePointCountCharging, 0);

            SetSp(_spInOutAdminMail, _Property_SendMailsConfiguration.MailAddresses_Admin);
            SetSp(_spInOutAlternativeMail, _Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative);

            SetSp(_spInOutLocalIp, _LocalIp);
            SetSp(_spOutCurrentTagListVersion, ListVersion);
            SetSp(_spInOutMailerActive, _Property_EnableMailer);
            SetSp(_spInOutSendMailsToUserOnTxDone, _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
            SetSp(_spInOutSendMailsToUserOnSuspend, _Property_SendMailsConfiguration.SendToUsersOnSuspend);

            // knownStations holds channel names for the duplicate check against database entries
            // further down. knownStationsSp builds a tab-separated table whose header row is
            // "Id\tName", followed by one row per station with the id first and the name second.
            List<string> knownStations = new List<string>();
            List<string> knownStationsSp = new List<string>(); // To be send to the SharedProperty to be used in scenario configuration
            knownStationsSp.Add("Id\tName");
            // Both collections are cleared so that a repeated call rebuilds them from the current
            // channel configuration instead of adding to earlier contents.
            _activatedStations.Clear();
            KnownChargeStationsOcpp.Clear();

            foreach (OCPPChannel channel in _Property_Channels.Values)
            {
                if (channel.UseInProject == true)
                {
                    if (knownStations.Contains(channel.Name) == false)
                        knownStations.Add(channel.Name);
                    // Only the first channel with a given name and a non-empty station id enters
                    // the map. The table row below is still added for duplicate names and empty
                    // ids.
                    if (KnownChargeStationsOcpp.ContainsKey(channel.Name) == false && string.IsNullOrEmpty(channel.StationId) == false)
                        KnownChargeStationsOcpp.Add(channel.Name, channel.StationId);
                    knownStationsSp.Add(channel.StationId + "\t" + channel.Name);

                    // The list is changed only while locked on itself. A station id is added only
                    // when the station is switched on and the id is not yet present, so each id
                    // appears at most once.
                    lock (_activatedStations)
                    {
                        try
                        {
                            if ((channel.StationOnOff == true) && (_activatedStations.Contains(channel.StationId) == false))
                                _activatedStations.Add(channel.StationId);
                        }
                        catch { }
                    }

                    // Per-channel shared properties are looked up by an internal name built from
                    // the channel name plus a suffix. SetSp ignores a null lookup result, so a
                    // property that does not exist is skipped without error.
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixNumberOfConnectors")), channel.NumberOfConenctors);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDefinedStationId")), channel.StationId);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStationOnOff")), channel.StationOnOff);
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAuthorizationActive")), channel.AuthorizationActive);

                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOverrideBackendLocalAuthorization")), channel.LocalAuthorization);

                    // Passing false selects the base history folder rather than the current
                    // month's folder. As a side effect, an old-style "<id>.csv" file there is
                    // renamed to "Station <id>.csv".
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixHistory")), GetHistoryFileName_Station(channel, false));


                    // Connectors are numbered from 1 up to NumberOfConenctors inclusive, so a
                    // channel with zero connectors skips all per-connector work.
                    for (int i = 1; i <= channel.NumberOfConenctors; i++)
                    {
                        // The phase rotation for each connector is wrapped as a DLM configuration
                        // command and is written only to the shared property: sendToMqtt is false.
                        var data = new DLMStationData(DLMStationData.DlmDataSender.OCPP, channel.StationId, i)
                        {
                            Command = DLMStationData.DlmDataCommand.ConfigurePhaseRotation,
                            Parameter = channel.ExtendedSettingsToUse.PhaseRotation
                        };

                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDlm", i)), data, true, false); // Dont send to MQTT
                        UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "FirstTransactionTimestamp", i), channel.GetFirstTransactionTimestamp(i));
                        UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "LastTransactionTimestamp", i), channel.GetLastTransactionTimestamp(i));
                        UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeter", i), channel.GetTotalEnergy(i, false));

                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.TotalEnergyMeter, channel.GetTotalEnergy(i, false));
                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.TotalEnergyMeterReal, channel.GetTotalEnergy(i, true));
                        // Availability is read from connector i but sent under the
                        // connector-independent identifier. It is therefore sent once per
                        // connector, and the last connector's value is the last one sent.
                        SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.Availability, channel.GetEnabled(i));

                        UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeterReal", i), channel.GetTotalEnergy(i, true));

                        // Plot handling runs only when plot generation is enabled. The whole block
                        // sits in a try that swallows exceptions, so a failure leaves this
                        // connector's plot as it was and the loop continues.
                        if (_Property_GeneratePlots == true)
                        {
                            try
                            {

                                // The flag starts true so that an empty plot file that already
                                // exists counts as usable. Only when the file is missing is it
                                // generated, and then the flag takes the generation result.
                                bool emptyImageGeneratedAndPublished = true; // Default = no error
                                string emptyImageFilename = channel.GenerateChargePowerPlotEmptyFileName(ID, i);

                                if (File.Exists(emptyImageFilename) == false)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Create empty charge power plot", false, true, 1);
                                    // Create empty plot
                                    emptyImageGeneratedAndPublished = GenerateChargePowerPlot(channel, i, out emptyImageFilename, "", false, emptyImageFilename);
                                }


                                // Check for existing last transaction power history (when service was restartet / recovered)
                                string plotDataFilePath = Sydefen.Definitions.Paths.PathDef.SydefenServiceFolder + @"\" + HistorySubfolder + @"\tmp\" + channel.Name + "(" + i + ")_transactionChargePower.csv";
                                // The data file path has the form <service
                                // folder>\<HistorySubfolder>\tmp\<channel
                                // name>(<connector>)_transactionChargePower.csv. For example,
                                // channel "Garage" connector 2 uses
                                // "Garage(2)_transactionChargePower.csv".
                                bool imageGeneratedAndPublished = false;
                                string imageFilename = "";

                                if (File.Exists(plotDataFilePath))
                                {
                                    try
                                    {

                                        // A line is either "timestamp;power", in which case the
                                        // real power is stored as 0, or
                                        // "timestamp;simulated;real". Lines whose fields fail to
                                        // parse are skipped without a message, and only lines with
                                        // another field count are logged as invalid.
                                        List<string> history = File.ReadAllLines(plotDataFilePath).ToList();

                                        if (history.Count > 0)
                                        {
                                            // The stored data points are reset only when the file
                                            // has lines, so an empty file leaves the channel's
                                            // existing data untouched.
                                            channel.ResetChargePowerData(i);
                                            foreach (string line in history)
                                            {
                                                string[] lineParts = line.Split(';');
                                                if (lineParts.Length == 2)
                                                {
                                                    if ((DateTime.TryParse(lineParts[0], out DateTime timestamp)) && (double.TryParse(lineParts[1], out double chargePower)))
                                                    {
                                                        channel.AddChargePowerDataPoint(i, chargePower, 0, timestamp);
                                                    }
                                                }
                                                else if (lineParts.Length == 3)
                                                {

                                                    if ((DateTime.TryParse(lineParts[0], out DateTime timestamp)) && (double.TryParse(lineParts[1], out double simulatedChargePower)) && (double.TryParse(lineParts[2], out double realChargePower)))
                                                    {
                                                        channel.AddChargePowerDataPoint(i, simulatedChargePower, realChargePower, timestamp);
                                                    }
                                                }
                                                else
                                                {
                                                   PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Invalid line: " + line, false, false, 1);
                                                }
                                            }

                                            // The plot is drawn from the replayed points. Its
                                            // result decides below whether this plot or the empty
                                            // one is published.
                                            imageGeneratedAndPublished = GenerateChargePowerPlot(channel, i, out imageFilename, "", false); 
                                            PrintMessageToDebugSp($"{GetDebugHeader(channel, i)} (Plots) Found last transaction power data file for {channel.Name}({i}) with {history.Count} lines. Creating charge power plot ({imageFilename}) result: {imageGeneratedAndPublished}", false, true, 1);
                                        }
                                        else
                                        {
                                            PrintMessageToDebugSp($"{GetDebugHeader(channel, i)} (Plots) Found last transaction power data file for {channel.Name}({i}) with no lines: {plotDataFilePath}", false, false, 1);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Exception reading/processing file <" + plotDataFilePath +">: " + ex.Message, false, false, 1);
                                    }
                                }
                                else
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Last transaction power data file for not found: " +  plotDataFilePath, false, false, 1);
                                }

                                // The restored transaction plot is preferred, and the empty plot
                                // is the fallback. If neither is usable, nothing is published and
                                // the connector keeps whatever plot it already had.
                                if (imageGeneratedAndPublished)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Publish last transaction power plot.", false, false, 1);
                                    PublishImage(imageFilename, out string url);
                                    channel.SetChargePowerPlot(i, imageFilename, url);
                                }
                                else if (emptyImageGeneratedAndPublished)
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(channel, i) + " (Plots) Publish empty power plot.", false, false, 1);
                                    PublishImage(emptyImageFilename, out string url);
                                    channel.SetChargePowerPlot(i, emptyImageFilename, url);
                                }
                            }
                            catch { }
                        }

                        // This runs whether or not plots are enabled and sends the channel's
                        // current plot file and URL. The two shared property names below carry no
                        // connector index, so on a multi-connector station each iteration
                        // overwrites the previous value.
                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargePowerPlot, channel.GetChargePowerPlot(ID, i, false));
                        SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargePowerPlotUrl, channel.GetChargePowerPlot(ID, i, true));
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlot"))?.SendValue(channel.GetChargePowerPlot(ID, i, false));
                        SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlotHttp"))?.SendValue(channel.GetChargePowerPlot(ID, i, true));
                    }

                    // Station-wide values are sent once per channel, after all of its connectors.
                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DcNotAcSystem, channel.ExtendedSettingsToUse.ConvertDC2AC);
                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.AuthorizationRequired, channel.AuthorizationActive);

                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.StationIdentifier, channel.StationId);
                    SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.StationEnabled, channel.StationOnOff);

                }
            }
           

            // Database entries whose key matches no configured channel name are appended, marked
            // with OldStationsPrefix. The dictionary value is placed in the first column and the
            // key in the second. Matching uses Equals, so it is case-sensitive, and empty keys are
            // never added.
            var knownStations2 = _DB.GetStationNames();
            if (knownStations2 != null)
            {
                foreach (string stationCVId in knownStations2.Keys)
                {
                    bool stationIdAlreadyKnows = false;
                    if (string.IsNullOrEmpty(stationCVId) == false)
                    {
                        foreach (string station in knownStations)
                        {
                            if (stationCVId.Equals(station))
                            {
                                stationIdAlreadyKnows = true;
                                break;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(stationCVId) == false && stationIdAlreadyKnows == false)
                    {
                        knownStations.Add(stationCVId);
                        knownStationsSp.Add(OldStationsPrefix + knownStations2[stationCVId] + "\t" + stationCVId);
                    }
                }
            }

            // The table is sent directly instead of through SetSp, so it is not mirrored to MQTT.
            // Rows are joined with Environment.NewLine, while the activated list below is joined
            // with a fixed "\r\n".
            _spOutKnownStationNames.SendValue(string.Join(Environment.NewLine, knownStationsSp));

            SetSp(_spOutActivatedStations, string.Join("\r\n", _activatedStations));

            // Messages collected in LoadDebugMessages are replayed to the debug output at this
            // point.
            foreach (string loadDebugMessage in LoadDebugMessages)
            {
                PrintMessageToDebugSp(loadDebugMessage);
            }

            // For each meter, the last-period consumption and the last-period meter value are
            // published where the matching properties exist, and then UpdateMeterData refreshes
            // the meter.
            foreach (OCPPMeter meter in _Property_Meters.Values)
            {
                var sp_consumption = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterConsumptionLastPeriod"));
                sp_consumption?.SendValue(meter.LastPeriodConsumption);

                var sp_meterSet = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterSetLastPeriodValue"));
                sp_meterSet?.SendValue(meter.LastPeriodMeterValue);

                UpdateMeterData(meter);

            }

            // Each proxy backend publishes its local authorization, backend-required and fully
            // transparent flags, and properties that do not exist are skipped by the
            // null-conditional call.
            foreach (OCPPProxyConfig proxyBackend in _Property_ProxyBackends.Values)
            {
                var sp_LocalAuthorization = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxyBackend.Name, "SpNameSuffixBackendLocalAuthorization"));
                sp_LocalAuthorization?.SendValue(proxyBackend.LocalAuthorization);

                var sp_BackendRequired = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxyBackend.Name, "SpNameSuffixBackendRequired"));
                sp_BackendRequired?.SendValue(proxyBackend.BackendRequired);

                var sp_FullTransparent = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetProxySpNameFromChannelName(proxyBackend.Name, "SpNameSuffixBackendTransparent"));
                sp_FullTransparent?.SendValue(proxyBackend.FullTransparentProxy);

            }

            // InitOCPP runs on a thread-pool task while this thread blocks for 5 seconds before
            // calling SendKnownIdTags. The task is never awaited, so if InitOCPP takes longer than
            // that, the id tags are sent before it finishes.
            if (DriverActivated == true)
            {
                SendUserListToSp();
                
                // First start OCPP
                Task.Factory.StartNew(() =>
                {
                    InitOCPP();
                });

                // Then try to send list of known transactions
                Thread.Sleep(5000);
                SendKnownIdTags();
                
            }

        }

        /// <summary>
        /// A null property is ignored. sendToSP and sendToMqtt choose the targets independently.
        /// The MQTT topic comes from TranslateSp, and a null topic skips MQTT; otherwise '/'
        /// becomes '\' and '#' becomes '/', so "a/b#c" turns into "a\b/c". Exceptions are logged
        /// with all inner messages and not rethrown, so callers continue.
        /// </summary>
        private void SetSp(SharedProperty sp, object value, bool sendToSP = true, bool sendToMqtt = true)
        {
            if (sp != null)
            {
                try 
                {
                    if (sendToSP == true)
                        sp.SendValue(value);

                    if (sendToMqtt == true && _mqtt != null)
                    {
                        string topic = TranslateSp(sp.Name, sp.Name);
                        if(topic != null) 
                        {
                            topic = topic.Replace(@"/", @"\").Replace("#", @"/");
                            _mqtt_Send(topic, value);
                        }
                    }
                    
                }
                catch(Exception ex)
                {
                    PrintMessageToDebugSp("(Exception) in the SetSp(): " + ExceptionHelper.GetaAllMessages(ex));
                }
            }
        }

        /// <summary>
        /// A station counts only if it is used in the project and switched on, the same filter
        /// GetTotalChargePointCount uses.
        /// </summary>
        private int GetTotalStationCount()
        {
            int count = 0;
            foreach (OCPPChannel channel in _Property_Channels.Values)
            {
                if ((channel.UseInProject == true) && (channel.StationOnOff == true))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Sums NumberOfConenctors over the same stations GetTotalStationCount counts. Enabled
        /// stations with 2 and 3 connectors plus a disabled station with 4 give 5.
        /// </summary>
        private int GetTotalChargePointCount()
        {
            int count = 0;
            foreach (OCPPChannel channel in _Property_Channels.Values)
            {
                if ((channel.UseInProject == true) && (channel.StationOnOff == true))
                    count += channel.NumberOfConenctors;
            }
            return count;
        }

        // Retrieves the history file name for a given station ID
        private string GetHistoryFileName_Station(OCPPChannel channel, bool monthly)
        {
            // The monthly path uses the current year and month from DateTime.Now. An old
            // "<path>\<id>.csv" is moved to "<path>\Station <id>.csv". Any move failure, such as
            // the new file already existing, is swallowed and the new path is returned anyway. For
            // id "CP01", non-monthly, the result is "...\OCPP\History\Station CP01.csv".
            var path = monthly 
                ? GetHistoryPath(DateTime.Now.Year, DateTime.Now.Month) 
                : GetHistoryPath();

            var newPath = path + @"\Station " + channel.StationId + ".csv";
            string oldPath = path + @"\" + channel.StationId + ".csv";

            if (File.Exists(oldPath))
            {
                try
                {
                    File.Move(oldPath, newPath);
                }
                catch { } 
            }
            return newPath;
        }

        // Retrieves the history file name for a given user and idTag
        private string GetHistoryFileName_User(string user, string idTag, int year = -1, int month = -1)
        {
            // An empty or null user becomes "unknown". The month alone decides between the monthly
            // and base folder, but GetHistoryPath also needs a year. A month with year -1
            // therefore still yields the base folder. Old files named "<user>_<idTag>.csv" are
            // renamed to "User <user> (idTag <idTag>).csv", with move failures swallowed.
            if (string.IsNullOrEmpty(user))
               user = "unknown";

            var path = month != -1 
                ? GetHistoryPath(year, month) 
                : GetHistoryPath();

            var newPath = path + @"\User " + user + " (idTag " + idTag + ").csv";
            string oldPath = path + @"\" + user + "_" + idTag + ".csv";

            if (File.Exists(oldPath))
            {
                try
                {
                    File.Move(oldPath, newPath);
                }
                catch { }
            }
            return newPath;
        }

        // Retrieves the history file name for all transactions
        private string GetHistoryFileName_AllTransactions(bool monthly)
        {
            // Unlike the station and user variants, no older file name is checked or renamed here.
            var path = monthly 
                ? GetHistoryPath(DateTime.Now.Year, DateTime.Now.Month) 
                : GetHistoryPath();

            var newPath = path + @"\allTransactions.csv";
            

            return newPath;
        }

        /// <summary>
        /// Returns the history folder path, optionally for a given year and month.
        /// </summary>
        private string GetHistoryPath(int year = -1, int month = -1)
        {
            // Both year and month must differ from -1 to add the subfolders. The numbers are not
            // zero-padded, so month 3 gives a "\3" folder, not "\03".
            string fileName = PathDef.SydefenServiceFolder + @"\OCPP\History";

            if(year != -1 && month != -1)
            {
                fileName += $"\\{year}\\{month}";
            }

            return fileName;
        }

    }

}
