using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// A fault message the fault manager has raised and not yet closed: its state, when it was
    /// triggered, confirmed, parked and finished, and by whom, and what users wrote about it.
    /// </summary>
    public class FaultManagerMessage
    {
        #region Attributes
        private readonly List<FaultManagerMessageUserLog> _UserLog = new List<FaultManagerMessageUserLog>();
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Row id of the message in the history.
        /// </summary>
        public long DBID { get; set; }

        /// <summary>
        /// Id of the message definition that raised the message.
        /// </summary>
        public string DefinitionId { get; set; }

        public string MessageName { get; set; }

        public string MessageDetailInfo { get; set; }

        public MalfunctionMessagePriority MessagePriority { get; set; }

        public MalfunctionMessageState MessageState { get; set; }

        public MalfunctionMessageState ConfirmationState { get; set; }

        /// <summary>
        /// The last value received while the fault lasts.
        /// </summary>
        public double CurrentFaultValue { get; set; }

        public DateTime TriggeredTimeStamp { get; set; }

        public DateTime TriggerConfirmedTimeStamp { get; set; }

        public string TriggerConfirmedUser { get; set; }

        public DateTime ParkingTimeStamp { get; set; }

        public DateTime FinishedTimeStamp { get; set; }

        public DateTime FinishConfirmedTimeStamp { get; set; }

        public string FinishConfirmedUser { get; set; }
        #endregion Properties

        #region User log
        /// <summary>
        /// Adds what a user wrote about the message.
        /// </summary>
        public void AddUserLogEntry(string user, string logMessage, DateTime timeStamp)
        {
            lock (_UserLog)
            {
                _UserLog.Add(new FaultManagerMessageUserLog { User = user, LogMessage = logMessage, TimeStamp = timeStamp });
            }
        }

        /// <summary>
        /// The entries written so far, oldest first, as a new list that later entries do not
        /// change.
        /// </summary>
        public List<FaultManagerMessageUserLog> GetUserLog()
        {
            lock (_UserLog)
            {
                return new List<FaultManagerMessageUserLog>(_UserLog);
            }
        }
        #endregion User log
    }
}
