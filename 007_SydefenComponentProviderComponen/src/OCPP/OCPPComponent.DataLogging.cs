/*
 * Saves and restores the OCPP component's runtime state between program starts, and maintains its
 * transaction history. ExportRuntimeData writes meter readings, per-channel transaction timestamps
 * and ids, list versions, local id lists and energy counters as one "Key:payload" text line per
 * section. ImportRuntimeData reads those lines back into the existing meter and channel objects,
 * matching entries by name, and passes each section's key to RuntimeValuesStore after applying it.
 * RecreateLogfiles reads every row from _DB, moves the old history folder aside and rewrites the
 * history files through _historyLogger. ExportDatabase and ImportDatabase copy database rows to
 * and from a text file, and ClearDatabase empties the database. No method lets an exception reach
 * its caller; the two export methods signal failure only through a false return value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.ComponentProvider.Components.OCPP;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Database.OCPP;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region data logging

        /// <summary>
        /// parses a file that contains 'real exported runtime data' that has been imported 
        /// and restores it to the liveRuntimeData
        /// </summary>
        /// <param name="runtimeFilename"></param>
        private void ImportRuntimeData(string runtimeFilename)
        {
            // Any exception anywhere in the import, including a missing file or a malformed line,
            // lands in the single catch below. Sections after the failing line are not applied,
            // while sections before it stay applied and have already been passed to
            // RuntimeValuesStore.
            try
            {
                // Each line holds one section. Lines may appear in any order, and a line whose key
                // matches none of the branches below is ignored without a message.
                List<string> lines = File.ReadAllLines(runtimeFilename).ToList();

                foreach (string line in lines)
                {
                    // Only the first ':' splits key from payload, so the payload may contain
                    // further colons, which the timestamp sections need. A line with no ':' gives
                    // -1 here, Substring then throws, and the whole import stops at that line.
                    int i = line.IndexOf(":");
                    string key = line.Substring(0, i);
                    i++;
                    string parameterData = line.Substring(i, line.Length - i);

                    // The payload has the form "Name=value;Name=value", and each value is the
                    // reading times 1000 as a whole number, as ExportRuntimeData writes it. For
                    // example, "M1=12345" sets meter M1 to 12.345.
                    if (key.Equals("ExternalMeterCurrentValues"))
                    {
                        string[] meters = parameterData.Split(';');
                        foreach (string meter in meters)
                        {
                            // Pairs that do not split into exactly two parts are skipped. This
                            // includes the single empty string produced by an empty payload.
                            string[] parms = meter.Split('=');
                            if (parms.Length == 2)
                            {
                                // Meters are found by a linear, case-sensitive name search over a
                                // snapshot of the values. Only the first meter with that name is
                                // updated, and pairs naming no existing meter are dropped.
                                foreach (OCPPMeter m in _Property_Meters.Values.ToList())
                                {
                                    if (parms[0].Equals(m.Name))
                                    {
                                        long v;
                                        // An unparsable number leaves the meter's value unchanged.
                                        // The break only leaves the meter search, so the next pair
                                        // is still processed.
                                        if (!long.TryParse(parms[1], out v))
                                            break;
                                        // Dividing by 1000.0 reverses the thousandths scaling
                                        // applied on export.
                                        m.CurrentMeterValue = (v / 1000.0);
                                        break;
                                    }
                                }
                            }
                        }
                        // Called once per recognised section after all its pairs are handled, even
                        // when no pair matched a meter.
                        this.RuntimeValuesStore("ExternalMeterCurrentValues");
                    }
                    else if (key.Equals("ExternalMeterLastPeriodConsumption"))
                    {
                        // Uses the same "Name=value" layout and thousandths scaling as the
                        // current-values section, but fills LastPeriodConsumption.
                        string[] meters = parameterData.Split(';');
                        foreach (string meter in meters)
                        {
                            string[] parms = meter.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPMeter m in _Property_Meters.Values.ToList())
                                {
                                    if (parms[0].Equals(m.Name))
                                    {
                                        long value;
                                        if (!long.TryParse(parms[1], out value))
                                            break;
                                        m.LastPeriodConsumption = (value / 1000.0);
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("ExternalMeterLastPeriodConsumption");
                    }
                    else if (key.Equals("ExternalMeterLastPeriodValues"))
                    {
                        // Uses the same layout and scaling again, this time for
                        // LastPeriodMeterValue.
                        string[] meters = parameterData.Split(';');

                        foreach (string meter in meters)
                        {
                            string[] parms = meter.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPMeter m in _Property_Meters.Values.ToList())
                                {
                                    if (parms[0].Equals(m.Name))
                                    {
                                        long value;
                                        if (!long.TryParse(parms[1], out value))
                                        {
                                            break;
                                        }

                                        m.LastPeriodMeterValue = (value / 1000.0);
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("ExternalMeterLastPeriodValues");
                    }
                    else if (key.Equals("FirstTransactionTimestamps"))
                    {
                        // The payload has the form "Channel:1=ts,2=ts;Channel2:1=ts". Connector
                        // numbers start at 1, and each timestamp is parsed back with
                        // DateTime.TryParse.
                        string[] channelData = parameterData.Split(';');

                        foreach (string data in channelData)
                        {
                            // Within each channel block, the first ':' separates the channel name
                            // from its connector list; later colons belong to the time values. A
                            // block with no ':' throws and ends the whole import, and a channel
                            // name containing ':' is cut short and then matches no channel.
                            i = data.IndexOf(":");
                            string chName = data.Substring(0, i);
                            i++;
                            string connData = data.Substring(i, data.Length - i);
                            // A channel exported with zero connectors arrives as "Name:", which
                            // yields one empty entry that the length check below skips.
                            string[] conns = connData.Split(',');

                            foreach (string conn in conns)
                            {
                                string[] entries = conn.Split('=');
                                if (entries.Length == 2)
                                {
                                    foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                    {
                                        if (chName.Equals(ch.Name))
                                        {
                                            int txN;
                                            DateTime txTS;
                                            // Both the connector number and the timestamp must
                                            // parse. If either fails, only this connector is
                                            // skipped and the channel keeps its previous value.
                                            if (!int.TryParse(entries[0], out txN) || !DateTime.TryParse(entries[1], out txTS))
                                                break;
                                            ch.SetFirstTransactionTimestamp(txN, txTS);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("FirstTransactionTimestamps");
                    }
                    else if (key.Equals("LastTransactionTimestamps"))
                    {
                        // Uses the same channel and connector layout as
                        // FirstTransactionTimestamps, but the parsed pair goes to
                        // SetLastTransactionTimestamp.
                        string[] channelData = parameterData.Split(';');

                        foreach (string data in channelData)
                        {
                            i = data.IndexOf(":");
                            string chName = data.Substring(0, i);
                            i++;
                            string connData = data.Substring(i, data.Length - i);
                            string[] conns = connData.Split(',');

                            foreach (string conn in conns)
                            {
                                string[] entries = conn.Split('=');
                                if (entries.Length == 2)
                                {
                                    foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                    {
                                        if (chName.Equals(ch.Name))
                                        {
                                            int connNr;
                                            DateTime txTS;
                                            if (!int.TryParse(entries[0], out connNr) || !DateTime.TryParse(entries[1], out txTS))
                                                break;
                                            ch.SetLastTransactionTimestamp(connNr, txTS);
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        this.RuntimeValuesStore("LastTransactionTimestamps");
                    }
                    else if (key.Equals("KnownStationsHistory"))
                    {
                        // The payload is a flat "key=value;key=value" list, as written from
                        // KnownStationsHistory.
                        string[] keyValues = parameterData.Split(';');

                        // The history is emptied before refilling, so the imported section
                        // replaces the current contents rather than merging with them. This holds
                        // even when every pair turns out malformed and nothing is added.
                        KnownStationsHistory.Clear();

                        foreach (string data in keyValues)
                        {
                            string[] keyIn = data.Split('=');

                            if (keyIn.Length == 2)
                                KnownStationsHistory.Add(keyIn[0], keyIn[1]);
                        }
                        this.RuntimeValuesStore("KnownStationsHistory");
                    }
                    else if (key.Equals("LastGlobalTransactionId"))
                    {
                        // This section holds a single value, not a list. When the value does not
                        // parse, both the assignment and the store call are skipped.
                        long val;
                        if (long.TryParse(parameterData, out val))
                        {
                            LastGlobalTransactionId = val;
                            this.RuntimeValuesStore("LastGlobalTransactionId");
                        }
                    }
                    else if (key.Equals("LastTransactionIds"))
                    {
                        // Holds one "Channel=id" pair per channel, and each id must fit an int to
                        // reach SetLastTransactionId.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            string[] parms = data.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                {
                                    if (parms[0].Equals(ch.Name))
                                    {
                                        int v;
                                        if (!int.TryParse(parms[1], out v))
                                            break;
                                        ch.SetLastTransactionId(v);
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("LastTransactionIds");
                    }
                    else if (key.Equals("ListVersion"))
                    {
                        // Holds a single int and is handled like LastGlobalTransactionId: nothing
                        // is set or stored unless it parses.
                        int val;
                        if (int.TryParse(parameterData, out val))
                        {
                            ListVersion = val;
                            this.RuntimeValuesStore("ListVersion");
                        }
                    }
                    else if (key.Equals("PerChannelGlobalListVersions"))
                    {
                        // Holds "Channel=number" pairs that go into each matching channel's
                        // GlobalListVersion.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            string[] parms = data.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                {
                                    if (parms[0].Equals(ch.Name))
                                    {
                                        int v;
                                        if (!int.TryParse(parms[1], out v))
                                            break;
                                        ch.GlobalListVersion = v;
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("PerChannelGlobalListVersions");
                    }
                    else if (key.Equals("PerChannelLocalListVersions"))
                    {
                        // Uses the same pair layout as the global versions, but the numbers go
                        // into StationListVersion.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            string[] parms = data.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                {
                                    if (parms[0].Equals(ch.Name))
                                    {
                                        int v;
                                        if (!int.TryParse(parms[1], out v))
                                            break;
                                        ch.StationListVersion = v;
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("PerChannelLocalListVersions");
                    }
                    else if (key.Equals("PerChannelLists"))
                    {
                        // The payload has the form "Channel=id1,id2;Channel2=id3". Ids are
                        // separated by ',' inside a channel and channels by ';'.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            string[] parms = data.Split('=');
                            if (parms.Length == 2)
                            {
                                foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                {
                                    if (parms[0].Equals(ch.Name))
                                    {
                                        // The channel's list is cleared before refilling, so it
                                        // ends up holding exactly the imported ids. Empty ids,
                                        // from an empty list or doubled commas, are not added, so
                                        // "Name=" leaves the channel with an empty list.
                                        ch.LocalIds.Clear();
                                        List<string> ids = parms[1].Split(',').ToList();
                                        foreach (string id in ids)
                                            if (!string.IsNullOrEmpty(id))
                                                ch.LocalIds.Add(id);
                                        break;
                                    }
                                }
                            }
                        }
                        this.RuntimeValuesStore("PerChannelLists");
                    }
                    else if (key.Equals("TotalEnergyAtReset"))
                    {
                        // Uses the same channel and connector layout as the timestamp sections,
                        // but both sides must parse as 32-bit ints. A larger energy value fails
                        // TryParse, and that connector keeps its previous value.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            i = data.IndexOf(":");
                            string chName = data.Substring(0, i);
                            i++;
                            string connData = data.Substring(i, data.Length - i);
                            string[] conns = connData.Split(',');

                            foreach (string conn in conns)
                            {
                                string[] entries = conn.Split('=');
                                if (entries.Length == 2)
                                {
                                    foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                    {
                                        if (chName.Equals(ch.Name))
                                        {
                                            int connNr;
                                            int v;
                                            if (!int.TryParse(entries[0], out connNr) || !int.TryParse(entries[1], out v))
                                                break;
                                            ch.SetTotalEnergyAtReset(connNr, v);
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        this.RuntimeValuesStore("TotalEnergyAtReset");
                    }
                    else if (key.Equals("TotalEnergyMeters"))
                    {
                        // Uses the same layout and int parsing as TotalEnergyAtReset, but applies
                        // the values through SetTotalEnergy.
                        string[] channelData = parameterData.Split(';');
                        foreach (string data in channelData)
                        {
                            i = data.IndexOf(":");
                            string chName = data.Substring(0, i);
                            i++;
                            string connData = data.Substring(i, data.Length - i);
                            string[] conns = connData.Split(',');

                            foreach (string conn in conns)
                            {
                                string[] entries = conn.Split('=');
                                if (entries.Length == 2)
                                {
                                    foreach (OCPPChannel ch in _Property_Channels.Values.ToList())
                                    {
                                        if (chName.Equals(ch.Name))
                                        {
                                            int connNr;
                                            int v;
                                            if (!int.TryParse(entries[0], out connNr) || !int.TryParse(entries[1], out v))
                                                break;
                                            ch.SetTotalEnergy(connNr, v);
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        this.RuntimeValuesStore("TotalEnergyMeters");
                    }
                }
            }
            catch (Exception e)
            {
                // Only the first error is reported, and values applied before it remain in place.
                PrintMessageToDebugSp("Error importing runtime data: " + e.Message, true, false, 1);
            }
        }

        /// <summary>
        /// exports live runtime data that is kept between program starts
        /// </summary>
        /// <param name="runtimeFilename">file the runtime data is written to</param>
        /// <param name="printVerboseOnly">whether the success message is printed in verbose mode only</param>
        /// <returns></returns>
        private bool ExportRuntimeData(string runtimeFilename, bool printVerboseOnly = false)
        {
            // Stays false unless the whole file was written.
            bool exported = false;
            try
            {
                // Builds the file in memory as fourteen "Key:payload" lines in a fixed order.
                // Every key written here has a matching branch in ImportRuntimeData.
                List<string> runtimeDataList = new List<string>();
                List<string> data = new List<string>();

                foreach (OCPPMeter cm in _Property_Meters.Values)
                {
                    // Readings are kept as thousandths in a long, and the cast truncates toward
                    // zero. For example, 12.3456 becomes 12345 and reads back as 12.345.
                    data.Add(string.Format(@"{0}={1}", cm.Name, (long)(cm.CurrentMeterValue * 1000d)));
                }
                runtimeDataList.Add("ExternalMeterCurrentValues:" + string.Join(";", data));

                // Each section starts a new list, so payloads of different sections do not mix.
                data = new List<string>();
                foreach (OCPPMeter cm in _Property_Meters.Values)
                {
                    data.Add(string.Format(@"{0}={1}", cm.Name, (long)(cm.LastPeriodConsumption * 1000)));
                }
                runtimeDataList.Add("ExternalMeterLastPeriodConsumption:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPMeter cm in _Property_Meters.Values)
                {
                    data.Add(string.Format(@"{0}={1}", cm.Name, (long)(cm.LastPeriodMeterValue * 1000)));
                }
                runtimeDataList.Add("ExternalMeterLastPeriodValues:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    List<string> ids = new List<string>();
                    // Connectors are numbered from 1 up to and including NumberOfConenctors. A
                    // channel with zero connectors produces "Name:" with nothing after it.
                    for (int i = 1; i <= ch.NumberOfConenctors; i++)
                    {
                        ids.Add(string.Format(@"{0}={1}", i, ch.GetFirstTransactionTimestamp(i)));
                    }
                    // The import splits on ';', then on the first ':', then on ',', then on '=',
                    // so a channel name containing any of these characters will not match on the
                    // way back.
                    data.Add(ch.Name + ":" + string.Join(",", ids));
                }
                runtimeDataList.Add("FirstTransactionTimestamps:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    List<string> ids = new List<string>();
                    for (int i = 1; i <= ch.NumberOfConenctors; i++)
                    {
                        ids.Add(string.Format(@"{0}={1}", i, ch.GetLastTransactionTimestamp(i)));
                    }
                    data.Add(ch.Name + ":" + string.Join(",", ids));
                }
                runtimeDataList.Add("LastTransactionTimestamps:" + string.Join(";", data));


                data = new List<string>();
                // Keys and values are joined with '=' and ';' without escaping, so text containing
                // either character does not read back as the same pair.
                foreach (string key in KnownStationsHistory.Keys)
                {
                    data.Add(key + "=" + KnownStationsHistory[key]);
                }
                runtimeDataList.Add("KnownStationsHistory:" + string.Join(";", data));

                // Scalar sections use a plain "Key:value" form with no inner separators.
                runtimeDataList.Add(string.Format(@"{0}:{1}", "LastGlobalTransactionId", LastGlobalTransactionId));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    data.Add(string.Format(@"{0}={1}", ch.Name, ch.GetLastTransactionId()));
                }
                runtimeDataList.Add("LastTransactionIds:" + string.Join(";", data));

                runtimeDataList.Add(string.Format(@"{0}:{1}", "ListVersion", ListVersion));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    data.Add(string.Format(@"{0}={1}", ch.Name, ch.GlobalListVersion));
                }
                runtimeDataList.Add("PerChannelGlobalListVersions:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    data.Add(string.Format(@"{0}={1}", ch.Name, ch.StationListVersion));
                }
                runtimeDataList.Add("PerChannelLocalListVersions:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    // Ids are joined by ','. An empty list yields "Name=", which the import turns
                    // back into an empty list.
                    data.Add(ch.Name + "=" + string.Join(",", ch.LocalIds));
                }
                runtimeDataList.Add("PerChannelLists:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    List<string> parms = new List<string>();
                    for (int i = 1; i <= ch.NumberOfConenctors; i++)
                    {
                        parms.Add(string.Format(@"{0}={1}", i, ch.GetTotalEnergyAtReset(i)));
                    }
                    data.Add(ch.Name + ":" + string.Join(",", parms));
                }
                runtimeDataList.Add("TotalEnergyAtReset:" + string.Join(";", data));

                data = new List<string>();
                foreach (OCPPChannel ch in _Property_Channels.Values)
                {
                    List<string> parms = new List<string>();
                    for (int i = 1; i <= ch.NumberOfConenctors; i++)
                    {
                        parms.Add(string.Format(@"{0}={1}", i, ch.GetTotalEnergy(i, false)));
                    }
                    data.Add(ch.Name + ":" + string.Join(",", parms));
                }
                runtimeDataList.Add("TotalEnergyMeters:" + string.Join(";", data));

                // WriteAllLines replaces any existing file. If it throws, the success message is
                // skipped and the method returns false.
                File.WriteAllLines(runtimeFilename, runtimeDataList);
                // printVerboseOnly affects only this success message; the error message below is
                // always printed with its error flag set.
                PrintMessageToDebugSp("Exported runtime data to file <" + runtimeFilename + ">", false, printVerboseOnly, 1);
                exported = true;
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Error writing runtime data: " + e.Message, true, false, 1);
            }

            return exported;
        }


        /// <summary>
        /// calls _historyLogger.SaveToHistoryFiles(....) 
        /// </summary>
        private void RecreateLogfiles()
        {
            // Stays null if the database call throws, and that case is then reported below as "no
            // data found".
            SortedList<long, OcppDBRecord> records = null;
            // call DB to get all data:
            try
            {
                records = _DB.GetRows();
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("GetRows(all) Exception calling _DB.GetRows(): " + e.Message);
            }
            if (records != null)
            {
                try
                {
                    // first move old folder to a backup:
                    string path = ChargeStationHistoryLogger.GetHistoryPath(HistorySubfolder);
                    // An existing history folder is renamed to "<path>_Backup_<yyyyMMdd_HHmmss>"
                    // before any history line is written.
                    if (System.IO.Directory.Exists(path))
                    {
                        string backupPath = path + "_Backup_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
                        PrintMessageToDebugSp("Move old transaction folder to " + backupPath);
                        try
                        {
                            System.IO.Directory.Move(path, backupPath);
                        }
                        catch (Exception e)
                        {
                            PrintMessageToDebugSp("Exception moving tx folder: " + e.Message, true);
                            // If the folder cannot be moved, nothing is rewritten and the existing
                            // history files stay as they are.
                            return;
                        }
                    }

                    int count = 0;

                    // The SortedList yields records in ascending key order, and history lines are
                    // saved in that order.
                    foreach (OcppDBRecord r in records.Values)
                    {
                        try
                        {
                            TransactionData d = new TransactionData();
                            d.ConnectorId = (int)r.ConnectorId;
                            // A null or DateTime.MinValue timestamp becomes a null DateTimeOffset.
                            // Otherwise new DateTimeOffset(DateTime) uses the local time zone
                            // offset unless the DateTime kind is Utc.
                            d.Started = (r.StartedTimestamp == null || r.StartedTimestamp == DateTime.MinValue) ? (DateTimeOffset?)null : new DateTimeOffset(((DateTime)r.StartedTimestamp));
                            // The self-measured start and end fields receive the same values as
                            // Started and Endet.
                            d.StartedSelfMeassured = (r.StartedTimestamp == null || r.StartedTimestamp == DateTime.MinValue) ? (DateTimeOffset?)null : new DateTimeOffset(((DateTime)r.StartedTimestamp));
                            d.Endet = (r.FinishedTimestamp == null || r.FinishedTimestamp == DateTime.MinValue) ? (DateTimeOffset?)null : new DateTimeOffset(((DateTime)r.FinishedTimestamp));
                            d.EndetSelfMeassured = (r.FinishedTimestamp == null || r.FinishedTimestamp == DateTime.MinValue) ? (DateTimeOffset?)null : new DateTimeOffset(((DateTime)r.FinishedTimestamp));
                            d.IdTag = r.IdTag;
                            // A missing meter reading becomes -1. That value fails the
                            // non-negative check below, so such a transaction counts as invalid.
                            d.MeterEnd = (r.MeterEnd == null) ? -1 : (int)(long)r.MeterEnd;
                            d.MeterStart = (r.MeterStart == null) ? -1 : (int)(long)r.MeterStart;
                            d.TransactionId = r.TransactionId;
                            d.User = r.User;
                            TransactionData tmpData = d;
                            // Starts as true, so if evaluating the check throws, the record is
                            // treated as valid and still written.
                            bool isValidTransaction = true;
                            try
                            {
                                // A transaction is valid only with both timestamps set and the id
                                // and all meter figures non-negative. For example, MeterStart 1200
                                // with a null MeterEnd gives -1 and is invalid.
                                isValidTransaction = (
                                    tmpData.Started != null &&
                                    tmpData.Endet != null &&
                                    tmpData.Started.Value.DateTime != DateTime.MinValue &&
                                    tmpData.Endet.Value.DateTime != DateTime.MinValue &&
                                    tmpData.TransactionId >= 0 &&
                                    tmpData.MeterStart >= 0 &&
                                    tmpData.MeterEnd >= 0 &&
                                    tmpData.MeterTransfered >= 0);
                            }
                            catch (Exception e)
                            {
                                PrintMessageToDebugSp("ReCreateLogFiles() Exception checking valid TX: " + e.Message, false, false, 1);
                            }

                            // Invalid transactions are still written when
                            // _Property_OnlyLogValidTransactions is false. When _historyLogger is
                            // null, nothing is written but the record is still counted.
                            if (isValidTransaction || !_Property_OnlyLogValidTransactions)
                                _historyLogger?.SaveToHistoryFiles(GetHistoryHeader(), GetHistoryLine(d, r.StationId), d, r.StationId, string.Format("Station <{0}>{1}: ", r.StationName, r.ConnectorId));
                            // count includes records filtered out as invalid, so it reports
                            // records processed, not lines written.
                            count++;
                        }
                        catch (Exception e)
                        {
                            // A failure on one record is logged with its id and start time, and
                            // the loop continues with the next record.
                            this.PrintMessageToDebugSp(string.Format("RecreateLogfiles() loop Exception processing transaction {0} ({1}) : {2}", r.TransactionId, r.StartedTimestamp, e.Message), true);
                        }
                    }
                    PrintMessageToDebugSp(string.Format("Create logfiles from history database done ({0} log entries processed).", count));
                }
                catch (Exception e)
                {
                    this.PrintMessageToDebugSp("RecreateLogfiles() Exception: " + e.Message, true);
                }

            }
            else
            {
                this.PrintMessageToDebugSp("RecreateLogfiles() no data found.");
            }
        }

        /// <summary>
        /// exports all records from the DatabaseAccessLayer to filename in csv formatt
        /// </summary>
        private bool ExportDatabase(string filename, bool printVerboseOnly = false)
        {
            bool exported = false;
            // Stays null when GetRows throws, just as in RecreateLogfiles, and that case then
            // reaches the "no data found" message.
            SortedList<long, OcppDBRecord> records = null;
            // call DB to get all data:
            try
            {
                records = _DB.GetRows();
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("GetRows(all) Exception calling _DB.GetRows(): " + e.Message);
            }
            if (records != null)
            {
                try
                {
                    FileInfo fi = new FileInfo(filename);
                    // A missing target folder is created first. If creation fails, the error is
                    // logged and the write is still attempted; its exception then lands in the
                    // outer catch and the method returns false.
                    if (!System.IO.Directory.Exists(fi.Directory.FullName))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(fi.Directory.FullName);
                        }
                        catch (Exception e)
                        {
                            this.PrintMessageToDebugSp("ExportDatabase() Exception creating folder: " + e.Message, true);
                        }
                    }
                    List<string> input = new List<string>();
                    // The first line is the header, followed by one line per record in ascending
                    // key order. With no records, the file contains only the header and the method
                    // still returns true.
                    input.Add(OcppDBRecord.GetCsvHeader());
                    foreach (long key in records.Keys)
                    {
                        input.Add(records[key].GetCsv());
                    }
                    File.WriteAllLines(filename, input);
                    exported = true;
                    // input.Count - 1 leaves out the header line, so the message shows the number
                    // of records written.
                    PrintMessageToDebugSp(string.Format("Exported History Database ({0} entries) to file <{1}>.", input.Count - 1, filename), false, printVerboseOnly);
                }
                catch (Exception e)
                {
                    this.PrintMessageToDebugSp("ExportDatabase() Exception: " + e.Message, true);
                }

            }
            else
            {
                this.PrintMessageToDebugSp("ExportDatabase() no data found.");
            }

            return exported;
        }

        /// <summary>
        /// imports all records for the given file into the database
        /// </summary>
        private void ImportDatabase(string filename)
        {
            try
            {
                // A null or missing filename only logs a message and imports nothing; a null name
                // prints as empty brackets.
                if (filename != null && File.Exists(filename))
                {
                    List<string> input = new List<string>();
                    input = File.ReadAllLines(filename).ToList();
                    int count = 0;
                    foreach (string s in input)
                    {
                        try
                        {
                            // Fields are expected to be separated by ';'. Field 0 is not read,
                            // fields 1, 2, 4 and 5 are taken as text, and fields 3 and 6 to 11
                            // must parse. A line that fails any parse is skipped without a
                            // message, and a header line is skipped the same way.
                            string[] parms = s.Split(';');
                            // Only a minimum of 12 fields is required, so extra fields after the
                            // twelfth are ignored.
                            if (parms.Length >= 12 &&
                                long.TryParse(parms[3], out long txId) &&
                                long.TryParse(parms[6], out long connNr) &&
                                DateTime.TryParse(parms[7], out DateTime tsStart) &&
                                DateTime.TryParse(parms[8], out DateTime tsEnd) &&
                                long.TryParse(parms[9], out long idTag) &&
                                long.TryParse(parms[10], out long meterStart) &&
                                long.TryParse(parms[11], out long meterEnd))
                            {
                                string stationId = parms[1];
                                string stationName = parms[2];
                                string user = parms[4];
                                string userName = parms[5];

                                OcppDBRecord record = new OcppDBRecord(stationId, stationName, txId, user, userName, connNr, tsStart, tsEnd, idTag, meterStart, meterEnd);
                                // Records are added one line at a time. A line that throws while
                                // being built or added is logged with its full text, and the loop
                                // moves on.
                                _DB.AddNewHistoryEntry(record);
                                count++;
                            }
                        }
                        catch (Exception)
                        {
                            PrintMessageToDebugSp("ImportDatabase() exception importing line <" + s + ">");
                        }
                    }
                    // The total subtracts one line for the header, so a header plus three good
                    // rows reports "3 of 3".
                    PrintMessageToDebugSp(string.Format("Imported History Database ({0} of {1} entries) from file <{2}>.", count, input.Count - 1, filename));
                }
                else
                {
                    PrintMessageToDebugSp("ImportDatabase() error - File not found <" + filename + ">");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// clears the database
        /// </summary>
        private void ClearDatabase()
        {
            try
            {
                // Failures from _DB are logged and not rethrown, so callers cannot tell whether
                // the clear succeeded.
                _DB.ClearAll();
                PrintMessageToDebugSp("Database cleared.");
            }
            catch (Exception e)
            {
                this.PrintMessageToDebugSp("ClearDatabase() Exception calling _DB.ClearAll(): " + e.Message);
            }
        }

        #endregion
    }
}
