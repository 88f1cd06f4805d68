/*
 * Persists consumption readings through an IDatabaseAccess: Initialize stores the access object
 * and creates the channel data table and LastStoredValueTable, after which single readings, CSV
 * counter imports and live counter values are written and queried. A counter import turns raw
 * meter readings into per-interval differences for the data table and keeps the raw readings in
 * LastStoredValueTable. A third table, MaxLastStoredValueTable, holds the last stored value per
 * channel; it is created and seeded from the raw readings on the first lookup. Queries go through
 * SelectData, which puts the data table name in place of {0} and runs under the shared lock, and
 * the export methods append the results to a file as semicolon-separated text.
 */
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.Utils.Database.ConsumptionValueStorage
{
    public class ConsumptionValueStorageDatabaseAccessLayer : IDatabaseAccessLayer
    {
        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; the query and write methods dereference
        /// it without a null check, so Initialize with a non-null access must come first.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess;
        /// <summary>
        /// The only constructor replaces this object with the caller's threadLock, so SelectData
        /// and LoadLastCounterValue are serialized with any other code that locks the same object.
        /// </summary>
        protected readonly object _Lock = new object();
        /// <summary>
        /// Belongs to this instance only; it keeps two ExportAllData runs from appending pages to a
        /// file at the same time.
        /// </summary>
        private object _ExportLock = new object();

        public ConsumptionValueStorageDatabaseAccessLayer(object threadLock)
        {
            this._Lock = threadLock;
        }

        public void Initialize(IDatabaseAccess acc)
        {
            // A null access leaves the layer uninitialized and creates no tables.
            if (acc != null)
            {
                _DatabaseAccess = acc;
                // Any exception from table creation is discarded, so Initialize returns normally
                // even when the tables could not be created.
                try
                {
                    CreateDataTable();
                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                // After this the access reference is null, and Initialize must run again before
                // further use.
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }

        #region Datenbankmanagement ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Each table is created only when it is missing, and an existing table is left unchanged,
        /// so new columns are never added to an existing database. MaxLastStoredValueTable is not
        /// created here; LoadLastCounterValue creates it on first use.
        /// </summary>
        private void CreateDataTable()
        {
            List<TableFieldDefinitionStruct> FieldStructList = new List<TableFieldDefinitionStruct>();

            if (!_DatabaseAccess.TableExists("ConsumptionValueStorageChannelDataTable"))
            {
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("DisplayName", 50, typeof(string), false, false, true, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("ChannelName", 38, typeof(string), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 10, typeof(DateTime), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("Value", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("Amountfactor", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("Costfactor", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("AmountBudgetValue", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("AmountBudgetFactor", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("CostsBudgetValue", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("CostsBudgetFactor", 10, typeof(double), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("ValueType", 4, typeof(int), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("User", 38, typeof(string), false, false, false, false));
                _DatabaseAccess.CreateTable("ConsumptionValueStorageChannelDataTable", FieldStructList);
                // The index is on ChannelName and then TimeStamp, which is the channel-and-time
                // order that ExportAllData sorts by.
                _DatabaseAccess.SetIndex("ConsumptionValueStorageChannelDataTable", "DefaultIndex", new List<string> { "ChannelName", "TimeStamp" }, false);
            }

            // Tabelle für den letzten gespeicherten Zählerstand erzeugen:
            FieldStructList = new List<TableFieldDefinitionStruct>();
            if (!_DatabaseAccess.TableExists("LastStoredValueTable"))
            {
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("ChannelName", 38, typeof(string), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 10, typeof(DateTime), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("Value", 10, typeof(double), false, false, false, false));
                _DatabaseAccess.CreateTable("LastStoredValueTable", FieldStructList);
                _DatabaseAccess.SetIndex("LastStoredValueTable", "Index", new List<string> { "ChannelName", "TimeStamp" }, false);
            }
        }

        /// <summary>
        /// The table has one value column per channel name and no timestamp or index, and the
        /// existence check makes a repeated call do nothing.
        /// </summary>
        public void CreateMaxLastStoredValueTable()
        {
            List<TableFieldDefinitionStruct> FieldStructList = new List<TableFieldDefinitionStruct>();
            if (!_DatabaseAccess.TableExists("MaxLastStoredValueTable"))
            {
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("ChannelName", 38, typeof(string), false, false, false, false));
                FieldStructList.Add(_DatabaseAccess.SetFieldDefinition("Value", 10, typeof(double), false, false, false, false));
                _DatabaseAccess.CreateTable("MaxLastStoredValueTable", FieldStructList);
            }
        }

        public bool MaxLastStoredValueExists()
        {
            return _DatabaseAccess.TableExists("MaxLastStoredValueTable");
        }

        /// <summary>
        /// Returns false when the row was not written.
        /// </summary>
        public bool InsertConsumptionValueData(DataRecord record)
        {
            try
            {
                // Names and values are matched by position: DisplayName receives
                // record.ChannelName, ChannelName receives record.ChannelID, and ValueType is
                // stored as its int value.
                string[] FieldNames = new string[] { "DisplayName", "ChannelName", "TimeStamp", "Value", "ValueType", "User", "Amountfactor", "Costfactor", "AmountBudgetValue", "AmountBudgetFactor", "CostsBudgetValue", "CostsBudgetFactor" };
                object[] FieldValues = new object[] { record.ChannelName, record.ChannelID, record.Timestamp, record.Value, (int)record.ValueType, record.UserName, record.AmountFactor, record.CostFactor, record.AmountBudgetValue, record.AmountBudgetFactor, record.CostsBudgetValue, record.CostsBudgetFactor };
                return _DatabaseAccess.InsertRow("ConsumptionValueStorageChannelDataTable", FieldNames, FieldValues);
            }
            catch (Exception ex)
            {
                // An exception is logged and reported as false, the same result as a refused
                // insert.
                Sydefen.Definitions.SimpleTrace.Error($"ConsumptionValueStorageDatabaseAccessLayer: Failed to insert data, {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Imports a file of timestamp;reading lines for a Counter channel; for any other value
        /// type it writes nothing and returns true. The result comes only from the data table
        /// transaction, and the last-value writes do not change it. An exception is logged and
        /// leaves result as it stands, which is still true if the transaction had not run yet.
        /// </summary>
        public bool InsertImportedChannelData(string FileName, ConsumptionValueStorageChannel channel)
        {
            bool result = true;
            double val = double.NaN;
            // This call is outside the try block, so an exception it throws reaches the caller.
            List<string[]> lines = DbHelper.ReadCsvFile(FileName, ';', false);
            DBInsertList RowValueList = new DBInsertList();
            DBInsertList LastValueList = new DBInsertList();
            try
            {
                // The column order matches the object arrays built below; Value receives each
                // interval difference, not the raw reading.
                string[] Fieldnames = new string[] { "DisplayName", "ChannelName", "TimeStamp", "Value", "Amountfactor", "Costfactor", "AmountBudgetValue", "AmountBudgetFactor", "CostsBudgetValue", "CostsBudgetFactor", "ValueType", "User" };

                switch (channel.ValueType)
                {
                    case ConsumptionValueType.Counter:
                        {

                            if (lines.Count > 0)
                            {
                                var sortedLines = lines.OrderBy(s => s[0]);
                                // ValueList receives the differences between consecutive readings,
                                // and LastValueList is filled with every valid raw reading as
                                // {channel id, time, reading}.
                                List<KeyValuePair<DateTime, double>> ValueList = ListToInsert(lines, LastValueList, channel.ChannelID.ToString());
                                foreach (var pair in ValueList)
                                {
                                    // Every row copies the channel's current name, factors and
                                    // budgets, so the current factors are applied to all imported
                                    // intervals.
                                    RowValueList.Add(new object[] { channel.Name, channel.ChannelID.ToString(), pair.Key, pair.Value, channel.AmountFactor, channel.CostFactor, channel.AmountBudgetValue, channel.AmountBudgetFactor, channel.CostsBudgetValue, channel.CostsBudgetFactor, channel.ValueType, channel.SelectedUsers });
                                }
                                result = _DatabaseAccess.DeleteAndInsertRowsIntoTableTransaction("ConsumptionValueStorageChannelDataTable", Fieldnames, RowValueList, channel.Name, true);

                                // Writes the raw readings to LastStoredValueTable through the
                                // delete-and-insert call, using the first row's channel id as the
                                // condition.
                                InsertLastCounterValuesFromImport(LastValueList);
                                // The last raw reading, element 2 of the final row, is written to
                                // MaxLastStoredValueTable only when there are at least two
                                // readings; with a single reading that table is not updated.
                                if (LastValueList.Count > 1)
                                {
                                    object LastValue = ((System.Object[])LastValueList[LastValueList.Count - 1])[2];
                                    StoreMaxLastCounterValue(channel.ChannelID.ToString(), (double)LastValue);
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Turns valid lines into counter increments. Every valid reading goes into RowList, and
        /// each later reading yields its difference from the previous valid reading; a negative
        /// difference is dropped. For readings 100, 105, 103 and 110 at t0 to t3, RowList gets all
        /// four and the result is (t1, 5) and (t3, 7). The drop at t2 gives no row, and t3 is
        /// measured from 103. Lines keep their file order.
        /// </summary>
        private List<KeyValuePair<DateTime, double>> ListToInsert(List<string[]> lines, DBInsertList RowList, string ChannelId)
        {
            List<KeyValuePair<DateTime, double>> ResultList = new List<KeyValuePair<DateTime, double>>();
            try
            {
                List<KeyValuePair<DateTime, double>> List = DeleteNonValidLines(lines);

                for (int i = 0; i < List.Count(); i++)
                {
                    if (i == 0)
                    {
                        RowList.Add(new object[] { ChannelId, List[i].Key, List[i].Value });
                    }
                    else
                    {
                        RowList.Add(new object[] { ChannelId, List[i].Key, List[i].Value });
                        double diff = List[i].Value - List[i - 1].Value;
                        if (diff >= 0)
                        {
                            ResultList.Add(new KeyValuePair<DateTime, double>(List[i].Key, diff));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, the increments built so far are returned, and RowList keeps the
                // readings added before the failure.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            return ResultList;
        }

        /// <summary>
        /// Löscht alle Zeilen von der Importdatei, die keine gültigen Zeitstempel oder Counterwerte enthalten.
        /// </summary>
        /// <param name="Lines"></param>
        /// <returns></returns>
        private List<KeyValuePair<DateTime, double>> DeleteNonValidLines(IEnumerable<string[]> Lines)
        {
            DateTime dt = DateTime.MinValue;
            double val = double.NaN;
            List<KeyValuePair<DateTime, double>> linelist = new List<KeyValuePair<DateTime, double>>();

            foreach (string[] line in Lines)
            {
                // A line needs at least two fields, and columns after the second are ignored. Both
                // fields are parsed with the current culture, so date and decimal formats in the
                // file must match the machine's settings.
                bool IsOk = line.Length > 1 && DateTime.TryParse(line[0], out dt) && double.TryParse(line[1], out val);
                if (IsOk)
                {
                    linelist.Add(new KeyValuePair<DateTime, double>(dt, val));
                }
            }
            return linelist;
        }

        /// <summary>
        /// The first row's channel id is the delete condition, so every row in RowList must belong
        /// to one channel, and the list must not be empty.
        /// </summary>
        private void InsertLastCounterValuesFromImport(DBInsertList RowList)
        {
            string[] Fieldnames = new string[] { "ChannelName", "TimeStamp", "Value" };
            string Condition = ((System.Object[])RowList[0])[0] as string;

            _DatabaseAccess.DeleteAndInsertRowsIntoTableTransaction("LastStoredValueTable", Fieldnames, RowList, Condition, false);
        }

        /// <summary>
        /// Appends the pairs as rows of one channel in a single transaction, without deleting
        /// earlier rows.
        /// </summary>
        private void InsertLastCounterValuesFromImport(List<KeyValuePair<DateTime, double>> InsertList, string ChannelID)
        {
            DBInsertList RowValueList = new DBInsertList();
            string[] Fieldnames = new string[] { "ChannelName", "TimeStamp", "Value" };

            foreach (var pair in InsertList)
            {
                RowValueList.Add(new object[] { ChannelID, pair.Key, pair.Value });
            }

            _DatabaseAccess.InsertRowsIntoTableTransaction("LastStoredValueTable", Fieldnames, RowValueList);

        }

        /// <summary>
        /// Records a live counter reading in two places: a new history row in LastStoredValueTable
        /// and an overwrite of the channel's entry in MaxLastStoredValueTable.
        /// </summary>
        public void StoreLastCounterValue(string ChannelGuid, DateTime TimeStamp, double Value)
        {
            InsertLastCounterValue(ChannelGuid, TimeStamp, Value);
            StoreMaxLastCounterValue(ChannelGuid, Value);
        }

        /// <summary>
        /// A failure is logged and not reported, and StoreLastCounterValue still goes on to update
        /// MaxLastStoredValueTable.
        /// </summary>
        private void InsertLastCounterValue(string ChannelGuid, DateTime TimeStamp, double Value)
        {
            try
            {
                string[] FieldNames = new string[] { "ChannelName", "TimeStamp", "Value" };
                object[] FieldValues = new object[] { ChannelGuid, TimeStamp, Value };

                _DatabaseAccess.InsertRow("LastStoredValueTable", FieldNames, FieldValues);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Works as an upsert: it updates the channel's row and inserts a new one only when no row
        /// was affected. The value is written as given, with no comparison against the stored one,
        /// so the table ends up with the most recently stored value. Single quotes in the id are
        /// doubled to keep the SQL literal intact.
        /// </summary>
        private void StoreMaxLastCounterValue(string ChannelGuid, double Value)
        {
            List<KeyValuePair<string, object>> fieldvaluepair = new List<KeyValuePair<string, object>>();
            fieldvaluepair.Add(new KeyValuePair<string, object>("Value", Value));
            int affected = _DatabaseAccess.UpdateRowEx("MaxLastStoredValueTable", fieldvaluepair, $"ChannelName = '{ChannelGuid?.Replace("'", "''")}'");
            if (affected == 0)
            {
                string[] FieldNames = new string[] { "ChannelName", "Value" };
                object[] FieldValues = new object[] { ChannelGuid, Value };
                _DatabaseAccess.InsertRow("MaxLastStoredValueTable", FieldNames, FieldValues);
            }
        }

        /// <summary>
        /// Returns the channel's entry from MaxLastStoredValueTable. It returns null when there is
        /// no row, when the stored value is not a double, or when the query fails. On first use the
        /// table is created and seeded from LastStoredValueTable before the query runs.
        /// </summary>
        public double? LoadLastCounterValue(string ChannelID)
        {
            double? retVal = null;
            string statement = string.Empty;

            if (!MaxLastStoredValueExists())
            {
                CreateMaxLastStoredValueTable();
                InsertMaxLastStoredData();
            }

            statement = $"SELECT Value FROM {"MaxLastStoredValueTable"} WHERE ChannelName = '{ChannelID?.Replace("'", "''")}'";

            lock (_Lock)
            {
                try
                {
                    DataTable Result = _DatabaseAccess.QuerySqlStatement(string.Format(statement, "MaxLastStoredValueTable"));

                    if (Result.Rows.Count > 0)
                    {
                        // A stored value that is DBNull or not boxed as a double gives null.
                        if (Result.Rows[0][0] is double)
                        {
                            retVal = (double)(Result.Rows[0][0]);
                        }
                    }

                    Result.Dispose();
                    return retVal;
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                    return retVal;
                }
            }
        }

        /// <summary>
        /// Seeds MaxLastStoredValueTable with each channel's reading at that channel's latest
        /// timestamp.
        /// </summary>
        private void InsertMaxLastStoredData()
        {
            string statement = string.Empty;
            DBInsertList RowValueList = new DBInsertList();
            try
            {
                statement = $"SELECT ChannelName, Value FROM {"LastStoredValueTable"} WHERE TimeStamp = (SELECT MAX(TimeStamp) FROM {"LastStoredValueTable"})";
                // The correlated subquery finds the newest TimeStamp for each channel through the
                // Name alias; a channel with two rows at that timestamp contributes two rows.
                statement = "SELECT ChannelName AS Name, Value FROM LastStoredValueTable WHERE TimeStamp = (SELECT MAX(TimeStamp) FROM LastStoredValueTable WHERE ChannelName = Name)";
                DataTable Result = _DatabaseAccess.QuerySqlStatement(string.Format(statement, "LastStoredValueTable"));
                if (Result.Rows.Count > 0)
                {
                    for (int i = 0; i < Result.Rows.Count; i++)
                    {
                        RowValueList.Add(new object[] { Result.Rows[i][0], Result.Rows[i][1] });
                    }
                }

                Result.Dispose();
                // An empty query result still calls FillMaxLastStoredValueTable, with an empty
                // list.
                FillMaxLastStoredValueTable(RowValueList);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void FillMaxLastStoredValueTable(DBInsertList RowValueList)
        {
            string[] FieldNames = new string[] { "ChannelName", "Value" };
            _DatabaseAccess.InsertRowsIntoTableTransaction("MaxLastStoredValueTable", FieldNames, RowValueList);
        }

        /// <summary>
        /// Puts the data table name in place of {0} before running the statement, so any other
        /// braces in a statement must be escaped for string.Format. Returns null when the query
        /// fails.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            lock (_Lock)
            {
                DataTable Result = null;
                try
                {
                    Result = _DatabaseAccess.QueryWithAdapter(string.Format(statement, "ConsumptionValueStorageChannelDataTable"));
                    return Result;
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error($"ConsumptionValueStorageDatabaseAccessLayer: Failed to select data, {ex.Message}");
                    return Result;
                }
            }
        }

        /// <summary>
        /// Passes the condition to the data table query unchanged, without the {0} substitution or
        /// the lock that SelectData uses.
        /// </summary>
        public DBQueryList GetRows(string Condition)
        {
            DBQueryList retVal = new DBQueryList();
            retVal = _DatabaseAccess.GetRowsFromTable("ConsumptionValueStorageChannelDataTable", Condition, null);
            return retVal;
        }

        public List<string> GetColumnNames()
        {
            // Reads the "name" column of the table returned by GetColumnsNames.
            return _DatabaseAccess.GetColumnsNames("ConsumptionValueStorageChannelDataTable").AsEnumerable().Select(r => r["name"].ToString()).ToList();
        }

        /// <summary>
        /// Exports a channel's raw readings from LastStoredValueTable in time order, not the
        /// interval differences, and returns null if the query or the export fails.
        /// </summary>
        public Stream ExportChannelData(string ChannelID)
        {
            Stream Result = null;

            try
            {
                string statement = $"SELECT TimeStamp AS Time, Value FROM {"LastStoredValueTable"} WHERE ChannelName = '{ChannelID?.Replace("'", "''")}' ORDER BY TimeStamp";
                DataTable ConsumptionValues = SelectData(statement);
                Result = DbHelper.ExportDataTableToCsvStream(ConsumptionValues, true, ";", false);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }


            return Result;
        }

        /// <summary>
        /// Writes the data table as Channel;Time;Amount;Cost lines, where Amount is
        /// Value*Amountfactor and Cost is Amount*Costfactor. For example, Value 3, Amountfactor 2
        /// and Costfactor 0.5 give Amount 6 and Cost 3. Returns the latest Time written, or
        /// DateTime.MinValue when nothing was exported, so a caller can pass it back as
        /// dtLastExportMaxDate on the next run.
        /// </summary>
        public async Task<DateTime> ExportAllData(string FileName, DateTime? dtLastExportMaxDate = null)
        {
            DateTime Result = await Task.Run(() =>
            {
                DateTime ResultDateTime = DateTime.MinValue;
                lock (_ExportLock)
                {
                    var sw = new System.Diagnostics.Stopwatch();
                    DataTable Data = null;
                    StringBuilder SB = new StringBuilder();
                    // Page size in rows: page n starts at OFFSET n*250000, so the third page uses
                    // OFFSET 500000.
                    int MaxPages = 250000;
                    int Offset = 0;
                    int Run = 0;
                    bool saveData = false;

                    try
                    {
                        // There are three modes. No date deletes the file and exports everything
                        // with a header. A date with an existing file appends only newer rows,
                        // without a header. A date with no file exports everything, with a header.
                        if (dtLastExportMaxDate == null)
                        {
                            File.Delete(FileName);
                            saveData = false;
                        }
                        else if (File.Exists(FileName))
                        {
                            saveData = true;
                        }
                        else
                        {
                            saveData = false;
                        }

                        sw.Start();
                        do
                        {
                            var swFETCH = new System.Diagnostics.Stopwatch();
                            swFETCH.Start();

                            string statement = String.Empty;

                            if (saveData && dtLastExportMaxDate != null)
                            {
                                // Sorting by channel and time gives each LIMIT/OFFSET query the
                                // same row order, so pages neither overlap nor skip rows.
                                statement = $"SELECT DisplayName AS Channel, Timestamp AS Time, Value*Amountfactor AS Amount, Value*Amountfactor*Costfactor AS Cost FROM ConsumptionValueStorageChannelDataTable WHERE TimeStamp > '{dtLastExportMaxDate.Value.ToString("yyyy-MM-dd HH:mm:ss")}' " +
                                    $"ORDER BY ChannelName, Timestamp LIMIT {MaxPages} OFFSET {Offset}";
                            }
                            else
                            {
                                statement = $"SELECT DisplayName AS Channel, Timestamp AS Time, Value*Amountfactor AS Amount, Value*Amountfactor*Costfactor AS Cost FROM ConsumptionValueStorageChannelDataTable " +
                                    $"ORDER BY ChannelName, Timestamp LIMIT {MaxPages} OFFSET {Offset}";
                            }

                            try
                            {
                                Data = SelectData(statement);

                                if (Data.Rows.Count > 0)
                                {
                                    // Headers are written only on the first page of a new file,
                                    // never when appending to an existing one.
                                    SB = ExportDataTableToStringBuilder(Data, Run == 0 && !saveData, ";", false);
                                    if (SB.Length > 0)
                                    {
                                        File.AppendAllText(FileName, SB.ToString());
                                        // Pauses 200 ms after each written page before fetching
                                        // the next one.
                                        System.Threading.Thread.Sleep(200);
                                    }
                                }

                                // Column 1 is Time, and its maximum across all pages becomes the
                                // return value.
                                if (!(Data == null) && Data.Rows.Count > 0)
                                {
                                    DateTime LastRowEntry = (DateTime)Data.AsEnumerable().Select(myrow => myrow[1]).Max();
                                    if (LastRowEntry > ResultDateTime) ResultDateTime = LastRowEntry;
                                }
                                Offset = Offset + MaxPages;
                                Run++;
                            }
                            catch (Exception ex)
                            {
                                // A failing page, including a null result from SelectData, ends
                                // the loop; pages already appended stay in the file.
                                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                                break;
                            }
                        } while (Data.Rows.Count > 0);
                    }
                    catch (Exception Ex)
                    {
                        Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
                    }
                    finally
                    {
                        Data?.Dispose();
                        sw.Stop();
                        SB.Clear();
                        SB = null;
                        // Requests a one-time compaction of the large object heap during the
                        // forced full collection that follows, after the page buffers are
                        // released.
                        System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                        System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced, false);
                    }
                }

                return ResultDateTime;
            }
            );
            return Result;
        }

        /// <summary>
        /// Formats rows as separator-joined lines ending in Environment.NewLine, with an optional
        /// header line of column names. Values go through ToString, so DBNull becomes an empty
        /// field, and QuoteValue is applied only when WithQuotes is true. On an exception, the text
        /// built so far is returned.
        /// </summary>
        public StringBuilder ExportDataTableToStringBuilder(DataTable sourceTable, bool includeHeaders, string SeperateChar, bool WithQuotes = true)
        {
            StringBuilder ResultStringBuilder = new StringBuilder();
            try
            {
                if (includeHeaders)
                {
                    List<String> headerValues = new List<string>();
                    foreach (DataColumn column in sourceTable.Columns)
                    {
                        if (WithQuotes)
                        {
                            headerValues.Add(DbHelper.QuoteValue(column.ColumnName));
                        }
                        else
                        {
                            headerValues.Add(column.ColumnName);
                        }
                    }
                    ResultStringBuilder.AppendLine(String.Join(SeperateChar, headerValues.ToArray()));
                }
                string[] items = null;

                foreach (DataRow row in sourceTable.Rows)
                {
                    if (WithQuotes)
                    {
                        items = row.ItemArray.Select(o => DbHelper.QuoteValue(o.ToString())).ToArray();
                    }
                    else
                    {
                        items = row.ItemArray.Select(o => o.ToString()).ToArray();
                    }
                    ResultStringBuilder.AppendLine(String.Join(SeperateChar, items));
                }
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(Ex.ToString());
            }

            return ResultStringBuilder;
        }

        /// <summary>
        /// Appends every row newer than MaxDate in one query without paging, ordered by DisplayName
        /// rather than ChannelName. Returns the newest Time written, or MaxDate unchanged when
        /// there are no rows or the export fails.
        /// </summary>
        public DateTime ExportNewData(string FileName, DateTime MaxDate)
        {
            DateTime ResultMaxDate = MaxDate;
            string statement = $"SELECT DisplayName AS Channel, Timestamp AS Time, Value*Amountfactor AS Amount, Value*Amountfactor*Costfactor AS Cost FROM ConsumptionValueStorageChannelDataTable WHERE Timestamp > '{MaxDate.ToString("yyyy-MM-dd HH:mm:ss")}' " +
                $"ORDER BY DisplayName, Timestamp ";
            try
            {
                DataTable exportData = SelectData(statement);
                if (exportData.Rows.Count > 0)
                {
                    using (TextWriter writer = File.AppendText(FileName))
                    {
                        DbHelper.ExportDataTableToCsv(exportData, writer, false, ";", true);
                    }
                    var localMaxDate = exportData.AsEnumerable().Select(myrow => myrow[1]);
                    ResultMaxDate = (DateTime)localMaxDate.Max();
                }

            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
            return ResultMaxDate;
        }

        #endregion


    }
}
