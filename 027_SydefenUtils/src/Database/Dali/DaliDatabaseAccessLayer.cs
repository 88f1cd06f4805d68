/*
 * Keeps three tables per component, one each for DALI test results, batch-test results and a
 * message log, and works through an IDatabaseAccess. Initialize names the tables from the
 * component identifier and creates any table that is missing. AddNewTestEntry and AddNewBatchEntry
 * fill a reused value array in column order and insert it, returning the new row ID.
 * AddResultToEntry, AddResultToBatchEntry and AddUserLogEntry later take that ID and update the
 * same row. Query methods build SQL text and turn each row back into a record by column position
 * through ParseRow or ParseBatchRow. A background task started by StartConsumerThread drains a
 * BlockingCollection of message-log records and writes them in batches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Definitions;
using System.Collections.Concurrent;
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Database;
using Sydefen.Utils.Components;
using Sydefen.Resources.Utils.Messages;

namespace Sydefen.Utils.Database.Dali
{
	/// <summary>
	/// Implements IDatabaseAccessLayer. Most methods catch exceptions, log them through SimpleTrace
	/// and return a default (-1, an empty record or an empty list). GetBatchRows, GetRows,
	/// GetLastResults, GetEntry and GetAllBatchRows have no catch of their own, so their exceptions
	/// reach the caller.
	/// </summary>
	public class DaliDatabaseAccessLayer : IDatabaseAccessLayer
	{
		private string _DatabaseName = string.Empty;

		/// <summary>
		/// Table that holds the test results
		/// </summary>
		private string _TableName;
        /// <summary>
        /// Set in Initialize together with _TableName, using the same component suffix, so one
        /// component's three tables always share one identifier.
        /// </summary>
        private string _TableName_BatchResults;
        /// <summary>
        /// Target of the batched inserts made by the consumer task in StartConsumerThread.
        /// </summary>
        private string _TableName_MessageLog;

        /// <summary>
        /// Assigned only in Initialize, and only when a non-null access object is passed; every
        /// read, write and table creation goes through it.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess;

		private const bool _DelayAccess = true;
		/// <summary>
		/// AddNewTestEntry, AddNewBatchEntry, AddResultToEntry and AddResultToBatchEntry each sleep
		/// this many milliseconds after their work, even when it failed, so each call takes at
		/// least 200 ms.
		/// </summary>
		private const Int32 _Delay = 200;  //ms 
        /// <summary>
        /// Row cap for GetRowsPage and GetBatchRows; both sort by Id descending, so only the newest
        /// 15000 rows come back.
        /// </summary>
        private const int PagingLimit = 15000;


		#region Fields

		/// <summary>
		/// A blocking collection containing all DaliCytezaMessages recieved for later database storage.
		/// </summary>
		private BlockingCollection<DaliMessageLogRecord> MessageLogDataQueue;
		private int MAX_QUEUED_VALUES = 500;

		/// <summary>
		/// The consumer task writes a partly filled buffer once more than this many milliseconds
		/// have passed since its last write. The check runs only after each drain pass and a 300 ms
		/// sleep, so the real wait can run somewhat past 10 seconds.
		/// </summary>
		private const int _MaxMessageLogWriteDelay = 10000; //max delay in ms to hold a queue back before writing to db 

        #endregion

        #region database-columns-order

        /// <summary>
        /// The position of each name is the column index used by CreateTable, PrepareValues,
        /// ParseRow and AddResultToEntry, and it must match _Values slot for slot. There are 36
        /// names, from index 0 (ID) to 35 (DeviceType).
        /// </summary>
        private string[] _Columns = { "ID", 
									  "DeviceId", 
									  "DeviceName", 
									  "Gateway", 
									  "Floor", 
									  "Position", 
									  "StartedTimeStamp", 
									  "TestType",
									  "PartialDurationTestTime",
									  "PartialDurationMinBatValue",
                                      "IsFirstDurationTest",
									  "StateMessages",
									  "FinishedTimeStamp",
									  "Stopped",
									  "TimedOut",
									  "ResultValue",
									  "Result",
									  "CircuitError",
									  "BattInsufficient",
									  "BattError",
									  "LampError",
									  "FunctionTestNotStartet",
									  "DurationTestNotStartet",
									  "FunctionTestError",
									  "DurationTestError",
									  "BatteryPercent",
									  "BatteryDuration",
									  "BatteryDurationMeassured",
									  "DaliAddress",
									  "BatchTestId",
									  "UserLog",
									  "TriggerTestUser",
									  "TriggerConfirmedUser",
									  "TriggerConfirmedTimeStamp",
									  "TestGroup",
                                      "DeviceType"	
									};

		/// <summary>
		/// Default row for the results table. PrepareValues overwrites every slot before each
		/// insert, and the ID slot is set to null there so the database assigns the key.
		/// </summary>
		private object[] _Values = new object[]{ 1, 	/* ID */
												1, 	/* DeviceID (Non-Zero Based) */
												"Name", 	/* DeviceName */
												"Gateway", 	/* Gateway */
												"Floor", 	/* Floor */
												"Position", 	/* Position */
												MiscValues.NullDateTime,	/* StartedTimeStamp */
												DaliTestCommands.Unknown,	/* TestType */
												null,	/* PartialDurationTestTime */
												null,	/* PartialDurationMinBatValue */
												false,	/* IsFirstDurationTest */
												"",	/* StateMessages */
												MiscValues.NullDateTime,	/* FinishedTimeStamp */
												false,	/* Stopped */
												false,	/* TimedOut */
												"",	/* ResultValue */
												false,	/* Result */
												false,	/* CircuitError */
												false,	/* BattInsufficient */
												false,	/* BattError */
												false,	/* LampError */
												false,	/* FunctionTestNotStartet */
												false,	/* DurationTestNotStartet */
												false,	/* FunctionTestError */
												false,	/* DurationTestError */
												0,	/* BatteryPercent */
												0,	/* BatteryDuration */
												0,	/* BatteryDurationMeassured */
												null,	/* DaliAddress  */
												null,	/* BatchTestId */
												null,	/* UserLog */
												null,	/* TriggerTestUser */
												null,	/* TriggerConfirmedUser */
												null,	/* TriggerConfirmedTimeStamp */
												null,   /* TestGroup*/
                                                null    /* DeviceType */
                                                };

        /// <summary>
        /// Eight batch-result columns; the trailing numbers are the indexes used by
        /// PrepareValuesBatchTest, ParseBatchRow and AddResultToBatchEntry.
        /// </summary>
        private string[] _ColumnsBatchResults = { "ID",           //0 (auto) 
                                        "TestGroup",      //1
                                        "StartedTimeStamp", //2
                                        "TestType",         //3
                                        "FinishedTimeStamp",//4
										"Stopped",         //5
                                        "Result",           //6
                                        "FailRate"          //7
                                     };
        /// <summary>
        /// Row buffer for the batch table, overwritten in full by PrepareValuesBatchTest before
        /// each insert in AddNewBatchEntry.
        /// </summary>
        private object[] _ValuesBatchResults = { 1, //ID
                                        0,  //TestGroup
                                        MiscValues.NullDateTime, //StartedTimeStamp
                                        DaliTestCommands.Unknown,   //TestType
                                        MiscValues.NullDateTime, //FinishedTimeStamp
										false,   //Stopped
                                        false,	//Result
                                        0   //FailRate
                                    };

        /// <summary>
        /// Seven message-log columns. The consumer task copies all seven names, ID included, and
        /// passes null for ID.
        /// </summary>
        private string[] _ColumnsMessageLogs = { "ID", //0 (auto)
										"DeviceId", //1
                                        "Gateway",  //2
                                        "Timestamp",//3
                                        "Received", //4
                                        "CytezaMessageType", //5
                                        "MessageHex"    //6
                                     };

        /// <summary>
        /// Filled by PrepareMessageLogValues. The consumer task builds its own value arrays and
        /// does not use this buffer.
        /// </summary>
        private object[] _ValuesMessageLog = { 1, 	/* ID */
												1,	/* DeviceID */
												"",	/* Gateway */
												MiscValues.NullDateTime,	/* Timestamp */
												true,	/* Received */
												DaliCytezaObjectTypes.Unknown,	/* CytezaMessageType */
												""	/* MessageHex */
												};

		#endregion

		#region IDatabaseAccessLayer Member

		/// <summary>
		/// When acc is null nothing happens and the table names stay null. Otherwise each name is a
		/// fixed prefix, a dot and the identifier, so the identifier "A" gives
		/// "DaliResultsDataTable.A", "DaliBatchResultsDataTable.A" and
		/// "DaliMessageLogsDataTable.A".
		/// </summary>
		public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
		{
			if (acc != null)
			{
                this._DatabaseAccess = acc;
				
				try
				{
					_TableName = "DaliResultsDataTable." + ComponentIdentifier;
                    _TableName_BatchResults = "DaliBatchResultsDataTable." + ComponentIdentifier;
                    _TableName_MessageLog = "DaliMessageLogsDataTable." + ComponentIdentifier;

                    // Runs only after all three names are set, because CreateTable checks and
                    // creates each of them.
                    CreateTable();
				}
                catch (Exception ex)
				{
					// The exception text goes only into this local, so a failure while creating
					// tables is not traced and does not reach the caller.
					string debugMsg = ex.ToString();
				}
			}
		}

		/// <summary>
		/// Closes the connection held by the access object. It does nothing when Initialize never
		/// received one.
		/// </summary>
		public void Uninitialize()
		{
			// disconnect database
			if (_DatabaseAccess != null)
			{
				// disconnect from database
				_DatabaseAccess.DisposeDatabaseConnection();
			}
		}

		/// <summary>
		/// Creates each of the three tables only if TableExists reports it missing; existing tables
		/// are left unchanged. ParseRow reads indexes 30, 34 and 35 only when the row is long
		/// enough, so rows from a table with fewer columns still parse.
		/// </summary>
		private void CreateTable()
		{
			//Result Table
			if (!_DatabaseAccess.TableExists(_TableName))
			{
				SimpleTrace.Verbose("Creating table Dali Result History DataTable: " + _TableName);
				List<TableFieldDefinitionStruct> fieldDefinitions = new List<TableFieldDefinitionStruct>();

				// ID is defined with the flag pattern false, true, false, true, and every other
				// column with false, false, true, false. Each entry uses the column's name from
				// _Columns, so a rename there changes the schema as well.
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[0], 0, typeof(int), false, true, false, true));		/* ID - 0*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[1], 0, typeof(int), false, false, true, false));		/* DeviceID (Non-Zero Based) - 1*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[2], 255, typeof(string), false, false, true, false));	/* DeviceName - 2*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[3], 255, typeof(string), false, false, true, false));	/* Gateway - 3*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[4], 255, typeof(string), false, false, true, false));	/* Floor - 4*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[5], 255, typeof(string), false, false, true, false));	/* Position - 5*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[6], 150, typeof(DateTime), false, false, true, false));		/* StartedTimeStamp - 6*/
				// TestType is stored as the enum name (testType.ToString() in PrepareValues) and
				// read back with Enum.Parse, so renaming an enum member stops older rows from
				// parsing.
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[7], 32, typeof(string), false, false, true, false));		/* TestType - 7*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[8], 0, typeof(short), false, false, true, false));			/* PartialDurationTestTime - 8*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[9], 0, typeof(short), false, false, true, false));			/* PartialDurationMinBatValue - 9*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[10], 0, typeof(bool), false, false, true, false));			/* IsFirstDurationTest - 10*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[11], 0, typeof(string), false, false, true, false));			/* StateMessages - 11*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[12], 150, typeof(DateTime), false, false, true, false));	/* FinishedTimeStamp - 12*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[13], 0, typeof(bool), false, false, true, false));			/* Stopped - 13*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[14], 0, typeof(bool), false, false, true, false));			/* TimedOut - 14*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[15], 0, typeof(string), false, false, true, false));			/* ResultValue - 15*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[16], 0, typeof(bool), false, false, true, false));			/* Result - 16*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[17], 0, typeof(bool), false, false, true, false));			/* CircuitError - 17*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[18], 0, typeof(bool), false, false, true, false));			/* BattInsufficient - 18*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[19], 0, typeof(bool), false, false, true, false));			/* BattError - 19*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[20], 0, typeof(bool), false, false, true, false));			/* LampError - 20*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[21], 0, typeof(bool), false, false, true, false));			/* FunctionTestNotStartet - 21*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[22], 0, typeof(bool), false, false, true, false));			/* DurationTestNotStartet - 22*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[23], 0, typeof(bool), false, false, true, false));			/* FunctionTestError - 23*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[24], 0, typeof(bool), false, false, true, false));			/* DurationTestError - 24*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[25], 0, typeof(short), false, false, true, false));		/* BatteryPercent - 25*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[26], 0, typeof(short), false, false, true, false));		/* BatteryDuration - 26*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[27], 0, typeof(short), false, false, true, false));		/* BatteryDurationMeassured - 27*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[28], 0, typeof(int), false, false, true, false));		/* DaliAddress - 28*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[29], 0, typeof(int), false, false, true, false));		/* BatchTestId - 29*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[30], 0, typeof(string), false, false, true, false));		/* UserLog - 30*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[31], 0, typeof(string), false, false, true, false));			/* TriggerTestUser - 31*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[32], 0, typeof(string), false, false, true, false));			/* TriggerConfirmedUser - 32*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[33], 0, typeof(DateTime), false, false, true, false));		/* TriggerConfirmedTimeStamp - 33*/
                // TestGroup is an int column here but a byte column in the batch table; ParseRow
                // narrows it with Convert.ToByte.
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[34], 0, typeof(int), false, false, true, false));             /* TestGroup - 34*/
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_Columns[35], 0, typeof(string), false, false, true, false));			/* DeviceType - 35*/
                _DatabaseAccess.CreateTable(_TableName, fieldDefinitions);

				// Builds a descending index over StartedTimeStamp from the text "StartedTimeStamp
				// DESC". It is created only together with a new table, so an existing table
				// without it does not get it.
				_DatabaseAccess.SetIndex(_TableName, "StartTimeIndexDesc", new List<string> { String.Format("{0} {1}", _Columns[6], "DESC") }, false);

				fieldDefinitions.Clear();
				fieldDefinitions = null;
			}

            //Batch-test Results Table
            if (!_DatabaseAccess.TableExists(_TableName_BatchResults))
            {
                SimpleTrace.Verbose("Creating table Dali Batch-Result History DataTable: " + _TableName_BatchResults);
                List<TableFieldDefinitionStruct> fieldDefinitions = new List<TableFieldDefinitionStruct>();

                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[0], 0, typeof(int), false, true, false, true));	/* ID */
                // Stored as a byte, matching the byte testGroup parameter of AddNewBatchEntry and
                // Convert.ToByte in ParseBatchRow.
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[1], 0, typeof(byte), false, false, true, false));	/* TestGroup */
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[2], 150, typeof(DateTime), false, false, true, false));	/* StartedTimeStamp */
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[3], 32, typeof(string), false, false, true, false));	/* TestType - DurationTest,FunctionalTest */
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[4], 150, typeof(DateTime), false, false, true, false));	/* FinishedTimeStamp */
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[5], 0, typeof(bool), false, false, true, false));	/* Stopped */
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[6], 0, typeof(bool), false, false, true, false));	/* Result */
                // FailRate is a float column, read back with Convert.ToSingle.
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsBatchResults[7], 0, typeof(float), false, false, true, false));	/* FailRate */
                _DatabaseAccess.CreateTable(_TableName_BatchResults, fieldDefinitions);

                fieldDefinitions.Clear();
                fieldDefinitions = null;
            }

            //MessageLog Table
            if (!_DatabaseAccess.TableExists(_TableName_MessageLog))
            {
                SimpleTrace.Verbose("Creating table Dali Message-Log DataTable: " + _TableName_MessageLog);
                List<TableFieldDefinitionStruct> fieldDefinitions = new List<TableFieldDefinitionStruct>();

				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[0], 0, typeof(int), false, true, false, true));	/* ID  - 0*/
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[1], 0, typeof(int), false, false, true, false));	/* DeviceId  - 1*/
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[2], 150, typeof(string), false, false, true, false));	/* Gateway  - 2*/
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[3], 150, typeof(DateTime), false, false, true, false));	/* Timestamp  - 3*/
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[4], 0, typeof(bool), false, false, true, false));	/* Received  - 4*/
                fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[5], 32, typeof(string), false, false, true, false));	/* CytezaMessageType  - 5*/
				// A 20-character column. A "0x" prefix plus the hex of a uint is at most 10
				// characters, for example "0xFFFFFFFF".
				fieldDefinitions.Add(_DatabaseAccess.SetFieldDefinition(_ColumnsMessageLogs[6], 20, typeof(string), false, false, true, false));	/* MessageHex  - 6*/
                _DatabaseAccess.CreateTable(_TableName_MessageLog, fieldDefinitions);

                fieldDefinitions.Clear();
                fieldDefinitions = null;
            }
        }

        /// <summary>
        /// Starts one background task and returns at once. The task loops until MessageLogDataQueue
        /// reports IsCompleted: it takes every entry available now, writes the buffer whenever it
        /// exceeds BufferSize, makes a timed write for leftovers and sleeps 300 ms. With BufferSize
        /// 100, the 101st buffered row triggers one transaction of 101 rows, because the test is
        /// greater-than.
        /// </summary>
        public  void StartConsumerThread(int BufferSize)
        {
            Task.Factory.StartNew((Size) =>
            {
                try
                {
                    // All seven names, ID included. Each value array puts null at index 0 so the
                    // database assigns the key.
                    string[] columnNames = new string[] { _ColumnsMessageLogs[0], _ColumnsMessageLogs[1], _ColumnsMessageLogs[2], _ColumnsMessageLogs[3], _ColumnsMessageLogs[4], _ColumnsMessageLogs[5], _ColumnsMessageLogs[6] };
                    // Collects rows across drain passes. It belongs to this task only and is
                    // cleared after each successful write.
                    var bufferList = new DBInsertList();

                    // Starts at task start, so the first timed write can happen about 10 seconds
                    // after the task begins.
                    DateTime lastWriteTime = DateTime.Now;

                    do
                    {
                        try
                        {
                            DaliMessageLogRecord nextLogEntry = null;
                            // TryTake without a timeout returns false at once when the queue is
                            // empty, so this loop ends as soon as the queue is drained; the sleep
                            // further down sets the polling pace.
                            while (MessageLogDataQueue.TryTake(out nextLogEntry))
                            {
                                try
                                {
                                    // Null entries are skipped and never reach the buffer.
                                    if (nextLogEntry != null)
                                    {
                                        // Value order must match columnNames: null ID, then
                                        // DeviceId, Gateway, timestamp, received flag, object type
                                        // and value string.
                                        object[] valueObjects = new object[] { null, nextLogEntry.DeviceId, nextLogEntry.Gateway, nextLogEntry.TimeStamp, nextLogEntry.WasReceived, nextLogEntry.CytezaObjectType, nextLogEntry.ValueString };
                                        bufferList.Add(valueObjects);

                                        // IsCompleted becomes true only after CompleteAdding has
                                        // been called and the queue is empty, so taking the last
                                        // entry of a completed queue writes the buffer at once,
                                        // whatever its size.
                                        if (bufferList.Count > BufferSize || (MessageLogDataQueue.IsCompleted && bufferList.Count > 0)) //write to database if buffer is full or the queue has been completed!
                                        {
                                            lastWriteTime = DateTime.Now;
                                            // If this insert throws, Clear is skipped and the rows
                                            // stay buffered; the next added entry or the timed
                                            // check tries them again.
                                            _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName_MessageLog, columnNames, bufferList);
                                            bufferList.Clear();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error("Dali DB Acces Exception in the Log Consumer Task (inner): " + ex.Message);
                                }
                            }

                            // write on timeout if we have any values in the buffer
                            var t = (int)(DateTime.Now - lastWriteTime).TotalMilliseconds;
                            // Example: the last write was 10.5 seconds ago and 3 rows are
                            // buffered, so t is 10500, above 10000, and those 3 rows are written
                            // now.
                            if ((t > _MaxMessageLogWriteDelay) && (bufferList.Count > 0)) //max time to hold queue before writing to db
                            {
                                lastWriteTime = DateTime.Now;
                                _DatabaseAccess.InsertRowsIntoTableTransaction(_TableName_MessageLog, columnNames, bufferList);
                                bufferList.Clear();
                            }
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("Dali DB Acces Exception in the Log Consumer Task (middle): " + ex.Message);
                        }

                        // Polling interval between drain passes; it also bounds how quickly the
                        // loop notices that the queue has completed.
                        Thread.Sleep(300); //wait for new cyteza-message

                    } while (!MessageLogDataQueue.IsCompleted);
                }
                catch (ThreadAbortException)
                {
                    // ResetAbort cancels the pending abort, so the exception is not raised again
                    // at the end of this catch and the task ends after logging.
                    Thread.ResetAbort();
                    SimpleTrace.Error("Dali DB Acces ThreadAbortException in the Log Consumer Task (outer)");
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Dali DB Acces Exception in the Log Consumer Task (outer): " + ex.Message);
                }
            }, BufferSize);
		}

		public void StartConsumerThreads(int NumberOfThreads, int BufferSize)
		{
		}

		public void StopConsumerThreads()
		{
		}

		#region Add to Dali Results Database
		/// <summary>
		/// Fills _Values through PrepareValues and inserts one results row without an ID. It
		/// returns the database-assigned row ID, which AddResultToEntry and AddUserLogEntry later
		/// take, or -1 when anything throws. The _Delay sleep runs in both cases.
		/// </summary>
		public long AddNewTestEntry(DaliChannel channel, DaliTestCommands testType, DateTime startTimeStamp)
		{
			// -1 stays the return value whenever the prepare or insert step throws.
			long lastRowId = -1;

			try
			{
				//prepare values for database
				PrepareValues(channel, testType, startTimeStamp);
                //insert row to database. Do not insert Id so that database assignes it accordingly
                lastRowId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName, _Columns, _Values);
			}
            catch (Exception ex)
			{
				SimpleTrace.Error("Dali DB Access AddNewTestEntry() Exception: " + ex.Message);				
			}

			Thread.Sleep(_Delay);
			return lastRowId;
		}

		/// <summary>
		/// Batch counterpart of AddNewTestEntry: PrepareValuesBatchTest refills
		/// _ValuesBatchResults, the row is inserted without an ID, and the new ID or -1 is returned
		/// after the _Delay sleep.
		/// </summary>
		public long AddNewBatchEntry(byte testGroup, DaliTestCommands testType, DateTime startTimeStamp)
        {
            long lastRowId = -1;

            try
            {
                //prepare values for database
                PrepareValuesBatchTest(testGroup, testType, startTimeStamp);
                //insert row to database. Do not insert Id so that database assignes it accordingly
                lastRowId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_BatchResults, _ColumnsBatchResults, _ValuesBatchResults);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali DB Access AddNewBatchEntry() Exception: " + ex.Message);
            }

            Thread.Sleep(_Delay);
            return lastRowId;
        }

        public void AddNewMessageEntry(DaliChannel channel, string gateway, DaliCytezaObjectTypes cytezaObjectType, DateTime timeStamp, uint value, bool wasReceived)
        {
        }

        /// <summary>
        /// Looks up the row by ID first. With exactly one match it writes columns 12 to 27 from
        /// resultInfo and returns the record as read before the update, with Result replaced by
        /// resultInfo. With no match it returns an empty record and updates nothing. With several
        /// matches the thrown exception is logged and an empty record is returned.
        /// </summary>
        public DaliDBRecord AddResultToEntry(long bdId, DaliTestResultInfo resultInfo)
        {
            var rslt = new DaliDBRecord();
            try
            {
                // Raw condition text, for example "ID = 42", used both for the lookup and for
                // UpdateRow.
                var where = "ID = " + bdId.ToString();
                var listResult = QueryData(_TableName, where);
                if (listResult.Count == 1)
                {
                    rslt = listResult[0];
                    var updateColumns = new List<KeyValuePair<string, object>>();
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[12], resultInfo.FinishedTimeStamp));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[13], resultInfo.TestStopped));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[14], resultInfo.TestTimedOut));
                    // Stores the result value as hex text, so 26 becomes "0x1A"; ParseRow strips
                    // the "0x" and parses the rest as hex to get 26 back.
                    string resulstring = "0x" + string.Format("{0:X}", resultInfo.ResultValue);
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[15], resulstring));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[16], resultInfo.Pass));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[17], resultInfo.FailureCircuitError));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[18], resultInfo.FailureBatteryInsufficient));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[19], resultInfo.FailureBatteryError));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[20], resultInfo.FailureEmergencyLightingError));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[21], resultInfo.FailureFunctionTestNotStarted));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[22], resultInfo.FailureDurationTestNotStarted));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[23], resultInfo.FailureFunctionTestFailed));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[24], resultInfo.FailureDurationTestFailed));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[25], resultInfo.BatteryPer));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[26], resultInfo.BatteryDuration));
                    updateColumns.Add(new KeyValuePair<string, object>(_Columns[27], resultInfo.BatteryDurationMeassured));
                    
                    // Only Result holds the new values; the other fields of rslt come from the row
                    // read before UpdateRow.
                    rslt.Result = resultInfo;

                    _DatabaseAccess.UpdateRow(_TableName, updateColumns, where);
                }
                else if (listResult.Count > 1)
                {
                    throw new Exception("Dali Database: Similar entries with ID: " + bdId.ToString() + " found.");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali DB Access AddResultToEntry() Exception: " + ex.Message);
            }

            Thread.Sleep(_Delay);
            return rslt;
        }

        public DaliDBRecord AddStateMessageToEntry(long bdId, ushort stateValue)
        {
            var rslt = new DaliDBRecord();
            return rslt;
        }


        /// <summary>
        /// Same lookup-then-update flow as AddResultToEntry, on the batch table and its columns 4
        /// to 7 (FinishedTimeStamp, Stopped, Result, FailRate). It returns an empty record when the
        /// ID is not found exactly once.
        /// </summary>
        public DaliDbBatchRecord AddResultToBatchEntry(long bdId, DaliBatchTestResultInfo resultInfo)
        {
            var rslt = new DaliDbBatchRecord();
            try
            {
                var where = "ID = " + bdId.ToString();
                var listResult = QueryBatchData(_TableName_BatchResults, where);
                if (listResult.Count == 1)
                {
                    rslt = listResult[0];
                    var updateColumns = new List<KeyValuePair<string, object>>();
					updateColumns.Add(new KeyValuePair<string, object>(_ColumnsBatchResults[4], resultInfo.FinishedTimeStamp));
					updateColumns.Add(new KeyValuePair<string, object>(_ColumnsBatchResults[5], resultInfo.TestStopped));
					updateColumns.Add(new KeyValuePair<string, object>(_ColumnsBatchResults[6], resultInfo.Pass));
					updateColumns.Add(new KeyValuePair<string, object>(_ColumnsBatchResults[7], resultInfo.FailRate));

					rslt.Result = resultInfo;
                    _DatabaseAccess.UpdateRow(_TableName_BatchResults, updateColumns, where);
                }
                else if (listResult.Count > 1)
                {
					throw new Exception("Dali Database: Similar entries with ID: " + bdId.ToString() + " found.");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Dali DB Access AddResultToBatchEntry() Exception: " + ex.Message);
            }

            Thread.Sleep(_Delay);
            return rslt;
        }


		#endregion

		#region Public Query Methods

		/// <summary>
		/// When both dates equal DateTime.MinValue, returns the newest PagingLimit rows. Otherwise
		/// it filters on the calendar day of StartedTimeStamp with BETWEEN, which includes both end
		/// days. If only one date is MinValue, the filter still applies and uses "0001-01-01" as
		/// that bound.
		/// </summary>
		public List<DaliDBRecord> GetRowsPage(DateTime FromDate, DateTime ToDate)
		{
			List<DaliDBRecord> rslt = new List<DaliDBRecord>();
			string sSQL = string.Empty;
			try
			{
				if (FromDate == DateTime.MinValue && ToDate == DateTime.MinValue)
					sSQL = string.Format("SELECT * FROM [{0}] ORDER BY Id DESC LIMIT {1}", _TableName, PagingLimit);
				else
					sSQL = string.Format("SELECT * FROM [{0}] WHERE date({1}) BETWEEN '{2}' AND '{3}' ORDER BY Id DESC LIMIT {4}", _TableName, _Columns[6], FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), PagingLimit);
				
				// Each returned object[] is handed to ParseRow, which needs the columns in
				// _Columns order; SELECT * on this table gives that order.
				DBQueryList rows = _DatabaseAccess.QueryWithAdapter(_TableName, sSQL);

				if (rows != null)
				{
					foreach (object[] r in rows)
					{
						DaliDBRecord dr = this.ParseRow(r);
						rslt.Add(dr);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return rslt;
		}

		/// <summary>
		/// Same date rule as GetRowsPage, filtering on StartedTimeStamp of the batch table (index
		/// 2). It returns an empty list when no access object is set and has no try block, so query
		/// errors reach the caller.
		/// </summary>
		public DaliDbBatchRecordList GetBatchRows(DateTime dtFrom, DateTime dtTo)
		{
			string sSQL = string.Empty;
			var rslt = new DaliDbBatchRecordList();

			if (this._DatabaseAccess != null)
			{
				if (dtFrom == DateTime.MinValue && dtTo == DateTime.MinValue)
					sSQL = string.Format("SELECT * FROM [{0}] ORDER BY Id DESC LIMIT {1}", _TableName_BatchResults, PagingLimit);
				else
					sSQL = string.Format("SELECT * FROM [{0}] WHERE date({1}) BETWEEN '{2}' AND '{3}' ORDER BY Id DESC LIMIT {4}", this._TableName_BatchResults, _ColumnsBatchResults[2], dtFrom.ToString("yyyy-MM-dd"), dtTo.ToString("yyyy-MM-dd"), PagingLimit);

                DBQueryList data = this._DatabaseAccess.QueryWithAdapter(_TableName, sSQL);

                if (data != null)
                {
                    foreach (object[] row in data)
                    {
                        var record = this.ParseBatchRow(row);
                        rslt.Add(record);
                    }
                }
            }
			return rslt;
		}

		/// <summary>
		/// A null or empty sSQL selects every results row, newest first. Any custom statement must
		/// return columns in _Columns order, because ParseRow reads by position. Returns an empty
		/// list when no access object is set.
		/// </summary>
		public List<DaliDBRecord> GetRows(string sSQL = null)
		{
			List<DaliDBRecord> rslt = new List<DaliDBRecord>();

			if (this._DatabaseAccess != null)
			{
				if (string.IsNullOrEmpty(sSQL))
				{
					sSQL = string.Format("SELECT * FROM [{0}] ORDER BY Id DESC", this._TableName);
				}

				DBQueryList data = this._DatabaseAccess.QueryWithAdapter(_TableName, sSQL);

                if (data != null)
                {
                    foreach (object[] row in data)
                    {
                        var record = this.ParseRow(row);
                        rslt.Add(record);
                    }
                }
            }
			return rslt;
		}

		/// <summary>
		/// Groups by gateway, device and test type and adds MAX(FinishedTimeStamp). In SQLite, the
		/// plain columns of such a group come from the row holding that maximum, so each group
		/// yields its latest finished test. The extra MAX column sits after index 35, where
		/// ParseRow does not read. Records are keyed by their row ID.
		/// </summary>
		public SortedList<long, DaliDBRecord> GetLastResults()
		{
			SortedList<long, DaliDBRecord> rslt = new SortedList<long, DaliDBRecord>();

			string sSQL = string.Format("SELECT *, MAX({0}) FROM [{1}] GROUP BY Gateway, DeviceId, TestType", _Columns[12], _TableName);
			DBQueryList data = this._DatabaseAccess.QueryWithAdapter(_TableName, sSQL);

			foreach (object row in data)
			{
				DaliDBRecord record = this.ParseRow((object[])row);
				rslt.Add(record.DBID, record);
			}

			return rslt;
		}

		/// <summary>
		/// Returns the first row whose FinishedTimeStamp text and TestType both match. When none
		/// match, rows[0] throws, the exception is logged and null is returned.
		/// </summary>
		private DaliDBRecord GetLastTestTypeResult(string ftStamp, string testType)
		{
			DaliDBRecord rslt = null;
			try
			{
                string sSQL = string.Format("SELECT * FROM [{0}] WHERE {1} = '{2}' AND {3} = '{4}'", this._TableName, _Columns[12], ftStamp, _Columns[7], testType);
                DBQueryList rows = this._DatabaseAccess.QueryWithAdapter(_TableName, sSQL);
                rslt = this.ParseRow(rows[0] as object[]);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return rslt;
		}

		/// <summary>
		/// The caller must pass an existing ID. When none matches, data[0] throws and the exception
		/// reaches the caller, since this method has no catch.
		/// </summary>
		public DaliDBRecord GetEntry(long dbId)
		{
			DaliDBRecord rslt = new DaliDBRecord();
			string strWhere = _Columns[0] + " = " + dbId.ToString();
			DaliDBRecordList data = QueryData(_TableName, strWhere);
			rslt = data[0];
			return rslt;
		}

        /// <summary>
        /// Reads every batch row into a SortedList keyed by column 0 converted to long. Returns an
        /// empty list when no access object is set.
        /// </summary>
        public SortedList<long, DaliDbBatchRecord> GetAllBatchRows()
        {
            SortedList<long, DaliDbBatchRecord> batchResults = new SortedList<long, DaliDbBatchRecord>();
            
            if (this._DatabaseAccess != null)
            {
                DBQueryList result = new DBQueryList();
                this._DatabaseAccess.GetAllRowsFromTable(this._TableName_BatchResults, result);
                if (result != null)
                {
                    foreach (object[] row in result)
                    {
                        var record = this.ParseBatchRow(row);
                        batchResults.Add(Convert.ToInt64(row[0]), record);
                    }
                }
            }
            return batchResults;
        }

        #endregion


        #region Database Private Methods
        /// <summary>
        /// Condition is a raw WHERE fragment such as "ID = 42". Rows are parsed through ParseRow,
        /// and a null result from the access object gives an empty list.
        /// </summary>
        private DaliDBRecordList QueryData(string TableName, string Condition)
		{
			DaliDBRecordList records = new DaliDBRecordList();

			DBQueryList rows = _DatabaseAccess.GetRowsFromTable(TableName, Condition, null);

            if (rows != null)
            {
                foreach (object[] row in rows)
                {
                    var record = this.ParseRow(row);
                    records.Add(record);
                }
            }
            return records;
		}

        /// <summary>
        /// Batch counterpart of QueryData; each row goes through ParseBatchRow.
        /// </summary>
        private DaliDbBatchRecordList QueryBatchData(string TableName, string Condition)
        {
            DaliDbBatchRecordList records = new DaliDbBatchRecordList();

            DBQueryList rows = _DatabaseAccess.GetRowsFromTable(TableName, Condition, null);

            if (rows != null)
            {
                foreach (object[] row in rows)
                {
                    var record = this.ParseBatchRow(row);
                    records.Add(record);
                }
            }
            return records;
        }

        /// <summary>
        /// Reads columns 0 to 27 in order by pre-incrementing ind, so the first read is index 0. A
        /// DBNull column leaves that field at its default. Columns 28, 29 and 31 to 33 are not
        /// read. Any failed cast or parse is logged, and the record filled so far is returned.
        /// </summary>
        private DaliDBRecord ParseRow(object[] row)
        {
            DaliDBRecord rslt = new DaliDBRecord();
            try
            {
                int ind = -1; //index in the columns-list
                if (row[++ind] != DBNull.Value)
                    rslt.DBID = (long)Convert.ToInt32(row[ind]);         //0 (auto) 
                if (row[++ind] != DBNull.Value)
                    rslt.DeviceId = Convert.ToUInt32(row[ind]);         //1
                if (row[++ind] != DBNull.Value)
                    rslt.DeviceName = (string)row[ind];         //2
                if (row[++ind] != DBNull.Value)
                    rslt.Gateway = (string)row[ind];         //3
                if (row[++ind] != DBNull.Value)
                    rslt.Floor = (string)row[ind];         //4
                if (row[++ind] != DBNull.Value)
                    rslt.Position = (string)row[ind];         //5
                if (row[++ind] != DBNull.Value)
                    rslt.StartedTimeStamp = Convert.ToDateTime(row[ind]);   //6
                if (row[++ind] != DBNull.Value)
                    rslt.TestType = (DaliTestCommands)Enum.Parse(typeof(DaliTestCommands), (string)row[ind]);   //7
                if (row[++ind] != DBNull.Value)
                    rslt.PartialDurationTestTime = Convert.ToUInt16(row[ind]); //8
                if (row[++ind] != DBNull.Value)
                    rslt.PartialDurationMinBatValue = Convert.ToUInt16(row[ind]); //9
                if (row[++ind] != DBNull.Value)
                    rslt.IsFirstDurationTest = Convert.ToBoolean(row[ind]); //10
                if (row[++ind] != DBNull.Value)
                    rslt.StateMessages = (string)row[ind]; //11
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FinishedTimeStamp = Convert.ToDateTime(row[ind]);   //12
                if (row[++ind] != DBNull.Value)
                    rslt.Result.TestStopped = Convert.ToBoolean(row[ind]);          //13
                if (row[++ind] != DBNull.Value)
                    rslt.Result.TestTimedOut = Convert.ToBoolean(row[ind]);          //14
				// Column 15 holds hex text such as "0x1A". The raw text is kept in ResultValueStr,
				// and the numeric value is parsed separately.
				if (row[++ind] != DBNull.Value)
				{
					string resString = Convert.ToString(row[ind]);
					rslt.Result.ResultValueStr = resString;
					// "0x1A" becomes "1A" and parses as hex to 26. When TryParse fails, it sets
					// ResultValue to 0, the same as the line before.
					if (resString.StartsWith("0x"))
						resString = resString.Remove(0, 2);
					rslt.Result.ResultValue = 0;
					uint.TryParse(resString, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rslt.Result.ResultValue);
                }
                if (row[++ind] != DBNull.Value)
                    rslt.Result.Pass = Convert.ToBoolean(row[ind]);                 //16
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureCircuitError = Convert.ToBoolean(row[ind]);  //17
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureBatteryInsufficient = Convert.ToBoolean(row[ind]);  //18
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureBatteryError = Convert.ToBoolean(row[ind]);  //19
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureEmergencyLightingError = Convert.ToBoolean(row[ind]); //20
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureFunctionTestNotStarted = Convert.ToBoolean(row[ind]); //21
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureDurationTestNotStarted = Convert.ToBoolean(row[ind]); //22
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureFunctionTestFailed = Convert.ToBoolean(row[ind]); //23
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailureDurationTestFailed = Convert.ToBoolean(row[ind]); //24
                if (row[++ind] != DBNull.Value)
                    rslt.Result.BatteryPer = Convert.ToInt16(row[ind]); //25
                if (row[++ind] != DBNull.Value)
                    rslt.Result.BatteryDuration = Convert.ToUInt16(row[ind]);   //26
				if (row[++ind] != DBNull.Value)
					rslt.Result.BatteryDurationMeassured = Convert.ToUInt16(row[ind]);  //27
				// The length checks keep shorter rows from indexing past their end; index 30
				// exists only when there are at least 31 columns.
				if (row.Length > 30)
				{
					if (row[30] != DBNull.Value)
					{
						// A non-string value gives null through "as". GetUserLogEntryFromString
						// then catches the failure and returns an empty list.
						rslt.UserLogEntries = GetUserLogEntryFromString(row[30] as string);
                    }
                }
                if (row.Length > 34)
                {
					if (row[34] != DBNull.Value)
					{
						rslt.TestGroup = Convert.ToByte(row[34]);
                    }
				}
                if (row.Length > 35)
                {
                    if (row[35] != DBNull.Value)
                    {
                        // Unknown or null text falls back to EmergencyLightConverter inside
                        // GetDeviceTypeFromText.
                        rslt.DeviceType = GetDeviceTypeFromText(row[35] as string);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return rslt;
        }

		/// <summary>
		/// Maps the four names written by PrepareValues (channel.DeviceType.ToString()) back to the
		/// enum. Any other text, null included, keeps the EmergencyLightConverter default.
		/// </summary>
		private DaliDeviceType GetDeviceTypeFromText(string sDaliDevTypeString)
        {
			DaliDeviceType daliDevType = DaliDeviceType.EmergencyLightConverter;
			switch (sDaliDevTypeString)
            {
				case "EmergencyLuminaire":
                    daliDevType = DaliDeviceType.EmergencyLuminaire;
                    break;
                case "ExitSign":
                    daliDevType = DaliDeviceType.ExitSign;
                    break;
                case "EmergencyLightConverter":
                    daliDevType = DaliDeviceType.EmergencyLightConverter;
                    break;
                case "DaliLight":
                    daliDevType = DaliDeviceType.DaliLight;
                    break;
            }
            return daliDevType;
		}


		/// <summary>
		/// Reverses GetUserLogString. Entries are split on "#;#" and each entry on "#-#" into
		/// OADate, user and message; pieces without exactly three parts are skipped.
		/// "12.5#-#userA#-#text#;#" gives one entry, and the empty piece after the final "#;#" is
		/// dropped. A null input is logged and gives an empty list.
		/// </summary>
		private List<DaliManagerUserLog> GetUserLogEntryFromString(string entries)
		{
			List<DaliManagerUserLog> rslt = new List<DaliManagerUserLog>();
			try
			{
				string [] subLogs = Regex.Split(entries, "#;#");
				foreach (string sl in subLogs)
				{
					string[] sSubLogs = Regex.Split(sl, "#-#");
					if (sSubLogs.Length == 3)
					{
						DateTime dt = DateTime.MinValue;
						try
						{
							// Commas are turned into dots before the invariant parse, so text such
							// as "12,5" also reads as 12.5. A bad value is logged, and the entry
							// is kept with DateTime.MinValue.
							dt = DateTime.FromOADate(Convert.ToDouble(sSubLogs[0].Replace(",", "."), CultureInfo.InvariantCulture));
						}
						catch(Exception ex)
						{
							SimpleTrace.Warning("FaultManager History: Error readint timestamp of log entry. Using empty value. " + ex.Message);
						}
						DaliManagerUserLog log = new DaliManagerUserLog(sSubLogs[1], sSubLogs[2], dt);
						rslt.Add(log);
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return rslt;
		}

		/// <summary>
		/// Reads the eight batch columns by position in _ColumnsBatchResults order. A DBNull leaves
		/// the default, and an exception (for example an unknown TestType name) is logged and
		/// returns the record filled so far.
		/// </summary>
		private DaliDbBatchRecord ParseBatchRow(object[] row)
        {
            DaliDbBatchRecord rslt = new DaliDbBatchRecord();
            try
            {
                int ind = -1; //index in the columns-list
                if (row[++ind] != DBNull.Value)
                    rslt.DBID = (long)Convert.ToInt32(row[ind]);         //0 (auto) 
                if (row[++ind] != DBNull.Value)
                    rslt.TestGroup = Convert.ToByte(row[ind]);		//1
                if (row[++ind] != DBNull.Value)
                    rslt.StartedTimeStamp = Convert.ToDateTime(row[ind]);   //2
                if (row[++ind] != DBNull.Value)
                    rslt.TestType = (DaliTestCommands)Enum.Parse(typeof(DaliTestCommands), (string)row[ind]);   //3
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FinishedTimeStamp = Convert.ToDateTime(row[ind]);   //4
                if (row[++ind] != DBNull.Value)
                    rslt.Result.TestStopped = Convert.ToBoolean(row[ind]);          //5
                if (row[++ind] != DBNull.Value)
                    rslt.Result.Pass = Convert.ToBoolean(row[ind]);                 //6
                if (row[++ind] != DBNull.Value)
                    rslt.Result.FailRate = Convert.ToSingle(row[ind]);				//7

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return rslt;
        }

		/// <summary>
		/// Refills all 36 slots of the shared _Values array in _Columns order; the last assignment
		/// does not increment because index 35 is the final slot. Adding a column means adding a
		/// slot here, in _Columns, in _Values and in CreateTable at the same index.
		/// </summary>
		private void PrepareValues(DaliChannel channel, DaliTestCommands testType, DateTime startTimeStamp)
        {
            int ind = 0;
			
			// A null ID lets the database assign the key in InsertRowAndReturnRowId.
			_Values[ind++] = null;
			_Values[ind++] = channel.DeviceId;		//DeviceId
			_Values[ind++] = channel.Description;	//Name
			_Values[ind++] = channel.GatewayName;	//Gateway
			_Values[ind++] = channel.Floor;			//Floor
			_Values[ind++] = channel.Position;		//Postion
			_Values[ind++] = startTimeStamp;										//StartedTimeStamp
			_Values[ind++] = testType.ToString();									//TestType
			_Values[ind++] = channel.PartialDurationTestTime;						//PartialDurationTestTime
			_Values[ind++] = channel.PartialDurationMinBatValue;					//PartialDurationMinBatValue
			// True only for a DurationTest while channel.FirstDurationTest is still
			// DateTime.MinValue. A FunctionalTest gives false, and so does a DurationTest on a
			// channel that has a first-duration date.
			_Values[ind++] = (testType == DaliTestCommands.DurationTest && channel.FirstDurationTest == DateTime.MinValue);	//IsFirstDurationTest
			// Result fields start at neutral values; AddResultToEntry fills columns 12 to 27 once
			// the test finishes.
			_Values[ind++] = "";													//StateMessages
			_Values[ind++] = MiscValues.NullDateTime;								//FinishedTimeStamp
			_Values[ind++] = false;													//Stopped
			_Values[ind++] = false;													//TimedOut
			_Values[ind++] = "";													//ResultValue
			_Values[ind++] = false;													//Result (Passed)
			_Values[ind++] = false;													//CircuitError
			_Values[ind++] = false;													//BattInsufficient
			_Values[ind++] = false;													//BattError
			_Values[ind++] = false;													//LampError
			_Values[ind++] = false;													//FunctionTestNotStartet
			_Values[ind++] = false;													//DurationTestNotStartet
			_Values[ind++] = false;													//FunctionTestError
			_Values[ind++] = false;													//DurationTestError
			_Values[ind++] = 0;														//BatteryPercent
			_Values[ind++] = 0;														//BatteryDuration
			_Values[ind++] = 0;														//BatteryDurationMeassured
			_Values[ind++] = channel.Address;                                       //DaliAddress
			_Values[ind++] = channel.TestBatchDbId;									//BatchTestId
			_Values[ind++] = null;                                                  //UserLog
			_Values[ind++] = null;													//TriggerTestUser
			_Values[ind++] = null;													//TriggerConfirmedUser
			_Values[ind++] = null;                                                  //TriggerConfirmedTimeStamp
			_Values[ind++] = channel.TestGroup;										//TestGroup
			_Values[ind] = channel.DeviceType.ToString();							//DeviceType
        }

        /// <summary>
        /// Refills all eight batch slots: null ID, group, start time and test name, and neutral
        /// result fields that AddResultToBatchEntry later overwrites.
        /// </summary>
        private void PrepareValuesBatchTest(byte testGroup, DaliTestCommands testType, DateTime startTimeStamp)
        {
            int ind = 0;
			_ValuesBatchResults[ind++] = null;								//ID
			_ValuesBatchResults[ind++] = testGroup;							//TestGroup
			_ValuesBatchResults[ind++] = startTimeStamp;                    //StartedTimeStamp
            _ValuesBatchResults[ind++] = testType.ToString();				//TestType
            _ValuesBatchResults[ind++] = MiscValues.NullDateTime;           //FinishedTimeStamp
            _ValuesBatchResults[ind++] = false;          //Stopped
			_ValuesBatchResults[ind++] = false;                            //Result
            _ValuesBatchResults[ind] = 0;                                   //FailRate
        }

        /// <summary>
        /// Fills the seven message-log slots. A null channel stores -1 as DeviceId. The value is
        /// written as "0x" plus uppercase hex, so 255 becomes "0xFF".
        /// </summary>
        private void PrepareMessageLogValues(DaliChannel channel, string gateway, DaliCytezaObjectTypes cytezaObjectType, DateTime timeStamp, uint value, bool wasReceived)
        {
            int ind = 0;
            _ValuesMessageLog[ind++] = null;    //ID
            _ValuesMessageLog[ind++] = channel == null ? (object)(-1) : (object)channel.DeviceId;    //ChannelId
            _ValuesMessageLog[ind++] = gateway; //Gateway
            _ValuesMessageLog[ind++] = timeStamp; //Timestamp
            _ValuesMessageLog[ind++] = wasReceived; //Received
            _ValuesMessageLog[ind++] = cytezaObjectType.ToString(); //CytezaMessageType
            _ValuesMessageLog[ind] = "0x" + string.Format("{0:X}", value); //MessageHex
        }

        #endregion

        /// <summary>
        /// Exports test rows to a CSV file at Path with localized headers and cell texts. Rows
        /// whose StartedTimeStamp falls on 0001-01-01 are left out, and DeviceId 0 means all
        /// devices. The file is written only when at least one row matches, with at most 50000
        /// rows. The method always returns DateTime.MinValue.
        /// </summary>
        public DateTime ExportData_2(string Path, uint DeviceId = 0, Seperators seperator = Seperators.Komma)
		{
			DateTime retDt = DateTime.MinValue;
			// we do not need to query the entire history- only started tests.
			string whereCondition = string.Format("WHERE strftime('%Y-%m-%d',{0}) <> '0001-01-01' ", _Columns[6]);
			// DeviceId 7 gives "WHERE strftime('%Y-%m-%d',StartedTimeStamp) <> '0001-01-01' AND
			// DeviceId = 7 ", which is inserted whole at placeholder {17}.
			whereCondition += DeviceId > 0 ? string.Format("AND DeviceId = {0} ", new object[] { DeviceId }) : string.Empty;
			
			string ERROR_MSG = UtilsRes.ADD_ERROR_MSG;

			// we use a large subselect statement to gather into a parsable data row
			string statement = string.Format("SELECT DeviceName AS '{0}', Gateway AS '{1}', Floor AS '{2}', Position AS '{3}', strftime('%Y-%m-%d %H:%M:%S',StartedTimeStamp) AS '{4}', CASE WHEN FinishedTimeStamp ='0001-01-01 00:00:00.000' THEN '' WHEN FinishedTimeStamp = '0001-01-01' THEN '' WHEN FinishedTimeStamp ='0001-01-01 00:00:00' THEN '' ELSE strftime('%Y-%m-%d %H:%M:%S',FinishedTimeStamp) END AS '{5}', CASE TestType WHEN 'DurationTest' THEN '{18}' WHEN 'FunctionalTest' THEN '{19}' WHEN 'PartialDurationTest' THEN '{20}' WHEN 'BattStateRequest' THEN '{21}' ELSE '' END AS '{6}', CASE WHEN Result THEN '{22}' ELSE '{23}' END AS '{7}', CASE WHEN LampError THEN '{24}' ELSE '{25}' END AS '{8}', CASE WHEN CircuitError THEN '{24}' ELSE '{25}' END AS '{9}', CASE WHEN BattError THEN '{24}' ELSE '{25}' END AS '{10}', BatteryPercent as '{11}', BatteryDuration as '{12}', CASE WHEN Stopped THEN '{24}' ELSE '{25}' END AS '{13}', CASE WHEN FunctionTestNotStartet THEN '{24}' ELSE '{25}' END AS '{14}', CASE WHEN DurationTestNotStartet THEN '{24}' ELSE '{25}' END AS '{15}' FROM [{16}] {17} ORDER BY DeviceName, Gateway, Floor, Position, TestType LIMIT 50000",
			UtilsRes.DALI_EXP_DEVICENAME, //0
			UtilsRes.DALI_EXP_GATEWAY, //1
			UtilsRes.DALI_EXP_FLOOR, //2
			UtilsRes.DALI_EXP_POSITION, //3
			UtilsRes.DALI_EXP_STARTED_AT, //4
			UtilsRes.DALI_EXP_FINISHED_AT, //5 
			UtilsRes.DALI_EXP_TEST_TYPE, //6
			UtilsRes.DALI_EXP_RESULT, //7
			UtilsRes.DALI_EXP_LAMPFAULT, //8
			UtilsRes.DALI_EXP_BALLASTFAULT, //9
			UtilsRes.DALI_EXP_BATTERYFAULT, //10
			UtilsRes.DALI_EXP_BATTERYPERCENT, //11
			UtilsRes.DALI_EXP_BATTERY_DISCHARGETIME, //12
			UtilsRes.DALI_EXP_TESTSTOPPED, //13
			UtilsRes.DALI_EXP_FUNCTIONTEST_NOTSTARTED, //14
			UtilsRes.DALI_EXP_DISCHARDETEST_NOTSTARTED, //15
			_TableName, //16
			whereCondition, //17
			UtilsRes.DALI_EXP_DISCHARGE_TEST, //18
			UtilsRes.DALI_EXP_FUNCTIONAL_TEST, //19
			UtilsRes.DALI_EXP_PARTIAL_DISCHARGE_TEST, //20
			UtilsRes.DALI_EXP_BATTERY_REQUEST, //21
			UtilsRes.DALI_EXP_PASS, //22
			UtilsRes.DALI_EXP_FAILED, //23
			UtilsRes.DALI_EXP_YES, //24
			UtilsRes.DALI_EXP_NO); //25

			try
			{
				// SelectData returns null after a logged failure; the null check then skips the
				// export.
				System.Data.DataTable tbl = SelectData(statement);
				if (tbl != null && tbl.Rows.Count > 0)
				{
					//export to csv
					string sep = CommonHelperFunctions.GetSeperator(seperator);
					// The separator enum is turned into its character by CommonHelperFunctions,
					// and the true argument writes a header row from the column aliases.
					DbHelper.ExportDataTableToCsv(tbl, true, sep, Path, false);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return retDt;
		}

		private string GetResultString()
		{
			return "CASE WHEN TestType = 'DurationTest' AND DurationTestError THEN '{23}' WHEN TestType = 'DurationTest' AND NOT DurationTestError THEN '{22}' WHEN TestType = 'FunctionalTest' AND FunctionTestError THEN '{23}' WHEN TestType = 'FunctionalTest' AND NOT FunctionTestError THEN '{22}' WHEN TestType = 'BattStateRequest' AND BattError THEN '{23}' WHEN TestType = 'BattStateRequest' AND NOT BattError THEN '{22}' END AS '{7}', ";
		}

		/// <summary>
		/// Runs any statement through QuerySqlStatement. It returns the DataTable, or null after
		/// logging an exception.
		/// </summary>
		public System.Data.DataTable SelectData(string statement)
		{
			System.Data.DataTable table = null;
			try
			{
				table = _DatabaseAccess.QuerySqlStatement(statement);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			return table;
		}

		public SortedList<long, DaliDBRecord> GetLastTestList()
		{
			return new SortedList<long, DaliDBRecord>();
		}

		public SortedList<long, DaliDBRecord> GetLastPassedTestList()
		{
			return new SortedList<long, DaliDBRecord>();
		}

		public SortedList<long, DaliDBRecord> GetPendingTestList()
		{
			return new SortedList<long, DaliDBRecord>();
		}

		/// <summary>
		/// Overwrites the UserLog column of row id with a string holding only this entry, so
		/// entries stored earlier for that row are not kept. Single quotes are doubled so the text
		/// stays one SQL string literal.
		/// </summary>
		public void AddUserLogEntry(long id, DaliManagerUserLog entry)
		{
			try
			{
				string userEntry = this.GetUserLogString(new List<DaliManagerUserLog> { entry });
				string sSQL = string.Format("UPDATE [{0}] SET [UserLog] = '{1}' WHERE [ID] = {2}", this._TableName, userEntry.Replace("'", "''"), id);
				int rows = this._DatabaseAccess.ExecuteSQLStatement(sSQL);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Builds "OADate#-#user#-#message#;#" for each entry, with the OADate written in invariant
		/// culture so it uses a dot. Every entry ends in "#;#", which GetUserLogEntryFromString
		/// splits on; an empty input gives an empty string.
		/// </summary>
		private string GetUserLogString(IEnumerable<DaliManagerUserLog> log)
		{
			string retValue = "";
			foreach (DaliManagerUserLog l in log)
			{
				string strLine = l.TimeStamp.ToOADate().ToString(CultureInfo.InvariantCulture) + "#-#";
				strLine += l.User + "#-#";
				strLine += l.LogMessage;
				retValue += strLine + "#;#";
			}
			return retValue;
		}

		#endregion
    }
}
