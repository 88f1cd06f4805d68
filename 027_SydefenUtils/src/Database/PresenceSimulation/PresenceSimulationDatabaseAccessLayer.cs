/*
 * Records presence simulation events, each a timestamp, a channel number and a byte payload, in a
 * table whose name ends with the component identifier. Initialize creates that table when it is
 * missing. AddNewEvent fills a shared value buffer in column order and returns the ID that
 * InsertRowAndReturnRowId reports. GetLastEvents reads back the events later than a given time and
 * decodes them by column position.
 */
using System;
using System.Collections.Generic;

using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.PresenceSimulation;

namespace Sydefen.Utils.Database.PresenceSimulation
{
    public class PresenceSimulationDatabaseAccessLayer : IDatabaseAccessLayer
    {
        private IDatabaseAccess _DatabaseAccess = null;
        private string _DatabaseName = string.Empty;
        private string _TableName;

        private string[] _Columns = { "TimeStamp", "ChannelID", "Value" };
        /// <summary>
        /// Value buffer reused by every insert, with slots matching _Columns. PrepareValues
        /// overwrites all three before each insert.
        /// </summary>
        private object[] _Values = { DateTime.FromOADate(0), 1, "Value" };


        /// <summary>
        /// Each ComponentIdentifier gets its own table. Errors while creating it are caught and not
        /// reported anywhere.
        /// </summary>
        public void Initialize(string ComponentIdentifier, IDatabaseAccess acc)
        {
            if (acc != null)
            {
                this._DatabaseAccess = acc;
                try
                {
                    _TableName = "PresenceSimulationEventTable." + ComponentIdentifier;
                    CreateTable();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        public void Uninitialize()
        {
            if (this._DatabaseAccess != null)
            {
                this._DatabaseAccess.DisposeDatabaseConnection();
                // After the reference is cleared, GetLastEvents returns an empty queue.
                _DatabaseAccess = null;
            }
        }


        private void CreateTable()
        {
            if (!this._DatabaseAccess.TableExists(_TableName))
            {
                SimpleTrace.Verbose("Creating table Present Simulation Event DataTable: " + _TableName);

                List<TableFieldDefinitionStruct> columnDefinition = new List<TableFieldDefinitionStruct>();
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("TimeStamp", 150, typeof(DateTime), false, false, false, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("ChannelID", 255, typeof(int), false, false, false, false));
                columnDefinition.Add(_DatabaseAccess.SetFieldDefinition("Value", 8, typeof(byte[]), false, false, false, false));

                this._DatabaseAccess.CreateTable(_TableName, columnDefinition);

                columnDefinition.Clear();
                columnDefinition = null;
            }
        }

        public long AddNewEvent(PresenceSimulationEvent presenceEvent)
        {
            this.PrepareValues(presenceEvent);

            return _DatabaseAccess.InsertRowAndReturnRowId(_TableName, this._Columns, this._Values);
        }

        private void PrepareValues(PresenceSimulationEvent presenceEvent)
        {
            int count = 0;
            this._Values[count++] = presenceEvent.TimeStamp;
            this._Values[count++] = presenceEvent.ChannelID;
            // The payload bytes are stored as they are in the byte[] column.
            this._Values[count++] = presenceEvent.Value.Data;
        }

        private PresenceSimulationEvent ParseRow(object[] row)
        {
            PresenceSimulationEvent sim = new PresenceSimulationEvent();

            try
            {
                int count = 0;
                sim.TimeStamp = (DateTime)row[count++];
                sim.ChannelID = Convert.ToInt32(row[count++]);
                // A failed cast is logged, and the event comes back partly filled.
                sim.Value.Data = (byte[])row[count++];
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return sim;
        }

        public Queue<PresenceSimulationEvent> GetLastEvents(DateTime fromTime)
        {
            Queue<PresenceSimulationEvent> output = new Queue<PresenceSimulationEvent>();

            // The time is written to seconds only, and the test is strictly greater than that
            // text.
            string condition = "TimeStamp > '" + fromTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (_DatabaseAccess != null)
            {
                DBQueryList table = new DBQueryList();
                table = this._DatabaseAccess.GetRowsFromTable(this._TableName, condition, null);
                if (table != null)
                {
                    foreach (object[] row in table)
                    {
                        // Events are queued in the order the database returns them; the query asks
                        // for no sorting.
                        output.Enqueue(this.ParseRow(row));
                    };
                }
            }

            return output;
        }

    }
}
