/*
 * Stores time-stamped numeric samples for numbered channels in one table per component identifier
 * and reads them back by channel and time range, through an IDatabaseAccess that Initialize
 * receives. Initialize must run first, because it sets the table name and creates the table if it
 * is missing. Inserts, reads and deletes hold accessLock while they use the database, which also
 * protects the shared insert-value array. Database errors are mostly swallowed, so callers see
 * empty lists or a false result instead of exceptions.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;

namespace Sydefen.Utils.Database.MiniPlotter
{

    public class MiniPlotterDatabaseAccessLayer : IDatabaseAccessLayer
    {

        private IDatabaseAccess _DatabaseAccess = null;
        private string _DatabaseName = string.Empty;

        /// <summary>
        /// Set by Initialize to "MiniPlotterDB." plus the component identifier.
        /// </summary>
        private string _TableName_Data = string.Empty;

        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    _TableName_Data = "MiniPlotterDB." + ComponentIdentifier;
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
        /// Creates the four-column table Id, ChannelId, Timestamp, Value only when it does not
        /// already exist.
        /// </summary>
        private void CreateTable()
        {
            if (!_DatabaseAccess.TableExists(_TableName_Data))
            {
                SimpleTrace.Verbose("Creating table Miniplotter DataTable: " + _TableName_Data);
                List<TableFieldDefinitionStruct> columns = new List<TableFieldDefinitionStruct>();
                columns.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));
                columns.Add(_DatabaseAccess.SetFieldDefinition("ChannelId", 0, typeof(int), false, false, false, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("Timestamp", 0, typeof(DateTime), false, false, false, false));
                columns.Add(_DatabaseAccess.SetFieldDefinition("Value", 50, typeof(double), false, false, false, false));

                _DatabaseAccess.CreateTable(_TableName_Data, columns);

                columns.Clear();
                columns = null;
            }
        } // CreateTable


        #region Columns
        /// <summary>
        /// Insert column order. It must match the slots of _Values.
        /// </summary>
        private string[] _Columns = new string[]
        {
                    "Id",//0
                    "ChannelId",//1
                    "Timestamp",//2
                    "Value",//3
        };

        /// <summary>
        /// Shared insert buffer that PrepareHistoryValues overwrites. It is only written inside the
        /// lock in AddRecords.
        /// </summary>
        private object[] _Values = new object[]
        {
                    (int)1,//0
                    (int)1,//1
                    DateTime.MinValue,//2
                    (double)0.0,//3
        };

        #endregion

        /// <summary>
        /// Serializes database use across threads for this instance. Parsing rows happens outside
        /// the lock, on data that has already been fetched.
        /// </summary>
        private object accessLock = new object();

        /// <summary>
        /// Inserts the records one at a time. A failing record is logged and sets the result to
        /// false, and the loop continues with the next one. The result is true only if every insert
        /// succeeded, and an empty list also gives true.
        /// </summary>
        public bool AddRecords(List<GnuplotDBRecord> records)
        {
            bool ok = true;

            long id = -1;

            lock (accessLock)
            {
                try
                {
                    foreach (var item in records)
                    {
                        try
                        {
                            PrepareHistoryValues(item);

                            id = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_Data, _Columns, _Values);
                        }
                        catch (Exception ex)
                        {                            
                            SimpleTrace.Error("OcppDatabaseAccessLayer - AddRecords() Exception: " + ex.Message);
                            ok = false;
                        }
                    }
                }
                catch
                {

                }
            }
            return ok;
        } // AddRecords


        private void PrepareHistoryValues(GnuplotDBRecord data)
        {
            int i = 0;
            // Id is sent as null, so the insert does not supply a value for it.
            _Values[i++] = null;
            _Values[i++] = data.ChannelId;
            _Values[i++] = data.Timestamp;
            _Values[i++] = data.Value;
        } // PrepareHistoryValues



        /// <summary>
        /// Copies the table into queryList under the lock. A failed read is ignored and gives an
        /// empty list.
        /// </summary>
        public List<GnuplotDBRecord> GetAllRows()
        {
            List<GnuplotDBRecord> ret = new List<GnuplotDBRecord>();

            if (_DatabaseAccess != null)
            {
                DBQueryList queryList = new DBQueryList();

                lock (accessLock)
                {
                    try
                    {
                        _DatabaseAccess.GetAllRowsFromTable(_TableName_Data, queryList);
                    }
                    catch
                    {

                    }
                }

                if (queryList != null)
                {
                    foreach (object[] row in queryList)
                    {
                        GnuplotDBRecord dbr = ParseRow(row);
                        ret.Add(dbr);
                    }
                }
            }

            return ret;
        } // GetAllRows

        /// <summary>
        /// Returns the samples of one channel whose Timestamp lies between from and to, with both
        /// ends inclusive. Any query error gives an empty list.
        /// </summary>
        public List<GnuplotDBRecord> GetRows(long channelId, DateTime from, DateTime to)
        {
            List<GnuplotDBRecord> ret = new List<GnuplotDBRecord>();

            // select * from table where field1=value1 and field2=value2;
            try
            {
                string orderField = string.Empty;
                string condition = "";

                AddCondition(ref condition, "ChannelId='" + channelId.ToString() + "'");
                // Both bounds are formatted to whole seconds, so milliseconds are dropped before
                // the comparison. For example, a from value with 900 ms still matches samples from
                // the start of that second.
                AddCondition(ref condition, "Timestamp>='" + from.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                AddCondition(ref condition, "Timestamp<='" + to.ToString("yyyy-MM-dd HH:mm:ss") + "'");


                string statement = String.Format("SELECT * FROM [{0}] ", _TableName_Data) + condition;


                DataTable dt = null;
                lock (accessLock)
                {
                    try
                    {
                        dt = _DatabaseAccess.QueryWithAdapter(statement);
                    }
                    catch
                    {

                    }
                }
                if ((dt != null) && (dt.Rows != null) && (dt.Rows.Count > 0))
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        ret.Add(ParseRow(item.ItemArray));
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        } // GetRows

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
        /// Rows are laid out as Id, ChannelId, Timestamp, Value. The values read come from
        /// positions 1 to 3, so the record does not get the Id. Conversion errors are logged, and a
        /// partly filled record is returned.
        /// </summary>
        private GnuplotDBRecord ParseRow(object[] row)
        {
            GnuplotDBRecord ret = new GnuplotDBRecord();

            try
            {
                int pos = 0;

                if (row[pos++] != System.DBNull.Value) { ret.ChannelId = Convert.ToInt64(row[pos]); }
                if (row[pos++] != System.DBNull.Value) { ret.Timestamp = (DateTime)row[pos]; }
                if (row[pos++] != System.DBNull.Value) { ret.Value = Convert.ToDouble(row[pos]); }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        } // ParseRow

        /// <summary>
        /// Deletes every sample of the channel. Errors are silently ignored.
        /// </summary>
        public void ClearData(int channelId)
        {
            string cond = "ChannelId = " + channelId.ToString();

            lock (accessLock)
            {
                try
                {
                    _DatabaseAccess.DeleteRow(_TableName_Data, cond);
                }
                catch
                {

                }
            }
        } // ClearData

        /// <summary>
        /// Deletes every sample at or before oldestDate, compared at whole-second precision. Errors
        /// are silently ignored.
        /// </summary>
        public void ClearOldData(DateTime oldestDate)
        {
            string cond = "Timestamp <= '" + oldestDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            lock (accessLock)
            {
                try
                {
                    _DatabaseAccess.DeleteRow(_TableName_Data, cond);
                }
                catch
                {

                }
            }
        } // ClearOldData

    }

}
