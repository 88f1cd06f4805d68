/*
 * Edits a list of command channels as rows of a DevExpress tree list, one row per channel. Setting
 * EditValue clones the incoming channels into a working copy, builds device name/ID lookup maps,
 * works out the next free entry ID and fills the tree. Reading EditValue builds a new list from
 * the tree rows. The New and Delete toolbar buttons add or remove rows and set the modified flag,
 * which Cancel checks before closing. Import and Export read and write the list as XML. Rows are
 * written and read by column position, so the value arrays passed to AppendNode must follow the
 * column order set in InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Utils.Sorting;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.AzureIotHubService
{
    public class CommandChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditName;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCommand;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditCommand;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCompatibleDeviceTypes;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButton_ExportEPICS;
        private DevExpress.XtraBars.BarListItem barListItem_Seperator;
        private uint DeviceId;
        private string InstanceObjectName;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditCompatibleDeviceTypes;

        /// <summary>
        /// Names that GenerateChannelName must avoid in addition to the names already in the tree;
        /// copied in from and out to EditValue.
        /// </summary>
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Definitions.Common.StringList();

        /// <summary>
        /// public constructor
        /// </summary>
        public CommandChannelListEditorForm()
        {
            InitializeComponent();
            // Data type choices for the DataType column; the last item is built from a null type
            // name, and TreeListToCommandChannelList matches typed text against these items by
            // ToString.
            repositoryItemComboBoxDataType.Items.Add(TypeSurrogate.Create(typeof(bool).FullName));
            repositoryItemComboBoxDataType.Items.Add(TypeSurrogate.Create(typeof(int).FullName));
            repositoryItemComboBoxDataType.Items.Add(TypeSurrogate.Create(typeof(float).FullName));
            repositoryItemComboBoxDataType.Items.Add(TypeSurrogate.Create(typeof(string).FullName));
            repositoryItemComboBoxDataType.Items.Add(TypeSurrogate.Create(null));
        }


        /// <summary>
        /// ID given to the next appended row. The EditValue setter sets it to the largest existing
        /// key plus one, so keys "3" and "7" give 8. New increments it after each row, and Import
        /// raises it past loaded IDs. The setter never lowers it, and each set adds one even when
        /// the maximum is unchanged.
        /// </summary>
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;


        /// <summary>
        /// Working copy holding clones of the channels passed to EditValue; tree edits do not
        /// update it, and Import compares against it to find in-use channels and reuse their SPIDs.
        /// </summary>
        private CommandChannelList _CommandTcpChannelEntryList = new Definitions.AzureIotHubService.CommandChannelList();

        public Definitions.AzureIotHubService.CommandChannelList EditValue
        {
            get
            {
                Definitions.AzureIotHubService.CommandChannelList ssel = new Definitions.AzureIotHubService.CommandChannelList();
                // The result is rebuilt from the current rows each time, so uncommitted edits in
                // the working copy play no part.
                TreeListToCommandChannelList(treeList1.Nodes, ssel);

                ssel.DeviceStructure = DeviceStructure;

                // A fresh StringList is returned so the caller does not share the form's own
                // unallowed-name list.
                ssel.UnallowedNames = new Sydefen.Definitions.Common.StringList();

                if (_UnallowedNames != null)
                    ssel.UnallowedNames.AddRange(_UnallowedNames);

                return ssel;
            }
            set
            {
                // A null value leaves the tree, maps and ID counter unchanged.
                if (value != null)
                {
                    DeviceStructure = value.DeviceStructure;

                    // Cleared first so setting EditValue again does not duplicate device names in
                    // the drop-down.
                    repositoryItemCheckedComboBoxEditCompatibleDeviceTypes.Items.Clear();

                    if (DeviceStructure != null)
                    {
                        foreach (var device in DeviceStructure.Values)
                        {
                            repositoryItemCheckedComboBoxEditCompatibleDeviceTypes.Items.Add(device.Name);
                            // Only the first occurrence is stored, so with two devices of the same
                            // name the first one's ID wins, and a duplicate ID keeps the first
                            // name.
                            if (!DeviceNamesToIdMap.ContainsKey(device.Name))
                                DeviceNamesToIdMap.Add(device.Name, device.Id);
                            if (!DeviceIdToNameMap.ContainsKey(device.Id))
                                DeviceIdToNameMap.Add(device.Id, device.Name);
                        }
                    }

                    _CommandTcpChannelEntryList.Clear();
                    foreach (string id in value.Keys)
                    {
                        _CommandTcpChannelEntryList.Add(id, (CommandChannel)value[id].Clone());

                        // Keys must be numeric text; a non-numeric key throws here and the
                        // exception leaves the setter.
                        int num = Convert.ToInt32(id);
                        if (num > _NextEntryID) _NextEntryID = num;
                    }
                    _NextEntryID++; // We have to start with the next free ID

                    // Fills the tree from the cloned copy, so edits never touch the caller's
                    // channel objects.
                    CommandChannelListToTreeList(_CommandTcpChannelEntryList, treeList1);

                    _UnallowedNames.Clear();

                    if (value.UnallowedNames != null)
                        _UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        /// <summary>
        /// Device structure passed in through EditValue and handed back unchanged by the getter;
        /// its device names fill the compatible-types drop-down.
        /// </summary>
        public Dictionary<int, HierarchicalDeviceStructure> DeviceStructure;

        // Dictionaries are used to map ways only to visualize the data
        // it wouldbe cheaper to use an index as a counter but for a better readability...

        private Dictionary<BacnetObjectTypes, int> ObjectTypeIds = new Dictionary<BacnetObjectTypes, int>();
        /// <summary>
        /// Unit text by unit code, looked up by GetUnitCodeString; with no entry only the code in
        /// parentheses is shown.
        /// </summary>
        private Dictionary<long, string> Units = new Dictionary<long, string>();
        private Dictionary<long, List<string>> MultiStateRepresentations = new Dictionary<long, List<string>>();
        private Dictionary<long, string> MultiStateRepresentationsTextStrings = new Dictionary<long, string>();
        /// <summary>
        /// Filled by the EditValue setter. TreeListToCommandChannelList uses it to turn names back
        /// into IDs, and CommandChannelListToTreeList uses the reverse map to turn IDs into names.
        /// </summary>
        private Dictionary<string, int> DeviceNamesToIdMap = new Dictionary<string, int>();
        private Dictionary<int, string> DeviceIdToNameMap = new Dictionary<int, string>();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButton_ExportEPICS = new DevExpress.XtraBars.BarButtonItem();
            this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCommand = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditCommand = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCompatibleDeviceTypes = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditCommand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButton_ExportEPICS,
            this.barListItem_Seperator});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 11;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.barButtonItem1, false),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.barButtonItem2, false)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 7;
            this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
            this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 8;
            this.barButtonItem4.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem4.ImageOptions.ImageIndex")));
            this.barButtonItem4.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem4.ImageOptions.LargeImageIndex")));
            this.barButtonItem4.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem4.ImageOptions.SvgImage")));
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // barButton_ExportEPICS
            // 
            resources.ApplyResources(this.barButton_ExportEPICS, "barButton_ExportEPICS");
            this.barButton_ExportEPICS.Id = 9;
            this.barButton_ExportEPICS.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButton_ExportEPICS.ImageOptions.ImageIndex")));
            this.barButton_ExportEPICS.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButton_ExportEPICS.ImageOptions.LargeImageIndex")));
            this.barButton_ExportEPICS.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButton_ExportEPICS.ImageOptions.SvgImage")));
            this.barButton_ExportEPICS.Name = "barButton_ExportEPICS";
            // 
            // barListItem_Seperator
            // 
            resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
            this.barListItem_Seperator.Id = 10;
            this.barListItem_Seperator.ImageOptions.ImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.ImageIndex")));
            this.barListItem_Seperator.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.LargeImageIndex")));
            this.barListItem_Seperator.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barListItem_Seperator.ImageOptions.SvgImage")));
            this.barListItem_Seperator.Name = "barListItem_Seperator";
            this.barListItem_Seperator.ShowChecks = true;
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcCommand,
            this.tcDataType,
            this.tcCompatibleDeviceTypes,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTextEditName,
            this.repItemTextEditCommand,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditName
            // 
            resources.ApplyResources(this.repItemTextEditName, "repItemTextEditName");
            this.repItemTextEditName.Mask.EditMask = resources.GetString("repItemTextEditName.Mask.EditMask");
            this.repItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemTextEditName.Mask.SaveLiteral")));
            this.repItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemTextEditName.Mask.ShowPlaceHolders")));
            this.repItemTextEditName.Name = "repItemTextEditName";
            this.repItemTextEditName.ValidateOnEnterKey = true;
            this.repItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcCommand
            // 
            resources.ApplyResources(this.tcCommand, "tcCommand");
            this.tcCommand.ColumnEdit = this.repItemTextEditCommand;
            this.tcCommand.FieldName = "Command";
            this.tcCommand.Name = "tcCommand";
            // 
            // repItemTextEditCommand
            // 
            resources.ApplyResources(this.repItemTextEditCommand, "repItemTextEditCommand");
            this.repItemTextEditCommand.Name = "repItemTextEditCommand";
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
            this.tcDataType.FieldName = "DataType";
            this.tcDataType.Name = "tcDataType";
            // 
            // repositoryItemComboBoxDataType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxDataType, "repositoryItemComboBoxDataType");
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            // 
            // tcCompatibleDeviceTypes
            // 
            resources.ApplyResources(this.tcCompatibleDeviceTypes, "tcCompatibleDeviceTypes");
            this.tcCompatibleDeviceTypes.ColumnEdit = this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes;
            this.tcCompatibleDeviceTypes.FieldName = "Compatible Device Types";
            this.tcCompatibleDeviceTypes.Name = "tcCompatibleDeviceTypes";
            // 
            // repositoryItemCheckedComboBoxEditCompatibleDeviceTypes
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes, "repositoryItemCheckedComboBoxEditCompatibleDeviceTypes");
            this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEditCompatibleDeviceTypes.Buttons"))))});
            this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes.Name = "repositoryItemCheckedComboBoxEditCompatibleDeviceTypes";
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "SPID";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(this.tlcID, "tlcID");
            this.tlcID.FieldName = "ID";
            this.tlcID.Name = "tlcID";
            this.tlcID.OptionsColumn.AllowMove = false;
            this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // CommandChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "CommandChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditCommand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditCompatibleDeviceTypes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// Set by New and Delete only; cell edits do not set it, so Cancel after editing cells
        /// alone closes without asking.
        /// </summary>
        private bool _Modified = false;

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell editor first, so the name generator sees current cell
                // values.
                treeList1.PostEditor();

                // Builds a name from the command-channel base resource that does not clash with
                // the Name column or the unallowed names.
                string newName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.COMMAND_CHANNEL_NAME_BASE,
                         _UnallowedNames, "000");

                bool inuse = false;
                // Values follow the column order: name, a default JSON command template, float
                // data type, no compatible devices, not in use, a default SPID and the next ID.
                // Passing null as the parent makes it a root row.
                TreeListNode nd = treeList1.AppendNode(new object[] { newName, "{\"value\":<VALUE>}", TypeSurrogate.Create(typeof(float).FullName), "", inuse, default(SharedPropertyID), _NextEntryID }, null);
                _NextEntryID += 1;
                treeList1.FocusedNode = nd;
                _Modified = true;
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    // Only the focused row is removed; with no focused row nothing happens and the
                    // modified flag stays unchanged.
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts each row into a CommandChannel keyed by its ID text. A row that throws, for
        /// example because of a null or wrongly typed SPID cell or a non-numeric ID, is logged and
        /// left out, and the other rows still convert.
        /// </summary>
        public void TreeListToCommandChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Definitions.AzureIotHubService.CommandChannelList ssel)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nd in nodes)
            {
                try
                {
                    CommandChannel entry = new CommandChannel();
                    string newName = (string)nd.GetValue(tcName.AbsoluteIndex);
                    if (newName != null)
                        entry.Name = newName;
                    // Unboxing cast: the cell must hold a SharedPropertyID, or the row is skipped
                    // through the catch.
                    entry.SPID = (SharedPropertyID)nd.GetValue(tcSPID.AbsoluteIndex);
                    entry.ID = Convert.ToInt32(nd.GetValue(tlcID.AbsoluteIndex));

                    entry.Command = Convert.ToString(nd.GetValue(tcCommand.AbsoluteIndex));

                    // After editing, the combo cell may hold plain text instead of a
                    // TypeSurrogate. The text is matched against the items' ToString, and text
                    // with no match gives a null DataType.
                    object dataTypeValue = nd.GetValue(tcDataType.AbsoluteIndex);
                    string typedDataType = dataTypeValue as string;
                    if (typedDataType != null)
                        dataTypeValue = repositoryItemComboBoxDataType.Items.Cast<object>().FirstOrDefault(x => x != null && x.ToString() == typedDataType);
                    entry.DataType = dataTypeValue as TypeSurrogate;

                    // Convert.ToString turns a null cell into an empty string, so Split yields one
                    // empty piece, which the loop skips.
                    string compatibleDevices = Convert.ToString(nd.GetValue(tcCompatibleDeviceTypes.AbsoluteIndex));
                    string[] deviceNameList = compatibleDevices.Split(new char[] { ',' });

                    entry.CompatibleDeviceTypeIds.Clear();
                    foreach (string deviceName in deviceNameList)
                    {
                        string n = deviceName.Trim();
                        if (n != "")
                        {
                            // A known device name maps to its ID. Otherwise numeric text is taken
                            // as the ID itself, matching how unknown IDs are written as numbers
                            // when rows are filled. For example, "Pump, 12" with Pump mapped to 3
                            // gives [3, 12].
                            if (DeviceNamesToIdMap.ContainsKey(n))
                                entry.CompatibleDeviceTypeIds.Add(DeviceNamesToIdMap[n]);
                            else
                            {
                                int deviceTypeId = -1;
                                if (Int32.TryParse(n, out deviceTypeId))
                                    entry.CompatibleDeviceTypeIds.Add(deviceTypeId);
                            }
                        }
                    }


                    ssel.Add(entry.ID.ToString(), entry);

                }
                catch (Exception lex)
                {
                    SimpleTrace.Error(lex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the number inside the last parenthesis, the inverse of GetUnitCodeString:
        /// "degrees (62)" splits to "degrees " and "62)", giving 62. Text without "(" returns -1,
        /// and a non-numeric tail returns 0 because TryParse sets its output to 0 on failure.
        /// </summary>
        int GetUnitCodeFromString(string unitString)
        {
            int uc = -1;
            string[] split = unitString.Split("(".ToCharArray());
            if (split.Length >= 2)
            {
                string unitText = split[split.Length - 1].Replace(")", "");
                int.TryParse(unitText, out uc);
            }
            return uc;
        }

        private Dictionary<int, string> _ChangedDescriptions = new Dictionary<int, string>();

        /// <summary>
        /// Clears the form's tree and refills it with one root row per channel, in the order given
        /// by CompareStringsWithDigits, with layout suspended while rows are added.
        /// </summary>
        public void CommandChannelListToTreeList(Definitions.AzureIotHubService.CommandChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {

            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            System.Collections.ArrayList allValues = new System.Collections.ArrayList();
            foreach (string key in ssel.Keys)
            {
                CommandChannel t = ssel[key];
                allValues.Add(t);
            }
            System.Collections.IComparer cmp = new CompareStringsWithDigits();
            allValues.Sort(cmp);
            for (int i = 0; i < allValues.Count; i++)
            {

                CommandChannel t = (CommandChannel)allValues[i];

                string compatibleTypes = "";
                // Builds the comma-separated device text. A known ID shows its name, an unknown
                // positive ID shows its number, and an unknown zero or negative ID adds an empty
                // piece, so [3, -1] shows "Pump, ". When rows are read back, empty pieces are
                // skipped, so such IDs are dropped.
                foreach (int deviceId in t.CompatibleDeviceTypeIds)
                {
                    string deviceName = "";
                    if (DeviceIdToNameMap.ContainsKey(deviceId))
                        deviceName = DeviceIdToNameMap[deviceId];
                    else if (deviceId > 0)
                        deviceName = deviceId.ToString();

                    if (compatibleTypes != "")
                        compatibleTypes += ", ";
                    compatibleTypes += deviceName;
                }

                // The values must stay in column order because rows are read back by
                // AbsoluteIndex; -1 as the parent ID makes each row a root node.
                treeList1.AppendNode(new object[] {
                            t.Name,
                            t.Command,
                            t.DataType,
                            compatibleTypes,
                            t.GetInUse(),
                            t.SPID,
                            t.ID}, -1);

            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Formats a unit code as "text (code)", using Units when it has an entry, so 62 with text
        /// "degrees" gives "degrees (62)", and without an entry gives "(62)".
        /// </summary>
        string GetUnitCodeString(int bacnetUnitsId)
        {
            string units = "";

            if (Units.ContainsKey(bacnetUnitsId))
                units = Units[bacnetUnitsId].Trim() + " ";

            units = units + "(" + bacnetUnitsId.ToString() + ")";

            return units;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's own DialogResult is Cancel. After New or Delete the user is asked:
                // a Yes answer keeps Cancel, and any other answer sets OK.
                if (_Modified)
                {
                    DialogResult dr = Sydefen.Utils.DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
                        DialogResult = DialogResult.Cancel;
                    else
                        DialogResult = DialogResult.OK;

                }
                else
                    DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Runs the typed name through the name generator and writes the result back into
                // the editor, so the committed cell holds the generated name rather than the raw
                // text.
                string newName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, Sydefen.Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames,
                            "000");
            }
            catch (Exception exec)
            {
                SimpleTrace.Error(exec.ToString());
            }
        }


        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }


        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }


        private BacnetObjectTypes GetBacnetObjectTypeFromInternalDictionary(int number)
        {
            // Reverse lookup by value; when no entry matches, FirstOrDefault yields a default
            // pair, so the result is the enum's default value.
            return ObjectTypeIds.FirstOrDefault(x => x.Value == number).Key;
        }


        /// <summary>
        /// Exports the rows as they are now in the tree, not the working copy. Errors are shown and
        /// logged, and the writer is closed in finally either way.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Definitions.AzureIotHubService.CommandChannelList chanelList = new Definitions.AzureIotHubService.CommandChannelList();
                TreeListToCommandChannelList(treeList1.Nodes, chanelList);
                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(dlg.FileName);
                    XmlSerializer ser = new XmlSerializer(chanelList.GetType());
                    ser.Serialize(tw, chanelList);
                }
                catch (Exception exce)
                {
                    Sydefen.Utils.MsgBoxes.Error(exce.ToString());
                    SimpleTrace.Error("Command Channel Editor: Error exporting channels/events." + exce.ToString());
                }
                finally
                {
                    if (tw != null) tw.Close();
                }

            }
        }
        /// <summary>
        /// Rejects the whole file if any in-use channel in the working copy has no channel of the
        /// same name in it, and shows the "sError" resource text. Otherwise, loaded channels keep
        /// the SPID of the same-named current channel, new names get a new SPID, and the tree is
        /// replaced with the loaded list. The working copy is not replaced.
        /// </summary>
        private void ImportChannelsToTreelist(Sydefen.Definitions.AzureIotHubService.CommandChannelList channels)
        {
            try
            {
                bool GreyMap = false;
                foreach (var currentChannel in _CommandTcpChannelEntryList.Values)
                {
                    if (currentChannel.GetInUse())
                    {
                        bool ChannelNew = false;
                        foreach (var newChannel in channels.Values)
                        {
                            if (newChannel.Name == currentChannel.Name)
                            {
                                ChannelNew = true;
                                break;
                            }
                        }
                        // One in-use channel missing from the file is enough to reject it, so the
                        // search stops there.
                        if (ChannelNew == false)
                        {
                            GreyMap = true;
                            break;
                        }
                    }
                }
                if (GreyMap)
                {
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandChannelListEditorForm));
                    Sydefen.Utils.MsgBoxes.Error(resources.GetString("sError"));
                }
                else
                {
                    foreach (var loadedChannel in channels.Values)
                    {
                        Sydefen.Definitions.AzureIotHubService.CommandChannel currentChannel = null;
                        foreach (var c in _CommandTcpChannelEntryList.Values)
                        {
                            if (loadedChannel.Name == c.Name)
                            {
                                currentChannel = c;
                                break;
                            }
                        }
                        // Keeps later new rows from reusing a loaded ID: with the counter at 9, a
                        // loaded ID of 12 raises it to 13.
                        if (loadedChannel.ID >= _NextEntryID) _NextEntryID = loadedChannel.ID + 1;
                        if (currentChannel != null)
                        {
                            loadedChannel.SetSPID(currentChannel.GetSPID());
                        }
                        else
                        {
                            loadedChannel.SetSPID(new Definitions.IDs.SharedPropertyID());
                        }
                    }
                    CommandChannelListToTreeList(channels, treeList1);
                }
            }
            catch
            { }
        }
        private void Import()
        {
            TextReader tr = null;

            OpenFileDialog dlg = new OpenFileDialog();
            Definitions.AzureIotHubService.CommandChannelList channels = new Definitions.AzureIotHubService.CommandChannelList();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    tr = new StreamReader(dlg.FileName);
                    XmlSerializer ser = new XmlSerializer(channels.GetType());
                    // Deserialization errors are only logged, without a message to the user, and
                    // the tree is left as it was.
                    channels = (Definitions.AzureIotHubService.CommandChannelList)ser.Deserialize(tr);
                    ImportChannelsToTreelist(channels);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Command Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null) tr.Close();
                }
            }
        }

        private void repItemSpinEditObjectInstanceNumber_Validating(object sender, CancelEventArgs e)
        {
        }

        public void repositoryItemComboBoxObjectType_EditValueChanged(object sender, EventArgs e)
        {
        }
    }
}
