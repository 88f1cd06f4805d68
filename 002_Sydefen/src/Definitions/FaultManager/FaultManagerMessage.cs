using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// A fault message the fault manager has raised and not yet closed: its state, when it was
    /// triggered, confirmed, parked and finished, and by whom, and what users wrote about it.
    /// </summary>
    [Serializable]
    public class FaultManagerMessage
    {
        #region Attributes
        private readonly List<FaultManagerMessageUserLog> _UserLog = new List<FaultManagerMessageUserLog>();
        #endregion Attributes

        #region Constructors
        public FaultManagerMessage()
        {
        }

        /// <summary>
        /// A new message of a definition, triggered now with the value that raised it. States the
        /// definition does not ask to confirm count as confirmed.
        /// </summary>
        public FaultManagerMessage(FaultManagerMessageDefinition definition, DateTime timestamp, double value)
        {
            DefinitionId = definition.GetIdentifier();
            MessageName = definition.Name;
            MessageDetailInfo = definition.MalfunctionDetailedInfo;
            MessagePriority = definition.MessagePriority;
            MessageState = MalfunctionMessageState.TriggerMessage;
            CurrentFaultValue = value;
            TriggeredTimeStamp = timestamp;
            TriggerConfirmedTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            TriggerConfirmedUser = string.Empty;
            ParkingTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            FinishedTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            FinishConfirmedTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            FinishConfirmedUser = string.Empty;
            if ((definition.MessageConfirmation & MalfunctionMessageState.TriggerMessage) == 0)
            {
                ConfirmationState |= MalfunctionMessageState.TriggerMessage;
                TriggerConfirmedTimeStamp = timestamp;
            }
            SetRequests(definition, MalfunctionMessageAutoTrigger.AlarmTriggered);
        }

        /// <summary>
        /// A message as the history stored it.
        /// </summary>
        public FaultManagerMessage(FaultManagerDBRecord record)
        {
            DBID = record.DBID;
            DefinitionId = record.DefinitionId;
            MessageName = record.DefinitionName;
            MessageDetailInfo = record.DefinitionDetailInfo;
            MessagePriority = record.MessagePriority;
            MessageState = record.ErrorState;
            ConfirmationState = record.ConfirmationState;
            CurrentFaultValue = record.ErrorValue;
            TriggeredTimeStamp = record.TriggeredTimeStamp;
            TriggerConfirmedTimeStamp = record.TriggerConfirmedTimeStamp;
            TriggerConfirmedUser = record.TriggerConfirmedUser;
            ParkingTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            FinishedTimeStamp = record.FinishedTimeStamp;
            FinishConfirmedTimeStamp = record.FinishConfirmedTimeStamp;
            FinishConfirmedUser = record.FinishConfirmedUser;
            if (record.UserLogEntries != null)
            {
                _UserLog.AddRange(record.UserLogEntries);
            }
        }
        #endregion Constructors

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
        /// <summary>
        /// The message is to be mailed (printed) for the last thing that happened to it, as its
        /// definition's triggers ask.
        /// </summary>
        public bool RequestMail { get; set; }

        public bool RequestReportPrint { get; set; }

        /// <summary>
        /// A confirmed message whose fault came again: it asks for attention until confirmed.
        /// </summary>
        public bool _Retriggered { get; set; }

        /// <summary>
        /// The user log, as the serializer writes and reads it.
        /// </summary>
        public List<FaultManagerMessageUserLog> UserLogEntries
        {
            get { return _UserLog; }
        }
        #endregion Properties

        #region State changes
        /// <summary>
        /// Confirms the message's present state: the trigger, and once ended also the end.
        /// </summary>
        public void ConfirmMessage(DateTime timestamp, string user, FaultManagerMessageDefinition definition)
        {
            if ((ConfirmationState & MalfunctionMessageState.TriggerMessage) == 0)
            {
                ConfirmationState |= MalfunctionMessageState.TriggerMessage;
                TriggerConfirmedTimeStamp = timestamp;
                TriggerConfirmedUser = user;
            }
            if (MessageState == MalfunctionMessageState.EndMessage && (ConfirmationState & MalfunctionMessageState.EndMessage) == 0)
            {
                ConfirmationState |= MalfunctionMessageState.EndMessage;
                FinishConfirmedTimeStamp = timestamp;
                FinishConfirmedUser = user;
            }
            _Retriggered = false;
            SetRequests(definition, MalfunctionMessageAutoTrigger.AlarmConfirmed);
        }

        /// <summary>
        /// The fault is over. An end the definition does not ask to confirm counts as confirmed.
        /// </summary>
        public void EndMessage(FaultManagerMessageDefinition definition, DateTime timestamp)
        {
            MessageState = MalfunctionMessageState.EndMessage;
            FinishedTimeStamp = timestamp;
            ParkingTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            if (definition != null && (definition.MessageConfirmation & MalfunctionMessageState.EndMessage) == 0)
            {
                ConfirmationState |= MalfunctionMessageState.EndMessage;
                FinishConfirmedTimeStamp = timestamp;
            }
            SetRequests(definition, MalfunctionMessageAutoTrigger.AlarmEnded);
        }

        /// <summary>
        /// Parks the message for the period's hours.
        /// </summary>
        public void ParkMessage(MalfunctionMessageParkingPeriods period, FaultManagerMessageDefinition definition)
        {
            ParkingTimeStamp = DateTime.Now.AddHours((int)period);
            SetRequests(definition, MalfunctionMessageAutoTrigger.AlarmParked);
        }

        public bool IsParked()
        {
            return ParkingTimeStamp != FaultManagerMisc.NULL_DATE_TIME;
        }

        /// <summary>
        /// The parking time has run out.
        /// </summary>
        public bool ParkingElapsed()
        {
            return IsParked() && DateTime.Now >= ParkingTimeStamp;
        }

        /// <summary>
        /// Ends the parking; true when the message was parked.
        /// </summary>
        public bool StopParking()
        {
            bool parked = IsParked();
            ParkingTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            return parked;
        }

        /// <summary>
        /// Back from parking: the message asks for its confirmation again.
        /// </summary>
        public void UnParkMessage()
        {
            ParkingTimeStamp = FaultManagerMisc.NULL_DATE_TIME;
            ConfirmationState &= ~MalfunctionMessageState.TriggerMessage;
            RequestMail = false;
            RequestReportPrint = false;
        }

        /// <summary>
        /// What the message asks of the lamps: attention while a confirmation of its state is
        /// open (or its fault came again), a steady light while its fault lasts, else nothing.
        /// </summary>
        public NotificationStates GetState(FaultManagerMessageDefinition definition)
        {
            bool triggerConfirmed = (ConfirmationState & MalfunctionMessageState.TriggerMessage) != 0;
            if (MessageState == MalfunctionMessageState.EndMessage)
            {
                if ((ConfirmationState & MalfunctionMessageState.EndMessage) == 0 || !triggerConfirmed)
                {
                    return NotificationStates.NeedsAttentionSolid;
                }
                return NotificationStates.NoneActive;
            }
            if (!triggerConfirmed || _Retriggered)
            {
                return NotificationStates.NeedsAttention;
            }
            return NotificationStates.NoAttentionNeeded;
        }

        private void SetRequests(FaultManagerMessageDefinition definition, MalfunctionMessageAutoTrigger happened)
        {
            RequestMail = definition != null && definition.EMailSettings != null && (definition.EMailSettings.Triggers & happened) != 0;
            RequestReportPrint = definition != null && definition.PrintSettings != null && (definition.PrintSettings.Triggers & happened) != 0;
        }
        #endregion State changes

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
