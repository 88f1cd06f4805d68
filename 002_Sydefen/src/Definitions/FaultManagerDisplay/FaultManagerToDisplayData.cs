using System;
using System.Collections.Generic;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Definitions.FaultManagerDisplay
{
    /// <summary>
    /// What a fault manager and its displays exchange: the manager's definitions and messages
    /// (pending confirmation, confirmed and still active or parked, history) with its database
    /// access; or what a display asks of the manager.
    /// </summary>
    [Serializable]
    public class FaultManagerToDisplayData
    {
        public FaultmanagerDataSender Sender { get; set; }

        /// <summary>
        /// What the display asks of the fault manager (with the data of the request below).
        /// </summary>
        public FaultmanagerDisplayActionRequests DisplayActions { get; set; }

        public FaultManagerDisplayMessageConfirmData MessageConfirmedData { get; set; }

        public FaultManagerDisplayMessageParkData MessageParkedData { get; set; }

        public FaultManagerDisplayImportExportData ImportExportData { get; set; }

        public FaultManagerDisplayPrintMailData PrintMailData { get; set; }

        public FaultManagerDisplayAddUserLogEntryData AddUserLogEntryData { get; set; }

        public FaultManagerMessageDefinitionList MessageDefinitions { get; set; }

        public Dictionary<long, FaultManagerMessage> FaultMessagesConfirmationPending { get; set; }

        public Dictionary<long, FaultManagerMessage> FaultMessagesConfirmedActive { get; set; }

        public SortedList<long, FaultManagerDBRecord> FaultMessageHistory { get; set; }

        /// <summary>
        /// The manager's database access layer (the displays read the history through it).
        /// </summary>
        [NonSerialized]
        private object _FaultManagerDbAccess;

        public object FaultManagerDbAccess
        {
            get { return _FaultManagerDbAccess; }
            set { _FaultManagerDbAccess = value; }
        }
    }
}
