/*
 * Edits a list of Netatmo weather devices as rows of a DevExpress tree list inside a dialog. The
 * EditValue setter clones the incoming devices into a private snapshot, keeps the connection and
 * reserved names, and fills the grid; the getter builds a fresh list from the grid rows, keyed by
 * each device's ID. Toolbar items authorize against Netatmo and then import stations and their
 * modules through NetatmoWrapper. PreserveIds matches imported devices to the snapshot by DeviceId
 * so IDs and shared property IDs survive a reimport. The grid's column order and the arrays that
 * NetatmoChannelListToTreeList appends must match, because rows are read back by column index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Netatmo;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Components.Resources;
using Sydefen.ComponentUtils.Netatmo;

namespace Sydefen.Editors.Netatmo
{
    /// <summary>
    /// This editor form allows editing a netatmo device list.
    /// </summary>
    public class NetatmoDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the designer-created components; Dispose releases them when disposing is true.
        /// </summary>
        private IContainer components;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private BarButtonItem btnNew;
        private BarButtonItem btnDelete;
        private Bar bar2;
        /// <summary>
        /// Shows one root row per device and is the live edit state: EditValue's getter reads the
        /// rows from here rather than from _NetatmoChannelEntryList.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        /// <summary>
        /// Shows NetatmoDevice.GetInUse(); TreeListToNetatmoChannelList does not read this column
        /// back, so it is display only.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        /// <summary>
        /// Carries each row's SharedPropertyID object; it is read back with a direct cast, so the
        /// cell must hold that type.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

        // Counter for ID of entries -> deleted entries leave empty spaces
        //  when a new entry is added we are using the highest used ID + 1
        private int _NextEntryID;
        /// <summary>
        /// Holds the device's numeric ID that becomes the list key; its FieldName equals
        /// tcDeviceId's, which is why rows are read by AbsoluteIndex and not by field name.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditIdentifier;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        private BarButtonItem barButtonItem_ImportFromGateway;
        private BarButtonItem barButtonItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;
        private BarButtonItem barButtonItem_ImportFromFile;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;

        // holds the connection specified by the device
        private Connection _Connection;

        // Has anything been modified
        private bool _Modified = false;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBaseStationId;
        /// <summary>
        /// Shows the device's data types joined with ';'; TreeListToNetatmoChannelList splits them
        /// apart again.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataTypes;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTypeString;

        // List of names that may not be used for any channel
        private StringList _UnallowedNames = new StringList();
        private BarButtonItem barButtonItem1;

        // Holds the netatmo channels currently loaded into this editor
        //  if the edit button (...) of the editor control is clicked
        //  then this data is used to fill the editor form
        private NetatmoDeviceList _NetatmoChannelEntryList = new NetatmoDeviceList();

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public NetatmoDeviceListEditorForm()
        {
            // Errors from the designer setup are traced and swallowed, so construction itself does
            // not throw from InitializeComponent.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // set row height
            treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// Gets/sets the value edited by this editor form.
        /// </summary>
        /// <value>Value edited (or to edit).</value>
        public NetatmoDeviceList EditValue
        {
            get
            {
                // Builds a new list on every read, so a caller gets the rows as currently shown,
                // including deletions and imports; the connection reference is passed on, and the
                // reserved names are copied into a new StringList.
                NetatmoDeviceList channelList = new NetatmoDeviceList();
                channelList._Connection = _Connection;
                TreeListToNetatmoChannelList(treeList1.Nodes, channelList);
                channelList.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    channelList.UnallowedNames.AddRange(_UnallowedNames);
                }
                return channelList;
            }
            set
            {
                //read data

                if (value != null)
                {
                    // A null value leaves the form unchanged. Keys must be integer strings,
                    // because Convert.ToInt32 throws on any other key and the exception leaves the
                    // setter. _NextEntryID keeps the largest key seen, starting from its current
                    // value, and the increment makes it one past that: keys 1, 4 and 2 from 0 give
                    // 5.
                    _NetatmoChannelEntryList.Clear();
                    _NetatmoChannelEntryList._Connection = value._Connection;
                    _Connection = value._Connection;

                    foreach (string key in value.Keys)
                    {
                        // Each device is stored as a Clone() of the caller's instance; this
                        // snapshot is what PreserveIds later matches imported devices against.
                        _NetatmoChannelEntryList.Add(key, (NetatmoDevice)value[key].Clone());
                        int entryID = Convert.ToInt32(key);
                        if (entryID > _NextEntryID)
                        {
                            _NextEntryID = entryID;
                        }
                    }
                    _NextEntryID++;

                    // Refills the grid from the snapshot, replacing any rows it had before.
                    NetatmoChannelListToTreeList(_NetatmoChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support <br/>
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetatmoDeviceListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportFromGateway = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportFromFile = new DevExpress.XtraBars.BarButtonItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcBaseStationId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDataTypes = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcTypeString = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditIdentifier = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemSpinEditCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBoxDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEditBitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).BeginInit();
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
            this.barButtonItem_ImportFromGateway,
            this.barButtonItem2,
            this.barButtonItem_ImportFromFile,
            this.barButtonItem1});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 9;
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromGateway),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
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
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 8;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick_1);
            // 
            // barButtonItem_ImportFromGateway
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromGateway, "barButtonItem_ImportFromGateway");
            this.barButtonItem_ImportFromGateway.Id = 5;
            this.barButtonItem_ImportFromGateway.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromGateway.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportFromGateway.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromGateway.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportFromGateway.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromGateway.ImageOptions.SvgImage")));
            this.barButtonItem_ImportFromGateway.Name = "barButtonItem_ImportFromGateway";
            this.barButtonItem_ImportFromGateway.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromGateway_ItemClick);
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
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
            this.btnNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // barButtonItem_ImportFromFile
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromFile, "barButtonItem_ImportFromFile");
            this.barButtonItem_ImportFromFile.Id = 7;
            this.barButtonItem_ImportFromFile.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportFromFile.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportFromFile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromFile.ImageOptions.SvgImage")));
            this.barButtonItem_ImportFromFile.Name = "barButtonItem_ImportFromFile";
            this.barButtonItem_ImportFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromGateway_ItemClick);
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // bar2
            // 
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcType,
            this.tcDeviceId,
            this.tcBaseStationId,
            this.tcDataTypes,
            this.tcTypeString,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditIdentifier,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemSpinEditCount,
            this.repositoryItemComboBoxDirection,
            this.repositoryItemCheckEditBitAccess});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowEdit = false;
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ReadOnly = true;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowEdit = false;
            this.tcType.OptionsColumn.ReadOnly = true;
            // 
            // tcDeviceId
            // 
            resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
            this.tcDeviceId.FieldName = "ID";
            this.tcDeviceId.Name = "tcDeviceId";
            this.tcDeviceId.OptionsColumn.AllowEdit = false;
            this.tcDeviceId.OptionsColumn.ReadOnly = true;
            // 
            // tcBaseStationId
            // 
            resources.ApplyResources(this.tcBaseStationId, "tcBaseStationId");
            this.tcBaseStationId.FieldName = "Basestation ID";
            this.tcBaseStationId.Name = "tcBaseStationId";
            this.tcBaseStationId.OptionsColumn.AllowEdit = false;
            this.tcBaseStationId.OptionsColumn.ReadOnly = true;
            // 
            // tcDataTypes
            // 
            resources.ApplyResources(this.tcDataTypes, "tcDataTypes");
            this.tcDataTypes.FieldName = "Datatypes";
            this.tcDataTypes.Name = "tcDataTypes";
            this.tcDataTypes.OptionsColumn.AllowEdit = false;
            this.tcDataTypes.OptionsColumn.ReadOnly = true;
            // 
            // tcTypeString
            // 
            resources.ApplyResources(this.tcTypeString, "tcTypeString");
            this.tcTypeString.FieldName = "TypeString";
            this.tcTypeString.Name = "tcTypeString";
            this.tcTypeString.OptionsColumn.AllowEdit = false;
            this.tcTypeString.OptionsColumn.ReadOnly = true;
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
            // repositoryItemSpinEditIdentifier
            // 
            this.repositoryItemSpinEditIdentifier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditIdentifier.IsFloatValue = false;
            this.repositoryItemSpinEditIdentifier.Mask.EditMask = resources.GetString("repositoryItemSpinEditIdentifier.Mask.EditMask");
            this.repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditIdentifier.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.MaskType")));
            this.repositoryItemSpinEditIdentifier.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.SaveLiteral")));
            this.repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditIdentifier.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditIdentifier.MaxValue = new decimal(new int[] {
            247,
            0,
            0,
            0});
            this.repositoryItemSpinEditIdentifier.Name = "repositoryItemSpinEditIdentifier";
            // 
            // repositoryItemComboBoxDataType
            // 
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxDataType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
            this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
            // 
            // repositoryItemSpinEditCount
            // 
            this.repositoryItemSpinEditCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditCount.Mask.EditMask = resources.GetString("repositoryItemSpinEditCount.Mask.EditMask");
            this.repositoryItemSpinEditCount.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditCount.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditCount.Mask.MaskType")));
            this.repositoryItemSpinEditCount.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.SaveLiteral")));
            this.repositoryItemSpinEditCount.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditCount.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditCount.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.Name = "repositoryItemSpinEditCount";
            // 
            // repositoryItemComboBoxDirection
            // 
            this.repositoryItemComboBoxDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDirection.Buttons"))))});
            this.repositoryItemComboBoxDirection.Name = "repositoryItemComboBoxDirection";
            this.repositoryItemComboBoxDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemCheckEditBitAccess
            // 
            resources.ApplyResources(this.repositoryItemCheckEditBitAccess, "repositoryItemCheckEditBitAccess");
            this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
            // 
            // NetatmoDeviceListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("NetatmoDeviceListEditorForm.IconOptions.Icon")));
            this.Name = "NetatmoDeviceListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditIdentifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Maps a device type to the resource text shown in the Type column; a value with no case
        /// returns an empty string, which GetTypeEnumValue turns back into ModuleOther.
        /// </summary>
        private object GetTypeStringValue(NetatmoDeviceTypes type)
        {
            string output = string.Empty;
            switch (type)
            {
                case NetatmoDeviceTypes.MainStation:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MAINSTATION;
                    break;
                case NetatmoDeviceTypes.ModuleIndoor:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_INDOOR;
                    break;
                case NetatmoDeviceTypes.ModuleOther:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_OTHER;
                    break;
                case NetatmoDeviceTypes.ModuleOutdoor:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_OUTDOOR;
                    break;
                case NetatmoDeviceTypes.ModuleRain:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_RAIN;
                    break;
                case NetatmoDeviceTypes.ModuleWind:
                    output = InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_WIND;
                    break;
            }
            return output;
        }

        /// <summary>
        /// Reverses GetTypeStringValue by exact string comparison; text that matches none of the
        /// resource strings, including empty or null, yields ModuleOther.
        /// </summary>
        private NetatmoDeviceTypes GetTypeEnumValue(string p)
        {
            NetatmoDeviceTypes type = NetatmoDeviceTypes.ModuleOther;
            if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MAINSTATION)
            {
                type = NetatmoDeviceTypes.MainStation;
            }
            else if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_INDOOR)
            {
                type = NetatmoDeviceTypes.ModuleIndoor;
            }
            else if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_OTHER)
            {
                type = NetatmoDeviceTypes.ModuleOther;
            }
            else if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_OUTDOOR)
            {
                type = NetatmoDeviceTypes.ModuleOutdoor;
            }
            else if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_RAIN)
            {
                type = NetatmoDeviceTypes.ModuleRain;
            }
            else if (p == InvisibleRes.ENUM_NETATMO_DEVICETYPE_MODULE_WIND)
            {
                type = NetatmoDeviceTypes.ModuleWind;
            }

            return type;
        }

        /// <summary>
        /// Deletes the currently selected entry from the editor.
        /// </summary>
        /// <param name="sender">Object calling.</param>
        /// <param name="e">Cancel event.</param>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Removes only the focused root row, and does nothing when no row has focus. This
                // is the only place in the form that sets _Modified.
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (System.Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }
        #region Treelist to netatmo list and v/v

        /// <summary>
        /// Reads the data from a tree list control into a netatmo device list.
        /// </summary>
        /// <param name="nodes">Noded from the treelist control.</param>
        /// <param name="ssel">Channellist to set.</param>
        public void TreeListToNetatmoChannelList(TreeListNodes nodes, NetatmoDeviceList ssel)
        {
            // Each row becomes a new NetatmoDevice. A row whose cell casts fail is traced and
            // skipped, so the result can hold fewer devices than the grid has rows.
            foreach (TreeListNode node in nodes)
            {
                NetatmoDevice nc = new NetatmoDevice();
                try
                {
                    // A null name keeps whatever Name the new NetatmoDevice starts with.
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        nc.Name = name;
                    }
                    // The SPID and ID cells are cast directly, so they must hold a
                    // SharedPropertyID and a boxed int, as NetatmoChannelListToTreeList writes
                    // them.
                    nc.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    nc.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    nc.DeviceType = GetTypeEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
                    nc.DeviceId = Convert.ToString(node.GetValue(tcDeviceId.AbsoluteIndex));
                    nc.BaseStationId = Convert.ToString(node.GetValue(tcBaseStationId.AbsoluteIndex));
                    nc.DeviceTypeString = Convert.ToString(node.GetValue(tcTypeString.AbsoluteIndex));
                    // Reverses the ';' join: "Temperature;Humidity" gives two entries, while an
                    // empty cell gives one empty string, because Split on an empty string returns
                    // a single element.
                    string originalDataTypes = Convert.ToString(node.GetValue(tcDataTypes.AbsoluteIndex));
                    string[] dataTypes = originalDataTypes.Split(new char[] { ';' });
                    nc.DataTypes.AddRange(dataTypes);

                    // Uses the device ID as text for the key, the same form the EditValue setter
                    // parses with Convert.ToInt32.
                    ssel.Add(nc.ID.ToString(), nc);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }       

        /// <summary>
        /// Reads the data from a netatmo device list into a tree list control.
        /// </summary>
        /// <param name="ssel">Channel list.</param>
        /// <param name="tl">Treelist control to write.</param>
        public void NetatmoChannelListToTreeList(NetatmoDeviceList ssel, TreeList tl)
        {
            // Clears and fills treeList1 directly, with layout suspended while the rows are
            // appended.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            // The values are copied into an ArrayList so they can be sorted with
            // CompareStringsWithDigits; the dictionary's key order plays no part in the display.
            System.Collections.ArrayList arrl = new System.Collections.ArrayList();

            foreach (string entryname in ssel.Keys)
            {
                NetatmoDevice tle = ssel[entryname];
                arrl.Add(tle);
            }

            IComparer comparer = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
            arrl.Sort(comparer);

            for (int j = 0; j < arrl.Count; j++)
            {
                NetatmoDevice tle = (NetatmoDevice)arrl[j];
                // Joins the data types with ';' and no leading separator, so [Temperature, CO2]
                // gives "Temperature;CO2".
                string dataTypes = "";
                foreach(string datatype in tle.DataTypes)
                {
                    if (dataTypes != "")
                    {
                        dataTypes += ";";
                    }
                    dataTypes += datatype;
                }
                // The array must follow the order given to treeList1.Columns (Name, Type,
                // DeviceId, BaseStationId, DataTypes, TypeString, InUse, SPID, ID), because rows
                // are read back by AbsoluteIndex; parent -1 makes each row a root node.
                treeList1.AppendNode(new object[]
                {
                tle.Name,
                GetTypeStringValue(tle.DeviceType),
                tle.DeviceId,
                tle.BaseStationId,
                dataTypes,
                tle.DeviceTypeString,
                tle.GetInUse(),
                tle.SPID,
                tle.ID
                }, -1);
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        #endregion

        /// <summary>
        /// Called when the cancel button is clicked.
        /// Depending on modifications the user is asked, whether
        ///  data shall be saved (yes/no)
        /// </summary>
        /// <param name="sender">Calling object.</param>
        /// <param name="e">Event arguments.</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An unmodified form closes with Cancel at once. After a delete, a Yes answer from
                // DataChanged.CheckYesNo closes with Cancel and any other answer sets OK instead.
                // Imports do not set _Modified, so only a delete triggers the question.
                if (_Modified)
                {
                    DialogResult diss = Sydefen.Utils.DataChanged.CheckYesNo(this);

                    if (diss == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }

                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch (System.Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Replaces the typed text with the name EditorUtils.GenerateChannelName returns,
                // given the names in the Name column and the reserved _UnallowedNames; if that
                // call throws, the error is traced and the typed value stays.
                string newname = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue =
                    EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newname, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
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

        private void Export()
        {
        }

        private void Import()
        {
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, System.EventArgs e)
        {
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, System.EventArgs e)
        {
        }

        private void repositoryItemComboBoxDataType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Both the gateway import item and the file import item are wired to this handler in
        /// InitializeComponent, so both run ImportFromNetatmo.
        /// </summary>
        private void barButtonItem_ImportFromGateway_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportFromNetatmo();
        }

        private void ImportFromNetatmo()
        {
            // _Connection must already be set through EditValue, because the next line
            // dereferences it without a null check. Without a refresh token the import stops
            // before any request is sent.
            NetatmoWrapper wrapper = new NetatmoWrapper(_Connection);
            if (string.IsNullOrEmpty(_Connection.RefreshToken))
            {
                MsgBoxes.Error("No refresh token defined - please authenticate/authorize first.");
                return;
            }
            string errordescription;
            StationsResponse response = null;
            HttpStatusCode statuscode = default(HttpStatusCode);
            bool retry = false;
            // Each step runs only after the previous one succeeds, first Init and then the
            // stations request; on failure the returned error description is shown.
            if (wrapper.Init(0, out errordescription))
            {
                if (wrapper.GetWeatherStationsData(out errordescription, out response, out statuscode, out retry))
                {
                    // Each ID is the list's count before its add, so a station with two modules
                    // followed by a second station gives 0, 1, 2 and 3; PreserveIds replaces these
                    // later.
                    NetatmoDeviceList devicelist = new NetatmoDeviceList();
                    if (response != null && response.body != null && response.body.devices != null)
                    {
                        foreach (Device station in response.body.devices)
                        {
                            NetatmoDevice device = new NetatmoDevice();
                            device.ID = devicelist.Count;
                            device.Name = station.station_name;
                            device.DeviceTypeString = station.type;
                            device.DeviceType = NetatmoDeviceTypes.MainStation;
                            device.DeviceId = station._id;
                            device.BaseStationId = "";
                            device.DataTypes.AddRange(station.data_type);
                            devicelist.Add(device.ID.ToString(), device);
                            if (station.modules != null) 
                            {
                                foreach(Module module in station.modules)
                                {
                                    NetatmoDevice cdevice = new NetatmoDevice();
                                    cdevice.ID = devicelist.Count;
                                    cdevice.Name = module.module_name;
                                    cdevice.DeviceId = module._id;
                                    // A module records its station's _id as BaseStationId, while
                                    // stations leave it empty.
                                    cdevice.BaseStationId = station._id;
                                    cdevice.DeviceTypeString = module.type;
                                    cdevice.DataTypes.AddRange(module.data_type);
                                    // Type codes NAModule1 to NAModule4 map to outdoor, wind, rain
                                    // and indoor; any other code keeps the DeviceType the new
                                    // NetatmoDevice started with.
                                    if (module.type=="NAModule1")
                                    {
                                        cdevice.DeviceType = NetatmoDeviceTypes.ModuleOutdoor;
                                    }
                                    else if (module.type == "NAModule2")
                                    {
                                        cdevice.DeviceType = NetatmoDeviceTypes.ModuleWind;
                                    }
                                    else if (module.type == "NAModule3")
                                    {
                                        cdevice.DeviceType = NetatmoDeviceTypes.ModuleRain;
                                    }
                                    else if (module.type == "NAModule4")
                                    {
                                        cdevice.DeviceType = NetatmoDeviceTypes.ModuleIndoor;
                                    }
                                    devicelist.Add(cdevice.ID.ToString(), cdevice);

                                }
                            }
                        }
                        // IDs are remapped against the loaded snapshot before display. The grid is
                        // replaced only when devices arrived, so after any earlier failure it
                        // keeps its rows.
                        PreserveIds(devicelist);
                        NetatmoChannelListToTreeList(devicelist, treeList1);
                    }
                    else
                    {
                        MsgBoxes.Error("No devices read: " + errordescription);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading weather stations data: " + errordescription);
                }

                // Homes data is requested even when the stations request failed, and then each
                // home's status is requested by its Id; a failure to get homes data shows a
                // message.
                Sydefen.ComponentUtils.Netatmo.HomesDataResponse.HomesDataResponse homesdata = null;
                if (wrapper.GetHomesData(out errordescription, out homesdata, out statuscode, out retry))
                {
                    if (homesdata != null && homesdata.Body != null && homesdata.Body.Homes != null)
                    {
                        Sydefen.ComponentUtils.Netatmo.HomesStatusResponse.HomesStatusResponse homesstatus = null;
                        foreach (Sydefen.ComponentUtils.Netatmo.HomesDataResponse.Home home in homesdata.Body.Homes)
                        {
                            wrapper.GetHomeAndSecurityData(home.Id, out errordescription, out homesstatus, out statuscode, out retry);
                        }
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading home and security data: " + errordescription);
                    return;
                }
            }
            else
            {
                MsgBoxes.Error("Error connecting to the Netatmo Server: " + errordescription);
            }
        }

        /// <summary>
        /// Gives freshly imported devices their IDs and SPIDs so that devices already in the loaded
        /// snapshot keep their identity. Only the device values change; the dictionary keys stay
        /// the import's sequential numbers, but the display reads the values and EditValue's getter
        /// keys by ID.
        /// </summary>
        private void PreserveIds(NetatmoDeviceList channelList)
        {
            // _NextEntryID becomes one past the largest ID in both lists and is at least 1, so
            // fresh IDs never collide with kept ones: imported IDs 0 and 1 and a snapshot holding
            // ID 5 give 6.
            _NextEntryID = 1;
            foreach (NetatmoDevice channel in channelList.Values)
            {
                if (channel.ID >= _NextEntryID)
                {
                    _NextEntryID = channel.ID + 1;
                }
            }
            foreach (NetatmoDevice channel in _NetatmoChannelEntryList.Values)
            {
                if (channel.ID >= _NextEntryID)
                {
                    _NextEntryID = channel.ID + 1;
                }
            }

            // Bring naming and entry ids back to the displayed entries - prevents havoc
            System.Collections.Generic.List<int> alreadyFound = new System.Collections.Generic.List<int>();
            // Matching is by DeviceId against _NetatmoChannelEntryList, the list loaded by
            // EditValue, and not against the current grid. A match copies the SPID and takes the
            // old ID unless an earlier device already claimed that ID, in which case it gets a
            // fresh one. In the example, a device matching snapshot ID 5 becomes 5, and an
            // unmatched device becomes 6 with a new SharedPropertyID.
            foreach (NetatmoDevice channel in channelList.Values)
            {
                NetatmoDevice existingChannel = null;
                foreach(NetatmoDevice existing in _NetatmoChannelEntryList.Values)
                {
                    if (channel.DeviceId == existing.DeviceId)
                    {
                        existingChannel = existing;
                        break;
                    }
                }
                if (existingChannel != null)
                {
                    channel.SetSPID(existingChannel.GetSPID());
                    if (!alreadyFound.Contains(existingChannel.ID))
                    {
                        channel.ID = existingChannel.ID;
                        alreadyFound.Add(existingChannel.ID);
                    }
                    else
                    {
                        channel.ID = _NextEntryID++;
                    }
                }
                else
                {
                    channel.ID = _NextEntryID++;
                    channel.SetSPID(new SharedPropertyID());
                }
            }
        }

        /// <summary>
        /// Shows AuthorizationForm for the current connection. On OK, the code typed into its
        /// textBox1 is passed to InitializeTokens, and an import runs only if that call succeeds; a
        /// failed call shows nothing.
        /// </summary>
        private void barButtonItem1_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            AuthorizationForm form = new AuthorizationForm(_Connection);
            if (form.ShowDialog()==DialogResult.OK)
            {
                NetatmoWrapper wrapper = new NetatmoWrapper(_Connection);
                string errordescription;
                string tmpAuthCode = form.textBox1.Text;
                if (wrapper.InitializeTokens(tmpAuthCode, out errordescription))
                {
                    ImportFromNetatmo();
                }
            }
        }
    }
}
