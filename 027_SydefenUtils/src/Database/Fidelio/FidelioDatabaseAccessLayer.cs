/*
 * Keeps a record of room states, guest reservations, guest messages and a raw record history in
 * four database tables, all reached through one injected IDatabaseAccess. Initialize must run
 * first: it stores the access object, builds the four table names from a component identifier and
 * creates any table that is missing. Inserts fill a per-table object array, in the same positional
 * order as the matching column array, and then insert that row. Each room row holds the DB IDs of
 * its reservations as a semicolon-separated string, which check-in, check-out and move keep up to
 * date. GetRoomInfos rebuilds the full room, reservation and pending-message tree from all rows.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Fidelio;
using Sydefen.Definitions.Lists;
using System;
using System.Collections.Generic;
using System.Data;

namespace Sydefen.Utils.Database.Fidelio
{
    /// <summary>
    /// Most write methods catch every exception and report failure only by returning -1 or by doing
    /// nothing. Callers cannot tell a failed update from one whose row was not found.
    /// </summary>
    public class FidelioDatabaseAccessLayer : Definitions.Database.IDatabaseAccessLayer
    {
        /// <summary>
        /// Assigned nowhere in this class.
        /// </summary>
        private string _DatabaseName = string.Empty;
        /// <summary>
        /// Null until Initialize receives a non-null access object. Methods without their own null
        /// check or catch block will then throw.
        /// </summary>
        private IDatabaseAccess _DatabaseAccess = null;
        /// <summary>
        /// Each table name field stays null until Initialize builds it from a fixed prefix plus the
        /// component identifier, so a separate table set exists per identifier.
        /// </summary>
        private string _TableName_CurrentRoomStates;
        /// <summary>
        /// Column order here must match both the insert order in PrepareRoomValues and the read
        /// order in ParseRoomRow. GetReservationsOfRoom also reads Reservations by position 2.
        /// </summary>
        private string[] _Columns_CurrentRoomStates = { "ID", "Roomnumber", "Reservations", "MaidState", "ClassOfService", "DoNotDisturb" };
        /// <summary>
        /// Insert buffer reused by every room insert. PrepareRoomValues overwrites all six slots
        /// just before each insert, so these initial values are never written as they stand.
        /// </summary>
        private object[] _Values_CurrentRoomStates = { 1, -1, "", -1, -1, false };
        private string _TableName_Reservations;
        /// <summary>
        /// Must stay in the same order as PrepareReservationValues and ParseReservationRow, which
        /// both work purely by index.
        /// </summary>
        private string[] _Columns_Reservations = { "ID", "CheckIn", "Checkout", "ReservationNumber", "Name", "FirstName", "Language", "Arrival", "Departure" };
        /// <summary>
        /// Reused insert buffer for reservations. It is overwritten entry by entry in
        /// PrepareReservationValues before each insert.
        /// </summary>
        private object[] _Values_Reservations = { 1, DateTime.MinValue, DateTime.MinValue, 1, "", "", "", DateTime.MinValue, DateTime.MinValue };
        private string _TableName_Messages;
        /// <summary>
        /// Order matches PrepareMessageValues and ParseMessageRow. Confirmed and ServerDeleted hold
        /// DateTime.MinValue until the message is confirmed or deleted.
        /// </summary>
        private string[] _Columns_Messages = { "ID", "MessageNumber", "ReservationNumber", "Received", "Confirmed", "ServerDeleted", "Content" };
        /// <summary>
        /// Reused insert buffer for messages, refilled by PrepareMessageValues before each insert.
        /// </summary>
        private object[] _Values_Messages = { 1, 1, 1, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, "" };
        private string _TableName_History;
        /// <summary>
        /// History rows are only ever written here and never read back by this class.
        /// </summary>
        private string[] _Columns_History = { "ID", "TimeStamp", "FromClient", "RecordId", "Fields" };
        /// <summary>
        /// Reused insert buffer for history rows. PrepareHistoryValues replaces all five slots
        /// before each insert.
        /// </summary>
        private object[] _Values_History = { 1, false, DateTime.MinValue, "", "" };

        /// <summary>
        /// With a null acc the method does nothing at all, so the table names and the access object
        /// stay unset.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            // The access object is kept before the try block. It therefore stays usable even if
            // naming or table creation fails.
            if (acc != null)
            {
                _DatabaseAccess = acc;
                try
                {
                    // Appending ComponentIdentifier keeps the tables of different components
                    // apart. For example, an identifier "A" gives the room table the name of the
                    // fixed prefix followed by ".A".
                    _TableName_CurrentRoomStates = "FidelioRoomStatessDataTable." + ComponentIdentifier;
                    _TableName_History = "FidelioHistoryDataTable." + ComponentIdentifier;
                    _TableName_Reservations = "FidelioReservationsDataTable." + ComponentIdentifier;
                    _TableName_Messages = "FidelioMessagesDataTable." + ComponentIdentifier;
                    // Table creation needs the names set just above, which is why it runs last.
                    CreateTable();
                }
                catch (Exception ex)
                {
                    // The exception is only turned into a string and discarded, so Initialize
                    // returns normally even when table creation fails.
                    ex.ToString();
                }
            }
        }
        /// <summary>
        /// Disposes the connection but keeps the reference. Calling other methods afterwards still
        /// goes to the same access object.
        /// </summary>
        public void Uninitialize()
        {
            if (_DatabaseAccess != null)
            {
                _DatabaseAccess.DisposeDatabaseConnection();
            }
        }

        /// <summary>
        /// Each of the four tables is checked and created on its own, so a partly existing set is
        /// completed. Tables that already exist are left as they are, so later column changes here
        /// do not reach them.
        /// </summary>
        private void CreateTable()
        {
            if (!_DatabaseAccess.TableExists(_TableName_CurrentRoomStates))
            {
                SimpleTrace.Verbose("Creating table Fidelio Room State DataTable: " + _TableName_CurrentRoomStates);
                List<TableFieldDefinitionStruct> tableDef = new List<TableFieldDefinitionStruct>();
                // ID and Roomnumber get different flag patterns from the data columns. What those
                // flags mean is decided by SetFieldDefinition.
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ID", 0, typeof(int), false, true, false, true));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Roomnumber", 0, typeof(int), true, false, true, false));
                // Reservations holds the semicolon-joined reservation DB IDs and is declared with
                // length 500. This limits how many IDs fit in one room.
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Reservations", 500, typeof(string), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("MaidState", 0, typeof(int), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ClassOfService", 0, typeof(int), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("DoNotDisturb", 0, typeof(bool), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_CurrentRoomStates, tableDef);
                // The list is cleared and dropped after use, and each block below builds a fresh
                // one.
                tableDef.Clear();
                tableDef = null;
            }
            if (!_DatabaseAccess.TableExists(_TableName_History))
            {
                SimpleTrace.Verbose("Creating table Fidelio History DataTable: " + _TableName_History);
                List<TableFieldDefinitionStruct> tableDef = new List<TableFieldDefinitionStruct>();
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ID", 0, typeof(int), false, true, false, true));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("FromClient", 0, typeof(bool), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("RecordId", 10, typeof(string), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Fields", 0, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_History, tableDef);
                tableDef.Clear();
                tableDef = null;
            }
            if (!_DatabaseAccess.TableExists(_TableName_Reservations))
            {
                SimpleTrace.Verbose("Creating table Fidelio Reservations DataTable: " + _TableName_Reservations);
                List<TableFieldDefinitionStruct> tableDef = new List<TableFieldDefinitionStruct>();
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ID", 0, typeof(int), false, true, false, true));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("CheckIn", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Checkout", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ReservationNumber", 0, typeof(int), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Name", 50, typeof(string), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("FirstName", 50, typeof(string), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Language", 20, typeof(string), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Arrival", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Departure", 150, typeof(DateTime), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_Reservations, tableDef);
                tableDef.Clear();
                tableDef = null;
            }
            if (!_DatabaseAccess.TableExists(_TableName_Messages))
            {
                SimpleTrace.Verbose("Creating table Fidelio Messages DataTable: " + _TableName_Messages);
                List<TableFieldDefinitionStruct> tableDef = new List<TableFieldDefinitionStruct>();
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ID", 0, typeof(int), false, true, false, true));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("MessageNumber", 0, typeof(int), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ReservationNumber", 0, typeof(int), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Received", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Confirmed", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("ServerDeleted", 150, typeof(DateTime), false, false, true, false));
                tableDef.Add(_DatabaseAccess.SetFieldDefinition("Content", 0, typeof(string), false, false, true, false));

                _DatabaseAccess.CreateTable(_TableName_Messages, tableDef);
                tableDef.Clear();
                tableDef = null;
            }
        }

        /// <summary>
        /// Returns the new row ID from InsertRowAndReturnRowId. It returns -1 if preparing the
        /// values or the insert throws, since the exception is swallowed.
        /// </summary>
        public long AddNewHistoryEntry(Definitions.Fidelio.Record record, DateTime timeStamp, bool fromClient)
        {
            long dbId = -1;
            try
            {
                //add
                PrepareHistoryValues(record, timeStamp, fromClient);
                dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_History, _Columns_History, _Values_History);
            }
            catch
            { }
            return dbId;
        }

        /// <summary>
        /// Stores a new message with Confirmed and ServerDeleted unset. Its row ID is what
        /// ConfirmMessage and DeleteMessage later expect, and -1 is returned on any exception.
        /// </summary>
        public long AddNewMessage(Definitions.Fidelio.FidelioMessage message)
        {
            long dbId = -1;
            try
            {
                //add
                PrepareMessageValues(message);
                dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_Messages, _Columns_Messages, _Values_Messages);
            }
            catch
            { }
            return dbId;
        }

        /// <summary>
        /// A -1 ID, the failure value from AddNewMessage, is ignored. Otherwise Confirmed is
        /// stamped with the local current time, which removes the message from the pending lists
        /// built by GetRoomInfos.
        /// </summary>
        public void ConfirmMessage(long dbId)
        {
            try
            {
                if (dbId != -1)
                {
                    List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("Confirmed", DateTime.Now));
                    string condition = "ID = " + dbId.ToString();
                    UpdateDbEntry(_TableName_Messages, condition, fieldsToUpdate);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Works like ConfirmMessage but stamps ServerDeleted. A message with either stamp set no
        /// longer counts as pending in GetRoomInfos.
        /// </summary>
        public void DeleteMessage(long dbId)
        {
            try
            {
                if (dbId != -1)
                {
                    List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("ServerDeleted", DateTime.Now));
                    string condition = "ID = " + dbId.ToString();
                    UpdateDbEntry(_TableName_Messages, condition, fieldsToUpdate);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Inserts the reservation first and links it to the room only if the insert returned a
        /// real ID. A failed insert therefore never leaves a -1 in a room's list. The returned
        /// reservation DB ID is the key for CheckOutGuest, MoveGuest and UpdateReservation.
        /// </summary>
        public long CheckInGuest(RoomInfo room, Definitions.Fidelio.GuestInfos guest, DateTime timeStamp)
        {
            long dbId = -1;
            try
            {
                PrepareReservationValues(guest, timeStamp);
                dbId = _DatabaseAccess.InsertRowAndReturnRowId(_TableName_Reservations, _Columns_Reservations, _Values_Reservations);
                if (dbId != -1)
                {
                    // May also create the room row if this room number has none yet.
                    AddReservationToRoom(room, dbId);
                }
            }
            catch
            { }
            return dbId;
        }

        /// <summary>
        /// Stamps Checkout with the local current time rather than a passed-in time. It then
        /// removes the reservation ID from the room's list. The reservation row itself is kept.
        /// </summary>
        public void CheckOutGuest(RoomInfo room, long reservationDbId)
        {
            try
            {
                if (reservationDbId != -1)
                {
                    List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("Checkout", DateTime.Now));
                    string condition = "ID = " + reservationDbId.ToString();
                    UpdateDbEntry(_TableName_Reservations, condition, fieldsToUpdate);
                    // Only the room number is used, and a room without a row is skipped by
                    // RemoveReservationFromRoom.
                    RemoveReservationFromRoom(room.RoomNumber, reservationDbId);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Removes the ID from the old room first, then adds it to the new one, creating the new
        /// room row if needed. If the old room has no row, only the add takes effect. The
        /// reservation row itself is not changed.
        /// </summary>
        public void MoveGuest(long reservationDbId, int oldRoomNumber, RoomInfo newRoomInfo)
        {
            try
            {
                if (reservationDbId != -1)
                {
                    RemoveReservationFromRoom(oldRoomNumber, reservationDbId);
                    AddReservationToRoom(newRoomInfo, reservationDbId);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Rewrites the guest fields of an existing reservation. CheckIn and Checkout are left
        /// untouched. Unlike the other writers, this one traces exceptions instead of swallowing
        /// them silently.
        /// </summary>
        public void UpdateReservation(GuestInfos guest, long reservationDbId)
        {
            try
            {
                if (reservationDbId != -1)
                {
                    List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("Arrival", guest.ArrivalDate));
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("Departure", guest.DepartureDate));
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("FirstName", guest.FirstName));
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("Name", guest.Name));
                    // With no language object, the stored Language is left as it was rather than
                    // cleared.
                    if (guest.Language != null)
                    {
                        fieldsToUpdate.Add(new KeyValuePair<string, object>("Language", guest.Language._language));
                    }
                    fieldsToUpdate.Add(new KeyValuePair<string, object>("ReservationNumber", guest.ReservationNumber));
                    string condition = "ID = " + reservationDbId.ToString();
                    UpdateDbEntry(_TableName_Reservations, condition, fieldsToUpdate);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error("Fidelio DB Layer - UpdateReservation() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// A null roomInfo makes this a no-op. Otherwise a missing room row is inserted first with
        /// an empty reservation list, so the read and update below always find a row.
        /// </summary>
        private void AddReservationToRoom(RoomInfo roomInfo, long reservationDbId)
        {
            if (roomInfo != null)
            {
                if (!ExistsRoom(roomInfo.RoomNumber))
                {
                    PrepareRoomValues(roomInfo);
                    _DatabaseAccess.InsertRowAndReturnRowId(_TableName_CurrentRoomStates, _Columns_CurrentRoomStates, _Values_CurrentRoomStates);
                }

                List<string> actReservations = GetReservationsOfRoom(roomInfo.RoomNumber);
                // The Contains check keeps the list free of duplicates. For example, adding ID 15
                // to the list "12;15" leaves it unchanged, while adding 20 writes "12;15;20".
                if (!actReservations.Contains(reservationDbId.ToString()))
                {
                    actReservations.Add(reservationDbId.ToString());
                    UpdateReservationsOfRoom(roomInfo.RoomNumber, actReservations);
                }
            }
        }

        /// <summary>
        /// Only an ID already in the list causes a write. For example, removing 15 from "12;15"
        /// stores "12".
        /// </summary>
        private void RemoveReservationFromRoom(int roomNumber, long reservationDbId)
        {
            if (ExistsRoom(roomNumber))
            {
                List<string> actReservations = GetReservationsOfRoom(roomNumber);
                if (actReservations.Contains(reservationDbId.ToString()))
                {
                    actReservations.Remove(reservationDbId.ToString());
                    UpdateReservationsOfRoom(roomNumber, actReservations);
                }
            }
        }

        /// <summary>
        /// Updates only rooms that already have a row. Rows are created only through check-in or
        /// move, so state set for a room that was never occupied is not stored.
        /// </summary>
        public void SetRoomMaidState(int roomNumber, RoomMaidStatus maidState)
        {
            if (ExistsRoom(roomNumber))
            {
                string condition = "Roomnumber = " + roomNumber.ToString();
                List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                // Stored as the enum's integer value, which ParseRoomRow reads back as a plain
                // int.
                fieldsToUpdate.Add(new KeyValuePair<string, object>("MaidState", (int)maidState));
                UpdateDbEntry(_TableName_CurrentRoomStates, condition, fieldsToUpdate);
            }
        }

        /// <summary>
        /// Same rule as SetRoomMaidState: a room without a row is skipped and nothing is stored.
        /// </summary>
        public void SetRoomClassOfService(int roomNumber, ClassOfService cos)
        {
            if (ExistsRoom(roomNumber))
            {
                string condition = "Roomnumber = " + roomNumber.ToString();
                List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                fieldsToUpdate.Add(new KeyValuePair<string, object>("ClassOfService", (int)cos));
                UpdateDbEntry(_TableName_CurrentRoomStates, condition, fieldsToUpdate);
            }
        }

        /// <summary>
        /// Same existence rule as the other room setters. The bool is written directly into the
        /// DoNotDisturb column.
        /// </summary>
        public void SetRoomDoNotDisturb(int roomNumber, bool dnt)
        {
            if (ExistsRoom(roomNumber))
            {
                string condition = "Roomnumber = " + roomNumber.ToString();
                List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
                fieldsToUpdate.Add(new KeyValuePair<string, object>("DoNotDisturb", dnt));
                UpdateDbEntry(_TableName_CurrentRoomStates, condition, fieldsToUpdate);
            }
        }

        /// <summary>
        /// Joins the IDs with ';' and no trailing separator, so ["12","15"] becomes "12;15" and an
        /// empty list becomes "". A room with no row is not created here, because UpdateDbEntry
        /// finds no match.
        /// </summary>
        public void UpdateReservationsOfRoom(int roomNumber, List<string> reservations)
        {
            string condition = "Roomnumber = " + roomNumber.ToString();
            string content = "";
            foreach (string reservation in reservations)
            {
                if (content != "") content += ";";
                content += reservation;
            }
            List<KeyValuePair<string, object>> fieldsToUpdate = new List<KeyValuePair<string, object>>();
            fieldsToUpdate.Add(new KeyValuePair<string, object>("Reservations", content));
            UpdateDbEntry(_TableName_CurrentRoomStates, condition, fieldsToUpdate);
        }

        /// <summary>
        /// Issues the update only when at least one row matches the condition. A condition with no
        /// match, or a null query result, makes the call a silent no-op. Conditions passed in are
        /// plain "Column = number" strings built by the callers.
        /// </summary>
        public void UpdateDbEntry(string table, string condition, List<KeyValuePair<string, object>> fieldsToUpdate)
        {
            DBQueryList queryList = _DatabaseAccess.GetRowsFromTable(table, condition, null);
            if ((queryList != null) && (queryList.Count > 0))
            {
                object[] row = (object[])queryList[0];
                // Every row matching the condition is passed to UpdateRow, not only the first row
                // read above.
                _DatabaseAccess.UpdateRow(table, fieldsToUpdate, condition);
            }
        }

        /// <summary>
        /// Reads the room, reservation and message tables in full and nests them. Each room gets
        /// the reservations listed in its ID string, and each reservation gets its pending
        /// messages. The history table is not included.
        /// </summary>
        public List<FidelioRoomDBRecord> GetRoomInfos()
        {
            List<FidelioRoomDBRecord> list = new List<FidelioRoomDBRecord>();
            //get all sub lists
            SortedList<long, FidelioRoomDBRecord> rooms = GetAllRoomRows();
            SortedList<long, FidelioReservationDBRecord> reservations = GetAllReservationRows();
            SortedList<long, FidelioMessageDBRecord> messages = GetAllMessageRows();
            //loop over rooms
            foreach (FidelioRoomDBRecord roomRec in rooms.Values)
            {
                // Replaced on each room, so no state from earlier calls carries over into the
                // result.
                roomRec.Reservations = new List<FidelioReservationDBRecord>();
                //get reservation ids
                List<long> reservationIds = new List<long>();
                // Empty pieces and pieces that are not numbers are skipped. For example,
                // "12;;x;15" yields IDs 12 and 15.
                string[] resDbIdsStrSplit = roomRec.ReservationsString.Split(';');
                foreach (string resDbIdStr in resDbIdsStrSplit)
                {
                    if (resDbIdStr != "")
                    {
                        if (long.TryParse(resDbIdStr, out long resId))
                        {
                            reservationIds.Add(resId);
                        }
                    }
                }
                //loop over reservations of this room
                foreach (long resId in reservationIds)
                {
                    // IDs listed in a room but missing from the reservation table are dropped
                    // silently.
                    if (reservations.ContainsKey(resId))
                    {
                        FidelioReservationDBRecord res = reservations[resId];
                        //add messages to this reservation
                        res.Messages = new List<FidelioMessageDBRecord>();
                        foreach (FidelioMessageDBRecord mes in messages.Values)
                        {
                            // Messages are matched by ReservationNumber, not by reservation DB ID.
                            // They count as pending only while both Confirmed and Deleted still
                            // hold DateTime.MinValue. Every message is scanned for each
                            // reservation.
                            if ((mes.ReservationNumber == res.ReservationNumber) && (mes.Confirmed == DateTime.MinValue) && (mes.Deleted == DateTime.MinValue))
                            {
                                res.Messages.Add(mes);
                            }
                        }
                        roomRec.Reservations.Add(res);
                    }
                }
                list.Add(roomRec);
            }
            return list;
        }

        /// <summary>
        /// Keyed by the row's ID column as a long, so values come out in ascending ID order.
        /// SortedList.Add would throw ArgumentException on a repeated key. Returns an empty list
        /// when no access object is set.
        /// </summary>
        public SortedList<long, FidelioRoomDBRecord> GetAllRoomRows()
        {
            SortedList<long, FidelioRoomDBRecord> restultList = new SortedList<long, FidelioRoomDBRecord>();
            if (_DatabaseAccess != null)
            {
                DBQueryList list = new DBQueryList();
                // The rows are added into the list passed in, not returned by the call.
                _DatabaseAccess.GetAllRowsFromTable(_TableName_CurrentRoomStates, list);
                if (list != null)
                {
                    foreach (object[] row in list)
                    {
                        FidelioRoomDBRecord room = ParseRoomRow(row);
                        restultList.Add(Convert.ToInt64(row[0]), room);
                    }
                }
            }
            return restultList;
        }

        /// <summary>
        /// Same pattern as GetAllRoomRows, applied to the message table.
        /// </summary>
        public SortedList<long, FidelioMessageDBRecord> GetAllMessageRows()
        {
            SortedList<long, FidelioMessageDBRecord> restultList = new SortedList<long, FidelioMessageDBRecord>();
            if (_DatabaseAccess != null)
            {
                DBQueryList list = new DBQueryList();
                _DatabaseAccess.GetAllRowsFromTable(_TableName_Messages, list);
                if (list != null)
                {
                    foreach (object[] row in list)
                    {
                        FidelioMessageDBRecord message = ParseMessageRow(row);
                        restultList.Add(Convert.ToInt64(row[0]), message);
                    }
                }
            }
            return restultList;
        }

        /// <summary>
        /// Same pattern as GetAllRoomRows. GetRoomInfos uses these keys to resolve the IDs stored
        /// in each room's reservation string.
        /// </summary>
        public SortedList<long, FidelioReservationDBRecord> GetAllReservationRows()
        {
            SortedList<long, FidelioReservationDBRecord> restultList = new SortedList<long, FidelioReservationDBRecord>();
            if (_DatabaseAccess != null)
            {
                DBQueryList list = new DBQueryList();
                _DatabaseAccess.GetAllRowsFromTable(_TableName_Reservations, list);
                if (list != null)
                {
                    foreach (object[] row in list)
                    {
                        FidelioReservationDBRecord reservation = ParseReservationRow(row);
                        restultList.Add(Convert.ToInt64(row[0]), reservation);
                    }
                }
            }
            return restultList;
        }

        /// <summary>
        /// Reads only the first row matching the room number. It takes the Reservations column by
        /// its position 2 and casts it to string, which works because room inserts here always
        /// write "" there. Empty pieces are dropped, so "" yields an empty list.
        /// </summary>
        private List<string> GetReservationsOfRoom(int roomNumber)
        {
            List<string> lstReservations = new List<string>();
            string condition = "Roomnumber = " + roomNumber.ToString();
            DBQueryList queryList = _DatabaseAccess.GetRowsFromTable(_TableName_CurrentRoomStates, condition, null);
            if ((queryList != null) && (queryList.Count > 0))
            {
                object[] row = (object[])queryList[0];
                string reservationDbIdsString = (string)row[2];
                string[] reservationDbIdStrings = reservationDbIdsString.Split(';');
                foreach (string reservationDbId in reservationDbIdStrings)
                {
                    if (reservationDbId != "")
                    {
                        lstReservations.Add(reservationDbId);
                    }
                }
            }
            return lstReservations;
        }

        /// <summary>
        /// A null query result counts as the room not existing.
        /// </summary>
        private bool ExistsRoom(int roomNumber)
        {
            bool exists = false;
            string condition = "Roomnumber = " + roomNumber.ToString();
            DBQueryList queryList = _DatabaseAccess.GetRowsFromTable(_TableName_CurrentRoomStates, condition, null);
            if (queryList != null)
            {
                exists = queryList.Count > 0;
            }
            return exists;
        }

        /// <summary>
        /// The stored reservation string always starts empty here, and AddReservationToRoom fills
        /// it in with a separate update right after the insert.
        /// </summary>
        private void PrepareRoomValues(RoomInfo room)
        {
            int i = 0;
            _Values_CurrentRoomStates[i++] = null; //auto increment unique ID
            _Values_CurrentRoomStates[i++] = room.RoomNumber;
            _Values_CurrentRoomStates[i++] = "";
            _Values_CurrentRoomStates[i++] = (int)room.roomMaidStatus;
            _Values_CurrentRoomStates[i++] = (int)room.ClassOfService;
            _Values_CurrentRoomStates[i++] = room.doNotDisturb;
        }

        /// <summary>
        /// Reads columns purely by position in _Columns_CurrentRoomStates order. DBNull values
        /// leave the record's defaults in place. A conversion error is traced, and the partly
        /// filled record is still returned.
        /// </summary>
        private FidelioRoomDBRecord ParseRoomRow(object[] row)
        {
            FidelioRoomDBRecord res = new FidelioRoomDBRecord();
            try
            {
                int i = -1;
                if (row[++i] != DBNull.Value)
                {
                    res.DBID = Convert.ToInt64(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.RoomNumber = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.ReservationsString = Convert.ToString(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.MaidState = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.ClassOfService = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.DoNotDisturb = Convert.ToBoolean(row[i]);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return res;
        }

        /// <summary>
        /// CheckIn takes the given timeStamp, while Checkout starts as DateTime.MinValue until
        /// CheckOutGuest stamps it. A missing language is stored as "".
        /// </summary>
        private void PrepareReservationValues(GuestInfos guest, DateTime timeStamp)
        {
            int i = 0;
            _Values_Reservations[i++] = null; //auto increment unique ID
            _Values_Reservations[i++] = timeStamp;
            _Values_Reservations[i++] = DateTime.MinValue;
            _Values_Reservations[i++] = guest.ReservationNumber;
            _Values_Reservations[i++] = guest.Name;
            _Values_Reservations[i++] = guest.FirstName;
            if (guest.Language != null)
            {
                _Values_Reservations[i++] = guest.Language._language;
            }
            else
            {
                _Values_Reservations[i++] = "";
            }
            _Values_Reservations[i++] = guest.ArrivalDate;
            _Values_Reservations[i++] = guest.DepartureDate;
        }

        /// <summary>
        /// Positional read in _Columns_Reservations order. The same DBNull and error handling
        /// applies as in ParseRoomRow.
        /// </summary>
        private FidelioReservationDBRecord ParseReservationRow(object[] row)
        {
            FidelioReservationDBRecord res = new FidelioReservationDBRecord();
            try
            {
                int i = -1;
                if (row[++i] != DBNull.Value)
                {
                    res.DBID = Convert.ToInt64(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.CheckIn = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.CheckOut = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.ReservationNumber = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Name = Convert.ToString(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.FirstName = Convert.ToString(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Language = Convert.ToString(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Arrival = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Departure = Convert.ToDateTime(row[i]);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return res;
        }

        /// <summary>
        /// The record's fields are flattened into one string by GetFieldListString, and its ID goes
        /// into RecordId.
        /// </summary>
        private void PrepareHistoryValues(Definitions.Fidelio.Record record, DateTime timeStamp, bool fromClient)
        {
            int i = 0;
            _Values_History[i++] = null; //auto increment unique ID
            _Values_History[i++] = timeStamp;
            _Values_History[i++] = fromClient;
            _Values_History[i++] = record.recordID;
            _Values_History[i++] = GetFieldListString(record.fields);
        }

        private void PrepareMessageValues(FidelioMessage message)
        {
            int i = 0;
            _Values_Messages[i++] = null; //auto increment unique ID
            _Values_Messages[i++] = message.messageID;
            _Values_Messages[i++] = message.reservationNumber;
            _Values_Messages[i++] = message.receivedDateTime;
            _Values_Messages[i++] = DateTime.MinValue; //not confirmed yet
            _Values_Messages[i++] = DateTime.MinValue; //not deleted on server yet
            _Values_Messages[i++] = message.message;
        }

        /// <summary>
        /// Positional read in _Columns_Messages order. The ServerDeleted column lands in the
        /// Deleted property, which GetRoomInfos tests for pending messages.
        /// </summary>
        private FidelioMessageDBRecord ParseMessageRow(object[] row)
        {
            FidelioMessageDBRecord res = new FidelioMessageDBRecord();
            try
            {
                int i = -1;
                if (row[++i] != DBNull.Value)
                {
                    res.DBID = Convert.ToInt64(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.MessageNumber = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.ReservationNumber = Convert.ToInt32(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Received = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Confirmed = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.Deleted = Convert.ToDateTime(row[i]);
                }
                if (row[++i] != DBNull.Value)
                {
                    res.content = Convert.ToString(row[i]);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return res;
        }

        /// <summary>
        /// Joins each field's ID and value with no separator between them, and separates fields
        /// with '|'. A final '|' is always added, so two fields give id1value1|id2value2| and an
        /// empty list gives a single "|".
        /// </summary>
        private string GetFieldListString(List<Field> fields)
        {
            string sRet = "";
            foreach (Field field in fields)
            {
                if (sRet != "") sRet += "|";
                sRet += field.fieldID + field.value;
            }
            sRet += "|";
            return sRet;
        }

        /// <summary>
        /// Method 'Select' to select data by the user.
        /// </summary>
        public DataTable SelectData(string statement)
        {
            // Returns null when the query throws. Callers must handle a null table as well as an
            // empty one.
            DataTable returnTable = null;
            try
            {
                // The statement is passed to QuerySqlStatement unchanged.
                returnTable = _DatabaseAccess.QuerySqlStatement(statement);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return returnTable;
        }
    }
}
