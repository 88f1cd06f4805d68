/*
 * Shows the user log of one fault message as a bindable collection and holds the text of a new
 * entry being typed. The constructor and Update both rebuild the collection from the message,
 * converting each log entry to its display model. The collection instance is never replaced, so
 * views bound to it see the rebuild as change events.
 */
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.WpfUtils;
using System.Collections.ObjectModel;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class UserLogEditorAdapter : BindableObject
    {
        /// <summary>
        /// Readonly, so Update refills this same instance and existing bindings stay attached.
        /// </summary>
        private readonly ObservableCollection<FaultManagerMessageUserLogModel> _UserLogs = new ObservableCollection<FaultManagerMessageUserLogModel>();

        public UserLogEditorAdapter(FaultManagerMessage message)
        {
            Message = message;
            this.NewLogEntryMessage = string.Empty;
            LoadUserLogs();
        }

        private string _NewLogEntryMessage;
        public string NewLogEntryMessage
        {
            get { return _NewLogEntryMessage; }
            set
            {
                if (_NewLogEntryMessage != value)
                {
                    _NewLogEntryMessage = value;
                    OnPropertyChanged("NewLogEntryMessage");
                }
            }
        }

        private PPCID _ViewModelId;
        public PPCID ViewModelId
        {
            get { return _ViewModelId; }
            set
            {
                if (_ViewModelId != value)
                {
                    _ViewModelId = value;
                    OnPropertyChanged("ViewModelId");
                }
            }
        }

        /// <summary>
        /// Has no null guard, unlike the other adapters, so the message passed to the constructor
        /// or Update must not be null. Clearing first keeps repeated loads from duplicating
        /// entries.
        /// </summary>
        private void LoadUserLogs()
        {
            this.UserLogs.Clear();
            foreach (FaultManagerMessageUserLog item_to_add in Message.GetUserLog())
            {
                this.UserLogs.Add(FaultManagerMessageUserLogModel.Import(item_to_add));
            }
        }

        public ObservableCollection<FaultManagerMessageUserLogModel> UserLogs
        {
            get { return _UserLogs; }
        }

        private FaultManagerMessage Message { get; set; }

        /// <summary>
        /// Reloads the logs for the new message. NewLogEntryMessage and ViewModelId keep their
        /// current values.
        /// </summary>
        public void Update(FaultManagerMessage message)
        {
            this.Message = message;
            LoadUserLogs();
        }
    }
}
