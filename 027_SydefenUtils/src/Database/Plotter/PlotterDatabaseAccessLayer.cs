/*
 * Buffers plotter samples in a bounded queue, writes them in batches to a table named per
 * component, and reads them back. Initialize must run first with an IDatabaseAccess: it sets the
 * table name and creates the table with an index if it is missing. InsertPlotterData only
 * enqueues. Consumer tasks started by StartConsumerThreads drain the shared queue into their own
 * buffers and flush each batch with one transactional insert, until StopConsumerThreads completes
 * the queue. Reads return raw query lists or records, with the stored ticks turned back into
 * times.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.DataPackets;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.Utils.Database.Plotter
{
    public class PlotterDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private IDatabaseAccess _DatabaseAccess;
        private string _DatabaseName = string.Empty;
        public string _TableName = "PlotterChannelDataTable";

        /// <summary>
        /// Queue capacity; once this many records are waiting, further samples are not stored.
        /// </summary>
        private int MAX_QUEUED_VALUES = 500;
        private BlockingCollection<PlotterDataRecord> PlotterChannelDataQueue;
        private List<PlotterDataRecord> ListOfRecords;

        public PlotterDatabaseAccessLayer()
        {
            PlotterChannelDataQueue = new BlockingCollection<PlotterDataRecord>(MAX_QUEUED_VALUES);
        }

        public readonly object _lock = new object();
        private PlotterLiveDataTCDP ppp = new PlotterLiveDataTCDP();

        /// <summary>
        /// TryAdd without a timeout returns at once; when the queue is full it returns false and
        /// the sample is lost. Only ChannelID, time and value are kept, not the channel name.
        /// </summary>
        public void InsertPlotterData(string channel, long timeStamp, double value, Guid ChannelID)
        {
            PlotterChannelDataQueue.TryAdd(new PlotterDataRecord(ChannelID, timeStamp, value));
        }

        /// <summary>
        /// Each consumer keeps its own rows buffer but shares the queue. TryTake does not block, so
        /// a pass drains only what is queued at that moment; the task then sleeps 500 ms and
        /// repeats until the queue is completed and empty.
        /// </summary>
        private void StartConsumerThread(int BufferSize)
        {
            Task.Factory.StartNew((Size) =>
            {
                try
                {
                    string[] cols = { "ChannelID", "Channel", "TimeStamp", "Value" };
                    DBInsertList rows = new DBInsertList();

                    do
                    {
                        PlotterDataRecord record = null;
                        while (PlotterChannelDataQueue.TryTake(out record))
                        {
                            if (record != null)
                            {
                                object[] data = { record.ChannelID, string.Empty, record.PlottPoint.Time.Ticks, record.PlottPoint.Value };

                                rows.Add(data);
                                // The test is strictly greater, so a batch holds BufferSize + 1
                                // rows; with BufferSize 100 the flush happens at the 101st row.
                                if (rows.Count > BufferSize)
                                {
                                    FlushRows(cols, rows);
                                    rows.Clear();
                                }

                                // IsCompleted is true only after CompleteAdding and with the queue
                                // empty, so the tail is flushed as soon as the last record is
                                // taken.
                                if (PlotterChannelDataQueue.IsCompleted && rows.Count > 0)
                                {
                                    FlushRows(cols, rows);
                                    rows.Clear();
                                }
                            }
                        }

                        Thread.Sleep(500);
                    } while (PlotterChannelDataQueue.IsCompleted == false);

                    // Flushes rows still buffered when the loop ends between passes.
                    if (rows.Count > 0)
                    {
                        FlushRows(cols, rows);
                        rows.Clear();
                    }
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }, BufferSize);
        }

        /// <summary>
        /// Every call adds more tasks on the same queue, so rows from different tasks can reach the
        /// table in any order.
        /// </summary>
        public void StartConsumerThreads(int NumberOfThreads, int BufferSize)
        {
            for (int i = 0; i < NumberOfThreads; i++)
            {
                StartConsumerThread(BufferSize);
            }
        }

        /// <summary>
        /// The consumers are not awaited; each flushes its remaining rows and ends at its next
        /// check. Adding to a BlockingCollection after CompleteAdding throws, so producers must
        /// stop first.
        /// </summary>
        public void StopConsumerThreads()
        {
            PlotterChannelDataQueue.CompleteAdding();
        }

        /// <summary>
        /// Errors are logged and the batch is not retried; the caller clears rows either way.
        /// </summary>
        private void FlushRows(string[] cols, DBInsertList rows)
        {
            try
            {
                _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, cols, rows);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void Initialize(string ComponentIdentifier)
        {
        }

        /// <summary>
        /// A null access object leaves the layer unchanged. The component identifier is appended to
        /// the table name, so each component writes to its own table. Exceptions from table
        /// creation are not passed on.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;

                try
                {
                    _TableName = "PlotterChannelDataTable." + ComponentIdentifier;
                    CreatePlotterDataTable(_TableName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Initialize with an access object must run again before any other database call, because
        /// those calls use _DatabaseAccess directly.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
                _DatabaseAccess = null;
            }
        }

        private void CreatePlotterDataTable()
        {
        }

        private void CreatePlotterDataTable(string sTableName)
        {
            if (!_DatabaseAccess.TableExists(sTableName))
            {
                SimpleTrace.Verbose("Creating table PlotterDataTable: " + sTableName);

                List<TableFieldDefinitionStruct> Columns = new List<TableFieldDefinitionStruct>();
                Columns.Add(_DatabaseAccess.SetFieldDefinition("ChannelID", 10, typeof(Guid), false, false, false, false));
                Columns.Add(_DatabaseAccess.SetFieldDefinition("Channel", 10, typeof(string), false, false, false, false));
                Columns.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 150, typeof(long), false, false, false, false));
                Columns.Add(_DatabaseAccess.SetFieldDefinition("Value", 10, typeof(double), false, false, true, false));

                _DatabaseAccess.CreateTable(sTableName, Columns);
                // CreateIndex uses the _TableName field, not sTableName, so this relies on
                // Initialize having set the field to the same name first.
                CreateIndex();

                Columns.Clear();
                Columns = null;
            }
        }

        /// <summary>
        /// Writes one row at once in its own transactional call, bypassing the queue and the
        /// consumer tasks.
        /// </summary>
        public void InsertPlotterDataIntoTable(string Kanal, DateTime TimeStamp, double Value)
        {
            string[] Columns = new string[] { "ChannelID", "Channel", "TimeStamp", "Value" };
            // No channel ID is known here, so the channel is stored by name.
            var data = new object[] { Guid.Empty, Kanal, TimeStamp.Ticks, Value };

            var rows = new DBInsertList { data };

            _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName, Columns, rows);
        }

        /// <summary>
        /// The _TableName parameter hides the field, so the caller's table is queried. If the query
        /// fails, an empty list is returned; if only the conversion fails, the rows come back
        /// partly converted.
        /// </summary>
        public DBQueryList GetRows(string _TableName, string Condition)
        {
            DBQueryList queryResult = new DBQueryList();

            try
            {
                queryResult = _DatabaseAccess.GetRowsFromTableWithAdapter(_TableName, Condition);
                ConvertTicksToDateTime(queryResult);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return queryResult;
        }

        public List<PlotterDataRecord> GetRowsAsDataRecordList(string _TableName, string Condition)
        {
            List<PlotterDataRecord> result = new List<PlotterDataRecord>();
            DBQueryList queryResult = new DBQueryList();

            try
            {
                queryResult = _DatabaseAccess.GetRowsFromTableWithAdapter(_TableName, Condition);

                // Columns are read by position: 0 is ChannelID, 2 is ticks and 3 is value, while
                // column 1 is skipped. A row with other types ends the loop, and the records built
                // so far are returned unsorted.
                foreach (object[] row in queryResult)
                {
                    PlotterDataRecord pdr = new PlotterDataRecord((Guid)row[0], (long)row[2], (double)row[3]);
                    result.Add(pdr);
                }

                result = result.OrderBy(p => p.PlottPoint.Time).ToList();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Changes column 2 in place in the caller's list; each row must hold a long there, or the
        /// cast throws.
        /// </summary>
        private void ConvertTicksToDateTime(DBQueryList QueryResultList)
        {
            foreach (object[] row in QueryResultList)
            {
                row[2] = new DateTime((long)row[2]);
            }
        }

        public int GetRowCount(string Condition)
        {
            return _DatabaseAccess.GetRowCount(_TableName, Condition);
        }

        /// <summary>
        /// Neither bound is read from the table; both return the current local time.
        /// </summary>
        public DateTime GetMaxDate()
        {
            return DateTime.Now;
        }

        public DateTime GetMinDate()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// statement is a format string whose {0} becomes the table name, as in "SELECT * FROM
        /// {0}"; other braces must be doubled. Errors, format errors included, are logged and null
        /// is returned. Only this method takes _Lock, so its calls run one at a time.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            lock (_Lock)
            {
                DataTable ResultTable = null;

                try
                {
                    ResultTable = _DatabaseAccess.QuerySqlStatement(string.Format(statement, _TableName));
                }
                catch (Exception e)
                {
                    SimpleTrace.DebugError(e.Message);
                }

                return ResultTable;
            }
        }

        /// <summary>
        /// Formats and handles errors the same way as SelectData, but takes no lock.
        /// </summary>
        public DataTable SelectWithAdapter(string statement)
        {
            DataTable ResultTable = null;

            try
            {
                ResultTable = _DatabaseAccess.QueryWithAdapter(string.Format(statement, _TableName));
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.Message);
            }

            return ResultTable;
        }

        /// <summary>
        /// Indexes ChannelID then TimeStamp on the current _TableName; errors are logged, not
        /// thrown.
        /// </summary>
        public void CreateIndex()
        {
            try
            {
                string Columns = "ChannelID, TimeStamp";
                _DatabaseAccess.AddIndex(_TableName, Columns, false);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.Message);
            }
        }

        /// <summary>
        /// A different object from the public _lock field.
        /// </summary>
        private object _Lock = new object();
    }
}
