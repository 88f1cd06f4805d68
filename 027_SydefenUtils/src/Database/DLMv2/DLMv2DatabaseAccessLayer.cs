/*
 * Stores charging-session history records in one database table per component identifier and reads
 * them back, through an IDatabaseAccess supplied by the caller. Initialize must run first: it
 * stores the access object, builds the table name and creates the table if it does not exist.
 * Inserts copy a record into a shared value array whose slots match the column-name array, and
 * reads rebuild records with ParseRow, which relies on the same column order. Queries are
 * assembled as SQL text, with single quotes doubled in string filters, and rows are generally
 * returned keyed by their Id column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions;
using Sydefen.Definitions.DLMv2;

namespace Sydefen.Utils.Database.DLMv2
{
    public class DLMv2DatabaseAccessLayer : IDatabaseAccessLayer
    {

        private IDatabaseAccess _DatabaseAccess = null;
        private string _DatabaseName = string.Empty;

        /// <summary>
        /// Set by Initialize to "DLMHistory." plus the component identifier. It stays empty if
        /// Initialize gets a null access object.
        /// </summary>
        private string _TableName_History = string.Empty;

        /// <summary>
        /// A null acc leaves the layer without a database object, and the later methods that use it
        /// without a null check would then fail. Exceptions from table creation are discarded.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    _TableName_History = "DLMHistory." + ComponentIdentifier;
                    CreateTable();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        } // Initialize

        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        } // Uninitialize

        /// <summary>
        /// Creates the table only when TableExists reports it missing, so an existing table keeps
        /// whatever columns it already has. That is why ParseRow treats StationName as optional.
        /// </summary>
        private void CreateTable()
        {
            if (!_DatabaseAccess.TableExists(_TableName_History))
            {
                SimpleTrace.Verbose("Creating table DLMv2 History DataTable: " + _TableName_History);
                List<TableFieldDefinitionStruct> columns = new List<TableFieldDefinitionStruct>();
                // Id is the first column. Every reader takes row[0] as the record key, so this
                // position must not change.
                columns.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));
                columns.Add(_DatabaseAccess.SetFieldDefinition("StationId", 50, typeof(string), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("TransactionId", 0, typeof(long), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("IdTag", 50, typeof(string), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("User", 50, typeof(string), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("ConnectorId", 0, typeof(long), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("StartedTimestamp", 0, typeof(DateTime), false, false, false, true));
                columns.Add(_DatabaseAccess.SetFieldDefinition("FinishedTimestamp", 0, typeof(DateTime), false, false, false, true));
                columns.Add(_DatabaseAccess.SetFieldDefinition("MeterStart", 0, typeof(long), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("MeterEnd", 0, typeof(long), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("MeterTransfered", 50, typeof(long), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("PvOnly", 0, typeof(bool), false, false, true, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("StationName", 50, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_History, columns);

                columns.Clear();
                columns = null;
            }
        } // CreateTable


        #region Columns
        /// <summary>
        /// Column names in insert order. Each index must match the same index in
        /// _Values_MessageHistory and the read order in ParseRow.
        /// </summary>
        private string[] _Columns_MessageHistory = new string[]
        {
                    "Id",//0
                    "StationId",//1
                    "TransactionId",//2
                    "IdTag",//3
                    "User",//4
                    "ConnectorId",//5
                    "StartedTimestamp",//6
                    "FinishedTimestamp",//7
                    "MeterStart",//8
                    "MeterEnd",//9
                    "MeterTransfered",//10
                    "PvOnly", // 11
                    "StationName", // 12
        };

        /// <summary>
        /// One value buffer shared by all inserts. PrepareHistoryValues overwrites it before each
        /// InsertRowAndReturnRowId call, so two inserts running at the same time on one instance
        /// could mix their values.
        /// </summary>
        private object[] _Values_MessageHistory = new object[]
        {
                    (int)1,//0
                    "",//1
                    -1,//2
                    "",//3
                    "",//4
                    -1,//5
                    DateTime.MinValue,//6
                    DateTime.MinValue, //7
                    -1,//8
                    -1,//9
                    -1,//10
                    false,//11
                    "",//12
        };

        #endregion


        /// <summary>
        /// Returns the new row id from the database, or -1 if preparing or inserting fails.
        /// </summary>
        public long AddNewHistoryEntry(DLMv2DBRecord data)
        {
            long ret = -1;

            try
            {
                PrepareHistoryValues(data);

                ret = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("DLMv2DatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
            }

            return ret;
        } // AddNewHistoryEntry

        private void PrepareHistoryValues(DLMv2DBRecord data)
        {
            int i = 0;
            // Id is sent as null, and the id the new row receives comes back from
            // InsertRowAndReturnRowId.
            _Values_MessageHistory[i++] = null;
            _Values_MessageHistory[i++] = data.StationId;
            _Values_MessageHistory[i++] = data.TransactionId;
            _Values_MessageHistory[i++] = data.IdTag;
            _Values_MessageHistory[i++] = data.User;
            _Values_MessageHistory[i++] = data.ConnectorId;
            _Values_MessageHistory[i++] = data.StartedTimestamp;
            _Values_MessageHistory[i++] = data.FinishedTimestamp;
            _Values_MessageHistory[i++] = data.MeterStart;
            _Values_MessageHistory[i++] = data.MeterEnd;
            _Values_MessageHistory[i++] = data.MeterTransfered;
            _Values_MessageHistory[i++] = data.PvOnly;
            _Values_MessageHistory[i++] = data.StationName;
        } // PrepareHistoryValues


        /// <summary>
        /// Deletes every row in this component's history table and leaves the table in place.
        /// </summary>
        public void ClearAll()
        {
            _DatabaseAccess.DeleteAllRows(_TableName_History);
        } // ClearAll


        /// <summary>
        /// Runs the caller's SQL text unchanged and returns null on any error instead of throwing.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            DataTable data = null;

            try
            {
                data = _DatabaseAccess.QuerySqlStatement(statement);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return data;
        } // SelectData
               

        /// <summary>
        /// Returns all rows keyed by Id, or an empty list if Initialize never stored an access
        /// object.
        /// </summary>
        public SortedList<long, DLMv2DBRecord> GetAllRows()
        {
            SortedList<long, DLMv2DBRecord> ret = new SortedList<long, DLMv2DBRecord>();

            if (_DatabaseAccess != null)
            {
                DBQueryList queryList = new DBQueryList();
                _DatabaseAccess.GetAllRowsFromTable(_TableName_History, queryList);

                if (queryList != null)
                {
                    foreach (object[] row in queryList)
                    {
                        DLMv2DBRecord dbr = ParseRow(row);
                        // SortedList.Add throws on a repeated key. Ids are expected to be unique,
                        // so each row gets its own entry.
                        ret.Add(Convert.ToInt64(row[0]), dbr);
                    }
                }
            }

            return ret;
        } // GetAllRows

        /// <summary>
        /// Loads the whole table and filters in memory by StartedTimestamp, with both bounds
        /// inclusive, then returns each StationId once in the order it is first met. For example,
        /// rows A, B, A that pass the filter give [A, B].
        /// </summary>
        public List<string> GetStationIds(DateTime? from = null, DateTime? to = null)
        {
            List<string> ret = new List<string>();

            try
            {
                string orderField = string.Empty;
                string condition = "";

                // condition is always empty here, so the date filtering happens in the loop below
                // rather than in SQL.
                string statement = String.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                DataTable dt = _DatabaseAccess.QueryWithAdapter(statement);
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count > 0))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        DLMv2DBRecord dbr = ParseRow(row.ItemArray);
                        if (null != from)
                        {
                            if (dbr.StartedTimestamp < from)
                            {
                                continue;
                            }
                        }
                        if (null != to)
                        {
                            if (dbr.StartedTimestamp > to)
                            {
                                continue;
                            }
                        }

                        if (!ret.Contains(dbr.StationId))
                        {
                            ret.Add(dbr.StationId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        } // GetStationIds

        /// <summary>
        /// Each non-empty argument adds one equality filter, and the filters are joined with AND.
        /// For example, station "A'B" alone gives WHERE StationId='A''B'. With all three arguments
        /// empty, the query returns every row. An error keeps the rows added before it and logs the
        /// rest.
        /// </summary>
        public SortedList<long, DLMv2DBRecord> GetRows(string station = "", string user = "", string idTag = "")
        {
            SortedList<long, DLMv2DBRecord> ret = new SortedList<long, DLMv2DBRecord>();

            // select * from table where field1=value1 and field2=value2;
            try
            {
                string orderField = string.Empty;
                string condition = "";

                if (!string.IsNullOrEmpty(station))
                {
                    AddCondition(ref condition, "StationId='" + station.Replace("'", "''") + "'");
                }
                if (!string.IsNullOrEmpty(idTag))
                {
                    // The idTag filter is upper-cased before comparison, so it matches only rows
                    // whose IdTag is stored in upper case.
                    AddCondition(ref condition, "IdTag='" + idTag?.ToUpper().Replace("'", "''") + "'");
                }
                if (!string.IsNullOrEmpty(user))
                {
                    AddCondition(ref condition, "User='" + user.Replace("'", "''") + "'");
                }

                string statement = String.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                DataTable dt = _DatabaseAccess.QueryWithAdapter(statement);
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count > 0))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        ret.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        } // GetRows

        /// <summary>
        /// The first call starts the clause with "WHERE ", and each later call joins with " AND ".
        /// For example, two calls give "WHERE a AND b".
        /// </summary>
        private void AddCondition(ref string cond, string newCond)
        {
            if (cond == "")
            {
                cond += "WHERE ";
            }
            else
            {
                cond += " AND ";
            }

            cond += newCond;
        } // AddCondition

        /// <summary>
        /// Reads the columns by position in the order defined in _Columns_MessageHistory. DBNull
        /// values leave the record's defaults in place. A conversion error is logged, and the
        /// record comes back filled only up to that column.
        /// </summary>
        private DLMv2DBRecord ParseRow(object[] row)
        {
            DLMv2DBRecord ret = new DLMv2DBRecord();

            try
            {
                int pos = 0;

                ret.DBID = Convert.ToInt64(row[pos]);
                if (row[++pos] != System.DBNull.Value) { ret.StationId = Convert.ToString(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.TransactionId = Convert.ToInt64(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.IdTag = Convert.ToString(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.User = Convert.ToString(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.ConnectorId = Convert.ToInt64(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.StartedTimestamp = (DateTime)row[pos]; }
                if (row[++pos] != System.DBNull.Value) { ret.FinishedTimestamp = (DateTime)row[pos]; }
                if (row[++pos] != System.DBNull.Value) { ret.MeterStart = Convert.ToInt64(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.MeterEnd = Convert.ToInt64(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.MeterTransfered = Convert.ToInt64(row[pos]); }
                if (row[++pos] != System.DBNull.Value) { ret.PvOnly = Convert.ToBoolean(row[pos]); }

                // StationName is read only if the row has a 13th element. After PvOnly, pos is 11,
                // so a 12-element row from an older table skips this step and keeps the default
                // StationName.
                if (row.Length > pos + 1)
                {
                    if (row[++pos] != System.DBNull.Value) { ret.StationName = Convert.ToString(row[pos]); }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        } // ParseRow

        /// <summary>
        /// Updates only FinishedTimestamp, MeterEnd, MeterTransfered and PvOnly. It first looks for
        /// exactly one row with the given dbId. If that fails, it looks for rows matching
        /// StationId, TransactionId and ConnectorId, and it updates only when exactly one row
        /// matches. No match, or more than one, returns false.
        /// </summary>
        public bool UpdateHistoryEntry(long dbId, DLMv2DBRecord record)
        {
            bool ret = false;

            try
            {
                List<KeyValuePair<string, object>> replaceableParams = new List<KeyValuePair<string, object>>()
                {
                    new KeyValuePair<string, object>("FinishedTimestamp", record.FinishedTimestamp),
                    new KeyValuePair<string, object>("MeterEnd", record.MeterEnd),
                    new KeyValuePair<string, object>("MeterTransfered", record.MeterTransfered),
                    new KeyValuePair<string, object>("PvOnly", record.PvOnly)
                };

                SortedList<long, DLMv2DBRecord> rows = new SortedList<long, DLMv2DBRecord>();

                string condition = "";

                AddCondition(ref condition, "Id='" + dbId.ToString() + "'");

                string statement = String.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                DataTable dt = _DatabaseAccess.QueryWithAdapter(statement);
                // Exactly one row must match. Any other count falls through to the lookup by the
                // session's identifying fields.
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count == 1))
                {
                    condition = "Id = " + dbId.ToString();
                    UpdateDbEntry(_TableName_History, condition, replaceableParams);
                    ret = true;
                }
                else
                {
                    rows = new SortedList<long, DLMv2DBRecord>();

                    condition = "";
                    AddCondition(ref condition, "StationId='" + record.StationId?.Replace("'", "''") + "'");
                    AddCondition(ref condition, "TransactionId='" + record.TransactionId.ToString() + "'");
                    AddCondition(ref condition, "ConnectorId='" + record.ConnectorId.ToString() + "'");

                    statement = String.Format("SELECT * FROM [{0}] ", _TableName_History) + condition;

                    dt = _DatabaseAccess.QueryWithAdapter(statement);
                    long key = -1;
                    if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count > 0))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            rows.Add(Convert.ToInt64(row[0]), ParseRow(row.ItemArray));
                            key = Convert.ToInt64(row[0]);
                        }
                    }

                    // With a single match, key holds that row's Id, and that Id replaces the dbId
                    // that was passed in.
                    if (rows.Count == 1)
                    {
                        dbId = rows[key].DBID;
                        condition = "Id = " + dbId.ToString();
                        UpdateDbEntry(_TableName_History, condition, replaceableParams);
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("DLMDatabaseAccessLayer UpdateHistoryEntry() Exception: " + ex.Message);
            }

            return ret;
        } // UpdateHistoryEntry


        /// <summary>
        /// Calls UpdateRow only if GetRowsFromTable returns at least one row for the condition, and
        /// otherwise does nothing.
        /// </summary>
        public void UpdateDbEntry(string table, string condition, List<KeyValuePair<string, object>> fieldsToUpdate)
        {
            DBQueryList dbr = _DatabaseAccess.GetRowsFromTable(table, condition, null);
            if ((null != dbr) && (dbr.Count > 0))
            {
                // only one entry allowed
                object[] values = (object[])dbr[0];                

                _DatabaseAccess.UpdateRow(table, fieldsToUpdate, condition);
            }
        } // UpdateDbEntry


    }
}
