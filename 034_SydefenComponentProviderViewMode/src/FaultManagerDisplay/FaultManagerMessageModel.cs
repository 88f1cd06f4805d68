/*
 * Wraps one fault manager message and its definition model as a bindable object for the fault
 * display. Nearly every read-only property forwards one value of the wrapped message or definition
 * and falls back to a fixed default when that object is null. The display state and priority are
 * derived from several message fields at once. Instances come only from the static Import methods,
 * either around an existing message or around a new message built from a database record; Export
 * hands the wrapped message back. The PH_ properties turn the same data into printable text. The
 * three editor adapters are created in the constructor and stay tied to this model.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Sydefen.Definitions;
    using Sydefen.Definitions.FaultManager;
    using Sydefen.Utils.Enums;
    using Sydefen.Utils.WpfUtils;

    public class FaultManagerMessageModel : BindableObject, System.ComponentModel.IEditableObject
    {
        #region Fields
        private UserLogEditorAdapter _UserLogsEditor;
        private TimeStampEditorAdapter _TimeStampEditor;
        private ParkTimeEditorAdapter _ParkTimeEditor;
        /// <summary>
        /// Starts at 1 and changes only through the ParkTime setter; ParkTimeEditorAdapter reads
        /// and writes it through that property.
        /// </summary>
        private int _Parktime = 1;

        #endregion


        /// <summary>
        /// Private, so the Import methods are the only way to build a model. The time stamp and
        /// user log adapters get the wrapped message, while the park time adapter gets this model
        /// so that it works through ParkTime.
        /// </summary>
        private FaultManagerMessageModel(FaultManagerMessage message, FaultManagerMessageDefinitionModel definition)
        {
            this.Storage = new Dictionary<string, object>();
            this.Message = message;
            this.MessageDefinition = definition;
            this.TimeStampEditor = new TimeStampEditorAdapter(this.Message);
            this.UserLogsEditor = new UserLogEditorAdapter(this.Message);
            // Assigned to the field rather than the property, so no ParkTimeEditor change
            // notification is raised during construction.
            this._ParkTimeEditor = new ParkTimeEditorAdapter(this);
        }

        /// <summary>
        /// Raises ParkTime only when the value really changes, so setting the same number twice
        /// notifies once.
        /// </summary>
        public int ParkTime
        {
            get
            {
                return _Parktime;
            }
            set
            {
                if (value != _Parktime)
                {
                    _Parktime = value;
                    OnPropertyChanged("ParkTime");
                }
            }
        }
        public ParkTimeEditorAdapter ParkTimeEditor
        {
            get { return _ParkTimeEditor; }
            set 
            {
                if (this._ParkTimeEditor != value)
                {
                    this._ParkTimeEditor = value;
                    OnPropertyChanged("ParkTimeEditor");
                }
            }
        }

        /// <summary>
        /// Reports UNDEFINED when there is no message, so bindings always get a defined enum value.
        /// </summary>
        public MalfunctionMessageState ConfirmationState
        {
            get
            {
                if (this.Message == null)
                {
                    return MalfunctionMessageState.UNDEFINED;
                }
                return this.Message.ConfirmationState;
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first match wins. A message that is parked and
        /// also finished shows as Parked, and a finished message that was confirmed shows as Ended.
        /// A null message, or any message that matches none of the checks, shows as Triggered.
        /// </summary>
        public FaultManagerMessageState CombinedMessageState
        {
            get
            {
                if (this.Message == null)
                {
                    return FaultManagerMessageState.Triggered;
                }
                if (this.Message.IsParked())
                {
                    return FaultManagerMessageState.Parked;
                }
                if (this.Message.MessageState == MalfunctionMessageState.FINISHED)
                {
                    return FaultManagerMessageState.Ended;
                }
                if (this.Message.ConfirmationState == MalfunctionMessageState.CONFIRMED && this.Message.ConfirmationState == MalfunctionMessageState.CONFIRMED)
                {
                    return FaultManagerMessageState.Confirmed;
                }
                return FaultManagerMessageState.Triggered;
            }
        }

        public double CurrentFaultValue
        {
            get
            {
                if (this.Message == null)
                {
                    return 0;
                }
                return this.Message.CurrentFaultValue;
            }
        }

        public long DBID
        {
            get
            {
                if (this.Message == null)
                {
                    return 0;
                }
                return this.Message.DBID;
            }
        }

        public string TriggerConfirmedUser
        {
            get
            {
                if (this.Message == null)
                {
                    return string.Empty;
                }
                return this.Message.TriggerConfirmedUser;
            }
        }
        public string FinishConfirmedUser
        {
            get
            {
                if (this.Message == null)
                {
                    return string.Empty;
                }
                return this.Message.FinishConfirmedUser;
            }
        }

        public string DefinitionNameText
        {
            get
            {
                if (this.MessageDefinition == null)
                {
                    return string.Empty;
                }
                return this.MessageDefinition.Name;
            }
        }

        public string HistoryMessageName
        {
            get
            {
                if (this.Message == null)
                {
                    return string.Empty;
                }
                return this.Message.MessageName;
            }
        }

        /// <summary>
        /// A finished message always reports STATE_ENDED, whatever its stored priority, so a
        /// finished high-priority message yields STATE_ENDED. Otherwise the stored priority is
        /// mapped through ToExtended. If anything throws, the error is traced and PRIORITY_HIGH is
        /// returned.
        /// </summary>
        public ExtendedMalfunctionMessagePriority MessagePriority
        {
            get
            {
                try
                {
                    if (this.Message == null)
                    {
                        return ExtendedMalfunctionMessagePriority.PRIORITY_NEUTRAL;
                    }
                    if (this.Message.MessageState == MalfunctionMessageState.FINISHED)
                    {
                        return ExtendedMalfunctionMessagePriority.STATE_ENDED;
                    }
                    return this.Message.MessagePriority.ToExtended();
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("FaultManagerMessageModel: MessagePriority " + e);
                }
                return ExtendedMalfunctionMessagePriority.PRIORITY_HIGH;
            }
        }

        /// <summary>
        /// Same mapping as MessagePriority but without the finished override, so it keeps reporting
        /// the stored priority after the message has ended.
        /// </summary>
        public ExtendedMalfunctionMessagePriority MessagePriority1
        {
            get
            {
                try
                {
                    if (this.Message == null)
                    {
                        return ExtendedMalfunctionMessagePriority.PRIORITY_NEUTRAL;
                    }
                    return this.Message.MessagePriority.ToExtended();
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("FaultManagerMessageModel: MessagePriority " + e);
                }
                return ExtendedMalfunctionMessagePriority.PRIORITY_HIGH;
            }
        }

        /// <summary>
        /// A missing message reads as FINISHED here, while the other accessors read it as Triggered
        /// or UNDEFINED.
        /// </summary>
        public MalfunctionMessageState MessageState
        {
            get
            {
                if (this.Message == null)
                {
                    return MalfunctionMessageState.FINISHED;
                }
                return this.Message.MessageState;
            }
        }

        /// <summary>
        /// True only when the message is not finished, not parked and IsNotConfirmed holds. It
        /// reads Message directly, so it assumes the model was imported with a message.
        /// </summary>
        public bool IsNotEndedOrConfirmed
        {
            get
            {
                return this.Message.MessageState != MalfunctionMessageState.FINISHED && IsNotConfirmed && !IsParked;
            }
        }

        /// <summary>
        /// For a triggered message this is true when the message is neither confirmed nor parked.
        /// </summary>
        public bool IsNotConfirmed
        {
            get
            {
                if (this.Message.MessageState == MalfunctionMessageState.TRIGGERED)
                {
                    return this.Message.ConfirmationState != MalfunctionMessageState.CONFIRMED && !IsParked;
                }
                return this.Message.MessageState != MalfunctionMessageState.FINISHED || ((this.Message.ConfirmationState != MalfunctionMessageState.CONFIRMED || this.Message.ConfirmationState != MalfunctionMessageState.FINISHED) && !IsParked);
            }
        }

        public bool RequestMail
        {
            get
            {
                if (this.Message == null)
                {
                    return false;
                }
                return this.Message.RequestMail;
            }
        }

        public bool RequestReportPrint
        {
            get
            {
                if (this.Message == null)
                {
                    return false;
                }
                return this.Message.RequestReportPrint;
            }
        }

        public bool IsParked
        {
            get
            {
                if (this.Message == null)
                {
                    return false;
                }
                return this.Message.IsParked();
            }
        }

        public string MalfunctionDetailedInfo
        {
            get
            {
                if (this.MessageDefinition == null)
                {
                    return string.Empty;
                }
                return this.MessageDefinition.MalfunctionDetailedInfo;
            }
        }

        public string MessageDetailInfo
        {
            get
            {
                if (this.Message != null)
                {
                    return this.Message.MessageDetailInfo;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// False when there is no message. Otherwise it compares the definition's confirmation
        /// editor setting with LoggedIn, so a definition must be present whenever a message is.
        /// </summary>
        public bool SendConfirmAsLoggedinUser
        {
            get
            {
                return this.Message != null && this.MessageDefinition.ConfirmationEditor.UserToLogOnConfirmation == MalfunctionMessageLogUser.LoggedIn;
            }
        }

        public TimeStampEditorAdapter TimeStampEditor
        {
            get
            {
                return _TimeStampEditor;
            }
            set
            {
                if (value != _TimeStampEditor)
                {
                    _TimeStampEditor = value;
                    OnPropertyChanged(nameof(TimeStampEditor));
                }
            }
        }
        public UserLogEditorAdapter UserLogsEditor
        {
            get
            {
                return _UserLogsEditor;
            }
            set
            {
                if (value != _UserLogsEditor)
                {
                    _UserLogsEditor = value;
                    OnPropertyChanged(nameof(UserLogsEditor));
                }
            }
        }

        private bool IsEditing { get; set; }

        private FaultManagerMessage Message { get; set; }

        private FaultManagerMessageDefinitionModel MessageDefinition { get; set; }

        /// <summary>
        /// Only the IEditableObject methods touch this dictionary, and here they only clear it.
        /// </summary>
        private Dictionary<string, object> Storage { get; set; }
        #region Import/Export

        /// <summary>
        /// Wraps the given message as is; a null message gives a model whose accessors return their
        /// defaults.
        /// </summary>
        public static FaultManagerMessageModel Import(FaultManagerMessage message, FaultManagerMessageDefinitionModel definition)
        {
            FaultManagerMessageModel faultManagerMessageModel = new FaultManagerMessageModel(message, definition);
            return faultManagerMessageModel;
        }

        /// <summary>
        /// Returns the message held by the model, or null for a null model.
        /// </summary>
        public static FaultManagerMessage Export(FaultManagerMessageModel model)
        {
            if (model == null)
            {
                return null;
            }
            FaultManagerMessage message = model.Message;
            return message;
        }

        /// <summary>
        /// Returns null for a null record. Otherwise it builds a fresh message from the record and
        /// copies the record's definition name into MessageName, which HistoryMessageName and
        /// PH_HistoryMessageName then show.
        /// </summary>
        public static FaultManagerMessageModel Import(FaultManagerDBRecord dbRecord, FaultManagerMessageDefinitionModel definition)
        {
            if (dbRecord == null)
            {
                return null;
            }

            FaultManagerMessage message = new FaultManagerMessage(dbRecord);
            message.MessageName = dbRecord.DefinitionName;
            FaultManagerMessageModel faultManagerMessageModel = new FaultManagerMessageModel(message, definition);
            return faultManagerMessageModel;
        }

        #endregion Import/Export


        #region PH_Properties

        /// <summary>
        /// Looks up a localized text in the FAULTMANAGERDISPLAYCONTROL resource group for each of
        /// the four priorities. Any other priority value, or an exception (which is traced), yields
        /// an empty string.
        /// </summary>
        public string PH_Priority
        {
            get
            {
                string s = string.Empty;
                try
                {
                    switch (this.Message.MessagePriority)
                    {
                        case MalfunctionMessagePriority.PRIORITY_HIGH:
                            s = Components.Resources.ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_Printing_Priority_High");
                            break;
                        case MalfunctionMessagePriority.PRIORITY_LOW:
                            s = Components.Resources.ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_Printing_Priority_Low");
                            break;
                        case MalfunctionMessagePriority.PRIORITY_MID:
                            s = Components.Resources.ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_Printing_Priority_Mid");
                            break;
                        case MalfunctionMessagePriority.PRIORITY_NEUTRAL:
                            s = Components.Resources.ResourceCache.Instance.GetString("FAULTMANAGERDISPLAYCONTROL", "FAULTMANAGERDISPLAYCONTROL_Printing_Priority_Neutral");
                            break;
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
                return s;
            }
        }

        /// <summary>
        /// The FaultManagerMisc.NULL_DATE_TIME sentinel prints as "-----". Any other time uses the
        /// sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, so printed times sort as text.
        /// </summary>
        private string FormatDateToString(DateTime dt)
        {
            string strDateTime = string.Empty;
            if (dt == FaultManagerMisc.NULL_DATE_TIME)
            {
                strDateTime = "-----";
            }
            else
            {
                strDateTime = dt.ToString("s");
            }

            return strDateTime;
        }

        /// <summary>
        /// These four time stamp properties and PH_HistoryMessageName read Message without a null
        /// check, so they need a model built with a message.
        /// </summary>
        public string PH_AlarmTriggered
        {
            get
            {
                return this.FormatDateToString(this.Message.TriggeredTimeStamp);
            }
        }

        public string PH_AlarmTriggeredConfirmed
        {
            get
            {
                return this.FormatDateToString(this.Message.TriggerConfirmedTimeStamp);
            }
        }

        public string PH_AlarmEnded
        {
            get
            {
                return this.FormatDateToString(this.Message.FinishedTimeStamp);
            }
        }

        public string PH_AlarmEndedConfirmed
        {
            get
            {
                return this.FormatDateToString(this.Message.FinishConfirmedTimeStamp);
            }
        }

        public string PH_HistoryMessageName
        {
            get
            {
                return this.Message.MessageName;
            }
        }

        /// <summary>
        /// Exposes the UserLogs collection of the user log adapter for printing, rather than text
        /// built from the message.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FaultManagerMessageUserLogModel> PH_UserLogII
        {
            get
            {
                return _UserLogsEditor.UserLogs;
            }
        }

        /// <summary>
        /// Builds one line per user log entry as "timestamp-user-text". HTML in the log text is
        /// turned into plain text, and a null user becomes empty. If anything throws, the error is
        /// traced and an empty string is returned.
        /// </summary>
        public string PH_UserLog
        {
            get
            {
                string userLogStr = string.Empty;
                try
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (FaultManagerMessageUserLog ul in this.Message.GetUserLog())
                    {
                        string logMsg = RtfConverter.HtmlToPlainText(ul.LogMessage);
                        sb.AppendLine(string.Format("{0}-{1}-{2}", ul.TimeStamp, ul.User == null ? string.Empty : ul.User, logMsg));
                    }
                    userLogStr = sb.ToString();
                }
                catch (Exception e)
                {
                    SimpleTrace.DebugError(e.ToString());
                }
                return userLogStr;
            }
        }

        #endregion PH_Properties

        #region Implementation of System.ComponentModel.IEditableObject

        /// <summary>
        /// Repeated BeginEdit calls are ignored until EndEdit or CancelEdit closes the edit, so
        /// only the first one stores data.
        /// </summary>
        public void BeginEdit()
        {
            if (!IsEditing)
            {
                IsEditing = true;
                StoreData();
            }
        }

        /// <summary>
        /// EndEdit and CancelEdit do nothing unless an edit is open. In this class both finish by
        /// clearing Storage.
        /// </summary>
        public void EndEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                ClearData();
            }
        }

        public void CancelEdit()
        {
            if (IsEditing)
            {
                IsEditing = false;
                RestorData();
            }
        }

        #endregion Implementation of System.ComponentModel.IEditableObject

        #region Private methods

        private void StoreData()
        {
        }

        private void ClearData()
        {
            Storage.Clear();
        }

        private void RestorData()
        {
            Storage.Clear();
        }

        #endregion Private methods
    }
}
