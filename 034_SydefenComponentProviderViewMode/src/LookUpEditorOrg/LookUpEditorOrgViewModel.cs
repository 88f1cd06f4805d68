/*
 * Drives a selection list by turning view commands into packets for the component model, and by
 * applying packets from the model to the list's table, display column, selected index and busy
 * state. The list comes from one of three sources: a server table, CYTEZA interface results, or
 * the local component list built when SearchComponentMode is on. In search mode, incoming packets
 * change only visibility. The Parameter field links the handlers: selecting or sending a row
 * stores the row's last column there, and the discover command sends that value. Text is built one
 * character at a time by model commands and is sent when a tag value is read.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.LookupEditor;
using Sydefen.Definitions;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Timers;

namespace Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg
{
    /// <summary>
    /// Selection list view model. Rows come from the server, from CYTEZA discovery or from the
    /// project's component list; the last column of a row holds the value that is sent back.
    /// </summary>
    public class LookUpEditorOrgViewModel : SydefenVisibleComponentViewModel
    {
        #region fields

        private string _DisplayMember = string.Empty;
        private DataTable _DataSource;
        private DataRowView _SelectedItem;
        private int _SelectedIndex;
        private bool _IsEnabled = true;
        private string _Text = string.Empty;
        private bool _IsBusy;
        /// <summary>
        /// One-shot fallback for file uploads. If no data packet arrives first, it clears IsBusy;
        /// DataReceivedFromComponentModel stops it in its finally block.
        /// </summary>
        private Timer BusyTimer = new System.Timers.Timer();
        /// <summary>
        /// Value of the most recently chosen row, taken from its last column. CYTEZA discovery sends
        /// it as its parameter.
        /// </summary>
        object Parameter;

        #endregion

        #region properties

        /// <summary>
        /// These commands are null until InitStaticProperties creates them.
        /// </summary>
        public DelegateCommand<object> SendValueCommand { get; set; }
        public DelegateCommand<object> SelectValueCommand { get; set; }
        public DelegateCommand<object[]> AddNewRecordCommand { get; set; }
        public DelegateCommand<object> SelectedChangedCommand { get; set; }
        public DelegateCommand<object> DiscoverCytezaInterfacesCommand { get; set; }

        public DataTable DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                OnPropertyChanged("DataSource");
            }
        }

        /// <summary>
        /// The SelectedItem and SelectedIndex setters raise no change notification. Every
        /// assignment to SelectedIndex below is followed by an explicit
        /// OnPropertyChanged("SelectedIndex"), and any new assignment needs the same call or the
        /// view will not follow it.
        /// </summary>
        public DataRowView SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
            }
        }

        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                _SelectedIndex = value; 
            }
        }

        public string DisplayMember
        {
            get { return _DisplayMember; }
            set
            {
                _DisplayMember = value;
                OnPropertyChanged("DisplayMember");
            }
        }

        /// <summary>
        /// Set from the user's rights in ApplyUserRights.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by CYTEZA discovery and file upload. It is cleared in the finally block of
        /// DataReceivedFromComponentModel, or by BusyTimer after an upload.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by the property registered with AddProperty under the same name. Of the four
        /// registered properties, only this setter raises OnPropertyChanged.
        /// </summary>
        public bool SearchComponentMode
        {
            get { return (bool)GetValue(); }
            set
            {
                SetValue(nameof(SearchComponentMode), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read only when the search list is built. Changing it through TriggerValue does not
        /// rebuild the list; the filter applies the next time SetSearchModeDataSource runs
        /// (AfterLoad, SimulationOn or switching search mode on).
        /// </summary>
        public string ComponentFilter
        {
            get { return (string)GetValue(); }
            set { SetValue(nameof(ComponentFilter), value); }
        }

        /// <summary>
        /// Defaults to true, and TriggerValue turns any non-bool value into true.
        /// </summary>
        public bool ShowAddNewDialog
        {
            get { return (bool)GetValue(); }
            set { SetValue(nameof(ShowAddNewDialog), value); }
        }

        public bool CytezaDiscoveryMode
        {
            get { return (bool)GetValue(); }
            set { SetValue(nameof(CytezaDiscoveryMode), value); }
        }

        #endregion

        #region initialize

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Commands are created before the properties are registered and the timer is
            // configured, so the view can bind them once setup returns.
            SendValueCommand = new DelegateCommand<object>(HandleSendValueCommand);
            AddNewRecordCommand = new DelegateCommand<object[]>(HandleAddNewRecordCommand);
            SelectedChangedCommand = new DelegateCommand<object>(HandleSelectedChangeCommand);
            DiscoverCytezaInterfacesCommand = new DelegateCommand<object>(HandleDiscoverCytezaInterfacesCommand);
            SelectValueCommand = new DelegateCommand<object>(HandleSelectValueCommand);
            // Defaults: search mode off, an empty filter (which keeps every component) and the
            // add-new dialog on.
            AddProperty(nameof(SearchComponentMode), typeof(bool), 0, false);
            AddProperty(nameof(ComponentFilter), typeof(string), 0, string.Empty);
            AddProperty(nameof(ShowAddNewDialog), typeof(bool), 0, true);
            // The CYTEZA discovery switch defaults to off. The discover command does nothing until it
            // is set.
            AddProperty(nameof(CytezaDiscoveryMode), typeof(bool), 512, false);
            // Rights flags are set here and again in AfterLoad.
            SetRightsActivationFlags();
            InitTimer();
        }

        #endregion

        #region timer

        private void InitTimer()
        {
            // With AutoReset off the timer fires once per Start; 60000 ms is one minute.
            BusyTimer.AutoReset = false;
            BusyTimer.Interval = 60000;
            // Removing the handler before adding it keeps a single subscription even if InitTimer
            // runs more than once.
            BusyTimer.Elapsed -= BusyTimer_Elapsed;
            BusyTimer.Elapsed += BusyTimer_Elapsed;
        }

        private void BusyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread when no
            // SynchronizingObject is set, so this PropertyChanged is raised off the UI thread.
            IsBusy = false;
        }

        #endregion

        #region command handler SydefenComponentView to SydefenComponentModel

        private void HandleAddNewRecordCommand(object[] NewRecord)
        {
            try
            {
                // New records go out as a data packet straight through the communication layer,
                // not as a command packet through SendCommandToModel. The values keep the order
                // the view supplies.
                LookupEditorDataPacket Packet = new LookupEditorDataPacket(this.ID);
                Packet.NewRecord = NewRecord;

                LayerCommunicationFacade.Singleton.SendDataToModel(Packet);
            }
            catch (Exception e)
            {
                // On failure the error is logged and nothing is sent.
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Asks the model to search for CYTEZA interfaces, sending the last chosen value. The reply
        /// comes back as a CytezaInterfacesDataPacket, which clears IsBusy.
        /// </summary>
        private void HandleDiscoverCytezaInterfacesCommand(object param)
        {
            try
            {
                // Ignored unless CytezaDiscoveryMode is on, so IsBusy is never set in that case.
                if (!CytezaDiscoveryMode) return;
                // Unlike the upload path, no timer is started here, so IsBusy stays set until the
                // next data packet reaches the finally block in DataReceivedFromComponentModel.
                IsBusy = true;
                LookupEditorCommandPacket CommandPacket = new LookupEditorCommandPacket(this.ID);
                CommandPacket.Action = LookUpEditorAction.SearchCytezaInterface;
                // May be null if no row has been selected, sent or loaded yet.
                CommandPacket.Parameter = Parameter;
                SendCommandToModel(CommandPacket);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void HandleSelectedChangeCommand(object Param)
        {
            try
            {
                // Any other argument, including null, leaves Parameter unchanged.
                if (Param is DataRowView DVData)
                {
                    // Nothing is sent here; the stored value only prepares a later discovery. For
                    // a row ("Pump", "Hall 1", 42), Parameter becomes 42.
                    if (DVData.Row != null && DVData.Row.ItemArray.Any())
                    {
                        Parameter = DVData.Row.ItemArray[DVData.Row.ItemArray.Count() - 1];
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void HandleSendValueCommand(object Param)
        {
            try
            {
                if (Param is DataRowView DVData)
                {
                    // The column index comes from the current DataSource, not from the row's own
                    // table. For a three-column table the value is Row[2].
                    Parameter = DVData.Row[DataSource.Columns.Count - 1];
                    // Storing the value in Parameter as well means a later discovery sends the
                    // same value.
                    TriggerSendValue(Parameter);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void TriggerSendValue(object Parameter)
        {
            LookupEditorCommandPacket CommandPacket = new LookupEditorCommandPacket(this.ID);
            CommandPacket.Action = LookUpEditorAction.Send;
            CommandPacket.Parameter = Parameter;
            SendCommandToModel(CommandPacket);
        }

        private void HandleSelectValueCommand(object Param)
        {
            try
            {
                // Only string arguments are handled; anything else sends nothing.
                if (Param is string str)
                {
                    Parameter = str;
                    TriggerSelectValue(Parameter);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
        private void TriggerSelectValue(object Parameter)
        {
            LookupEditorCommandPacket CommandPacket = new LookupEditorCommandPacket(this.ID);
            // Uses the SendSelection action, whereas a row chosen from the list goes out as Send.
            CommandPacket.Action = LookUpEditorAction.SendSelection;
            CommandPacket.Parameter = Parameter;
            SendCommandToModel(CommandPacket);
        }
        #endregion

        #region load data

        public override void AfterLoad()
        {
            base.AfterLoad();
            // The flags are applied again after the base load has run.
            SetRightsActivationFlags();
            // The component list is local, so it is rebuilt here rather than waiting for the
            // server.
            if (SearchComponentMode)
            {
                SetSearchModeDataSource();
            }
        }

        #endregion

        /// <summary>
        /// Visibility is applied for every packet. In search mode the list belongs to the component
        /// search, so server tables, selections and CYTEZA results are ignored.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            // Runs before the search-mode check so visibility follows every packet.
            SetVisibility(value.Visible);

            // This return comes before the try block, so the finally below does not run, and
            // IsBusy and BusyTimer keep their state.
            if (SearchComponentMode) return;

            try
            {
                // CYTEZA results replace the whole list with a Type/Name table that shows the Name
                // column.
                if (value is CytezaInterfacesDataPacket kn)
                {
                    CytezaInterfacesDataPacket cytezaList = value as CytezaInterfacesDataPacket;

                    DataTable dataTable = new DataTable();
                    dataTable.Clear();
                    dataTable.Columns.Add(new DataColumn()
                    {
                        ColumnName = "Type",
                        DataType = typeof(string)
                    });
                    dataTable.Columns.Add(new DataColumn()
                    {
                        ColumnName = "Name",
                        DataType = typeof(string)
                    });

                    // Name is the last column, so selecting one of these rows later makes
                    // Parameter the interface's display name.
                    foreach (CytezaInterface Item in cytezaList.CytezaInterfaceList)
                    {
                        dataTable.Rows.Add(new object[] { Item.ConnectorType, Item.DisplayName });
                    }

                    this.DataSource = dataTable;
                    this.DisplayMember = dataTable.Columns[1].ColumnName;
                }
                else if (value is LookupEditorDataPacket dataPacket)
                {
                    // A NewDataSource packet with a null table leaves the current list in place.
                    if (dataPacket.ActionFromServer.Equals(LookupDataPacketAction.NewDataSource))
                    {
                        if (dataPacket.DataSource != null)
                        {
                            this.DataSource = dataPacket.DataSource;
                            // The display column is the second column when there are at least two,
                            // otherwise the only column. A table with columns Id, Label and Value
                            // shows Label.
                            if (dataPacket.DataSource.Columns.Count > 1)
                            {
                                this.DisplayMember = dataPacket.DataSource.Columns[1].ColumnName;
                            }
                            else if (dataPacket.DataSource.Columns.Count > 0)
                            {
                                this.DisplayMember = dataPacket.DataSource.Columns[0].ColumnName;
                                if (DataSource.Rows.Count > 0)
                                {
                                    Parameter = DataSource.Rows[DataSource.Rows.Count - 1];
                                }
                            }

                            // Parameter defaults to the first row's last column, replacing
                            // anything stored in the single-column branch. For rows (1, "Red", 10)
                            // and (2, "Blue", 20), Parameter becomes 10.
                            if (DataSource.Rows.Count > 0)
                            {
                                Parameter = DataSource.Rows[0].ItemArray[DataSource.Rows[0].ItemArray.Count() - 1];
                            }

                            if (!string.IsNullOrEmpty(dataPacket.SelectedValue))
                            {
                                // The loop does not stop at a match, so the last matching row
                                // wins. With last-column values "A", "B", "A" and SelectedValue
                                // "A", SelectedIndex ends at 2.
                                for (int i = 0; i < DataSource.Rows.Count; i++)
                                {
                                    if (string.Equals(Convert.ToString(DataSource.Rows[i].ItemArray[DataSource.Rows[i].ItemArray.Count() - 1]), dataPacket.SelectedValue))
                                    {
                                        this.SelectedIndex = i;
                                        this.OnPropertyChanged("SelectedIndex");
                                    }
                                }
                            }
                        }
                    }

                    if (dataPacket.ActionFromServer.Equals(LookupDataPacketAction.MovedAndResolved))
                    {
                        // The packet's index is shifted down by one: 3 selects row 2, and 0 gives
                        // -1.
                        this.SelectedIndex = dataPacket.SelectedIndex - 1;
                        this.OnPropertyChanged("SelectedIndex");
                    }

                    if (dataPacket.ActionFromServer.Equals(LookupDataPacketAction.Changed))
                    {
                        // A return inside the try block still runs the finally block, so IsBusy is
                        // cleared and the timer stopped.
                        if (string.IsNullOrEmpty(dataPacket.SelectedItem)) return;

                        if (this.DataSource != null)
                        {
                            for (int i = 0; i < this.DataSource.Rows.Count; i++)
                            {
                                // Matches the last column's text exactly, using the table's column
                                // count. As in the other loops, the last matching row wins.
                                if (this.DataSource?.Columns?.Count > 0 &&
                                    this.DataSource.Rows[i].ItemArray[this.DataSource.Columns.Count - 1].ToString().Equals(dataPacket.SelectedItem))
                                {
                                    this.SelectedIndex = i;
                                    this.OnPropertyChanged("SelectedIndex");
                                }
                            }
                        }
                    }

                    if (dataPacket.ActionFromServer.Equals(LookupDataPacketAction.SelectedValue))
                    {
                        if (!string.IsNullOrEmpty(dataPacket.SelectedValue))
                        {
                            // Same matching rule as for NewDataSource, applied to the list already
                            // loaded.
                            for (int i = 0; i < DataSource.Rows.Count; i++)
                            {
                                if (string.Equals(Convert.ToString(DataSource.Rows[i].ItemArray[DataSource.Rows[i].ItemArray.Count() - 1]), dataPacket.SelectedValue))
                                {
                                    this.SelectedIndex = i;
                                    this.OnPropertyChanged("SelectedIndex");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                // Runs for every packet handled outside search mode, including packets of other
                // types. This ends both discovery and upload waits.
                IsBusy = false;
                BusyTimer.Stop();
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            try
            {
                if (value is LookupEditorCommandPacket commandPacket)
                {
                    // Each action edits or uses Text; unknown actions are ignored.
                    if (commandPacket.Action.Equals(LookUpEditorAction.ValueFromTagWasRead))
                    {
                        // Sends the typed text as the Send value instead of a row's last column,
                        // and does not update Parameter.
                        TriggerSendValue(this.Text);
                    }
                    else if (commandPacket.Action.Equals(LookUpEditorAction.AddChar))
                    {
                        // A null parameter appends nothing.
                        this.Text = this.Text + commandPacket.Parameter?.ToString();
                    }
                    else if (commandPacket.Action.Equals(LookUpEditorAction.NewText))
                    {
                        this.Text = string.Empty;
                    }
                    else if (commandPacket.Action.Equals(LookUpEditorAction.CharRemove))
                    {
                        if (this.Text.Length > 0)
                        {
                            // Drops the last character, so "AB12" becomes "AB1"; empty text is
                            // left as is.
                            this.Text = this.Text.Substring(0, this.Text.Length - 1);
                        }
                    }
                    else if (commandPacket.Action.Equals(LookUpEditorAction.UploadFilesFromService))
                    {
                        // Uploads are ignored in search mode.
                        if (SearchComponentMode) return;

                        if (commandPacket.Parameter != null)
                        {
                            // A non-string parameter becomes null, and File.Exists(null) returns
                            // false, so nothing is uploaded.
                            string Path = commandPacket.Parameter as string;
                            if (File.Exists(Path))
                            {
                                // The timer starts first so that IsBusy clears after a minute even
                                // if no data packet follows the upload.
                                BusyTimer.Start();
                                IsBusy = true;
                                LayerCommunicationFacade.Singleton.UploadFileToServer(this.ID, Guid.Empty, Path);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
        #region rights

        public override void ApplyUserRights()
        {
            base.ApplyUserRights();
            // The list is enabled only when UsableAuthorization accepts the current rights.
            IsEnabled = UsableAuthorization(Rights);
        }

        private void SetRightsActivationFlags()
        {
            // The same three flags are set in both InitStaticProperties and AfterLoad.
            this.Rights.ActivationFlags = SydefenActivationFlags.VisibilityFlag | SydefenActivationFlags.ActivationFlag | SydefenActivationFlags.AuthorizationKeyFlag;
        }

        #endregion

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base result is kept for other property names and replaced for the four handled
            // here.
            bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (sInternalPropertyName.Equals(nameof(SearchComponentMode)))
            {
                ret = TriggerSearchComponentMode(Value, ref ErrorMessage);
            }
            else if (sInternalPropertyName.Equals(nameof(ComponentFilter)))
            {
                ret = TriggerComponentFilter(Value, ref ErrorMessage);
            }
            else if (sInternalPropertyName.Equals(nameof(ShowAddNewDialog)))
            {
                // A non-bool value turns the option on; for example, null or the string "false"
                // sets it to true.
                ShowAddNewDialog = Value is bool bo ? bo : true;
                ret = true;
            }
            else if (sInternalPropertyName.Equals(nameof(CytezaDiscoveryMode)))
            {
                // Same rule as above: any non-bool value enables discovery.
                CytezaDiscoveryMode = Value is bool bo ? bo : true;
                ret = true;
            }
            return ret;
        }

        private bool TriggerComponentFilter(object value, ref string errMsg)
        {
            // A non-string value leaves the filter unchanged and still reports success.
            bool ret = true;
            try
            {
                if (value is string cfilter)
                {
                    ComponentFilter = cfilter;
                }
            }
            catch (Exception e)
            {
                ret = false;
                errMsg = e.Message;
                SimpleTrace.DebugError(e.ToString());
            }
            return ret;
        }
        private bool TriggerSearchComponentMode(object value, ref string errMsg)
        {
            bool ret = true;
            try
            {
                // A null or non-bool value makes the cast throw. The catch then returns false with
                // the message, and the mode is unchanged.
                bool bMode = (bool)value;
                SearchComponentMode = bMode;
                if (SearchComponentMode)
                {
                    // Switching the mode on builds the list at once. Switching it off leaves the
                    // current list until the server sends a new one.
                    SetSearchModeDataSource();
                }
            }
            catch (Exception e)
            {
                ret = false;
                errMsg = e.Message;
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }
            return ret;
        }

        public string ComponentHeader => VisualRes.LOOKUPEDITOR_SEARCHMODE_COL_COMPONENT;

        private void SetSearchModeDataSource()
        {
            DataTable dt = null;
            try
            {
                // Each entry is read as a component name at index 0 and a page at index 1. A null
                // result leaves DataSource unchanged.
                List<string[]> arr = ComponentModelFacade.Singleton.GetComponentInfoForLookUp();
                if (arr != null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("Component", typeof(string));
                    dt.Columns.Add(VisualRes.LOOKUPEDITOR_SEARCHMODE_COL_PAGE, typeof(string));
                    foreach (string[] s in arr)
                    {
                        // With a filter, only names that start with it are kept. For example,
                        // filter "P1_" keeps "P1_Motor" and drops "P2_Valve".
                        if (!String.IsNullOrEmpty(ComponentFilter))
                        {
                            if (s[0].StartsWith(ComponentFilter))
                            {
                                // Replace removes every occurrence of the filter, not just the
                                // prefix, so "P1_P1_X" becomes "X".
                                string cn = s[0].Replace(ComponentFilter, "");
                                dt.Rows.Add(new object[] { cn, s[1] });
                            }
                        }
                        else
                        {
                            dt.Rows.Add(new object[] { s[0], s[1] });
                        }
                    }

                    // DataSource is assigned only after the loop, so an exception while building
                    // leaves the previous list in place.
                    DataSource = dt;
                    // The component name column is shown, and the page column sits last.
                    DisplayMember = DataSource.Columns[0].ColumnName;
                }
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }
        }

        public override void SimulationOn()
        {
            base.SimulationOn();
            // The component list is rebuilt when simulation starts, as in AfterLoad.
            if (SearchComponentMode)
            {
                SetSearchModeDataSource();
            }
        }

        public override void Dispose()
        {
            // After this, the timer's Elapsed no longer reaches this view model's IsBusy.
            BusyTimer.Elapsed -= BusyTimer_Elapsed;
        }
    }
}
