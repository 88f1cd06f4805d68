/*
 * Backs a fault-message display by turning packets from the component model into models held in
 * four bound collections: message definitions, messages awaiting confirmation, confirmed active
 * messages and confirmed history records. DataReceivedFromComponentModel chooses what to do by
 * packet type. It rebuilds definitions before the message lists, because each message looks up its
 * definition by ID so that CheckUserFilter can hide it from users not listed there. Each user
 * action is a command that checks the component's rights and sends a command packet through the
 * communication facade. Definition edits stay local until Apply sends the whole list, and all
 * commands stay null until InitStaticProperties creates them.
 */
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Grid;
using DevExpress.Utils;
using Sydefen.Definitions;
using Sydefen.Utils.PrinterHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

using Sydefen.ComponentModel;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.FaultManagerDisplay;
using System.Windows.Input;
using System.Threading;
using Sydefen.Utils.PrinterHelper;
using System.Windows.Threading;
using System.Xml.Serialization;
using Sydefen.DataPackets;
using Sydefen.DataPackets.FaultmangerDisplayPackets;
using Sydefen.ComponentModel.Facade;
using Sydefen.Layer.Communication.Facade;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.FaultManager;
using Sydefen.Resources.FaultManagerDisplayResources;
using Sydefen.Definitions.FaultManagerDisplay;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Sydefen.ComponentModel;
using DevExpress.Xpf.Core.Commands;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions;
using Sydefen.Definitions.FaultManagerDisplay;
using DevExpress.Xpf.Grid;
using System.Collections;
using Sydefen.Resources;
using DevExpress.Data.Filtering;
using Sydefen.ComponentModel.DataSource;
using Sydefen.ComponentModel.DataSource.Parameter;
using System.Xml.Serialization;
using FaultManagerMessageStatus = Sydefen.Definitions.FaultManager.MalfunctionMessageState;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class FaultManagerDisplayViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// The four collections are readonly and exposed only through getters, so bindings always
        /// see the same instances; their contents are replaced with Clear and Add, never by
        /// swapping the collection.
        /// </summary>
        private readonly ObservableCollection<FaultManagerMessageDefinitionModel> _MessageDefinitionList = new();
        private readonly ObservableCollection<FaultManagerMessageModel> _NewList = new ObservableCollection<FaultManagerMessageModel>();
        private readonly ObservableCollection<FaultManagerMessageModel> _ActiveList = new();
        private readonly ObservableCollection<FaultManagerMessageModel> _ProcessList = new();
        private int _SelectedTabIndex;
        /// <summary>
        /// Set to true by any change to the definition list through
        /// HandleMessageDefinitionListChanged. It is cleared after Apply, after a full display
        /// packet, and when a batched definitions transfer reports Finished.
        /// </summary>
        private bool _IsMessageDefinitionChanged;
        private FaultManagerMessageDefinitionModel _SelectedItem;
        private bool _IsEnabled = true;
        private bool _NewGridControlEnabled;
        private bool _ActiveGridEnabled = true;
        private bool _HistoryGridEnabled = true;
        /// <summary>
        /// Starts as False, so settings stay off until ApplyUserRights or a grid click checks the
        /// rights.
        /// </summary>
        private DefaultBoolean _SettingsEnabled = DefaultBoolean.False;
        public ObservableCollection<FaultManagerMessageDefinitionModel> MessageDefinitionList
        {
            get { return _MessageDefinitionList; }
        }

        public ObservableCollection<FaultManagerMessageModel> NewList
        {
            get { return _NewList; }
        }

        public ObservableCollection<FaultManagerMessageModel> ActiveList
        {
            get { return _ActiveList; }
        }

        public ObservableCollection<FaultManagerMessageModel> ProcessList
        {
            get { return _ProcessList; }
        }

        public FaultManagerMessageDefinitionModel SelectedItem
        {
            get => _SelectedItem;
            set
            {
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public bool IsMessageDefinitionChanged
        {
            get { return _IsMessageDefinitionChanged; }
            set
            {
                // Property-changed is raised only on a real change, which keeps repeated sets of
                // the same value quiet for bindings.
                if (value != _IsMessageDefinitionChanged)
                {
                    _IsMessageDefinitionChanged = value;
                    OnPropertyChanged("IsMessageDefinitionChanged");
                }
                // Runs on every set, even an unchanged one, so the Apply command is told to
                // re-query CanExecute after each edit, reset or apply.
                UpdateCommands();
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                return _SelectedTabIndex;
            }
            set
            {
                _SelectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// All of these commands are null until InitStaticProperties assigns them, and Dispose sets
        /// most of them back to null.
        /// </summary>
        public DelegateCommand<Tuple<FaultManagerMessageModel, string>> ConfirmedMessageCommand { get; private set; }
        public DelegateCommand<Tuple<FaultManagerMessageModel, string, string>> AddUserLogEntryCommand { get; private set; }
        public DelegateCommand<FaultManagerMessageModel> ParkedMessageCommand { get; private set; }
        public DelegateCommand<object> RecallParkedMessagesCommand { get; private set; }
        public DelegateCommand<object> ImportMessageDefinitionsCommand { get; private set; }
        public DelegateCommand<object> ExportMessageDefinitionsCommand { get; private set; }
        public DelegateCommand<Tuple<FaultManagerMessageModel, FaultmanagerProtocolType>> PrintMessagesCommand { get; private set; }
        public DelegateCommand<Tuple<FaultManagerMessageModel, FaultmanagerProtocolType>> EmailMessagesCommand { get; private set; }
        public DelegateCommand<FaultManagerDisplayImportExportData> ExportHistoryCommand { get; private set; }
        public DelegateCommand<object> ApplyMessageDefinitionsCommand { get; private set; }
        public DelegateCommand<object> AddMessageDefinitionCommand { get; private set; }
        public DelegateCommand<SelectedRowsCollection> RemoveMessageDefinitionCommand { get; private set; }
        /// <summary>
        /// Unlike the other commands, this one and the two grid-layout commands have public
        /// setters, so outside code can replace them.
        /// </summary>
        public DelegateCommand<object> RelayCommandRefreshHistory { get; set; }

        public DelegateCommand<GridControl> SavePrintHistoryGridCommand { get; set; }
        public DelegateCommand<GridControl> RestorePrintHistoryGridCommand { get; set; }

        /// <summary>
        /// Evaluated on each read and never announced through property-changed, so a binding only
        /// picks it up when it reads the property again.
        /// </summary>
        public bool IsInEditor { get => AppFunctions.IsEditor(); }

        /// <summary>
        /// Starts false, while the active and history grid flags start true. Within this class only
        /// SetUsable changes the first two of these.
        /// </summary>
        public bool NewGridControlEnabled
        {
            get { return _NewGridControlEnabled; }
            private set
            {
                _NewGridControlEnabled = value;
                OnPropertyChanged("NewGridControlEnabled");
            }
        }

        public bool ActiveGridEnabled
        {
            get { return _ActiveGridEnabled; }
            private set
            {
                _ActiveGridEnabled = value;
                OnPropertyChanged("ActiveGridEnabled");
            }
        }

        public bool HistoryGridEnabled
        {
            get { return _HistoryGridEnabled; }
            set
            {
                _HistoryGridEnabled = value;
                OnPropertyChanged("HistoryGridEnabled");
            }
        }

        /// <summary>
        /// Uses the DevExpress tri-state DefaultBoolean rather than bool. This class only ever
        /// assigns True or False.
        /// </summary>
        public DefaultBoolean SettingsEnabled
        {
            get
            {
                return _SettingsEnabled;
            }
            set
            {
                _SettingsEnabled = value;
                OnPropertyChanged("SettingsEnabled");
            }
        }

        public override void ApplyUserRights()
        {
            base.ApplyUserRights();
            // Recomputed after the base applies its rights, using ModifiableAuthorization against
            // this component's Rights.
            SettingsEnabled = this.ModifiableAuthorization(Rights) ? DefaultBoolean.True : DefaultBoolean.False;
        }

        public FaultManagerDisplayViewModel()
        {
            _MessageDefinitionList.CollectionChanged += HandleMessageDefinitionListChanged;

            // Only client instances follow user changes, so a new login triggers a refresh request
            // that applies the new user's filter.
            if (AppFunctions.IsClient() )
            {
                // Removing before adding keeps a single subscription of this instance's handler,
                // even if the constructor logic were run twice on the same object.
                ComponentModelFacade.Singleton.OnUserChanged -= Singleton_OnUserChanged;
                ComponentModelFacade.Singleton.OnUserChanged += Singleton_OnUserChanged;
            }
        }

        /// <summary>
        /// On a user change, the view asks the model for fresh data and re-filters the cached
        /// history for the new user.
        /// </summary>
        private void Singleton_OnUserChanged()
        {
            SendRefreshRequest();
        }

        /// <summary>
        /// Every kind of change (add, remove, replace, reset) marks the definitions as edited,
        /// which includes the Clear and Add calls made while loading. Loading code therefore
        /// detaches this handler or resets the flag afterwards.
        /// </summary>
        private void HandleMessageDefinitionListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsMessageDefinitionChanged = true;
        }

        public override void Dispose()
        {
            // Both handlers are detached so that the singleton's event and the definition list no
            // longer hold references to this instance. The lists are then emptied for any bindings
            // that are still attached.
            base.Dispose();
            _MessageDefinitionList.CollectionChanged -= HandleMessageDefinitionListChanged;
            ComponentModelFacade.Singleton.OnUserChanged -= Singleton_OnUserChanged;
            _MessageDefinitionList.Clear();
            _NewList.Clear();
            _ActiveList.Clear();
            _ProcessList.Clear();

            ApplyMessageDefinitionsCommand = null;
            AddMessageDefinitionCommand = null;
            ConfirmedMessageCommand = null;
            ParkedMessageCommand = null;
            RecallParkedMessagesCommand = null;
            RemoveMessageDefinitionCommand = null;
            ExportMessageDefinitionsCommand = null;
            ImportMessageDefinitionsCommand = null;
            PrintMessagesCommand = null;
            EmailMessagesCommand = null;
            AddUserLogEntryCommand = null;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Creates every command and the dispatcher. HandleAddUserLogEntry depends on the
            // dispatcher being set here before it runs.
            ConfirmedMessageCommand = new DelegateCommand<Tuple<FaultManagerMessageModel, string>>(HandleConfirmedMessage);
            ParkedMessageCommand = new DelegateCommand<FaultManagerMessageModel>(HandleParkedMessage);
            RecallParkedMessagesCommand = new DelegateCommand<object>(HandleRecallParkedMessages);
            AddMessageDefinitionCommand = new DelegateCommand<object>(HandleAddMessageDefinition);
            RemoveMessageDefinitionCommand = new DelegateCommand<SelectedRowsCollection>(HandleRemoveMessageDefinition);
            ExportMessageDefinitionsCommand = new DelegateCommand<object>(HandleExportMessageDefinitions);
            ApplyMessageDefinitionsCommand = new DelegateCommand<object>(HandleApplyMessageDefinitions);
            ImportMessageDefinitionsCommand = new DelegateCommand<object>(HandleImportMessageDefinitions);

            ExportHistoryCommand = new DelegateCommand<FaultManagerDisplayImportExportData>(HandleExportHistory);
            PrintMessagesCommand = new DelegateCommand<Tuple<FaultManagerMessageModel, FaultmanagerProtocolType>>(HandlePrintMessage);
            EmailMessagesCommand = new DelegateCommand<Tuple<FaultManagerMessageModel, FaultmanagerProtocolType>>(HandleEmailMessage);
            AddUserLogEntryCommand = new DelegateCommand<Tuple<FaultManagerMessageModel, string, string>>(HandleAddUserLogEntry);
                
            RelayCommandRefreshHistory = new DelegateCommand<object>(HandleRefreshHistory);
            SavePrintHistoryGridCommand = new DelegateCommand<GridControl>(HandleSaveHistoryGridLayoutCommand);
            RestorePrintHistoryGridCommand = new DelegateCommand<GridControl>(HandleRestoreHistoryGridLayoutCommand);
            InitDispatcher();
            SetRightsActivationFlags();
        }
        public override void AfterLoad()
        {
            base.AfterLoad();
            // Builds a layout file path per component ID. For example, ID 12 gives "<solution
            // path>\FM_HistoryGridLayout-12.xml". Until this runs, the path is an empty string,
            // and save or restore of the history grid layout only logs the resulting error.
            _PrintHistoryGridLayoutFile = string.Format("{0}\\{1}-{2}.xml", GetSolutionPath(), PrintHistoryGridLayoutFilePrefix, ID);
            SetRightsActivationFlags();
            SetUserRightMode();
        }

        private void SetUserRightMode()
        {
        }

        private void SetModifyable(bool bModifyable)
        {
            HistoryGridEnabled = this.ModifiableAuthorization(Rights);
        }

        /// <summary>
        /// Switches the new, active and history grids on or off together from a single flag.
        /// </summary>
        private void SetUsable(bool bUsable)
        {
            NewGridControlEnabled = bUsable;
            ActiveGridEnabled = bUsable;
            HistoryGridEnabled = bUsable;
        }
        private void SetRightsActivationFlags()
        {
            // Writes the same fixed flag value into Rights on every call. It is called from both
            // InitStaticProperties and AfterLoad.
            Rights.ActivationFlags = 7;
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            return base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
        }

        /// <summary>
        /// Handles three packet kinds in order: batched definition updates, history records, and
        /// the full display packet. Any other type falls through to the display cast, yields null
        /// and is ignored. Each stage has its own try/catch, so a failure while loading definitions
        /// still lets the new and active lists load. The outer catch logs anything that escapes.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                // Batched definition transfer. SetMessageDefinitionsData uses FirstBatch and
                // Finished to clear the list at the start and to re-enable the view at the end.
                if (value is FaultManagerMessageDefinitionsChangedTCDP)
                {
                    FaultManagerMessageDefinitionsChangedTCDP mdTCDP = (FaultManagerMessageDefinitionsChangedTCDP)value;
                    if (mdTCDP != null)
                    {
                        List<DataPackets.FaultManagerMessageDefinitionPacket> defs = mdTCDP.MessageDefinitions;
                        if (mdTCDP.MessageDefinitions != null)
                        {
                            SetMessageDefinitionsData(mdTCDP.MessageDefinitions, mdTCDP.FirstBatch, mdTCDP.Finished);
                        }
                    }
                    return;
                }
                else if (value is FaultManagerHistoryDataPacket)
                {
                    // The records are cached so that SendRefreshRequest can re-filter them after a
                    // user change without waiting for new data. SetHistoryData appends to
                    // ProcessList here and does not clear it first.
                    _LastRecievedHistoryRecords = (value as FaultManagerHistoryDataPacket).HistoryRecords;
                    SetHistoryData(_LastRecievedHistoryRecords);
                    return;
                }

                // A full display packet carries visibility, definitions and both message lists.
                FaultManagerDisplayTCDP faultManagerDisplayTCDP = value as FaultManagerDisplayTCDP;
                if (faultManagerDisplayTCDP == null) return;
                SetVisibility(faultManagerDisplayTCDP.Visible);

                // The changed flag is reset, and the change handler is detached while the list is
                // rebuilt, so data coming from the model does not count as a user edit.
                IsMessageDefinitionChanged = false;
                _MessageDefinitionList.CollectionChanged -= HandleMessageDefinitionListChanged;
                try
                {
                    // The list is cleared only when the packet brings definitions. A packet
                    // without definitions keeps the current list, including any unsaved local
                    // edits outside the editor.
                    if (faultManagerDisplayTCDP.Data.MessageDefinitions != null)
                    {
                        _MessageDefinitionList.Clear();
                    }
                    // Definitions are refilled when the list is empty, or always in the editor.
                    // For example, with a packet that has definitions, the list was just cleared,
                    // so Count is 0 and it is rebuilt. In the editor with no packet definitions,
                    // defs stays empty and nothing is added.
                    if((_MessageDefinitionList.Count() == 0)|| AppFunctions.IsEditor()) 
                    {
                        List<FaultManagerMessageDefinition> defs = new List<FaultManagerMessageDefinition>();
                        if ((faultManagerDisplayTCDP != null)&& (faultManagerDisplayTCDP.Data != null)&&( faultManagerDisplayTCDP.Data.MessageDefinitions != null))
                        {
                            foreach (var mdef in faultManagerDisplayTCDP.Data.MessageDefinitions)
                            {
                                FaultManagerMessageDefinition def = DataPackets.FaultManagerMessageDefinitionConverter.GetFaultManagerMessageDefinition(mdef);
                                defs.Add(def);
                            }
                        }
                        foreach (var def in defs)
                        {
                            _MessageDefinitionList.Add(FaultManagerMessageDefinitionModel.Import(def, this));
                        }
                    }
                        
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                finally
                {
                    // The handler is reattached in finally, so edit tracking resumes even when
                    // conversion or Import throws.
                    _MessageDefinitionList.CollectionChanged += HandleMessageDefinitionListChanged;
                }

                // new FaultManagerMessages
                try
                {
                    // LoadNewsList clears ActiveList as well as NewList. Without Data, only
                    // NewList is cleared here, and ActiveList is cleared just below.
                    if (faultManagerDisplayTCDP.Data != null)
                    {
                        LoadNewsList(faultManagerDisplayTCDP.Data.FaultMessagesConfirmationPending);
                    }
                    else
                    {
                        _NewList.Clear();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                
                try
                {
                    // Cleared again before loading, so the active list is rebuilt from this packet
                    // alone, even when LoadNewsList threw before its own clear.
                    ActiveList.Clear();
                    if (faultManagerDisplayTCDP.Data != null)
                    {
                        LoadActiveList(faultManagerDisplayTCDP.Data.FaultMessagesConfirmedActive);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Data Received " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds one batch of definitions. The first batch disables the view, selects tab 4 and
        /// clears the list. Every batch appends its converted definitions. The Finished batch
        /// re-enables the view and resets the changed flag, which the Add calls had set because the
        /// change handler stays attached. A single packet can be both first and finished.
        /// </summary>
        private void SetMessageDefinitionsData(List<DataPackets.FaultManagerMessageDefinitionPacket> fmmd, bool IsFirstBatch,bool Finished)
        {
            try
            {
                // Serializes batches on _Lock, so two batches cannot interleave their Clear and
                // Add calls on the list.
                lock (_Lock)
                {
                    if (IsFirstBatch)
                    {
                        IsEnabled = false;
                        OnPropertyChanged("IsEnabled");
                        SelectedTabIndex = 4;
                        MessageDefinitionList.Clear();
                    }

                    // All packets in the batch are converted before any is added. A conversion
                    // error therefore adds nothing from this batch, and the catch only logs it.
                    List<FaultManagerMessageDefinition> defs = new List<FaultManagerMessageDefinition>();
                    foreach (var mdef in fmmd)
                    {
                        FaultManagerMessageDefinition def = DataPackets.FaultManagerMessageDefinitionConverter.GetFaultManagerMessageDefinition(mdef);
                        defs.Add(def);
                    }
                    foreach (var def in defs)
                    {
                        MessageDefinitionList.Add(FaultManagerMessageDefinitionModel.Import(def, this));
                    }

                    if (Finished)
                    {
                        // Within this class, this is the only place that sets IsEnabled back to
                        // true after HandleApplyMessageDefinitions disabled it.
                        IsEnabled = true;
                        SelectedTabIndex = 4;
                        IsMessageDefinitionChanged = false;
                    }

                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Decides whether the logged-in user may see messages of a definition. It returns true in
        /// the editor, for a missing definition, for a definition with no selected users, for an
        /// unknown user name, and on any exception. Otherwise it returns true only when the user
        /// name occurs in the definition's Users string.
        /// </summary>
        private bool CheckUserFilter(FaultManagerMessageDefinitionModel definition)
        {
            bool Res = false;
            try
            {
                if (AppFunctions.IsEditor())
                {
                    return true;
                }
                if (definition == null)
                {
                    return true;
                }
                if (definition.SelectedUsers.Count == 0)
                {
                    return true;
                }
                string UserName = GetLoggedInUserInfo().Name;
                if (UserName == null)
                {
                    return true;
                }
                // The name "Gast" is mapped to "Guest" both here and in the Users string below, so
                // either spelling on either side matches. For example, a login of "Gast" against a
                // Users string containing "Gast" compares "Guest" with "Guest".
                if (UserName.Equals("Gast"))
                {
                    UserName = "Guest";
                }
                string users = definition.SelectedUsers.Users.Replace("Gast", "Guest");
                // This is a substring test on the combined Users string, not a comparison against
                // separate entries.
                if (users.Contains(UserName))
                {
                    Res = true;
                }
            }
            catch (Exception ex)
            {
                // On error the message stays visible rather than hidden.
                Res = true;
                SimpleTrace.Error(ex.ToString());
            }
            return Res;
        }

        /// <summary>
        /// Rebuilds NewList from the pending-confirmation packets and clears ActiveList. If a
        /// visible message appears that was not in NewList before, it switches to tab 0.
        /// </summary>
        private void LoadNewsList(SortedList<long, DataPackets.FaultManagerMessagePacket> FaultMessagesConfirmationPending)
        {
            try
            {

                // The DBIDs are captured before clearing, so that newly arrived messages can be
                // told apart from ones that were already listed.
                List<long> IDs = NewList.Select(n => n.DBID).ToList();
                NewList.Clear();
                ActiveList.Clear();

                // The keys are copied from a SortedList, so no duplicates can occur and messages
                // are added in ascending key order.
                SortedList<long, FaultManagerMessage> messages = new SortedList<long, FaultManagerMessage>();
                if (FaultMessagesConfirmationPending != null)
                {
                    foreach (var item in FaultMessagesConfirmationPending)
                    {
                        DataPackets.FaultManagerMessagePacket message = item.Value;
                        FaultManagerMessage fmg = DataPackets.FaultManagerMessageConverter.GetFaultManagerMessage(message);
                        messages.Add(item.Key, fmg);
                    }
                }

                foreach (var message in messages)
                {
                    // Definition IDs are compared as strings against DefinitionId. When nothing
                    // matches, definition is null, CheckUserFilter lets the message through, and
                    // Import receives null.
                    var definition = _MessageDefinitionList.FirstOrDefault(x => x.ID.ToString() == message.Value.DefinitionId);
                    if (CheckUserFilter(definition))
                    {
                        FaultManagerMessageModel n = FaultManagerMessageModel.Import(message.Value, definition);

                        NewList.Add(n);

                        // For example, if the previous IDs were {5, 7} and the incoming messages
                        // are {5, 7, 9}, message 9 selects tab 0. If the incoming messages are
                        // only {5}, the tab stays as it is.
                        if (!IDs.Contains(message.Value.DBID))
                        {
                            SelectedTabIndex = 0;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Appends the confirmed active messages that pass the user filter. The caller clears
        /// ActiveList first.
        /// </summary>
        private void LoadActiveList(SortedList<long, DataPackets.FaultManagerMessagePacket> FaultMessagesConfirmedActive)
        {
            try
            {

                SortedList<long, FaultManagerMessage> messages = new SortedList<long, FaultManagerMessage>();
                if (FaultMessagesConfirmedActive != null)
                {
                    foreach (var item in FaultMessagesConfirmedActive)
                    {
                        DataPackets.FaultManagerMessagePacket message = item.Value;
                        FaultManagerMessage fmg = DataPackets.FaultManagerMessageConverter.GetFaultManagerMessage(message);
                        messages.Add(item.Key, fmg);

                    }
                }

                foreach (var message in messages)
                {
                    var definition = _MessageDefinitionList.FirstOrDefault(x => x.ID.ToString() == message.Value.DefinitionId);
                    if (CheckUserFilter(definition))
                    {
                        FaultManagerMessageModel n = FaultManagerMessageModel.Import(message.Value, definition);

                        ActiveList.Add(n);
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns false only when the definition does not have all users selected and the
        /// logged-in user's entry exists with Selected false. Every other case, including an
        /// exception, returns true.
        /// </summary>
        private bool CheckUserFilter_Old(FaultManagerMessageDefinitionModel definition)
        {
            bool Res = true;
            try
            {
                if (!definition.SelectedUsers.AllUsersSelected())
                {
                    string UserName = GetLoggedInUserInfo().Name;
                    foreach (var user in definition.SelectedUsers)
                    {
                        if (user.UserName.Equals(UserName))
                        {
                            if (user.Selected == false)
                            {
                                Res = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return Res;
        }

        /// <summary>
        /// Converts history records and appends to ProcessList only those whose finish was
        /// confirmed and that pass the user filter. It does not clear ProcessList. A null
        /// HistoryList throws at the foreach and is left to the caller's catch.
        /// </summary>
        private void SetHistoryData(SortedList<long, DataPackets.FaultManagerDBRecordPacket> HistoryList)
        {
            SortedList<long, FaultManagerDBRecord> messages = new SortedList<long, FaultManagerDBRecord>();
            foreach (var item in HistoryList)
            {
                DataPackets.FaultManagerDBRecordPacket message = item.Value;
                FaultManagerDBRecord r = DataPackets.FaultManagerDBRecordConverter.GetFaultManagerDBRecord(message);
                messages.Add(item.Key, r);
            }

            if (messages != null)
            {
                // A record counts as finished only when FinishConfirmedTimeStamp differs from
                // NULL_DATE_TIME and has non-zero ticks, so both empty markers are excluded.
                foreach (var message in messages.Where(m => m.Value.FinishConfirmedTimeStamp != FaultManagerMisc.NULL_DATE_TIME && m.Value.FinishConfirmedTimeStamp.Ticks != 0))
                {
                    var definition = _MessageDefinitionList.FirstOrDefault(x => x.ID.ToString() == message.Value.DefinitionId);
                    if (CheckUserFilter(definition))
                    {
                        FaultManagerMessageModel n = FaultManagerMessageModel.Import(message.Value, definition);
                        ProcessList.Add(n);
                    }
                }
            }
        }

        private bool FilterProcessList(FaultManagerMessageModel message)
        {
            // Bit test on MessageState. For example, a state that combines Confirmed with other
            // flags passes, because masking it with Confirmed leaves exactly Confirmed.
            return (message.MessageState & FaultManagerMessageStatus.Confirmed) == FaultManagerMessageStatus.Confirmed;
        }

        private bool FilterActiveList(FaultManagerMessageModel message)
        {
            return message.IsParked;
        }

        /// <summary>
        /// Writes the grid layout to the per-ID file set in AfterLoad. A null grid is ignored, and
        /// I/O errors are only logged.
        /// </summary>
        private void HandleSaveHistoryGridLayoutCommand(GridControl gridControl)
        {
            try
            {
                if (gridControl == null) return;
                gridControl.SaveLayoutToXml(_PrintHistoryGridLayoutFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return;
        }

        private void HandleRestoreHistoryGridLayoutCommand(GridControl gridControl)
        {
            try
            {
                if (gridControl == null) return;
                gridControl.RestoreLayoutFromXml(_PrintHistoryGridLayoutFile);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return;
        }

        /// <summary>
        /// Sends the message and protocol type for mailing to the model, but only with the usable
        /// right. Item1 is converted with Export before sending.
        /// </summary>
        private void HandleEmailMessage(Tuple<FaultManagerMessageModel, FaultmanagerProtocolType> model)
        {
            try
            {
                if(HasUsableRight(Rights))
                {
                    FaultManagerDisplayPrintMailData data = new FaultManagerDisplayPrintMailData();
                    data.message = FaultManagerMessageModel.Export(model.Item1);
                    data.protocolType = model.Item2;
                    DataPackets.FaultManagerDisplaySendMessageCommandPacket fmmp = new DataPackets.FaultManagerDisplaySendMessageCommandPacket() { ID = this.ID, data = data };
                    LayerCommunicationFacade.Singleton.SendCommandToModel(fmmp);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Send message " + ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as HandleEmailMessage, using a print command packet.
        /// </summary>
        private void HandlePrintMessage(Tuple<FaultManagerMessageModel, FaultmanagerProtocolType> parameterTuple)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    FaultManagerDisplayPrintMailData data = new FaultManagerDisplayPrintMailData();
                    data.message = FaultManagerMessageModel.Export(parameterTuple.Item1);
                    data.protocolType = parameterTuple.Item2;
                    DataPackets.FaultManagerDisplayPrintMessageCommandPacket fmmp = new DataPackets.FaultManagerDisplayPrintMessageCommandPacket() { ID = this.ID, data = data };
                    LayerCommunicationFacade.Singleton.SendCommandToModel(fmmp);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Print message " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds a blank definition locally only. The change handler marks the list as edited, and
        /// nothing reaches the model until Apply.
        /// </summary>
        private void HandleAddMessageDefinition(object data)
        {
            try
            {
                PrinterHelper.Refresh();
                FaultManagerMessageDefinition newDefinition = new Sydefen.Definitions.FaultManager.FaultManagerMessageDefinition();
                _MessageDefinitionList.Add(FaultManagerMessageDefinitionModel.Import(newDefinition, this));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Add message " + ex.ToString());
            }
        }

        private void HandleRemoveMessageDefinition(SelectedRowsCollection rows)
        {
            try
            {
                // The selected rows are copied to a list before any removal, so removing rows does
                // not alter the sequence being iterated. Rows that are not definitions are skipped
                // by OfType.
                var definitions = rows.OfType<FaultManagerMessageDefinitionModel>().ToList();
                foreach (FaultManagerMessageDefinitionModel definition in definitions)
                    _MessageDefinitionList.Remove(definition);
                UpdateCommands();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Remove message " + ex.ToString());
            }
        }

        /// <summary>
        /// Item1 is the message, whose DBID identifies it to the model, and Item2 is the confirming
        /// user. The packet ID is the component ID.
        /// </summary>
        private void HandleConfirmedMessage(Tuple<FaultManagerMessageModel, string> param)
        {
            try
            {
                if(HasUsableRight(Rights))
                {
                    DataPackets.FaultManagerDisplayMessageConfirmedCommandPacket fmmp = new DataPackets.FaultManagerDisplayMessageConfirmedCommandPacket() {
                        data = new FaultManagerDisplayMessageConfirmData { ID = param.Item1.DBID, User = param.Item2 }};
                    fmmp.ID = this.ID;

                    LayerCommunicationFacade.Singleton.SendCommandToModel(fmmp);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: MessageConfirmed " + ex.ToString());
            }
        }

        private void HandleParkedMessage(FaultManagerMessageModel message)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    // ParkTime is cast directly to the parking-period enum, so its numeric value
                    // must match one of that enum's members.
                    FaultManagerDisplayMessageParkData data = new FaultManagerDisplayMessageParkData() { ID = message.DBID, ParkingTime = ((MalfunctionMessageParkingPeriods)message.ParkTime) };
                    DataPackets.FaultManagerDisplayMessageParkedCommandPacket command = new DataPackets.FaultManagerDisplayMessageParkedCommandPacket() { data = data };
                    command.ID = this.ID;

                    LayerCommunicationFacade.Singleton.SendCommandToModel(command);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: MessageParked " + ex.ToString());
            }
        }

        /// <summary>
        /// Asks the model to recall all parked messages for this component. No message parameter is
        /// needed.
        /// </summary>
        private void HandleRecallParkedMessages(object data)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    DataPackets.FaultManagerDisplayRecalParkedMessagesCommandPacket command = new DataPackets.FaultManagerDisplayRecalParkedMessagesCommandPacket() { ID = this.ID };
                    LayerCommunicationFacade.Singleton.SendCommandToModel(command);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Recall Parked Messages " + ex.ToString());
            }
        }

        /// <summary>
        /// Only the chosen path is sent with the usable right; the model side performs the export.
        /// Cancelling the dialog sends nothing.
        /// </summary>
        private void HandleExportMessageDefinitions(object data)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Filter = "XML (*.xml)|*.xml| (*.*)|*.*";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (saveFileDialog1.FileName != null)
                        {
                            FaultManagerDisplayImportExportData importExportData = new FaultManagerDisplayImportExportData();
                            importExportData.Path = saveFileDialog1.FileName;

                            DataPackets.FaultManagerDisplayExportMessageDefinitionsCommandPacket cmd =
                                new DataPackets.FaultManagerDisplayExportMessageDefinitionsCommandPacket()
                                { ID = this.ID, data = importExportData };
                            LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Export Message Definitions " + ex.ToString());
            }
        }

        private void HandleImportMessageDefinitions(object data)
        {
            try
            {
                // Import requires the modifiable right, while export needs only the usable right.
                // Only the path is sent, and the definitions come back through definition packets.
                if (HasModifyableRight(Rights))
                {
                    OpenFileDialog openFileDialog1 = new OpenFileDialog();
                    openFileDialog1.Filter = "XML (*.xml)|*.xml| (*.*)|*.*";
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (openFileDialog1.FileName != null)
                        {
                            FaultManagerDisplayImportExportData importExportData = new FaultManagerDisplayImportExportData();
                            importExportData.Path = openFileDialog1.FileName;

                            DataPackets.FaultManagerDisplayImportMessageDefinitionsCommandPacket cmd = new DataPackets.FaultManagerDisplayImportMessageDefinitionsCommandPacket() { ID = this.ID, data = importExportData };
                            LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Import Message Definitions " + ex.ToString());
            }
        }

        /// <summary>
        /// The target path comes from the command parameter, not from a dialog.
        /// </summary>
        private void HandleExportHistory(FaultManagerDisplayImportExportData data)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    DataPackets.FaultManagerDisplayExportHistoryCommandPacket cmd = new DataPackets.FaultManagerDisplayExportHistoryCommandPacket() { ID = this.ID, data = data };
                    LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Export Message history " + ex.ToString());
            }
        }

        /// <summary>
        /// With the modifiable right and every definition free of errors, this exports each model,
        /// converts it to a packet in list order, and sends the whole list at once. Afterwards it
        /// clears the changed flag and disables the view until a Finished definitions batch
        /// arrives.
        /// </summary>
        private void HandleApplyMessageDefinitions(object sender)
        {
            try
            {
                if (HasModifyableRight(Rights))
                {
                    if (!HandleApplyMessageDefinitionCanExecute(sender))
                    {
                        return;
                    }
                    List<FaultManagerMessageDefinition> defs;
                    defs = MessageDefinitionList.Select(def => def.Export()).ToList();
                    List<DataPackets.FaultManagerMessageDefinitionPacket> defspacket = new List<DataPackets.FaultManagerMessageDefinitionPacket>();

                    foreach (var mdef in defs)
                    {
                        var def = DataPackets.FaultManagerMessageDefinitionConverter.GetFaultManagerMessageDefinitionPacket(mdef);
                        defspacket.Add(def);
                    }
                    DataPackets.FaultManagerDisplayApplyMessageDefinitionsCommandPacket cmd = new DataPackets.FaultManagerDisplayApplyMessageDefinitionsCommandPacket() { ID = this.ID, data = defspacket };
                    LayerCommunicationFacade.Singleton.SendCommandToModel(cmd);

                    IsMessageDefinitionChanged = false;
                    IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Apply Message " + ex.ToString());
            }
        }

        /// <summary>
        /// The list may be sent only if every definition's Error is null or empty. An empty list
        /// passes, because All over no items is true.
        /// </summary>
        private bool HandleApplyMessageDefinitionCanExecute(object arg)
        {
            if (MessageDefinitionList == null)
            {
                return false;
            }

            bool res = MessageDefinitionList.All(md => String.IsNullOrEmpty(md.Error));
            return res;
        }

        /// <summary>
        /// ProcessList is cleared before the request, because the history packet that answers it is
        /// appended by SetHistoryData.
        /// </summary>
        private void HandleRefreshHistory(object param)
        {
            try
            {
                ProcessList.Clear();
                LayerCommunicationFacade.Singleton.SendCommandToModel(new DataPackets.FaultManagerHistoryWpfClientCmdPacket(ID));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void InitDispatcher()
        {
            // The WPF application's dispatcher is used when one exists, and the facade's
            // dispatcher otherwise.
            if (System.Windows.Application.Current == null)
                dispatcher = ComponentModelFacade.Singleton.dispatcher;
            else
                dispatcher = System.Windows.Application.Current.Dispatcher;
        }

        /// <summary>
        /// Adds a timestamped user log entry to a message. Item1 is the message, Item2 is the entry
        /// text and Item3 is its display name, which may be null. Nothing is sent when the message
        /// or the text is null.
        /// </summary>
        private void HandleAddUserLogEntry(Tuple<FaultManagerMessageModel, string, string> param)
        {
            try
            {
                if (HasUsableRight(Rights))
                {
                    // Tuple: Message Indentifier, new entry, new entry displayname

                    if (param.Item1 == null || param.Item2 == null) return;
                    String newEntry = param.Item2;
                    String newEntryDisplayName = param.Item3;

                    FaultManagerDisplayAddUserLogEntryData data = new FaultManagerDisplayAddUserLogEntryData();
                    data.NewEntry = new FaultManagerMessageUserLog(newEntryDisplayName, newEntry, DateTime.Now);
                    data.MessageDbId = param.Item1.DBID;
                    // A message with a HistoryMessageName counts as a history entry. This is sent
                    // in the packet and also triggers a refresh.
                    bool isHistoryEntry = !String.IsNullOrEmpty(param.Item1.HistoryMessageName);
                    DataPackets.FaultManagerDisplayAddUserLogEntryCommandPacket packet = new DataPackets.FaultManagerDisplayAddUserLogEntryCommandPacket() { data = data };
                    packet.ID = ID;
                    packet.IsHistoryEntry = isHistoryEntry;

                    LayerCommunicationFacade.Singleton.SendCommandToModel(packet);

                    if (isHistoryEntry)
                    {
                        // Waits 500 ms on a pool thread, then runs HandleRefreshHistory through
                        // the dispatcher, so the bound ProcessList is cleared on the dispatcher's
                        // thread.
                        Task refreshTask = Task.Factory.StartNew(() => {
                            Thread.Sleep(500);
                            dispatcher.Invoke(new Action(() => {
                                HandleRefreshHistory(null);
                            }));
                        } );
                    }
                }
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The null check covers calls made before InitStaticProperties or after Dispose, when the
        /// command does not exist.
        /// </summary>
        private void UpdateCommands()
        {
            if (ApplyMessageDefinitionsCommand != null)
            {
                ApplyMessageDefinitionsCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Requests fresh display data and immediately rebuilds ProcessList from the cached history
        /// under the current user's filter. Before any history has arrived, the cache is null, and
        /// SetHistoryData throws into the DebugError log after the list was already cleared.
        /// </summary>
        private void SendRefreshRequest()
        {
            try
            {
                FaultManagerViewRefreshCommandPacket CmdPacket = new FaultManagerViewRefreshCommandPacket(ID);
                SendCommandToModel(CmdPacket);
                ProcessList.Clear();
                SetHistoryData(_LastRecievedHistoryRecords);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// SettingsEnabled is re-evaluated from HasModifyableRight on every left click in the grid.
        /// </summary>
        public void GridControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HasModifyableRight(Rights))
                {
                    SettingsEnabled = DefaultBoolean.True;
                }
                else
                {
                    SettingsEnabled = DefaultBoolean.False;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

            }
        }



        #region fields
        private const string PrintHistoryGridLayoutFilePrefix = "FM_HistoryGridLayout";
        /// <summary>
        /// Guards SetMessageDefinitionsData, so definition batches are applied one at a time.
        /// </summary>
        private readonly object _Lock = new();
        /// <summary>
        /// Empty until AfterLoad builds the per-ID path.
        /// </summary>
        private string _PrintHistoryGridLayoutFile = string.Empty;
        /// <summary>
        /// The last history received, used by SendRefreshRequest. It is null until the first
        /// history packet arrives.
        /// </summary>
        private SortedList<long, DataPackets.FaultManagerDBRecordPacket> _LastRecievedHistoryRecords;

        private DataPackets.FaultManagerDisplayTCDP _LastReceivedDisplayDataPacket;

        private SortedList<long, DataPackets.FaultManagerMessagePacket> _LastReceivedConfirmationPending;

        private SortedList<long, DataPackets.FaultManagerMessagePacket> _LastReceivedConfirmedActive;
        #endregion

        #region private members
        /// <summary>
        /// Set by InitDispatcher and used to marshal the delayed history refresh back from the pool
        /// thread.
        /// </summary>
        private Dispatcher dispatcher;
        private bool ServerRefreshVersion = false;
        #endregion
    }
}
