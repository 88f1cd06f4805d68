/*
 * Keeps a per-component history of SMS messages in a database table, reached through an injected
 * IDatabaseAccess. Initialize must run first: it stores the access object, builds the table name
 * and creates the table if it is absent. AddNewHistoryEntry writes one row by filling a shared
 * value array that lines up by position with the column-name array. SelectData runs a
 * caller-supplied query, and Uninitialize releases the connection.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Sydefen.Utils.Database.SMS
{
    public class SMSDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private string _DatabaseName = String.Empty;
        private string _TableName_History;
        /// <summary>
        /// Names are matched to _Values_MessageHistory by index, so this order must stay in step
        /// with the writes in PrepareHistoryValues.
        /// </summary>
        private string[] _Columns_MessageHistory = { "Id",
                                                "ChannelName",
                                                "Direction",
                                                "RemoteNumber",
                                                "Success",
                                                "TimeStamp",
                                                "Text"};
        /// <summary>
        /// These starting values only give the array its seven slots; every insert overwrites all
        /// of them first.
        /// </summary>
        private object[] _Values_MessageHistory = { 1,
                                                    "",
                                                    "",
                                                    "",
                                                    true,
                                                    DateTime.MinValue,
                                                    ""};

        /// <summary>
        /// Assigned only in Initialize; the other methods except Uninitialize use it without a null
        /// check.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess;

        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            // A null acc leaves both the access object and the table name unset.
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    // With ComponentIdentifier "A1" the table is "SmsMessageHistoryDataTable.A1",
                    // so each component gets its own table.
                    _TableName_History = "SmsMessageHistoryDataTable." + ComponentIdentifier;
                    CreateTable();
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        /// <summary>
        /// Does nothing if Initialize never received an access object.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        }

        private void CreateTable()
        {
            // Creation is skipped when the table already exists, so calling Initialize again keeps
            // existing rows.
            if (!_DatabaseAccess.TableExists(_TableName_History))
            {
                SimpleTrace.Verbose("Creating table SMS History DataTable: " + _TableName_History);
                List<TableFieldDefinitionStruct> cols = new List<TableFieldDefinitionStruct>();
                // Id is the only field whose boolean flags differ from the other six, which all
                // share one pattern.
                cols.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));
                cols.Add(_DatabaseAccess.SetFieldDefinition("ChannelName", 0, typeof(string), false, false, true, false));
                cols.Add(_DatabaseAccess.SetFieldDefinition("Direction", 20, typeof(string), false, false, true, false));
                cols.Add(_DatabaseAccess.SetFieldDefinition("RemoteNumber", 30, typeof(string), false, false, true, false));
                cols.Add(_DatabaseAccess.SetFieldDefinition("Success", 0, typeof(bool), false, false, true, false));
                cols.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 10, typeof(DateTime), false, false, true, false));
                cols.Add(_DatabaseAccess.SetFieldDefinition("Text", 0, typeof(string), false, false, true, false)); 
                _DatabaseAccess.CreateTable(_TableName_History, cols);
                cols.Clear();
                cols = null;
            }
        }

        /// <summary>
        /// Returns the row id from InsertRowAndReturnRowId, or -1 if filling the values or the
        /// insert throws; the timestamp is the local time of this call.
        /// </summary>
        public long AddNewHistoryEntry(string channelName, string direction, string remoteNumber, bool success, string text)
        {
            long rowid = -1;
            try
            {
                PrepareHistoryValues(channelName, direction, remoteNumber, success, DateTime.Now, text);
                rowid = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History,
                                                                _Columns_MessageHistory,
                                                                _Values_MessageHistory);
            }
            catch (Exception e)
            {
                SimpleTrace.Error("SMSDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + e.Message);
            }
            return rowid;
        }

        /// <summary>
        /// Fills slots 0 to 6 in place through the incrementing idx, so each call replaces the
        /// previous entry's values in the shared array.
        /// </summary>
        private void PrepareHistoryValues(string channelName, string direction, string remoteNumber, bool success, DateTime timeStamp, string text)
        {
            int idx = 0;
            _Values_MessageHistory[idx++] = null; //Id is autogenerated column
            _Values_MessageHistory[idx++] = channelName;
            _Values_MessageHistory[idx++] = direction;
            _Values_MessageHistory[idx++] = remoteNumber;
            _Values_MessageHistory[idx++] = success;
            _Values_MessageHistory[idx++] = timeStamp;
            _Values_MessageHistory[idx++] = text;
        }

        /// <summary>
        /// The statement is passed through unchanged; if the query throws, the error is traced and
        /// null is returned, so callers must check for null.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            DataTable table = null;
            try
            {
                table = _DatabaseAccess.QuerySqlStatement(statement);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return table;
        }
    }
}
