/*
 * Records access events from card or PIN readers in one history table per component, and reads
 * them back, through an IDatabaseAccess given to Initialize. Initialize builds the table name from
 * the component identifier and creates the table when it is missing, so it has to run before any
 * insert or query. AddNewHistoryEntry fills the reused _Values_MessageHistory array in column
 * order and inserts it as one row. GetAllRows and GetRows read rows back and turn each one into a
 * FeigDBRecord through ParseRow, keyed by the Id in the first column. GetRows builds its query as
 * SQL text, with single quotes doubled in string values.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Feig;

namespace Sydefen.Utils.Database.Feig
{
    public class FeigDatabaseAccessLayer : IDatabaseAccessLayer
    {
        /// <summary>
        /// Set only by Initialize, and only when a non-null access object is passed; while it is
        /// null, AddNewHistoryEntry returns -1 and GetRows returns an empty list, since their
        /// exceptions are caught.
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
                    // Example: component identifier "Door1" gives the table
                    // "FEIGAccessHistoryDataTable.Door1", so each component writes to its own
                    // history table.
                    _TableName_History = "FEIGAccessHistoryDataTable" + "." + ComponentIdentifier;
                    
                    // Any exception from table creation is caught here, so Initialize returns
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
        /// Disposes the connection of the access object received in Initialize; does nothing if
        /// Initialize never received one.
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
            // A table is created only once per name; an existing table is left as it is, with the
            // columns it already has.
            if (_DatabaseAccess.TableExists(_TableName_History) == false)
            {
                SimpleTrace.Verbose("Creating table Feig History DataTable: " + _TableName_History); 

                List<TableFieldDefinitionStruct> fields = new List<TableFieldDefinitionStruct>();

                // The fields are defined in the same order as _Columns_MessageHistory,
                // PrepareHistoryValues and ParseRow, which all read and write by position, so a
                // field added or moved here must be changed in all four places.
                fields.Add(_DatabaseAccess.SetFieldDefinition("Id",                 0,  typeof(Int32),          false,  true,   false,  true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("WasPin",             0,  typeof(System.Boolean), false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("CardUniqueIdOrPin",  30, typeof(string),         false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("InternalUserId",     0,  typeof(Int32),          false,  false,  false,  true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("InternalUserName",   0,  typeof(string),         false,  false,  false,  true));
                fields.Add(_DatabaseAccess.SetFieldDefinition("ReaderName",         50, typeof(string),         false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("ReaderAddress",      0,  typeof(Int32),          false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("AccessGranted",      0,  typeof(System.Boolean), false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("AccessDenied",       0,  typeof(System.Boolean), false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp",          10, typeof(DateTime),       false,  false,  true,   false));
                fields.Add(_DatabaseAccess.SetFieldDefinition("AdditionalInfo",     0,  typeof(string),         false,  false,  true,   false));

                 _DatabaseAccess.CreateTable(_TableName_History, fields);

                fields.Clear();
                fields = null;
            }
        }

        /// <summary>
        /// These names are paired by position with _Values_MessageHistory on insert, so both arrays
        /// must keep the same eleven entries in the same order.
        /// </summary>
        string[] _Columns_MessageHistory = new string[] {"Id", "WasPin", "CardUniqueIdOrPin", "InternalUserId", "InternalUserName", "ReaderName", 
                                                    "ReaderAddress", "AccessGranted", "AccessDenied", "TimeStamp", "AdditionalInfo"   };
        /// <summary>
        /// Its starting values are replaced by PrepareHistoryValues before every insert; the same
        /// array is reused for each call.
        /// </summary>
        object[] _Values_MessageHistory = new object[] { 1 ,false, "", -1, "", "", "",
                                                    false, false, DateTime.MinValue, "" };

        public long AddNewHistoryEntry(bool wasPin, string cardIdOrPin, int internalUserId, string internalUserName, string readerName, string readerAddress,
                                        bool accesGranted, bool accessDenied, String text)
        {
            Int64 dbId = -1;

            try
            {
                // The card id or PIN is stored upper-cased, as GetRows upper-cases its search
                // value, so "ab12" and "AB12" find the same rows. A null cardIdOrPin throws here,
                // and the catch leaves the result at -1. The timestamp is the local clock at the
                // time of the call.
                PrepareHistoryValues(wasPin, cardIdOrPin.ToUpper(), internalUserId, internalUserName, readerName, readerAddress, accesGranted, accessDenied, text, DateTime.Now);
                // Returns the row id given back by the insert; when anything in the try block
                // throws, dbId stays -1, which callers can take as failure.
                dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FeigDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
            }

            return dbId;
        }

        private void PrepareHistoryValues(bool wasPin, string cardIdOrPin, int internalUserId, string internalUserName, string readerName, string readerAddress,
                                          bool accesGranted, bool accessDenied, string text, DateTime timeStamp)
        {
            int index = 0;
            // The Id value is passed as null; the row's id comes back from InsertRowAndReturnRowId
            // instead.
            _Values_MessageHistory[index++] = null;
            _Values_MessageHistory[index++] = wasPin;
            _Values_MessageHistory[index++] = cardIdOrPin;                
            _Values_MessageHistory[index++] = internalUserId;
            _Values_MessageHistory[index++] = internalUserName;
            _Values_MessageHistory[index++] = readerName;
            _Values_MessageHistory[index++] = readerAddress;
            _Values_MessageHistory[index++] = accesGranted;
            _Values_MessageHistory[index++] = accessDenied;
            _Values_MessageHistory[index++] = timeStamp;
            _Values_MessageHistory[index++] = text;
        }
        /// <summary>
        /// Runs the given SQL text unchanged and returns the resulting table, or null if the query
        /// throws.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            DataTable all = null;

            try
            {
                all = _DatabaseAccess.QuerySqlStatement(statement);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return all;
        }
        /// <summary>
        /// Reads every row of the history table, keyed by Id, so the result is ordered by Id
        /// ascending; exceptions here are not caught and reach the caller.
        /// </summary>
        public SortedList<long, FeigDBRecord> GetAllRows()
        {
            SortedList<Int64, FeigDBRecord> result = new SortedList<Int64, FeigDBRecord>();


            if (_DatabaseAccess != null)
            {
                DBQueryList list = new DBQueryList();
                _DatabaseAccess.GetAllRowsFromTable(_TableName_History, list);

                if (list != null)
                {
                    foreach (object[] row in list)
                    {
                        FeigDBRecord dbAccessData = ParseRow(row);
                        result.Add(Convert.ToInt64(row[0]), dbAccessData);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each argument that differs from its default adds one equality condition joined with AND;
        /// with all defaults there is no WHERE clause and every row is returned. Example:
        /// readerName "Gate" and internalUserId 7 give "SELECT * FROM [table] WHERE
        /// ReaderName='Gate' AND InternalUserId=7". On an exception the rows added so far are
        /// returned.
        /// </summary>
        public SortedList<Int64, FeigDBRecord> GetRows(string readerName = null, string cardUniqueIdOrPin = null, long internalUserId = -1)
        {
            SortedList<Int64, FeigDBRecord> result = new SortedList<Int64, FeigDBRecord>();

            try 
            {
                string colName = string.Empty;
                string condition = "";

                if (readerName != null)
                {
                    AddCondition(ref condition, "ReaderName='" + EscapeSql(readerName) + "'");
                }

                if (cardUniqueIdOrPin != null)
                {
                    AddCondition(ref condition, "CardUniqueIdOrPin='" + EscapeSql(cardUniqueIdOrPin.ToUpper()) + "'");
                }

                if (internalUserId != -1)
                {
                    AddCondition(ref condition, "InternalUserId=" + internalUserId.ToString());
                }

                // The brackets keep the dotted table name from Initialize as one identifier.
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
        /// Reads the columns by position in the order set by CreateTable. If a cast or conversion
        /// fails, for example on a DBNull read with a direct cast, the error is logged and the
        /// partly filled record is returned, with the later fields left at their defaults.
        /// </summary>
        private FeigDBRecord ParseRow(object[] row)
        {
            var result = new FeigDBRecord();

            try
            {
                int index = 0;
                result.DBID = Convert.ToInt64(row[index++]);
                result.WasPin = Convert.ToBoolean(row[index++]);
                result.CardIdOrPin = (string)row[index++];
                result.InternalUserId = Convert.ToInt32(row[index++]);
                result.InternalName = (string)row[index++];
                result.ReaderName = (string)row[index++];
                result.ReaderAddress = Convert.ToInt32(row[index++]);
                result.AccessGranted = Convert.ToBoolean(row[index++]);
                result.AccessDenied = Convert.ToBoolean(row[index++]);
                result.Timestamp = (DateTime)row[index++];
                result.AditionalInfo = Convert.ToString(row[index++]);
            }
            catch(Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return result;
        }
        #endregion
    }
}
