/*
 * Stores and queries charging transaction records in one history table per component, through an
 * IDatabaseAccess given to Initialize. Initialize names the table from the component identifier
 * and creates it when missing; every other method does nothing, or returns an empty result, while
 * no access object is set. A transaction row is written by AddNewHistoryEntry and later completed
 * by UpdateHistoryEntry, which sets its finish time and meter values. The query methods turn rows
 * into OcppDBRecord values through ParseRow. The insert, query, update and clear methods all lock
 * on the access object, which makes them run one at a time and protects the value array reused for
 * inserts.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.OCPP;
using System;
using System.Collections.Generic;
using System.Data;

namespace Sydefen.Utils.Database.OCPP
{
    public class OcppDatabaseAccessLayer : IDatabaseAccessLayer
    {
        /// <summary>
        /// Set only by Initialize. Besides carrying all database calls, it is the lock object for
        /// every insert, query, update and clear in this class, so code elsewhere that locks the
        /// same instance waits on these methods too.
        /// </summary>
        IDatabaseAccess _DatabaseAccess = null;

        string _DatabaseName = string.Empty;

        string _TableName_History = "";



        #region IDatabaseAccessLayer

        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;

                try
                {
                    // Example: component identifier "CP1" gives the table "OcppHistory.CP1", so
                    // each component keeps its own transaction history.
                    _TableName_History = "OcppHistory." + ComponentIdentifier;

                    // Exceptions from table creation are caught below, so Initialize returns
                    // normally even when the table could not be created.
                    CreateTable();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Disposes the connection of the access object from Initialize without taking the lock the
        /// data methods use.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
			}
		}
		
        #endregion



        #region DB Operations

        private void CreateTable()
        {
            // The table is created only when it is missing; an existing table keeps the columns it
            // already has, and ParseRow reads StationName only when a row actually carries that
            // column.
            if (_DatabaseAccess.TableExists(_TableName_History) == false)
            {
                SimpleTrace.Verbose("Creating table Ocpp History DataTable: " + _TableName_History);
                List<TableFieldDefinitionStruct> fields = new List<TableFieldDefinitionStruct>();

                // The field order here must match _Columns_MessageHistory, PrepareHistoryValues
                // and ParseRow, because all of them work by position.
                fields.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(Int32), false, true, false, true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("StationId", 50, typeof(string), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("TransactionId", 0, typeof(Int64), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("IdTag", 50, typeof(string), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("User", 50, typeof(string), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("ConnectorId", 0, typeof(Int64), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("StartedTimestamp", 0, typeof(DateTime), false, false, false, true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("FinishedTimestamp", 0, typeof(DateTime), false, false, false, true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("MeterStart", 0, typeof(Int64), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("MeterEnd", 0, typeof(Int64), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("MeterTransfered", 50, typeof(Int64), false, false, true, false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("StationName", 50, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_History, fields);

                fields.Clear();
                fields = null;
            }
        }

        /// <summary>
        /// Twelve names, paired by position with the twelve entries of _Values_MessageHistory on
        /// insert.
        /// </summary>
        string[] _Columns_MessageHistory = new string[] {"Id", "StationId", "TransactionId", "IdTag", "User", "ConnectorId",
                                                          "StartedTimestamp", "FinishedTimestamp", "MeterStart", "MeterEnd", "MeterTransfered", "StationName" };
        /// <summary>
        /// A buffer reused for every insert: PrepareHistoryValues overwrites all twelve entries,
        /// and AddNewHistoryEntry fills and inserts it inside the lock, so two concurrent inserts
        /// cannot mix their values.
        /// </summary>
        object[] _Values_MessageHistory = new object[] { 1 ,"", -1, "", "" , -1,
                                                    DateTime.MinValue, DateTime.MinValue, -1, -1, -1, "" };

        /// <summary>
        /// Returns the id of the new row, or -1 when no access object is set or when filling or
        /// inserting throws; a null record throws in PrepareHistoryValues and so also yields -1.
        /// </summary>
        public long AddNewHistoryEntry(OcppDBRecord data)
        {
            Int64 dbId = -1;

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        PrepareHistoryValues(data);

                        dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory);
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error("OcppDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
                    }
                }
            }

            return dbId;
        }

        private void PrepareHistoryValues(OcppDBRecord data)
        {
            var index = 0;
            // The Id value is passed as null; the row id comes back from InsertRowAndReturnRowId.
            _Values_MessageHistory[index++] = null;
            _Values_MessageHistory[index++] = data.StationId;
            _Values_MessageHistory[index++] = data.TransactionId;
            _Values_MessageHistory[index++] = data.IdTag;
            _Values_MessageHistory[index++] = data.User;
            _Values_MessageHistory[index++] = data.ConnectorId;
            _Values_MessageHistory[index++] = data.StartedTimestamp;
            _Values_MessageHistory[index++] = data.FinishedTimestamp;
            _Values_MessageHistory[index++] = data.MeterStart;
            _Values_MessageHistory[index++] = data.MeterEnd;
            _Values_MessageHistory[index++] = data.MeterTransfered;
            _Values_MessageHistory[index++] = data.StationName;
        }

        /// <summary>
        /// Loads the whole table and filters in memory on StartedTimestamp, with from and to as
        /// inclusive bounds; a null bound is not checked. Each StationId appears once, in order of
        /// first appearance. Example: rows started at 09:00 and 11:00 with from set to 10:00 keep
        /// only the station of the 11:00 row. On an exception the stations collected so far are
        /// returned.
        /// </summary>
        public List<string> GetStationIds(DateTime? from = null, DateTime? to = null)
        {
            List<string> result = new List<string>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        string colName = string.Empty;
                        string condition = "";

                        // The condition is left empty, so the statement reads every row.
                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in adapterTable.Rows)
                            {
                                OcppDBRecord entry = ParseRow(row.ItemArray);

                                if (from != null && entry.StartedTimestamp < from)
                                    continue;

                                if (to != null && entry.StartedTimestamp > to)
                                    continue;

                                if (result.Contains(entry.StationId) == false)
                                    result.Add(entry.StationId);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each StationName to the StationId of the first row that carries that name; later
        /// rows with the same name don't replace it. The whole table is read.
        /// </summary>
        public Dictionary<string, string> GetStationNames()
        {
            var result = new Dictionary<string, string>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        string colName = string.Empty;
                        string condition = "";

                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in adapterTable.Rows)
                            {
                                OcppDBRecord entry = ParseRow(row.ItemArray);

                                // Dictionary.ContainsKey throws on a null key, so a row without a
                                // StationName is skipped.
                                if (entry.StationName != null && result.ContainsKey(entry.StationName) == false)
                                    result.Add(entry.StationName, entry.StationId);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps IdTag to the User of the first row seen for that tag. A row without an IdTag is
        /// skipped.
        /// </summary>
        public Dictionary<string, string> GetIdTags()
        {
            var result = new Dictionary<string, string>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        string colName = string.Empty;
                        string condition = "";

                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in adapterTable.Rows)
                            {
                                OcppDBRecord entry = ParseRow(row.ItemArray);

                                if (entry.IdTag != null && result.ContainsKey(entry.IdTag) == false)
                                    result.Add(entry.IdTag, entry.User);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads every row, keyed by the Id in row[0], so the result is ordered by Id ascending.
        /// Exceptions are not caught here; the lock is released and the exception reaches the
        /// caller.
        /// </summary>
        public SortedList<Int64, OcppDBRecord> GetAllRows()
        {
            SortedList<Int64, OcppDBRecord> result = new SortedList<Int64, OcppDBRecord>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    DBQueryList list = new DBQueryList();
                    _DatabaseAccess.GetAllRowsFromTable(_TableName_History, list);

                    if(list != null)
                    {
                        foreach (object[] row in list)
                        {
                            OcppDBRecord dbAccessData = ParseRow(row);
                            result.Add(Convert.ToInt64(row[0]), dbAccessData);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A transactionId of zero or more keeps only rows with that TransactionId; a negative
        /// value, including the default -1, adds no condition and returns every row. The result may
        /// hold several rows, one per matching Id.
        /// </summary>
        public SortedList<Int64, OcppDBRecord> GetRow(Int64 transactionId = -1)
        {
            SortedList<Int64, OcppDBRecord> result = new SortedList<Int64, OcppDBRecord>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        string colName = string.Empty;
                        string condition = "";

                        if (transactionId >= 0)
                        {
                            AddCondition(ref condition, "TransactionId='" + transactionId.ToString() + "'");
                        }

                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in adapterTable.Rows)
                            {
                                result.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Null or empty strings and a negative transactionId add no condition; the others are
        /// joined with AND. Example: station "S1" with transactionId 42 gives "WHERE StationId='S1'
        /// AND TransactionId='42'". With all defaults every row is returned. On an exception the
        /// rows read so far are returned.
        /// </summary>
        public SortedList<Int64, OcppDBRecord> GetRows(string station = "", string user = "", string idTag = "", Int64 transactionId = -1)
        {
            SortedList<Int64, OcppDBRecord> result = new SortedList<Int64, OcppDBRecord>();

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        string colName = string.Empty;
                        string condition = "";
                        
                        if (!string.IsNullOrEmpty(station))
                        {
                            AddCondition(ref condition, "StationId='" + EscapeSql(station) + "'");
                        }

                        if (!string.IsNullOrEmpty(user))
                        {
                            AddCondition(ref condition, "User='" + EscapeSql(user) + "'");
                        }

                        if (!string.IsNullOrEmpty(idTag))
                        {
                            // Only the search value is upper-cased here; AddNewHistoryEntry stores
                            // IdTag exactly as it was given.
                            AddCondition(ref condition, "IdTag='" + EscapeSql(idTag?.ToUpper()) + "'");
                        }

                        if (transactionId >= 0)
                        {
                            AddCondition(ref condition, "TransactionId='" + transactionId.ToString() + "'");
                        }                        

                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in adapterTable.Rows)
                            {
                                result.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts an empty condition with "WHERE " and joins later ones with " AND ". Example: ""
        /// plus "A=1" gives "WHERE A=1"; adding "B=2" gives "WHERE A=1 AND B=2".
        /// </summary>
        private void AddCondition(ref string cond, string newCond)
        {
            if (cond == "")
                cond += "WHERE ";
            else
                cond += " AND ";

            cond += newCond;
        }

        /// <summary>
        /// Doubles each single quote so that "O'Neil" becomes "O''Neil" and stays inside its quoted
        /// literal; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Every column after Id is read only when it is not DBNull, so a NULL leaves that property
        /// at the default of a new OcppDBRecord. The index is pre-incremented in each test, so the
        /// first eleven columns are read at positions 0 to 10. If a cast fails, the error is logged
        /// and the partly filled record is returned.
        /// </summary>
        private OcppDBRecord ParseRow(object[] row)
        {
            var result = new OcppDBRecord();

            try
            {
                int index = 0;
                result.DBID = Convert.ToInt64(row[index]);
                if ((row[++index] != DBNull.Value))
                {
                    result.StationId = Convert.ToString(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.TransactionId = Convert.ToInt64(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.IdTag = Convert.ToString(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.User = Convert.ToString(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.ConnectorId = Convert.ToInt64(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.StartedTimestamp = (DateTime)row[index];
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.FinishedTimestamp = (DateTime)row[index];
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.MeterStart = Convert.ToInt64(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.MeterEnd = Convert.ToInt64(row[index]);
                }
                if ((row[++index] != DBNull.Value))
                {
                    result.MeterTransfered = Convert.ToInt64(row[index]);
                }
                // After MeterTransfered the index is 10, so StationName at position 11 is read
                // only when the row has at least twelve values; rows from a table without that
                // column still parse, with StationName left at its default.
                if (row.Length > index + 1)
                {
                    if ((row[++index] != DBNull.Value))
                    {
                        result.StationName = Convert.ToString(row[index]);
                    }
                }
            }
            catch(Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Writes only FinishedTimestamp, MeterEnd and MeterTransfered. It first looks up the row
        /// by dbId and updates it when exactly one row has that Id. Otherwise it looks up the row
        /// by StationId, TransactionId and ConnectorId, and updates only when exactly one row
        /// matches, using that row's Id. Returns true once an update is issued; returns false when
        /// no single row is found, when no access object is set, or after a logged exception.
        /// </summary>
        public bool UpdateHistoryEntry(Int64 dbId, OcppDBRecord record)
        {
            bool result = false;

            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {

                        List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>()
                        {
                            new KeyValuePair<string, object>("FinishedTimestamp", record.FinishedTimestamp),
                            new KeyValuePair<string, object>("MeterEnd", record.MeterEnd),
                            new KeyValuePair<string, object>("MeterTransfered", record.MeterTransfered)
                        };


                        SortedList<Int64, OcppDBRecord> rows = new SortedList<Int64, OcppDBRecord>();

                        string condition = "";

                        AddCondition(ref condition, "Id='" + dbId.ToString() + "'");

                        string statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                        var adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                        // Exactly one row is required. Zero rows, for example a dbId of -1 from a
                        // failed insert, goes on to the lookup by station, transaction and
                        // connector.
                        if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count == 1)
                        {
                            condition = "Id = " + dbId.ToString();

                            _DatabaseAccess.UpdateRow(_TableName_History, fieldsToUpdate, condition);

                            result = true;
                        }
                        else
                        {
                            // read it accordingly
                            rows = new SortedList<Int64, OcppDBRecord>();

                            condition = "";
                            AddCondition(ref condition, "StationId='" + EscapeSql(record.StationId) + "'");
                            AddCondition(ref condition, "TransactionId='" + record.TransactionId.ToString() + "'");
                            AddCondition(ref condition, "ConnectorId='" + record.ConnectorId.ToString() + "'");

                            statement = string.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                            adapterTable = _DatabaseAccess.QueryWithAdapter(statement);

                            // tid ends as the Id of the last row read. It is used only when
                            // exactly one row matched, so it is then that row's Id.
                            Int64 tid = -1;
                            if (adapterTable != null && adapterTable.Rows != null && adapterTable.Rows.Count > 0)
                            {
                                foreach (DataRow row in adapterTable.Rows)
                                {
                                    rows.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
                                    tid = Convert.ToInt64(row[0]);
                                }
                            }

                            if (rows.Count == 1)
                            {
                                // DBID comes from the same row[0] value as tid, so the update
                                // targets the single row found.
                                dbId = rows[tid].DBID;

                                condition = "Id = " + dbId.ToString();

                                _DatabaseAccess.UpdateRow(_TableName_History, fieldsToUpdate, condition);

                                result = true;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        SimpleTrace.Error("OCPPSenderDatabaseAccessLayer UpdateHistoryEntry() Exception: " + ex.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works on any table the caller names, with the condition text used as given. The update
        /// runs only when GetRowsFromTable returns at least one row for that condition. Otherwise,
        /// and on any exception, nothing is changed and nothing is reported.
        /// </summary>
        public void UpdateDbEntry(string table, string condition, List<KeyValuePair<string, object>> fieldsToUpdate)
        {
            if (_DatabaseAccess != null)
            { 
                lock (_DatabaseAccess)
                {
                    try
                    {
                        var queryResult = _DatabaseAccess.GetRowsFromTable(table, condition);

                        if (queryResult != null && queryResult.Count > 0)
                        {
                            object[] originalEntry = (object[])queryResult[0];

                            _DatabaseAccess.UpdateRow(table, fieldsToUpdate, condition);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every row of this component's history table while the table itself remains; any
        /// exception is ignored without being logged.
        /// </summary>
        public void ClearAll()
        {
            if (_DatabaseAccess != null)
            {
                lock (_DatabaseAccess)
                {
                    try
                    {
                        _DatabaseAccess.DeleteAllRows(_TableName_History);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion
    }
}
