/*
 * Writes charge-station transaction history and monthly summary CSV files under a per-instance
 * subfolder of the service folder's History tree. The static path helpers build each file name
 * from the subfolder, an optional year and month, and sanitized station or user names. The station
 * and user helpers also rename files left under an older naming scheme. SaveToHistoryFiles appends
 * one transaction line to three overall and three monthly files, while SaveSummaryFiles overwrites
 * the monthly summary files from data that SumarizeData.GetSumarizeData can compute. Every file
 * write goes through SaveToHistory, which reports its outcome through the OnDebug delegate.
 */
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public class ChargeStationHistoryLogger
    {

        /// <summary>
        /// The only constructor replaces this initial value, so every instance uses the subfolder
        /// passed in.
        /// </summary>
        private string _historySubfolder = "Charging";

        //'Events and Delegates
        //' Events zum Melden von DebugInfos an das SPM
        public DebuEventReceivedDelegate OnDebug;
        public delegate void DebuEventReceivedDelegate(DebugEventArgs Args);


        #region Constructor, Destructor
        public ChargeStationHistoryLogger(string historySubfolder)
        {
            this._historySubfolder = historySubfolder;
        }

        /// <summary>
        /// In this class Trace marks errors and failed writes, and VerboseOnly marks the per-file
        /// write reports from SaveToHistory.
        /// </summary>
        public class DebugEventArgs : EventArgs
        {
            public string Message = "";
            public bool Trace = false;
            public bool VerboseOnly = false;

            public DebugEventArgs(string message, bool trace = false, bool verboseOnly = false)
            {
                this.Message = message;
                this.Trace = trace;
                this.VerboseOnly = verboseOnly;
            }
        }

        private void PrintMessageToDebugSp(string message, bool trace, bool verboseOnly)
        {
            // The null-conditional invoke makes logging a no-op when no handler is assigned.
            OnDebug?.Invoke(new DebugEventArgs(message, trace, verboseOnly));
        }
        #endregion

        #region Paths
        /// <summary>
        /// Summary names take the already built monthly folder as subfolder and prefix year and
        /// month, e.g. year Y and month 3 give '&lt;folder&gt;\Y_3_IncompleteTransactions.csv'; the
        /// next three helpers follow the same pattern.
        /// </summary>
        public static string GetSummaryFileName_IncompleteTransactions(string subfolder, int year, int month)
        {
            string file = string.Format("{0}\\{1}_{2}_IncompleteTransactions.csv", subfolder, year, month);
            return file;
        }

        public static string GetSummaryFileName_Stations(string subfolder, int year, int month)
        {
            string file = string.Format("{0}\\{1}_{2}_StationsSummary.csv", subfolder, year, month);
            return file;
        }

        public static string GetSummaryFileName_Users(string subfolder, int year, int month)
        {
            string file = string.Format("{0}\\{1}_{2}_UsersSummary.csv", subfolder, year, month);
            return file;
        }

        public static string GetSummaryFileName_Meter(string subfolder, int year, int month)
        {
            string file = string.Format("{0}\\{1}_{2}_MeterSummary.csv", subfolder, year, month);
            return file;
        }

        /// <summary>
        /// When monthly is set, a year or month left at -1 is filled from the current local date;
        /// when monthly is false both are ignored and the file goes directly into the History
        /// folder.
        /// </summary>
        public static string GetHistoryFileName_Station(string subfolder, string stationId, bool monthly, int year = -1, int month = -1)
        {
            if (monthly && year == -1)
                year = DateTime.Now.Year;
            if (monthly && month == -1)
                month = DateTime.Now.Month;

            string path = monthly ? GetHistoryPath(subfolder, year, month) : GetHistoryPath(subfolder);
            // The station id is sanitized before both names are built, so the legacy name and the
            // new name refer to the same text.
            stationId = ToFileNamePart(stationId);
            string file = path + "\\Station " + stationId + ".csv";

            //Rename file with old naming
            string oldFile = path + "\\" + stationId + ".csv";
            // A file under the older name (just the station id) is moved to the 'Station ...'
            // name. Any failure, such as File.Move throwing because the new file already exists,
            // is ignored and the new name is returned anyway, leaving the old file in place.
            if (File.Exists(oldFile))
            {
                try
                {
                    File.Move(oldFile, file);
                }
                catch { }
            }

            return file;
        }

        public static string GetHistoryFileName_User(string subfolder, string user, string idTag, int year = -1, int month = -1)
        {
            // A missing user name becomes 'unknown'; a null or empty idTag passes through
            // ToFileNamePart unchanged and so yields '(idTag )' in the name.
            if (string.IsNullOrEmpty(user))
                user = "unknown";

            // Unlike the station helper there is no monthly flag and no current-date default: the
            // monthly folder is chosen only when month is given, and year is used as passed.
            string path = month != -1 ? GetHistoryPath(subfolder, year, month) : GetHistoryPath(subfolder);
            user = ToFileNamePart(user);
            idTag = ToFileNamePart(idTag);
            string file = path + "\\User " + user + " (idTag " + idTag + ").csv";

            //Rename file with old naming
            string oldFile = path + "\\" + user + "_" + idTag + ".csv";
            // This is the same legacy rename as for stations, from the older 'user_idTag.csv'
            // name.
            if (File.Exists(oldFile))
            {
                try
                {
                    File.Move(oldFile, file);
                }
                catch { }
            }

            return file;
        }

        public static string GetHistoryFileName_AllTransactions(string subfolder, bool monthly, int year = -1, int month = -1)
        {
            if (monthly && year == -1)
                year = DateTime.Now.Year;
            if (monthly && month == -1)
                month = DateTime.Now.Month;

            // Defaulting works as in the station helper; only the folder differs between monthly
            // and overall, and the name is always allTransactions.csv.
            string path = monthly ? GetHistoryPath(subfolder, year, month) : GetHistoryPath(subfolder);
            string file = path + "\\allTransactions.csv";
            return file;
        }

        /// <summary>
        /// Each character that Path.GetInvalidFileNameChars reports for the current platform is
        /// replaced with '_', e.g. 'A/B' becomes 'A_B'; null and empty values are returned as they
        /// are.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>
        /// Builds '&lt;service folder&gt;\&lt;subfolder&gt;\History' and appends
        /// '\&lt;year&gt;\&lt;month&gt;' only when both are given, so a single -1 yields the
        /// non-monthly folder. Month is not zero-padded: month 3 gives '\3'.
        /// </summary>
        public static string GetHistoryPath(string subfolder, int year = -1, int month = -1)
        {
            string path = PathDef.SydefenServiceFolder + "\\" + subfolder + "\\History";
            if (year != -1 && month != -1)
                path += string.Format("\\{0}\\{1}", year, month);
            return path;
        }
        #endregion

        #region Backup
        /// <summary>
        /// Writes up to four monthly summary files, each replacing any previous content because
        /// append is false. An empty collection skips its file and reports a debug message instead,
        /// leaving any older file of that kind untouched. Nothing here catches exceptions, so a
        /// failure creating the folder reaches the caller; write failures are caught inside
        /// SaveToHistory.
        /// </summary>
        public void SaveSummaryFiles(int year, int month, string header, 
            Dictionary<string, SumarizeData> stationData, Dictionary<string, SumarizeData> userData, Dictionary<string, SumarizeData> meterData,
            SortedList<DateTime, IncompleteTransactionData> incompleteTransactions)
        {
            // This full monthly folder is passed as the subfolder argument of the
            // GetSummaryFileName helpers, which place the file directly inside it.
            var subfolder = GetHistoryPath(this._historySubfolder, year, month);
            
            if (!Directory.Exists(subfolder))
            {
                Directory.CreateDirectory(subfolder);
            }

            string file = "";
            var lines = new List<string>();
            string content = "";

            //STATIONS
            if (stationData.Count > 0)
            {
                file = GetSummaryFileName_Stations(subfolder, year, month);

                lines = new List<string>();
                foreach (string key in stationData.Keys)
                {
                    // -1 marks a missing reading. The nullable comparisons below are false for
                    // null, so null and negative values both stay -1. Values are divided by 1000
                    // and formatted with 'n3' in the current culture, e.g. 1234567 becomes
                    // '1,234.567' under en-US and -1 becomes '-1.000'.
                    double start = -1;
                    double end = -1;
                    double consumed = -1;
                    double tariffRelated = -1;
                    if (stationData[key].Start >= 0)
                        start = stationData[key].Start.Value / 1000.0;
                    if (stationData[key].End >= 0)
                        end = stationData[key].End.Value / 1000.0;
                    if (stationData[key].Transfered >= 0)
                        consumed = stationData[key].Transfered.Value / 1000.0;
                    if (stationData[key].TransferedAndLogged >= 0)
                        tariffRelated = stationData[key].TransferedAndLogged.Value / 1000.0;

                    // Columns are key, name, start, end, consumed, year and month, followed by the
                    // tariff value; that last column is why the header gets the extra ';kWh(Tx)'.
                    lines.Add(string.Format("{0};{1};{2};{3};{4};{5};{6};{7}", key, stationData[key].Name, start.ToString("n3"), end.ToString("n3"), consumed.ToString("n3"), year, month, tariffRelated.ToString("n3")));
                }

                // Lines are joined without a trailing break, so the file ends right after the last
                // row.
                content = string.Join("\r\n", lines);

                SaveToHistory(header + ";kWh(Tx)", content, file, "Stations summary saved to file " + file, false);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("(SumarizeFiles) No station data found for {0}/{1}", year, month), false, false);
            }

            //USERS
            if (userData.Count > 0)
            {
                file = GetSummaryFileName_Users(subfolder, year, month);

                lines = new List<string>();
                foreach (string key in userData.Keys)
                {
                    double tariffRelated = -1;
                    if (userData[key].TransferedAndLogged >= 0)
                        tariffRelated = userData[key].TransferedAndLogged.Value / 1000.0;

                    // Users have no meter readings, so the start and end columns stay empty to
                    // keep the column positions of the station file; only the logged value is
                    // written.
                    lines.Add(string.Format("{0};{1};;;{2};{3};{4}", key, userData[key].Name, tariffRelated.ToString("n3"), year, month));
                }

                content = string.Join("\r\n", lines);

                SaveToHistory(header, content, file, "Users summary saved to file " + file, false);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("(SumarizeFiles) No user data found for {0}/{1}", year, month), false, false);
            }

            //METER
            if (meterData.Count > 0)
            {
                file = GetSummaryFileName_Meter(subfolder, year, month);

                lines = new List<string>();
                foreach (string key in meterData.Keys)
                {
                    double start = -1;
                    double end = -1;
                    double meterRelated = -1;
                    if (meterData[key].Start >= 0)
                        start = meterData[key].Start.Value / 1000.0;
                    if (meterData[key].End >= 0)
                        end = meterData[key].End.Value / 1000.0;
                    // Meter rows use Transfered, the end minus start difference, rather than the
                    // logged sum.
                    if (meterData[key].Transfered >= 0)
                        meterRelated = meterData[key].Transfered.Value / 1000.0;

                    lines.Add(string.Format("{0};{1};{2};{3};{4};{5};{6}", key, meterData[key].Name, start.ToString("n3"), end.ToString("n3"), meterRelated.ToString("n3"), year, month));
                }

                content = string.Join("\r\n", lines);

                SaveToHistory(header, content, file, "Meter summary saved to file " + file, false);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("(SumarizeFiles) No meter data found for {0}/{1}", year, month), false, false);
            }

            //INCOMPLETE TRANSACTIONS
            if (incompleteTransactions.Count > 0)
            {
                file = GetSummaryFileName_IncompleteTransactions(subfolder, year, month);
                // The caller's header is replaced by this fixed twelve-column header, which
                // matches the row format below.
                header = "TransactionId;StationId;StationName;ConnectorId;IdTag;User;StartedTimestamp;FinishedTimestamp;MeterStart;MeterEnd;OngoingTransaction;CurrentEnergy";

                lines = new List<string>();
                // SortedList values come out in ascending key order, so rows are ordered by their
                // DateTime key.
                foreach (IncompleteTransactionData transaction in incompleteTransactions.Values)
                {
                    lines.Add(string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}", transaction.historyRecord.TransactionId, transaction.historyRecord.StationId, transaction.historyRecord.StationName, transaction.historyRecord.ConnectorId, transaction.historyRecord.IdTag, transaction.historyRecord.User, transaction.historyRecord.StartedTimestamp, transaction.historyRecord.FinishedTimestamp, transaction.historyRecord.MeterStart, transaction.historyRecord.MeterEnd, transaction.ongoingTransaction, transaction.currentEnergy));
                }

                content = string.Join("\r\n", lines);

                SaveToHistory(header, content, file, "Incomplete transactions summary saved to file " + file, false);
            }
            else
            {
                PrintMessageToDebugSp(string.Format("(SumarizeFiles) No incomplete data found for {0}/{1}", year, month), false, false);
            }
        }

        /// <summary>
        /// Appends one transaction line to six files: the overall all-transactions, station and
        /// user files and their monthly counterparts. Write failures are handled per file inside
        /// SaveToHistory. The outer catch covers folder creation and name building, and it stops
        /// the remaining steps while files already written stay written.
        /// </summary>
        public void SaveToHistoryFiles(string header, string line, TransactionData transaction, string stationId, string debugHeader)
        {
            try
            {
                // The month comes from the transaction's end time, else its start time, when that
                // has a year above 2020, converted to local time. Otherwise, or with no
                // transaction, the current local date is used. A transaction that starts in one
                // month and ends in the next is therefore filed under the month it ended.
                int year = DateTime.Now.Year;
                int month = DateTime.Now.Month;
                if(transaction != null)
                {
                    if(transaction.Endet.HasValue || transaction.Started.HasValue)
                    {
                        if (transaction.Endet != null && transaction.Endet.HasValue && transaction.Endet.Value.Year > 2020)
                        {
                            year = transaction.Endet.Value.ToLocalTime().Year;
                            month = transaction.Endet.Value.ToLocalTime().Month;
                        }
                        else if (transaction.Started != null && transaction.Started.HasValue && transaction.Started.Value.Year > 2020)
                        {
                            year = transaction.Started.Value.ToLocalTime().Year;
                            month = transaction.Started.Value.ToLocalTime().Month;
                        }
                    }
                }

                // Creating the monthly folder also creates its parent History folder, which the
                // three overall files below are written into; no other step here creates it.
                string subfolder = GetHistoryPath(this._historySubfolder, year, month);
                
                if (!Directory.Exists(subfolder))
                {
                    Directory.CreateDirectory(subfolder);
                }

                // The caller's line goes unchanged into every file, so it must already carry its
                // own line break.
                string file = GetHistoryFileName_AllTransactions(this._historySubfolder, false);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to global history file {2}", debugHeader, transaction?.TransactionId, file));

                //overall history (station)
                file = GetHistoryFileName_Station(this._historySubfolder, stationId, false);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to station history file {2}", debugHeader, transaction?.TransactionId, file));

                //overall history (User)
                file = GetHistoryFileName_User(this._historySubfolder, transaction?.User, transaction?.IdTag);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to user history file {2}", debugHeader, transaction?.TransactionId, file));


                //monthly history (global)
                file = GetHistoryFileName_AllTransactions(this._historySubfolder, true, year, month);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to monthly global history file {2}", debugHeader, transaction?.TransactionId, file));

                //monthly history (station)
                file = GetHistoryFileName_Station(this._historySubfolder, stationId, true, year, month);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to monthly station history file {2}", debugHeader, transaction?.TransactionId, file));

                //monthly history (User)
                file = GetHistoryFileName_User(this._historySubfolder, transaction?.User, transaction?.IdTag, year, month);
                SaveToHistory(header, line, file, string.Format("{0} Transaction {1} saved to monthly user history file {2}", debugHeader, transaction?.TransactionId, file));
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp(string.Format("{0} Error saving transaction {1} to history: {2}", debugHeader, transaction?.TransactionId, ex.Message), true, false);
            }
        }

        /// <summary>
        /// In append mode a new file starts with the header. An existing file whose first line
        /// differs from the header gets the header prepended, with its old first line kept beneath.
        /// The line is then appended with no separator added. Overwrite mode replaces the file with
        /// header plus line. The outcome is added to message and always sent as verbose-only,
        /// marked as trace on failure.
        /// </summary>
        private void SaveToHistory(string header, string line, string file, string message, bool append = true)
        {
            bool isTrace = false;

            try
            {
                // The header gets its line break here so the first appended line starts on a new
                // line; an empty header adds nothing.
                if (!String.IsNullOrEmpty(header))
                    header += "\r\n";

                if (append)
                //Append
                {
                    //New File?
                    if (!File.Exists(file))
                    {
                        File.WriteAllText(file, header);
                    }
                    else
                    //Check header
                    {
                        string headerTest = File.ReadLines(file).First();
                        // Line breaks are stripped from both sides because ReadLines returns the
                        // first line without its terminator.
                        if (!headerTest.Replace("\r\n", "").Equals(header.Replace("\r\n", "")))
                        {
                            string fileContent = File.ReadAllText(file);
                            File.WriteAllText(file, header + fileContent);
                        }
                    }

                    //Append
                    File.AppendAllText(file, line);
                }
                else //Overwrite
                {
                    File.WriteAllText(file, header + line);
                }

                message += " -> Succeed.";
            }
            catch (Exception ex)
            {
                message += " -> Failed: " + ex.Message;
                isTrace = true;
            }

            //Debug
            this.PrintMessageToDebugSp(message, isTrace, true);
        }

        #endregion

        #region "Helper"

        /// <summary>
        /// Holds one transaction for the incomplete-transactions summary; the ongoing flag and
        /// current energy are written as the last two columns.
        /// </summary>
        public class IncompleteTransactionData
        {
            public ChargeHistoryBridgeData.HistoryRecord historyRecord;
            public bool ongoingTransaction;
            public long currentEnergy;
        }

        /// <summary>
        /// Holds meter figures for one station, user or meter over a period. Null Start or End
        /// means unknown, and the summary writer prints any null or negative value as -1.
        /// </summary>
        public class SumarizeData
        {
            public string Name = "";
            public long? Start = null;
            public long? End = null;
            public long? Transfered = 0;
            public long? TransferedAndLogged = 0;

            /// <summary>
            /// Filters filteredData to [start, end] inclusive and sums the positive MeterTransfered
            /// values into TransferedAndLogged. If the earliest record in range has a non-negative
            /// MeterStart, Start is that value and End is the latest record's MeterEnd; e.g.
            /// MeterStart 1000 and MeterEnd 1500 give Transfered 500. Otherwise Start falls back to
            /// the MeterEnd of the newest allData record before start.
            /// </summary>
            public static SumarizeData GetSumarizeData(DateTime start, DateTime end, SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> filteredData, SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> allData)
            {
                SumarizeData sd = new SumarizeData();

                try
                {
                    DateTime earliestDate = DateTime.MaxValue;
                    DateTime latestDate = DateTime.MinValue;
                    long transferedAndLogged = 0;

                    //Determine earliest and latest timestamps + sum of tariff relevant consumption
                    foreach (DateTime date in filteredData.Keys)
                    {
                        if (date >= start && date <= end)
                        {
                            if (filteredData[date].MeterTransfered != null && filteredData[date].MeterTransfered > 0)
                                transferedAndLogged = transferedAndLogged + filteredData[date].MeterTransfered.Value;

                            if (date < earliestDate)
                                earliestDate = date;

                            if (date > latestDate)
                                latestDate = date;
                        }
                    }

                    //Station earliest date entry found?
                    if (earliestDate != DateTime.MaxValue && filteredData[earliestDate].MeterStart >= 0)
                    {
                        ChargeHistoryBridgeData.HistoryRecord earliestData = filteredData[earliestDate];
                        ChargeHistoryBridgeData.HistoryRecord latestData = filteredData[latestDate];
                        sd.Name = earliestData.StationName;
                        sd.Start = earliestData.MeterStart;
                        sd.End = latestData.MeterEnd;
                        sd.TransferedAndLogged = transferedAndLogged;
                        sd.Transfered = sd.End - sd.Start;
                    }
                    //Try to get last entry from previous month to determine consumption by other means (MeterEnd of past month - MeterEnd of this month)
                    else
                    {
                        //Determine last month data
                        DateTime lastMonth = DateTime.MinValue;
                        // This finds the newest allData key before start. For example, a prior
                        // MeterEnd of 800 and an in-range latest MeterEnd of 1500 give Transfered
                        // 700.
                        foreach (DateTime date in allData.Keys)
                        {
                            if (date < start && date > lastMonth)
                                lastMonth = date;
                        }

                        //Last month data available?
                        if (!lastMonth.Equals(DateTime.MinValue))
                        {
                            sd.Name = allData[lastMonth].StationName;
                            sd.Start = allData[lastMonth].MeterEnd;
                            // With nothing in range, End equals the prior MeterEnd, so Transfered
                            // comes out as 0.
                            if (latestDate != DateTime.MinValue)
                                sd.End = allData[latestDate].MeterEnd;
                            else
                                sd.End = allData[lastMonth].MeterEnd;
                            sd.Transfered = sd.End - sd.Start;

                            sd.TransferedAndLogged = transferedAndLogged;
                        }
                        else
                        {
                            //No data in this and the last month - noting tranferred
                            sd.Transfered = 0;
                            sd.TransferedAndLogged = transferedAndLogged;
                        }
                    }
                    // When neither reading was found, the result becomes a fresh instance with
                    // Start and End -1. Its Name is empty and Transfered and TransferedAndLogged
                    // revert to the default 0, discarding any logged sum computed above.
                    if (sd.Start == null && sd.End == null)
                        sd = new SumarizeData() { Start = -1, End = -1 };
                }
                catch (Exception) { }

                // If an exception occurs above, sd is returned as far as it was filled.
                return sd;
            }
        }
        #endregion
    }
}
