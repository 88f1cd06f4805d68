/*
 * Holds the editable tree of consumption value storage channels and the commands bound to it. The
 * constructor stores the user list first. Initialize then splits each channel name on '#' into
 * group names plus a channel name and inserts a clone of the channel under the shared root node.
 * ConstructChannels walks the tree back into a flat list with '#'-joined names. Create and delete
 * commands work relative to SelectedItem and are disabled in runtime mode, while XML import and
 * export replace or save the whole tree. Per-channel data import and export go to the optional
 * IConsumptionValueViewModel, with IsBusy and BusyMessage set around the awaited call.
 */
namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor
{
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Core.Commands;
    using Sydefen.Components.Resources;
    using Sydefen.Definitions;
    using Sydefen.Definitions.ConsumptionValue;
    using Sydefen.Definitions.ConsumptionValueStorage;
    using Sydefen.Definitions.Paths;
    using Sydefen.Utils;
    using Sydefen.Utils.WpfUtils;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// The view-model.
    /// </summary>
    /// <seealso cref="Sydefen.Utils.WpfUtils.NotificationObject" />
    public class ConsumptionValueEditorViewModel : NotificationObject
    {
        #region Static Fields
        /// <summary>
        /// Built on each read from the localized tooltip text with the common export path appended.
        /// If the resource lookup throws, the error is traced and an empty string is returned. If
        /// only the path lookup throws, the text without the path is returned.
        /// </summary>
        public string DataExportTooltip
        {
            get
            {
                string tooltip = string.Empty;
                try
                {
                    tooltip = ResourceCache.Instance.GetString("CONSUMPTIONVALUESTORAGEEDITOR", "CONSUMPTIONVALUESTORAGEEDITOR_Tool_Tip_ExportChannelDataItem");
                    tooltip += PathDef.CommonAppDataExportPath;

                }
                catch (Exception exp)
                {
                    SimpleTrace.DebugError(exp.ToString());
                }
                return tooltip;
            }
        }
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the text is unchanged. The
        /// handlers set it just before switching IsBusy on, so the message is current when the busy
        /// state appears.
        /// </summary>
        public string BusyMessage
        {
            get
            {
                return _BusyMessage;
            }
            set
            {
                _BusyMessage = value;
                this.RaisePropertyChanged(() => BusyMessage);
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// The backing store for the IsRuntimeMode property.
        /// </summary>
        private bool _IsRuntimeMode;

        /// <summary>
        /// The backing store for the SelectedItem property.
        /// </summary>
        private NodeBaseViewModel _SelectedItem;

        // Commands
        private readonly DelegateCommand<object> _CreateRootGroupCommand;

        private readonly DelegateCommand<object> _CreateGroupCommand;

        private readonly DelegateCommand<object> _CreateRootChannelCommand;

        private readonly DelegateCommand<object> _CreateChannelCommand;

        private readonly DelegateCommand<object> _DeleteItemCommand;

        /// <summary>
        /// Import and export of the whole tree as XML. Like the channel data commands below, these
        /// have no CanExecute predicate and stay enabled in runtime mode.
        /// </summary>
        private readonly DelegateCommand<object> _ImportItemCommand;

        private readonly DelegateCommand<object> _ExportItemCommand;

        private readonly DelegateCommand<object> _ChannelDataImportCommand;

        private readonly DelegateCommand<object> _ChannelDataExportCommand;
        /// <summary>
        /// Backing store for IsBusy. The channel data handlers set it true before awaiting and
        /// false afterwards, also when the call fails.
        /// </summary>
        private bool _IsBusy;
        #endregion

        #region view visibility
        /// <summary>
        /// Read from AppFunctions.IsClient on every access. No change notification is raised, so a
        /// binding sees only the value current when it reads.
        /// </summary>
        public bool IsClientMode
        {
            get
            {
                return AppFunctions.IsClient();
            }
        }
        #endregion
        #region Command Definitions
        /// <summary>
        /// Gets the create root group command.
        /// </summary>
        /// <value>
        /// The create root group command.
        /// </value>
        public System.Windows.Input.ICommand CreateRootGroupCommand
        {
            get
            {
                return _CreateRootGroupCommand;
            }
        }

        /// <summary>
        /// Gets the create group command.
        /// </summary>
        /// <value>
        /// The create group command.
        /// </value>
        public System.Windows.Input.ICommand CreateGroupCommand
        {
            get
            {
                return _CreateGroupCommand;
            }
        }

        /// <summary>
        /// Gets the create root channel command.
        /// </summary>
        /// <value>
        /// The create root channel command.
        /// </value>
        public System.Windows.Input.ICommand CreateRootChannelCommand
        {
            get
            {
                return _CreateRootChannelCommand;
            }
        }

        /// <summary>
        /// Gets the create channel command.
        /// </summary>
        /// <value>
        /// The create channel command.
        /// </value>
        public System.Windows.Input.ICommand CreateChannelCommand
        {
            get
            {
                return _CreateChannelCommand;
            }
        }

        /// <summary>
        /// Gets the delete item command.
        /// </summary>
        /// <value>
        /// The delete item command.
        /// </value>
        public System.Windows.Input.ICommand DeleteItemCommand
        {
            get
            {
                return _DeleteItemCommand;
            }
        }

        /// <summary>
        /// Gets the import item command.
        /// </summary>
        /// <value>
        /// The import item command.
        /// </value>
        public System.Windows.Input.ICommand ImportItemCommand
        {
            get
            {
                return _ImportItemCommand;
            }
        }

        /// <summary>
        /// Gets the export item command.
        /// </summary>
        /// <value>
        /// The export item command.
        /// </value>
        public System.Windows.Input.ICommand ExportItemCommand
        {
            get
            {
                return _ExportItemCommand;
            }
        }

        /// <summary>
        /// Always executable; the handler itself checks for a data view-model and a selected
        /// channel.
        /// </summary>
        public System.Windows.Input.ICommand ChannelDataImportCommand
        {
            get
            {
                return _ChannelDataImportCommand;
            }
        }

        public System.Windows.Input.ICommand ChannelDataExportCommand
        {
            get
            {
                return _ChannelDataExportCommand;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether [run time mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [run time mode]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRuntimeMode
        {
            get
            {
                return _IsRuntimeMode;
            }

            set
            {
                // Notifies only on a real change. The create and delete commands read this flag in
                // their CanExecute predicates.
                if (_IsRuntimeMode != value)
                {
                    _IsRuntimeMode = value;
                    RaisePropertyChanged<bool>(() => IsRuntimeMode);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public NodeBaseViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }

            set
            {
                // Compared by reference, so selecting a different node with an equal name still
                // counts as a change. After the notification, the create and delete commands
                // re-query CanExecute; delete depends on a selection being present.
                if (!ReferenceEquals(_SelectedItem, value))
                {
                    _SelectedItem = value;
                    RaisePropertyChanged<NodeBaseViewModel>(() => SelectedItem);
                    _CreateGroupCommand.RaiseCanExecuteChanged();
                    _CreateChannelCommand.RaiseCanExecuteChanged();
                    _DeleteItemCommand.RaiseCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// Optional collaborator passed to the constructor. When it is null, both channel data
        /// handlers return without doing anything.
        /// </summary>
        public IConsumptionValueViewModel ConsumptionValueViewModel
        {
            private set;
            get;
        }

        #endregion

        #region root node
        /// <summary>
        /// Invisible top of the tree. Its DisplayName is never set here, so ConstructChannels
        /// starts with an empty prefix and top-level names carry no root segment. For example,
        /// group Hall holding channel Meter yields Hall#Meter.
        /// </summary>
        public NodeViewModel _rootNode = new NodeViewModel();
        private string _DataExportTooltip = string.Empty;
        private string _BusyMessage = string.Empty;

        #endregion

        #region constructor
        /// <summary>
        /// Order matters: ChannelUsers must be set before Initialize, because every
        /// ChannelViewModel built during insertion receives that list. The busy message starts as
        /// the export tooltip and is assigned to the field directly, without a notification.
        /// </summary>
        public ConsumptionValueEditorViewModel(ConsumptionValueStorageChannelList channels, IEnumerable<string> UserList, bool runtimeMode = false, IConsumptionValueViewModel vm = null)
        {
            _IsRuntimeMode = runtimeMode;
            this.ChannelUsers = UserList;

            this.Initialize(channels);

            // Group and channel creation is allowed only outside runtime mode. The root variants
            // pass null, so the new node goes under the root node.
            this._CreateRootGroupCommand = new DelegateCommand<object>(s => this.CreateGroup(null), p => !this.IsRuntimeMode);
            this._CreateGroupCommand = new DelegateCommand<object>(s => this.CreateGroup(this.SelectedItem), p => !this.IsRuntimeMode);
            this._CreateRootChannelCommand = new DelegateCommand<object>(s => this.CreateChannel(null), p => !this.IsRuntimeMode);
            this._CreateChannelCommand = new DelegateCommand<object>(s => this.CreateChannel(this.SelectedItem), p => !this.IsRuntimeMode);
            // Delete also needs a selection. The command parameter is handed to DeleteItem, but
            // that method works on SelectedItem.
            this._DeleteItemCommand = new DelegateCommand<object>(s => this.DeleteItem(s), p => !this.IsRuntimeMode && this.SelectedItem != null);
            this._ImportItemCommand = new DelegateCommand<object>(s => this.ImportItem(s));
            this._ExportItemCommand = new DelegateCommand<object>(s => this.ExportItem(s));
            this._ChannelDataImportCommand = new DelegateCommand<object>(s => ChannelDataImportCommandHandler(s));
            this._ChannelDataExportCommand = new DelegateCommand<object>(s => ChannelDataExportCommandHandler(s));

            ConsumptionValueViewModel = vm;
            _BusyMessage = DataExportTooltip;

        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Initializes the specified channels.
        /// </summary>
        /// <param name="channels">The channels.</param>
        public void Initialize(ConsumptionValueStorageChannelList channels)
        {
            // Appends to the current tree without clearing it; ImportItem clears first. A name
            // such as Hall#Line1#Meter becomes groups Hall and Line1 and channel Meter, and a name
            // without '#' becomes a channel directly under the root. Channels are cloned, so edits
            // in the tree do not touch the objects in the given list.
            foreach (ConsumptionValueStorageChannel c in channels.Values)
            {
                var path = c.Name.Split('#');
                this._rootNode.InsertChannel(path, (ConsumptionValueStorageChannel)c.Clone(), this.ChannelUsers);
            }
        }

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>
        /// The nodes.
        /// </value>
        public IEnumerable<object> Nodes
        {
            get
            {
                return this._rootNode.Nodes;
            }
        }

        /// <summary>
        /// Gets the channel value types.
        /// </summary>
        /// <value>
        /// The channel value types.
        /// </value>
        public IEnumerable<ConsumptionValueType> ChannelValueTypeEnums
        {
            get
            {
                // Every defined ConsumptionValueType value, enumerated again on each read.
                return Enum.GetValues(typeof(ConsumptionValueType)).Cast<ConsumptionValueType>();
            }
        }

        public IEnumerable<string> ChannelUsers { get; set; }

        /// <summary>
        /// Constructs the channels.
        /// </summary>
        /// <param name="channelList">The channel list.</param>
        public void ConstructChannels(ConsumptionValueStorageChannelList channelList, bool isExport)
        {
            // Fills the given list from the current tree. Before each channel object is added, its
            // Name and SelectedUsers are overwritten with the values from the tree.
            this._rootNode.ConstructChannels(channelList, isExport);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates the group.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        private void CreateGroup(NodeBaseViewModel selectedItem)
        {
            // The parent is the root when nothing is selected, the selected group itself, or the
            // parent of a selected channel. The generated name is checked against every node in
            // the tree, so if Group_0 exists anywhere the new group becomes Group_1.
            var p = this._rootNode;
            if (selectedItem != null)
            {
                p = selectedItem is NodeViewModel ? (NodeViewModel)selectedItem : this.GetParentNode(selectedItem);
            }

            var node = new NodeViewModel { DisplayName = p.GenerateUniqueName(typeof(NodeViewModel), "Group") };
            p.AddItem(node);
            this.SelectedItem = node;
        }

        /// <summary>
        /// Creates the channel.
        /// </summary>
        private void CreateChannel(NodeBaseViewModel selectedItem)
        {
            var p = this._rootNode;
            if (selectedItem != null)
            {
                p = selectedItem is NodeViewModel ? (NodeViewModel)selectedItem : this.GetParentNode(selectedItem);
            }

            // Uses the same parent choice as CreateGroup. The new channel wraps a fresh storage
            // channel and gets the first free Channel_N name. Selecting it refreshes the command
            // states through the SelectedItem setter.
            var node = new ChannelViewModel(new ConsumptionValueStorageChannel(), this.ChannelUsers, true) { DisplayName = p.GenerateUniqueName(typeof(ChannelViewModel), "Channel") };
            p.AddItem(node);
            this.SelectedItem = node;
        }

        /// <summary>
        /// Generates the unique name.
        /// </summary>
        /// <param name="nvm">The node-view model.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public string GenerateUniqueName(NodeBaseViewModel nvm, string template)
        {
            // Tries template_0, template_1 and so on until SelectedItem reports the name as unused
            // across its whole tree. SelectedItem must not be null here, or the loop throws. For
            // example, with Group_0 taken elsewhere, the template Group gives Group_1.
            var uniqueName = 0;
            var result = template;
            do
            {
                result = string.Format("{0}_{1}", template, uniqueName++);
            } while (!this.SelectedItem.IsDisplayNameValid(result));

            return result;
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void DeleteItem(object parameter)
        {
            // Removes the selected node, together with its whole subtree, from its parent, or from
            // the root when it has no parent.
            var p = this.SelectedItem != null ? this.GetParentNode(this.SelectedItem) : this._rootNode;
            p.DeleteItem(this.SelectedItem);
        }

        /// <summary>
        /// Imports the item.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ImportItem(object parameter)
        {
            // Reads a whole channel list from an XML file chosen by the user. Cancelling the
            // dialog leaves the tree unchanged.
            var dlg = new OpenFileDialog
            {
                InitialDirectory = PathDef.CompanyPersonalExportPath,

                Filter = "Consumption Value Channels Files (*.xml)|*.xml"
            };

            if (dlg.ShowDialog().Value)
            {
                var folder = Path.GetDirectoryName(dlg.FileName);
                if (string.IsNullOrWhiteSpace(folder))
                {
                    folder = PathDef.CompanyPersonalExportPath;
                }

                // A file name that no longer exists is ignored without a message.
                if (File.Exists(dlg.FileName))
                {
                    try
                    {
                        // The tree is cleared only after the file is read. If deserialization
                        // fails, the editor keeps the old channels and the error is shown.
                        using (var reader = new StreamReader(dlg.FileName))
                        {
                            var x = new ConsumptionValueStorageChannelList();
                            XmlSerializer s = new XmlSerializer(x.GetType());
                            x = (ConsumptionValueStorageChannelList)s.Deserialize(reader);
                            // Initialize only appends, so the tree is emptied first; otherwise
                            // imported channels would be merged into the old groups.
                            this._rootNode.Clear();
                            this.Initialize(x);
                        }
                    }
                    catch (Exception x)
                    {
                        SimpleTrace.Error(x.ToString());
                        // Read and parse errors are traced and shown to the user in a message box.
                        MsgBoxesWpf.Error((System.Windows.FrameworkElement)null, x.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Channels the data import command handler.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private async void ChannelDataImportCommandHandler(object param)
        {
            // Nothing happens when there is no data view-model or when a group is selected; with
            // no selection, an info box is shown. A cancelled file dialog returns an empty file
            // name, which is still passed to the import.
            try
            {
                if (ConsumptionValueViewModel != null)
                {
                    if (this.SelectedItem != null)
                    {
                        if (this.SelectedItem is ChannelViewModel)
                        {
                            var Filename = GetChannelDataImportFile();

                            BusyMessage = string.Format("{0} Import ...", ((ChannelViewModel)SelectedItem).Channel.Name);
                            // The handler is async void, so exceptions from the awaited import are
                            // caught below, where IsBusy is reset.
                            IsBusy = true;
                            await ConsumptionValueViewModel.HandleChannelDataImportAsync(Filename, ((ChannelViewModel)SelectedItem).Channel);
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        string noChannelSelected = ConsumptionValueViewModel.LanguageDictionary["DATAEXPORT_NO_CHANNEL_SELECTED_MSG"];
                        string dialogTitle = ConsumptionValueViewModel.LanguageDictionary["DATAIMPORT_NO_CHANNEL_SELECTED_TITLE"];
                        MsgBoxesWpf.Info((System.Windows.FrameworkElement)null, noChannelSelected, dialogTitle);
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// An exception from the export is traced and IsBusy is reset.
        /// </summary>
        private async void ChannelDataExportCommandHandler(object param)
        {
            if (ConsumptionValueViewModel != null)
            {
                var item = this.SelectedItem;

                if (item != null)
                {

                    if (this.SelectedItem is ChannelViewModel)
                    {
                        // The busy text reuses the export tooltip, which includes the export path.
                        BusyMessage = this.DataExportTooltip;
                        IsBusy = true;
                        try
                        {
                            // Any exception from the export is traced and swallowed, so IsBusy is
                            // reset after the await in every case.
                            await ConsumptionValueViewModel.HandleChannelDataExport(((ChannelViewModel)item).Channel);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                        }
                        IsBusy = false;
                    }
                }
                else
                {
                    // With no selection, an info box tells the user; a selected group is ignored
                    // without a message.
                    string noChannelSelected = ConsumptionValueViewModel.LanguageDictionary["DATAEXPORT_NO_CHANNEL_SELECTED_MSG"];
                    string dialogTitle = ConsumptionValueViewModel.LanguageDictionary["DATAEXPORT_NO_CHANNEL_SELECTED_TITLE"];
                    MsgBoxesWpf.Info((System.Windows.FrameworkElement)null, noChannelSelected, dialogTitle);
                }
            }
        }
        /// <summary>
        /// Holds the last chosen file path, which the next import dialog receives as its initial
        /// directory. While it is empty, the common export path is used.
        /// </summary>
        private string _InitialDirectory = string.Empty;
        string GetChannelDataImportFile()
        {
            string Filename = string.Empty;

            var dlg = new OpenFileDialog
            {
                InitialDirectory = string.IsNullOrEmpty(_InitialDirectory) ? PathDef.CommonAppDataExportPath : _InitialDirectory,
                Filter = "csv files (*.csv)|*.csv|All Files|*.*",
            };
            if (dlg.ShowDialog() == true)
            {
                _InitialDirectory = dlg.FileName;
                Filename = dlg.FileName;
            }
            // Empty string when the dialog is cancelled.
            return Filename;
        }
        /// <summary>
        /// Exports the item.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExportItem(object parameter)
        {
            // The list is built from the tree before the dialog opens, so the tree's channel
            // objects get their names rewritten even if the user cancels.
            var s = new ConsumptionValueStorageChannelList();
            this.ConstructChannels(s, true);
            var dlg = new SaveFileDialog
            {
                InitialDirectory = PathDef.CompanyPersonalExportPath,
                Filter = "Consumption Value Channels Files (*.xml)|*.xml | All Files (*.*)|*.*",
            };
            if (dlg.ShowDialog().Value)
            {
                var folder = Path.GetDirectoryName(dlg.FileName);
                if (string.IsNullOrWhiteSpace(folder))
                {
                    folder = PathDef.CompanyPersonalExportPath;
                }

                // The target folder is created if it is missing.
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // The extension is always replaced with .xml: choosing Report.txt in folder F
                // saves F\Report.xml.
                var filename = Path.GetFileNameWithoutExtension(dlg.FileName);
                var fullPath = Path.Combine(folder, string.Format("{0}.xml", filename));
                try
                {
                    using (TextWriter writer = new StreamWriter(fullPath))
                    {
                        XmlSerializer serializer = new XmlSerializer(s.GetType());
                        serializer.Serialize(writer, s);
                    }
                }
                catch (Exception x)
                {
                    // Write errors are only traced; the user sees no message.
                    SimpleTrace.Error("ConsumptionValueEditor: Error exporting." + x.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private NodeViewModel GetParentNode(object item)
        {
            // Reads Parent through dynamic, so the item needs a Parent property only at run time.
            // A null parent, such as a collected weak reference, falls back to the root node.
            dynamic parent = ((dynamic)item).Parent;
            if (parent == null)
            {
                parent = this._rootNode;
            }

            return parent;
        }

        #endregion
    }
}
