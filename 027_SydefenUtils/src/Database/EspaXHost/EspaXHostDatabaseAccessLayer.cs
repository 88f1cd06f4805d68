/*
 * Records the life cycle of ESPA-X host processes in three database tables per component: a
 * history table whose rows are filled in stage by stage, a state table and a subscriber event
 * table. Initialize must run first: it keeps the database access object, derives the three table
 * names from the component identifier and creates any table that does not exist yet. Each Add
 * method fills a reusable value array for its table through a Prepare helper and inserts it
 * against the matching column array, returning the new row id or -1 after an exception. The
 * UpdateHistoryEntry methods take that id and update only the columns of their stage, or insert a
 * whole history row when given -1, and return the id to use for the next stage.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Definitions.Lists;
using System;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.EspaXHost
{
    /// <summary>
    /// Holds no connection of its own: every read, write and table check goes through the
    /// IDatabaseAccess passed to Initialize. Until Initialize has run with a non-null object, the
    /// Add, Update and SelectData methods fail inside their own try blocks and return -1, the
    /// passed id or null. UpdateDbEntry has no such block, so a direct call would let the exception
    /// through.
    /// </summary>
    public class EspaXHostDatabaseAccessLayer :IDatabaseAccessLayer
    {
        #region fields ========================================================================
        string _DatabaseName = string.Empty;
        #region tables
        /// <summary>
        /// The three table names stay null until Initialize sets them, and every statement in this
        /// class addresses its table through these fields.
        /// </summary>
        string? _TableName_History = null;
        string? _TableName_Events = null;
        string? _TableName_States = null;
        #endregion
        #region fields of MessageHistory
        /// <summary>
        /// Column names for history inserts, in the same order as _Values_MessageHistory: value i
        /// is written into column i. Both arrays hold 28 entries, and a column added here needs a
        /// slot at the same index in the values array, in every PrepareHistoryValues overload and
        /// in CreateTable.
        /// </summary>
        string[] _Columns_MessageHistory = ["Id", "Reference", "ChannelName", "GroupId", "PhoneNumber", "Station", "Bed", "TextMessage", "Priority", "CallingName", "CallingNumber", "Timetamp", "ResponseCode", "ResponseReason", "ResponseTan", "ResponseInfo", "ProcessName", "ProcessCreatedTimestamp", "StartedTimestamp", "StartedStatus", "CanceledTimestamp", "CanceledResultCode", "CanceledResultReason", "CanceledResultInfo", "EndedTimestamp", "EndedResult", "EndedReason", "EndedInfo"];
        /// <summary>
        /// Shared buffer reused by every history insert. Each PrepareHistoryValues overload
        /// overwrites all 28 slots, so these starting values never reach the database and no values
        /// are left over from an earlier row. The Prepare call and the insert that follows must
        /// stay next to each other, because the next Prepare call overwrites the same array.
        /// </summary>
        object[] _Values_MessageHistory = [
            1, //buNr
            string.Empty, //reference
            string.Empty, //channelname
            string.Empty, //groupid
            string.Empty, //phoneNr
            string.Empty, //station
            string.Empty, //bed
            string.Empty, //textmessage
            string.Empty, //prio
            string.Empty, //callingname
            string.Empty, //callingphone
            DateTime.MinValue, //timestamp
            string.Empty, //respCode
            string.Empty, //respReason
            string.Empty, //respTan
            string.Empty, //respInfo
            string.Empty, //procName
            DateTime.MinValue, //procCreated
            DateTime.MinValue, //startedTimestamp
            string.Empty, //startedStatus
            DateTime.MinValue, //canceledTimestamp
            string.Empty, //canceledCode
            string.Empty, //canceledReason
            string.Empty, //canceledInfo
            DateTime.MinValue, //endedTimestamp
            string.Empty, //endedResult
            string.Empty, //endedResason
            string.Empty, //endedInfo
        ];
        #endregion
        #region fields of SubscriberEvents
        /// <summary>
        /// Twelve subscriber event columns, paired by position with the twelve slots of
        /// _Values_SubscriberEvents, which PrepareEventValues overwrites in full before each
        /// insert.
        /// </summary>
        string[] _ColumnsSubscriberEvents = ["Id", "Reference", "Tan", "Timestamp", "NetworkName", "NetworkNumber", "SubscriberId", "SubscriberNumber", "SubscriberData", "Key", "Status", "Result"];
        object[] _Values_SubscriberEvents = [
            1, //subscriberEventNr
            string.Empty, //reference
            string.Empty, //tan
            DateTime.MinValue, //timestamp
            string.Empty, //networkname
            string.Empty, //networknumber
            string.Empty, //subscriberid
            string.Empty, //subscribernr
            string.Empty, //subscriberdata
            string.Empty, //key
            string.Empty, //status
            string.Empty //result
        ];
        #endregion
        #region fields of updates
        /// <summary>
        /// Eight state columns, paired by position with the eight slots of _Values_States, which
        /// PrepareStatusValues overwrites in full before each insert.
        /// </summary>
        string[] _ColumnsStates = ["Id", "Reference", "Tan", "Timestamp", "GroupId", "PhoneNumber", "Result", "Status"];
        object[] _Values_States = [
            1, //stateNr
            string.Empty, //reference
            string.Empty, //tan
            DateTime.MinValue, //timestamp
            string.Empty, //groupid
            string.Empty, //phoneNr
            string.Empty, //result
            string.Empty, //status
        ];
        #endregion

        /// <summary>
        /// Set only by Initialize, and only when it is given a non-null access object. Uninitialize
        /// disposes its connection.
        /// </summary>
        IDatabaseAccess _DatabaseAccess;
        #endregion

        #region public ========================================================================
        /// <summary>
        /// With a null access object nothing happens: the table names and _DatabaseAccess stay
        /// unset, and later calls fail in the ways described on the class.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    // The component identifier is added after a dot, so identifier Host1 gives
                    // EspaXHostHistoryDataTable.Host1, EspaXHostSubscriberEventsDataTable.Host1
                    // and EspaXHostStateDataTable.Host1. Instances with different identifiers
                    // therefore write to separate tables.
                    _TableName_History = $"EspaXHostHistoryDataTable.{ComponentIdentifier}";
                    _TableName_Events = $"EspaXHostSubscriberEventsDataTable.{ComponentIdentifier}";
                    _TableName_States = $"EspaXHostStateDataTable.{ComponentIdentifier}";
                    // Any exception raised while naming or creating the tables stops here.
                    // Initialize still returns normally, and a missing table only shows up later
                    // as a failed insert.
                    CreateTable();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }
        /// <summary>
        /// Disposes the connection only if Initialize stored an access object. The field itself is
        /// not cleared.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        }
        #endregion
        #region create small tables ================================================================
        /// <summary>
        /// Creates each of the three tables independently and only when it is missing. An existing
        /// table is left exactly as it is, so a column added to one of the lists here reaches only
        /// tables created after that change.
        /// </summary>
        void CreateTable()
        {
            // TableExists is checked per table, so when one table was dropped, a later start
            // recreates only that one and keeps the rows of the others.
            if (!(_DatabaseAccess.TableExists(_TableName_History)))
            {
                SimpleTrace.Verbose($"Creating table ESPA-X Host History DataTable: {_TableName_History}");

                List<TableFieldDefinitionStruct> keyList = new();
                
                // Id is the only int column and is the only definition that uses this flag
                // pattern. The insert path always writes null into its slot and gets the row id
                // back from InsertRowAndReturnRowId.
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));// Unique identifier
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Reference", 0, typeof(string), false, false, true, false));

                keyList.Add(_DatabaseAccess.SetFieldDefinition("ChannelName", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("GroupId", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("PhoneNumber", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Station", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Bed", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("TextMessage", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Priority", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CallingName", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CallingNumber", 0, typeof(string), false, false, true, false));
                // Inserts and updates address columns by name, so this name must match the entry
                // in _Columns_MessageHistory character for character. Otherwise the insert refers
                // to a column the table does not have.
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Timetamp", 0, typeof(DateTime), false, false, true, false));

                keyList.Add(_DatabaseAccess.SetFieldDefinition("ResponseCode", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("ResponseReason", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("ResponseTan", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("ResponseInfo", 0, typeof(string), false, false, true, false));

                keyList.Add(_DatabaseAccess.SetFieldDefinition("ProcessName", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("ProcessCreatedTimestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("StartedTimestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("StartedStatus", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CanceledTimestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CanceledResultCode", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CanceledResultReason", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("CanceledResultInfo", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("EndedTimestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("EndedResult", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("EndedReason", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("EndedInfo", 0, typeof(string), false, false, true, false));

                // The definitions are passed in list order, which is the same order as
                // _Columns_MessageHistory.
                _DatabaseAccess.CreateTable(_TableName_History, keyList);

                // The list is a local of this block only. The next two blocks each build their own
                // list for their table.
                keyList.Clear();
                keyList = null;
            }

            // The subscriber event table follows the same pattern, with columns matching
            // _ColumnsSubscriberEvents.
            if (!(_DatabaseAccess.TableExists(_TableName_Events)))
            {
                SimpleTrace.Verbose($"Creating table ESPA-X Host Subscriber-Events DataTable: {_TableName_Events}");

                List<TableFieldDefinitionStruct> keyList = new();
                
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));// Unique identifier

                keyList.Add(_DatabaseAccess.SetFieldDefinition("Reference", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Tan", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Timestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("NetworkName", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("NetworkNumber", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("SubscriberId", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("SubscriberNumber", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("SubscriberData", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Key", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Status", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Result", 0, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_Events, keyList);

                keyList.Clear();
                keyList = null;
            }

            // The state table follows the same pattern, with columns matching _ColumnsStates.
            if (!(_DatabaseAccess.TableExists(_TableName_States)))
            {
                SimpleTrace.Verbose($"Creating table ESPA-X Host States DataTable: {_TableName_States}");

                List<TableFieldDefinitionStruct> keyList = new();

                keyList.Add(_DatabaseAccess.SetFieldDefinition("Id", 0, typeof(int), false, true, false, true));// Unique identifier

                keyList.Add(_DatabaseAccess.SetFieldDefinition("Reference", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Tan", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Timestamp", 0, typeof(DateTime), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("GroupId", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("PhoneNumber", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Result", 0, typeof(string), false, false, true, false));
                keyList.Add(_DatabaseAccess.SetFieldDefinition("Status", 0, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_States, keyList);

                keyList.Clear();
                keyList = null;
            }
        }
        #endregion

        #region requests ===========================================================================
        /// <summary>
        /// Writes the first history row for a process from the channel name, the start request and
        /// its response. The returned id is what the UpdateHistoryEntry methods expect as dbId; -1
        /// means the insert failed and makes them insert a whole row of their own.
        /// </summary>
        public long AddNewHistoryEntry(string channelName, ProcessStartRequest startRequest, ProcessStartResponse startResponse)
        {
            long retLong = -1L;
            try
            {
                // Fills all 28 history slots, leaving the later stages as null strings and
                // DateTime.MinValue timestamps for the Update methods to fill.
                PrepareHistoryValues(channelName, startRequest, startResponse); //prepare
                // Only reached if preparing succeeded. If either step throws, retLong keeps -1 and
                // the error message is traced.
                retLong = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory); //insert
            }
            catch(Exception ex)
            {
                SimpleTrace.Error("EspaXHostDatabaseAccessLayer - AddNewHistoryEntry() Exception: " + ex.Message);
            }
            return retLong;
        }
        #endregion
        #region updates ============================================================================
        /// <summary>
        /// Adds one state row per status indication. These rows are never updated here, and the row
        /// id or -1 is returned.
        /// </summary>
        public long AddNewStateEntry(ProcessStatusIndication indication)
        {
            long retLong = -1L;
            try
            {
                PrepareStatusValues(indication); //prepare
                retLong = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_States, _ColumnsStates, _Values_States); //insert
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("EspaXHostDatabaseAccessLayer - AddNewStateEntry() Exception: " + ex.Message);
            }
            return retLong;
        }
        /// <summary>
        /// Adds one subscriber event row per participant change. It writes a local-time marker to
        /// the console before anything else, and returns the row id or -1.
        /// </summary>
        public long AddNewSubscriberEventEntry(ProcessParticipantChangedEventIndication indication)
        {
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " AddNewSubscriberEventEntry()");
            long retLong = -1L;
            try
            {
                PrepareEventValues(indication); //prepare
                retLong = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_Events, _ColumnsSubscriberEvents, _Values_SubscriberEvents); //insert
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("EspaXHostDatabaseAccessLayer - AddNewSubscriberEventEntry() Exception: " + ex.Message);
            }
            return retLong;
        }
        /// <summary>
        /// Takes the id returned by AddNewHistoryEntry. For a known id only the four process and
        /// started columns are changed. For -1 a new history row is built from the started
        /// indication alone, and its id is returned so the caller can use it for later stages.
        /// </summary>
        public long UpdateHistoryEntry_Started(long dbId, ProcessStartedIndication indication)
        {
            try
            {
                // -1 is the value the Add methods return on failure, so it means that no history
                // row exists for this process yet.
                if (dbId != -1)
                {
                    List<KeyValuePair<string, object>> keyValues = [];

                    keyValues.Add(new KeyValuePair<string, object>("ProcessName", indication.ProcessStartedIndicationChild.ProcessName));
                    keyValues.Add(new KeyValuePair<string, object>("ProcessCreatedTimestamp", indication.ProcessStartedIndicationChild.Created));
                    
                    keyValues.Add(new KeyValuePair<string, object>("StartedTimestamp", indication.TimeStamp));
                    keyValues.Add(new KeyValuePair<string, object>("StartedStatus", indication.ProcessStartedIndicationChild.ProcessState));

                    // The condition is built from a long, so it contains only digits and an
                    // optional minus sign. For example, dbId 42 gives "Id = 42".
                    string condition = "Id = " + dbId.ToString();

                    // If no row has this id, UpdateDbEntry changes nothing, and the method still
                    // returns the same dbId without inserting anything.
                    UpdateDbEntry(_TableName_History, condition, keyValues);
                }
                else
                {
                    // This fallback row carries the reference, phone number, tan and started
                    // fields. The request and response columns stay null or DateTime.MinValue
                    // because no start request is available here.
                    PrepareHistoryValues(indication); //prepare
                    dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory); //insert
                }
            }
            catch (Exception ex)
            {
            }
            // After an exception in the update branch the caller gets its own id back. If the
            // fallback insert throws, the result is still -1.
            return dbId;
        }
        /// <summary>
        /// The update branch reads only the response. The request is used only when dbId is -1, to
        /// supply the reference and tan of the fallback row.
        /// </summary>
        public long UpdateHistoryEntry_Canceled(long dbId, ProcessStopRequest request, ProcessStopResponse response)
        {
            try
            {
                if(dbId != -1)
                {
                    List<KeyValuePair<string, object>> keyValues = [];

                    keyValues.Add(new KeyValuePair<string, object>("CanceledTimestamp", response.TimeStamp));
                    keyValues.Add(new KeyValuePair<string, object>("CanceledResultCode", response.ProcessStopResponseChild.Code));
                    keyValues.Add(new KeyValuePair<string, object>("CanceledResultReason", response.ProcessStopResponseChild.Reason));
                    keyValues.Add(new KeyValuePair<string, object>("CanceledResultInfo", response.ProcessStopResponseChild.Info));

                    string condition = "Id = " + dbId.ToString();

                    UpdateDbEntry(_TableName_History, condition, keyValues);
                }
                else
                {
                    // The fallback row holds the reference and tan from the request and the cancel
                    // result from the response. Every other column is null or DateTime.MinValue.
                    PrepareHistoryValues(request, response); //prepare
                    dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory); //insert
                }
            }
            catch (Exception ex)
            {
            }
            return dbId;
        }
        /// <summary>
        /// Same pattern as the other two update methods, with the ended columns. The sleep before
        /// the try block holds the calling thread for 500 ms on every call, whether it updates or
        /// inserts.
        /// </summary>
        public long UpdateHistoryEntry_Ended(long dbId, ProcessEndedIndication indication)
        {
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " UpdateHistoryEntry_Ended()");

            // Wenn wir diese Wartezeit nicht haben, kann es dazu führen, dass der Eintrag in der Datenbank
            // einfach fehlt, bzw noch nicht im Update erwischt werden kann
            System.Threading.Thread.Sleep(500);
            try
            {
                // For a known id only the four ended columns are overwritten, so the start,
                // started and canceled data already in the row stay as they are.
                if (dbId != -1)
                {
                    List<KeyValuePair<string, object>> keyValues = [];

                    keyValues.Add(new KeyValuePair<string, object>("EndedTimestamp", indication.TimeStamp));
                    keyValues.Add(new KeyValuePair<string, object>("EndedResult", indication.ProcessEndedIndicationChild.Result));
                    keyValues.Add(new KeyValuePair<string, object>("EndedReason", indication.ProcessEndedIndicationChild.EndReason));
                    keyValues.Add(new KeyValuePair<string, object>("EndedInfo", indication.ProcessEndedIndicationChild.EndInfo));

                    string condition = "Id = " + dbId.ToString();

                    UpdateDbEntry(_TableName_History, condition, keyValues);
                }
                else
                {
                    // The fallback row gets process name and created time, phone number,
                    // reference, tan and the ended columns. The started and canceled timestamps
                    // stay DateTime.MinValue.
                    PrepareHistoryValues(indication); //prepare
                    dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_MessageHistory, _Values_MessageHistory); //insert
                }
            }
            catch (Exception ex)
            {
            }
            // Returns the passed id after an update, the new id after a fallback insert, or -1 if
            // that insert failed.
            return dbId;
        }

        /// <summary>
        /// Updates only when the condition matches an existing row: it reads the matching rows
        /// first and calls UpdateRow only if at least one came back. This is not an upsert, so an
        /// unknown id is silently ignored.
        /// </summary>
        public void UpdateDbEntry(string table, string condition, List<KeyValuePair<string, object>> fieldsToUpdate)
        {
            // The same condition string is used for the read and for the update, so both address
            // the same row or rows.
            DBQueryList dbColumnList = _DatabaseAccess.GetRowsFromTable(table, condition, null);
            // A null or empty result means that no row matches, and the method returns without
            // writing anything.
            if (dbColumnList != null && dbColumnList.Count > 0)
            {
                object[] rowFromDataTable = (object[])dbColumnList[0];

                // Only the column and value pairs in fieldsToUpdate are written. All other columns
                // of the matched row keep their current values.
                _DatabaseAccess.UpdateRow(table, fieldsToUpdate, condition);
            }
        }
        #endregion

        #region helper =============================================================================
        /// <summary>
        /// Builds a complete history row from a started indication alone, for the case where no row
        /// id is known. It fills reference, phone number, tan, process name and created time, and
        /// the started timestamp and state.
        /// </summary>
        private void PrepareHistoryValues(ProcessStartedIndication startedIndication)
        {
            int counter = 0;

            // Slot 0 maps to Id and is null in every Prepare method. The id the caller receives
            // comes from InsertRowAndReturnRowId.
            this._Values_MessageHistory[counter++] = null;//buNr
            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.ProcessReference; //reference
            this._Values_MessageHistory[counter++] = null; //channelname
            this._Values_MessageHistory[counter++] = null; //groupid
            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.PhoneNumber; //phoneNr
            this._Values_MessageHistory[counter++] = null; //station
            this._Values_MessageHistory[counter++] = null; //bed
            this._Values_MessageHistory[counter++] = null; //textmessage
            this._Values_MessageHistory[counter++] = null; //prio
            this._Values_MessageHistory[counter++] = null; //callingname
            this._Values_MessageHistory[counter++] = null; //callingphone
            // Throughout these helpers an unknown timestamp is written as DateTime.MinValue and an
            // unknown string as null, so rows created by the fallback paths show missing stages
            // that way.
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //timestamp
            this._Values_MessageHistory[counter++] = null; //respCode
            this._Values_MessageHistory[counter++] = null; //respReason
            // The process tan always goes into the ResponseTan column, whichever path created the
            // row, so the tan is found in the same column for every history row.
            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.ProcessTan; //respTan
            this._Values_MessageHistory[counter++] = null; //respInfo

            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.ProcessName; //procName
            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.Created; //procCreated
            
            this._Values_MessageHistory[counter++] = startedIndication.TimeStamp; //startedTimestamp
            this._Values_MessageHistory[counter++] = startedIndication.ProcessStartedIndicationChild.ProcessState; //startedStatus

            this._Values_MessageHistory[counter++] = DateTime.MinValue; //canceledTimestamp
            this._Values_MessageHistory[counter++] = null; //canceledCode
            this._Values_MessageHistory[counter++] = null; //canceledReason
            this._Values_MessageHistory[counter++] = null; //canceledInfo
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //endedTimestamp
            this._Values_MessageHistory[counter++] = null; //endedResult
            this._Values_MessageHistory[counter++] = null; //endedResason
            this._Values_MessageHistory[counter++] = null; //endedInfo
        }
        /// <summary>
        /// Builds a complete history row from an ended indication alone. It fills reference, phone
        /// number, tan, process name and created time, and all four ended columns, and leaves the
        /// started and canceled stages empty.
        /// </summary>
        private void PrepareHistoryValues(ProcessEndedIndication endedIndication)
        {
            int counter = 0;

            this._Values_MessageHistory[counter++] = null;//buNr
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.ProcessReference; //reference
            this._Values_MessageHistory[counter++] = null; //channelname
            this._Values_MessageHistory[counter++] = null; //groupid
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.PhoneNumber; //phoneNr
            this._Values_MessageHistory[counter++] = null; //station
            this._Values_MessageHistory[counter++] = null; //bed
            this._Values_MessageHistory[counter++] = null; //textmessage
            this._Values_MessageHistory[counter++] = null; //prio
            this._Values_MessageHistory[counter++] = null; //callingname
            this._Values_MessageHistory[counter++] = null; //callingphone
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //timestamp
            this._Values_MessageHistory[counter++] = null; //respCode
            this._Values_MessageHistory[counter++] = null; //respReason
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.ProcessTan; //respTan
            this._Values_MessageHistory[counter++] = null; //respInfo

            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.ProcessName; //procName
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.Created; //procCreated

            // The ended indication carries no started time or state, so these slots are empty even
            // though the process did start.
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //startedTimestamp
            this._Values_MessageHistory[counter++] = null; //startedStatus

            this._Values_MessageHistory[counter++] = DateTime.MinValue; //canceledTimestamp
            this._Values_MessageHistory[counter++] = null; //canceledCode
            this._Values_MessageHistory[counter++] = null; //canceledReason
            this._Values_MessageHistory[counter++] = null; //canceledInfo
            this._Values_MessageHistory[counter++] = endedIndication.TimeStamp; //endedTimestamp
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.Result; //endedResult
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.EndReason; //endedResason
            this._Values_MessageHistory[counter++] = endedIndication.ProcessEndedIndicationChild.EndInfo; //endedInfo
        }
        /// <summary>
        /// Builds a complete history row from a stop request and its response. Only the reference
        /// and tan come from the request, and the four canceled columns come from the response. The
        /// phone number and process data stay null.
        /// </summary>
        private void PrepareHistoryValues(ProcessStopRequest stopRequest, ProcessStopResponse stopResponse)
        {
            int counter = 0;

            this._Values_MessageHistory[counter++] = null;//buNr
            this._Values_MessageHistory[counter++] = stopRequest.ProcessStopRequestChild.ProcessReference; //reference
            this._Values_MessageHistory[counter++] = null; //channelname
            this._Values_MessageHistory[counter++] = null; //groupid
            this._Values_MessageHistory[counter++] = null; //phoneNr
            this._Values_MessageHistory[counter++] = null; //station
            this._Values_MessageHistory[counter++] = null; //bed
            this._Values_MessageHistory[counter++] = null; //textmessage
            this._Values_MessageHistory[counter++] = null; //prio
            this._Values_MessageHistory[counter++] = null; //callingname
            this._Values_MessageHistory[counter++] = null; //callingphone
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //timestamp
            this._Values_MessageHistory[counter++] = null; //respCode
            this._Values_MessageHistory[counter++] = null; //respReason
            this._Values_MessageHistory[counter++] = stopRequest.ProcessStopRequestChild.ProcessTan; //respTan
            this._Values_MessageHistory[counter++] = null; //respInfo
            this._Values_MessageHistory[counter++] = null; //procName
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //procCreated
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //startedTimestamp
            this._Values_MessageHistory[counter++] = null; //startedStatus

            this._Values_MessageHistory[counter++] = stopResponse.TimeStamp; //canceledTimestamp
            this._Values_MessageHistory[counter++] = stopResponse.ProcessStopResponseChild.Code; //canceledCode
            this._Values_MessageHistory[counter++] = stopResponse.ProcessStopResponseChild.Reason; //canceledReason
            this._Values_MessageHistory[counter++] = stopResponse.ProcessStopResponseChild.Info; //canceledInfo
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //endedTimestamp
            this._Values_MessageHistory[counter++] = null; //endedResult
            this._Values_MessageHistory[counter++] = null; //endedResason
            this._Values_MessageHistory[counter++] = null; //endedInfo
        }
        /// <summary>
        /// The only history builder that fills the channel and the request fields: group, phone
        /// number, station, bed, text, priority and caller. It is used for the first insert of a
        /// process, before any started, canceled or ended data exists.
        /// </summary>
        private void PrepareHistoryValues(string channelName, ProcessStartRequest startRequest, ProcessStartResponse startResponse)
        {
            int counter = 0;

            this._Values_MessageHistory[counter++] = null; //buNr
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.ProcessReference; //reference
            this._Values_MessageHistory[counter++] = channelName; //channelname
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.GroupId; //groupid
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.PhoneNumber; //phoneNr
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.StationNumber; //station
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.BedNumber; //bed
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.TextMessage; //textmessage
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.Priority; //prio
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.CallingName; //callingname
            this._Values_MessageHistory[counter++] = startRequest.ProcessStartRequestChild.CallingNumber; //callingphone
            // The Timetamp column gets the request's time stamp, not the response's. The response
            // contributes only code, reason, tan and info.
            this._Values_MessageHistory[counter++] = startRequest.TimeStamp; //timestamp
            this._Values_MessageHistory[counter++] = startResponse.ProcessStartResponseChild.Code; //respCode
            this._Values_MessageHistory[counter++] = startResponse.ProcessStartResponseChild.Reason; //respReason
            this._Values_MessageHistory[counter++] = startResponse.ProcessStartResponseChild.ProcessTan; //respTan
            this._Values_MessageHistory[counter++] = startResponse.ProcessStartResponseChild.Info; //respInfo

            this._Values_MessageHistory[counter++] = null; //procName
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //procCreated

            this._Values_MessageHistory[counter++] = DateTime.MinValue; //startedTimestamp
            this._Values_MessageHistory[counter++] = null; //startedStatus

            this._Values_MessageHistory[counter++] = DateTime.MinValue; //canceledTimestamp
            this._Values_MessageHistory[counter++] = null; //canceledCode
            this._Values_MessageHistory[counter++] = null; //canceledReason
            this._Values_MessageHistory[counter++] = null; //canceledInfo
            this._Values_MessageHistory[counter++] = DateTime.MinValue; //endedTimestamp
            this._Values_MessageHistory[counter++] = null; //endedResult
            this._Values_MessageHistory[counter++] = null; //endedResason
            this._Values_MessageHistory[counter++] = null; //endedInfo
        }

        /// <summary>
        /// Fills all eight state slots from one status indication, in _ColumnsStates order. The
        /// Result and Status columns take the indication's Result and ProcessState.
        /// </summary>
        void PrepareStatusValues(ProcessStatusIndication indication)
        {
            int counter = 0;

            this._Values_States[counter++] = null; //stateNr
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.ProcessReference; //reference
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.ProcessTan; //tan
            this._Values_States[counter++] = indication.TimeStamp; //timestamp
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.GroupId; //groupid
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.PhoneNumber; //phoneNr
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.Result; //result
            this._Values_States[counter++] = indication.ProcessStatusIndicationChild.ProcessState; //status
        }
        /// <summary>
        /// Fills all twelve event slots from one participant change, in _ColumnsSubscriberEvents
        /// order.
        /// </summary>
        void PrepareEventValues(ProcessParticipantChangedEventIndication eventInfo)
        {
            int counter = 0;

            this._Values_SubscriberEvents[counter++] = null; //subscriberEventNr
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.ProcessReference; //reference
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.ProcessTan; //tan
            this._Values_SubscriberEvents[counter++] = eventInfo.TimeStamp; //timestamp
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.ConnectedNetworkName; //networkname
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.ConnectedNetworkNumber; //networknumber
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.SubscriberId; //subscriberid
            // The column names differ from the source fields: AdministeredPhoneNumber goes to
            // SubscriberNumber, AdministeredSubscriberInfo to SubscriberData and
            // SubscriberKeystrokeInfo to Key.
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.AdministeredPhoneNumber; //subscribernr
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.AdministeredSubscriberInfo; //subscriberdata
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.SubscriberKeystrokeInfo; //key
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.SubscriberStatus; //status
            // The Result column holds CurrentSubscriberInfo, not a result code.
            this._Values_SubscriberEvents[counter++] = eventInfo.ProcessParticipantChangedEventIndicationChild.CurrentSubscriberInfo; //result
        }
        #endregion

        /// <summary>
        /// Passes the statement to QuerySqlStatement unchanged and returns its table. On any
        /// exception, including one raised before Initialize, the full exception text is traced and
        /// null is returned, so callers have to check for null.
        /// </summary>
        public System.Data.DataTable SelectData(string statement)
        {
            System.Data.DataTable retVal = null;

            try
            {
                //query
                retVal = _DatabaseAccess.QuerySqlStatement(statement);

            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return retVal;
        }
    }
}
