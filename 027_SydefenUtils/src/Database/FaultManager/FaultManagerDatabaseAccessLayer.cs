/*
 * Keeps fault manager messages in memory until they are finally confirmed, then writes them to the
 * table "FaultManagerMessageDataTable". It also reads rows back as FaultManagerDBRecord objects.
 * Initialize creates the table when it is missing and seeds the key counter from MAX(Id). The
 * queue methods give each message the next key and hold it in a concurrent dictionary. A
 * background pass, started by StartConsumerTask, wakes about once a second and inserts every
 * message whose finish confirmation timestamp is set. Reads go straight to the database, and
 * ParseRow decodes each row by position, so _Columns, PrepareValues and ParseRow must keep one
 * column order. The user log is stored as one delimited string, built by GetUserLogString and
 * split again in ParseRow.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Utils.Database.FaultManager
{
    public class FaultManagerDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private IDatabaseAccess _DatabaseAccess = null;
        private string _DatabaseName = string.Empty;
        private string _TableName;

        /// <summary>
        /// Fifteen column names in insert order. Index i here pairs with _Values[i] as filled by
        /// PrepareValues, and with the i-th positional read in ParseRow.
        /// </summary>
        private string[] _Columns = { "ID", "MessageId", "MessageName", "MessageDetailInfo", "MessagePriority", "ErrorState", "ConfirmationState", "ErrorValue", "TriggerTimeStamp", 
                                         "TriggerConfirmedTimeStamp", "TriggerConfirmationUser", "FinishTimeStamp", "FinishConfirmedTimeStamp", "FinishConfirmationUser", "UserLog" };

        /// <summary>
        /// One value buffer shared by every insert on this instance. PrepareValues overwrites all
        /// fifteen slots before each InsertRow, so these initial entries only fix the array length
        /// and types.
        /// </summary>
        private object[] _Values = { 1, "Id", "Name", "MessageDetailInfo", MalfunctionMessagePriority.Normal.ToString(), MalfunctionMessageState.Active.ToString(), MalfunctionMessageState.Active.ToString(),  
                                     "Value", FaultManagerMisc.NULL_DATE_TIME, FaultManagerMisc.NULL_DATE_TIME, "user", FaultManagerMisc.NULL_DATE_TIME, FaultManagerMisc.NULL_DATE_TIME, "user",""};

        #region DB-Writing
        private Task ConsumerTask = null;
        private CancellationTokenSource CancelToken = null;
        /// <summary>
        /// Pause in milliseconds after each write pass. It applies even to the pass that ends the
        /// loop.
        /// </summary>
        private int TaskWait = 1000;
        /// <summary>
        /// Held by a write pass and by GetRowsLimited. Both take it with TryEnter, so neither
        /// blocks: GetRowsLimited returns an empty list while a pass runs.
        /// </summary>
        private object _DBAccessLock = new object();

        /// <summary>
        /// Messages waiting to be written, keyed by the DBID they will get as their row ID.
        /// </summary>
        private ConcurrentDictionary<long,FaultManagerMessage> _FaultMessageHistory = new ConcurrentDictionary<long, FaultManagerMessage>();
        /// <summary>
        /// Highest key handed out so far. It starts at MAX(Id) from the table; for example, if the
        /// table ends at Id 41, the next queued message gets 42.
        /// </summary>
        private long _lastPrimaryKey = 0;

        /// <summary>
        /// With a null acc nothing is set up, and GetAllRows then returns an empty list. Failures
        /// while creating the table or reading the key are logged, not thrown.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                this._DatabaseAccess = acc;
                try
                {
                    _TableName = "FaultManagerMessageDataTable";

                    // The table must exist before the MAX(Id) query runs against it.
                    CreateTable();
                    GetLastPrimaryKey();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        private void GetLastPrimaryKey()
        {
            string query = string.Format("SELECT MAX(Id) FROM [{0}]", _TableName);
            _lastPrimaryKey = _DatabaseAccess.GetAggregateValue(query);
        }

        public void Uninitialize()
        {
            if (this._DatabaseAccess != null)
            {
                this._DatabaseAccess.DisposeDatabaseConnection();
            }
        }

        /// <summary>
        /// Creates the table only when it is absent; an existing table's columns are not compared
        /// with this list. The fields are added in the same order as _Columns. ID is the only field
        /// with a different flag pattern.
        /// </summary>
        private void CreateTable()
        {
            if (!this._DatabaseAccess.TableExists(_TableName))
            {
                SimpleTrace.Verbose("Creating table Faultmanager Message definitions DataTable: " + _TableName);

                List<TableFieldDefinitionStruct> columnDefinition = new List<TableFieldDefinitionStruct>();
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("ID", 0, typeof(int), false, true, false, true));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("MessageId", 255, typeof(string), false, false, false, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("MessageName", 255, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("MessageDetailInfo", 0, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("MessagePriority", 32, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("ErrorState", 32, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("ConfirmationState", 32, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("ErrorValue", 8, typeof(long), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("TriggerTimeStamp", 150, typeof(DateTime), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("TriggerConfirmedTimeStamp", 150, typeof(DateTime), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("TriggerConfirmationUser", 255, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("FinishTimeStamp", 150, typeof(DateTime), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("FinishConfirmedTimeStamp", 150, typeof(DateTime), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("FinishConfirmationUser", 255, typeof(string), false, false, true, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("UserLog", 0, typeof(string), false, false, true, false));

                this._DatabaseAccess.CreateTable(_TableName, columnDefinition );

                columnDefinition.Clear();
                columnDefinition = null;
            }
        }

        /// <summary>
        /// Each call creates a new token source and a new task and replaces the references held for
        /// StopConsumerTask.
        /// </summary>
        public void StartConsumerTask()
        {
            CancelToken = new CancellationTokenSource();
            ConsumerTask = Task.Factory.StartNew(DbWriteTask, CancelToken.Token);
        }

        /// <summary>
        /// Runs until cancelled or until an exception escapes a pass. When TryEnter fails, the loop
        /// retries at once without sleeping, because the sleep sits inside the locked branch.
        /// </summary>
        private void DbWriteTask()
        {
            do
            {
                if (Monitor.TryEnter(_DBAccessLock))
                {
                    try
                    {
                        // Snapshot taken with ToList, so removing entries during the foreach does
                        // not disturb the enumeration. Only messages whose finish confirmation
                        // timestamp differs from NULL_DATE_TIME are written; all others stay
                        // queued.
                        IEnumerable<KeyValuePair<long, FaultManagerMessage>> SavableMessages = _FaultMessageHistory.Where(item => { return item.Value.FinishConfirmedTimeStamp != FaultManagerMisc.NULL_DATE_TIME; }).ToList();
                        foreach (KeyValuePair<long, FaultManagerMessage> kvp in SavableMessages)
                        {
                            // The message leaves the dictionary before the insert. While the
                            // insert runs, an UpdateHistoryEntry for the same DBID finds no entry.
                            if (_FaultMessageHistory.TryRemove(kvp.Key, out FaultManagerMessage message))
                            {
                                bool inserted = false;
                                try
                                {
                                    // Exceptions are caught per message, so one failing row does
                                    // not stop the rest of the pass.
                                    inserted = InsertHistoryEntry(message);
                                }
                                catch (Exception insertEx)
                                {
                                    SimpleTrace.Error(insertEx.ToString());
                                }
                                if (!inserted)
                                {
                                    // Keep the message queued so a later pass can write it.
                                    _FaultMessageHistory.TryAdd(kvp.Key, message);
                                }
                            }
                        }                         
                        // Cancellation is seen only after a full pass, and the finally block still
                        // sleeps TaskWait before the task ends.
                        if (CancelToken.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other error ends the task; messages still in the dictionary remain
                        // only in memory.
                        SimpleTrace.Error(ex.ToString());
                        break;
                    }
                    finally
                    {
                        Monitor.Exit(_DBAccessLock);
                        Thread.Sleep(TaskWait);
                    }
                }
            } while (true);
        }

        /// <summary>
        /// Cancels the loop and polls the task status at most seven times at 100 ms each, so it
        /// waits about 700 ms. Disposal failures, including a task still running or a missing
        /// StartConsumerTask call, are caught and logged.
        /// </summary>
        public void StopConsumerTask()
        {
            try
            {
                CancelToken.Cancel();
                int count = 0;
                do
                {
                    Thread.Sleep(100);

                } while (count++ <= 5 && ConsumerTask.Status != TaskStatus.RanToCompletion);
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                try
                {
                    this.CancelToken.Dispose();
                    this.ConsumerTask.Dispose();
                }catch(Exception exception)
                {
                    SimpleTrace.DebugError(exception.ToString());
                }
            }
        }

        /// <summary>
        /// message.DBID becomes the row's ID, so the key given at queue time is the stored primary
        /// key. The result is InsertRow's success flag.
        /// </summary>
        public bool InsertHistoryEntry(FaultManagerMessage message)
        {
            this.PrepareValues(message, message.DBID);
            return _DatabaseAccess.InsertRow(_TableName, this._Columns, this._Values);
        }

        /// <summary>
        /// Raises the counter, stamps the message with the new key and the definition name, and
        /// queues it under that key. The returned key is what UpdateHistoryEntry later finds the
        /// message by.
        /// </summary>
        public long AddNewHistoryEntryQueued(FaultManagerMessage message, string MessageDefName)
        {
            _lastPrimaryKey++;
            message.MessageName = MessageDefName;
            message.DBID = _lastPrimaryKey;
            _FaultMessageHistory.TryAdd( _lastPrimaryKey, message);

            return _lastPrimaryKey;
        }

        /// <summary>
        /// Queues under the caller's key but leaves message.DBID unchanged, and the insert uses
        /// DBID. The counter is still raised. If the key is already queued, TryAdd keeps the old
        /// entry and the new message is dropped silently.
        /// </summary>
        public void AddEntryToQueue(long key, FaultManagerMessage message, string MessageDefName)
        {
            try
            {
                _lastPrimaryKey++;
                message.MessageName = MessageDefName;

                _FaultMessageHistory.TryAdd(key, message);
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Replaces the queued message that has the same DBID. When that DBID is no longer queued,
        /// for example because it was already written, the indexer throws, which is logged here,
        /// and the update is lost.
        /// </summary>
        public void UpdateHistoryEntry(FaultManagerMessage message)
        {
            try
            {
                _FaultMessageHistory.TryUpdate(message.DBID, _FaultMessageHistory[message.DBID], message);
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        /// <summary>
        /// Works on stored rows only: it reads the row by ID, appends the entry and rewrites the
        /// whole UserLog string. A message still waiting in the queue is not found, and the method
        /// returns false.
        /// </summary>
        public bool AddUserLogEntry(long id, FaultManagerMessageUserLog logEntry)
        {
            bool bSuccess = false;
            FaultManagerDBRecord row = null;
            string condition = "ID = " + id.ToString();

            FaultManagerDBRecordList rows = this.QueryData(this._TableName, condition);
            // With no matching row, nothing is written. The method returns true only after the
            // row has been updated.
            if (rows.Count == 1)
            {
                row = rows[0];
                row.UserLogEntries.Add(logEntry);

                List<KeyValuePair<string, object>> updateValues = new List<KeyValuePair<string, object>>();
                updateValues.Add(new KeyValuePair<string, object>("UserLog", GetUserLogString(row.UserLogEntries)) );
                this._DatabaseAccess.UpdateRow(this._TableName, updateValues, condition);
                bSuccess = true;
            }
            else if (rows.Count > 1)
            {
                // This exception is not caught here; it reaches the caller.
                throw new Exception("FaultManager Database: Similar entries with ID: " + id.ToString() + " found.");
            }

            return bSuccess;
        }

        /// <summary>
        /// Reads every row without taking _DBAccessLock. Rows are keyed by column 0 (ID), and
        /// SortedList.Add throws if two rows carry the same ID.
        /// </summary>
        public SortedList<long, FaultManagerDBRecord> GetAllRows()
        {
            SortedList<long, FaultManagerDBRecord> dbList = new SortedList<long, FaultManagerDBRecord>();
            if (this._DatabaseAccess != null)
            {
                DBQueryList table = new DBQueryList();
                this._DatabaseAccess.GetAllRowsFromTable(this._TableName, table);
                if (table != null)
                {
                    foreach (object[] row in table)
                    {
                        FaultManagerDBRecord record = this.ParseRow(row);
                        dbList.Add(Convert.ToInt64(row[0]), record);
                    }
                }
            }

            return dbList;
        }

        /// <summary>
        /// Paged read. For example, Limit 20, Offset 40 and bAscOrder false gives "ORDER BY ID DESC
        /// LIMIT 20 OFFSET 40". An empty direction uses SQL's ascending default. The order only
        /// chooses which rows come back; the SortedList still holds them ascending by ID. When the
        /// lock is busy or the query fails, the result is an empty list.
        /// </summary>
        public SortedList<long, FaultManagerDBRecord> GetRowsLimited(int Limit, int Offset, bool bAscOrder = true)
        {
            SortedList<long, FaultManagerDBRecord> dbList = new SortedList<long, FaultManagerDBRecord>();

            if (Monitor.TryEnter(_DBAccessLock) )
            {
                try
                {
                    string ascend = string.Empty;
                    if (!bAscOrder)
                    {
                        ascend = "DESC";
                    }
                    string query = String.Format("SELECT * FROM [{0}] ORDER BY ID {1} LIMIT {2} OFFSET {3}", _TableName, ascend, Limit, Offset);
                    var rows = _DatabaseAccess.QueryWithAdapter(query);
                    if (rows.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow row in rows.Rows)
                        {
                            FaultManagerDBRecord record = this.ParseRow(row.ItemArray);
                            dbList.Add(Convert.ToInt64(row[0]), record);
                        }
                    }
                    return dbList;
                }  
                catch(Exception ex) { SimpleTrace.Error(ex.ToString()); }
                finally
                {
                    Monitor.Exit(_DBAccessLock);
                }
            }

            return dbList;
        }

        /// <summary>
        /// Condition is passed to the database unchanged as a filter; each returned row goes
        /// through ParseRow.
        /// </summary>
        private FaultManagerDBRecordList QueryData(string TableName, string Condition)
        {
            FaultManagerDBRecordList rowQueryList = new FaultManagerDBRecordList();
            DBQueryList dbList = _DatabaseAccess.GetRowsFromTable(TableName, Condition, null);
            if (dbList != null)
            {

                foreach (object[] row in dbList)
                {
                    FaultManagerDBRecord record = this.ParseRow(row);
                    rowQueryList.Add(record);
                }
            }
            return rowQueryList;

        }

        private FaultManagerDBRecord ParseRow(object[] row)
        {
            FaultManagerDBRecord record = new FaultManagerDBRecord();

            try
            {
                int count = 0;
                record.DBID = Convert.ToInt64(row[count++]);
                record.DefinitionId = (string)row[count++];
                record.DefinitionName = (string)row[count++];
                record.DefinitionDetailInfo = (string)row[count++];
                record.MessagePriority = (MalfunctionMessagePriority)Enum.Parse(typeof(MalfunctionMessagePriority), (string)row[count++]);
                record.ErrorState = (MalfunctionMessageState)Enum.Parse(typeof(MalfunctionMessageState), (string)row[count++]);
                record.ConfirmationState = (MalfunctionMessageState)Enum.Parse(typeof(MalfunctionMessageState), (string)row[count++]);
                record.ErrorValue = Convert.ToDouble(row[count++]);
                record.TriggeredTimeStamp = (DateTime)row[count++]; 
                record.TriggerConfirmedTimeStamp = (DateTime)row[count++];
                record.TriggerConfirmedUser = Convert.ToString(row[count++]);
                record.FinishedTimeStamp = (DateTime)row[count++]; 
                record.FinishConfirmedTimeStamp = (DateTime)row[count++];
                record.FinishConfirmedUser = Convert.ToString(row[count++]);

                // Example: "45000.5#-#admin#-#Reset#;#" splits on "#;#" into
                // "45000.5#-#admin#-#Reset" and "". The empty tail has no three parts and is
                // skipped. A user or message that itself contains "#-#" yields more than three
                // parts, and that entry is dropped.
                string log = (string)row[count];
                record.UserLogEntries = new List<FaultManagerMessageUserLog>();
                string[] logEntries = Regex.Split(log, "#;#");
                foreach (string entry in logEntries)
                {
                    string[] singleValues = Regex.Split(entry, "#-#");
                    if (singleValues.Length == 3)
                    {
                        DateTime time = new DateTime();
                        try
                        {
                            // Turning commas into dots lets timestamps written with a comma
                            // decimal separator parse under the invariant culture. If parsing
                            // fails, the entry keeps the default DateTime.
                            string timeStr = singleValues[0].Replace(',', '.');
                            time = DateTime.FromOADate(Convert.ToDouble(timeStr, CultureInfo.InvariantCulture));
                        }
                        catch(Exception ex)
                        {
                            SimpleTrace.Warning("FaultManager History: Error readint timestamp of log entry. Using empty value. " + ex.Message);
                        }

                        FaultManagerMessageUserLog logItem = new FaultManagerMessageUserLog(singleValues[1], singleValues[2], time);
                        record.UserLogEntries.Add(logItem);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return record;
        } 

        /// <summary>
        /// Fills the shared _Values buffer in _Columns order and uses DBID as the row ID.
        /// </summary>
        private void PrepareValues(FaultManagerMessage message, long DBID)
        {

            int count = 0;
            this._Values[count++] = DBID;
            this._Values[count++] = message.DefinitionId;
            this._Values[count++] = message.MessageName;
            this._Values[count++] = message.MessageDetailInfo;
            this._Values[count++] = message.MessagePriority.ToString();
            this._Values[count++] = message.MessageState.ToString();
            this._Values[count++] = message.ConfirmationState.ToString();
            this._Values[count++] = message.CurrentFaultValue;
            this._Values[count++] = message.TriggeredTimeStamp;
            this._Values[count++] = message.TriggerConfirmedTimeStamp;
            this._Values[count++] = message.TriggerConfirmedUser;
            this._Values[count++] = message.FinishedTimeStamp;
            this._Values[count++] = message.FinishConfirmedTimeStamp;
            this._Values[count++] = message.FinishConfirmedUser;
            this._Values[count] = GetUserLogString(message.GetUserLog());
        }

        /// <summary>
        /// Same layout as the other overload, but the ID slot is null and the name comes from
        /// definitionName instead of message.MessageName.
        /// </summary>
        private void PrepareValues(FaultManagerMessage message, string definitionName)
        {

            int count = 0;
            this._Values[count++] = null;
            this._Values[count++] = message.DefinitionId;
            this._Values[count++] = definitionName;
            this._Values[count++] = message.MessageDetailInfo;
            this._Values[count++] = message.MessagePriority.ToString();
            this._Values[count++] = message.MessageState.ToString();
            this._Values[count++] = message.ConfirmationState.ToString();
            this._Values[count++] = message.CurrentFaultValue;
            this._Values[count++] = message.TriggeredTimeStamp;
            this._Values[count++] = message.TriggerConfirmedTimeStamp;
            this._Values[count++] = message.TriggerConfirmedUser;
            this._Values[count++] = message.FinishedTimeStamp;
            this._Values[count++] = message.FinishConfirmedTimeStamp;
            this._Values[count++] = message.FinishConfirmedUser;
            this._Values[count] = GetUserLogString(message.GetUserLog());
        }

        /// <summary>
        /// Builds one string for the whole log: the OLE Automation date (invariant culture), "#-#",
        /// the user, "#-#", the message, then "#;#" after every entry. For example, one entry gives
        /// "45000.5#-#admin#-#Reset#;#". An empty list gives "".
        /// </summary>
        private string GetUserLogString(List<FaultManagerMessageUserLog> log)
        {
            string result = "";
            foreach (FaultManagerMessageUserLog entry in log)
            {
                string logString = entry.TimeStamp.ToOADate().ToString(CultureInfo.InvariantCulture) + "#-#";
                logString += entry.User + "#-#";
                logString += entry.LogMessage;

                result += logString + "#;#";
            }
            return result;
        }

        #endregion
    }
}
