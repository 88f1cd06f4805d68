/*
 * Edits a keyed list of TorritoChannel entries as root-level rows of a DevExpress tree list, one
 * row per channel, with seventeen cell values placed by position in column order. The EditValue
 * setter clones the incoming list, derives the next free ID and fills the grid. The getter builds
 * a fresh list from the grid rows, so the grid is the working copy and the cloned list is only
 * used to reuse IDs during a service import. Rows come from the New button, an XML file, or a
 * device query through TorritoWrapper using the stored connection config, and leave through
 * EditValue or XML export. Every path that creates rows draws IDs from _NextEntryID, which never
 * decreases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Text;
using System.Windows.Forms;
using System.IO;

using Sydefen.Definitions.Torrito;
using Sydefen.ComponentUtils.Torrito;
using DevicesResponse = Sydefen.ComponentUtils.Torrito.DevicesResponse;
using SupportedActionsResponse = Sydefen.ComponentUtils.Torrito.SupportedActionsResponse;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editors.Torrito
{
	/// <summary>
	/// Closes as a dialog: btnOkay returns DialogResult.OK directly, while btnCancel_Click sets the
	/// result from the modified flag and the user's answer.
	/// </summary>
	public class TorritoChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
		private System.ComponentModel.IContainer components;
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
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

		/// <summary>
		/// Taken from the list given to EditValue, returned unchanged by the getter, and used to
		/// open the TorritoWrapper in the service import.
		/// </summary>
		private ConnectionConfig _connection;
		
		/// <summary>
		/// Names passed to every name generation call, together with the grid's name column, and
		/// copied into each list the getter returns.
		/// </summary>
		private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

		/// <summary>
		/// Clones of the channels last given to EditValue, keyed like the input. Rows added, edited
		/// or deleted in the grid do not change it; GetId searches it, and the Clear button empties
		/// it.
		/// </summary>
		private TorritoChannelList _TorritoChannelEntryList = new TorritoChannelList();
		/// <summary>
		/// Next ID for a new row. Every row must carry a distinct int in the ID column, because the
		/// getter keys channels by ID.ToString().
		/// </summary>
		private int _NextEntryID = 0;
		/// <summary>
		/// Set only by New and Delete; btnCancel_Click reads it to decide whether to ask before
		/// discarding.
		/// </summary>
		private bool _Modified = false;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromService;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceTypeRaw;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcprocessActions;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcStartTime;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcVentilationStep;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcProgramId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTargetTemperature;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcActionDeviceName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPowerOn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPowerOff;
        private DevExpress.XtraBars.BarButtonItem barButtonItemClear;

        public TorritoChannelListEditorForm()
		{
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            // Set after InitializeComponent so it overrides any header height that the designer
            // resources apply.
            treeList1.ColumnPanelRowHeight = 20;
        }

        public TorritoChannelList EditValue
        {
            // Reads only root-level grid rows, not _TorritoChannelEntryList, so deleted rows are
            // dropped and imported or service rows are included.
            get
            {
                TorritoChannelList torritoChannels = new TorritoChannelList();
                TreeListToTorritoChannelList(treeList1.Nodes, torritoChannels);
                torritoChannels.ConnectionConfig = _connection;
                // A new StringList is made so the caller does not share the form's _UnallowedNames
                // instance.
                torritoChannels.UnallowedNames = new Sydefen.Definitions.Common.StringList();
                if (_UnallowedNames != null)
                {
                    torritoChannels.UnallowedNames.AddRange(_UnallowedNames);
                }
              
                return torritoChannels;
            }
            set
            {
                // A null value is ignored, and the grid, connection and name list keep their
                // current contents.
                if (value != null)
                {
                    _connection = value.ConnectionConfig;
                    _TorritoChannelEntryList.Clear();

                    foreach (string key in value.Keys)
                    {
                        // Each entry is cloned so that later edits do not reach the caller's
                        // objects through this list.
                        _TorritoChannelEntryList.Add(key, (TorritoChannel)value[key].Clone());
                        // Keys must be numeric strings, since Convert.ToInt32 throws
                        // FormatException otherwise. For keys "3" and "7" with _NextEntryID at 0,
                        // the loop leaves 7 and the increment below gives 8. An empty list still
                        // moves 0 to 1.
                        int id = System.Convert.ToInt32(key);
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }
                    _NextEntryID++;  // must be incremented
                    // The grid is refilled from the clones, replacing any rows already shown.
                    TorritoChannelListToTreeList(_TorritoChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns barManager1 and the components created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorritoChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ImportFromService = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemClear = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceTypeRaw = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcprocessActions = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcLight = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcStartTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcVentilationStep = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcProgramId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcTargetTemperature = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcActionDeviceName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcPowerOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcPowerOff = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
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
            this.barButtonItem2,
            this.barButtonItem_ImportFromService,
            this.barButtonItemClear});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 9;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromService),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemClear)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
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
			// barButtonItem_ImportFromService
			// 
			resources.ApplyResources(this.barButtonItem_ImportFromService, "barButtonItem_ImportFromService");
			this.barButtonItem_ImportFromService.Id = 7;
			this.barButtonItem_ImportFromService.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromService.ImageOptions.ImageIndex")));
			this.barButtonItem_ImportFromService.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromService.ImageOptions.LargeImageIndex")));
			this.barButtonItem_ImportFromService.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromService.ImageOptions.SvgImage")));
			this.barButtonItem_ImportFromService.Name = "barButtonItem_ImportFromService";
			this.barButtonItem_ImportFromService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromService_ItemClick);
			// 
			// barButtonItemClear
			// 
			resources.ApplyResources(this.barButtonItemClear, "barButtonItemClear");
			this.barButtonItemClear.Id = 8;
			this.barButtonItemClear.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItemClear.ImageOptions.ImageIndex")));
			this.barButtonItemClear.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItemClear.ImageOptions.LargeImageIndex")));
			this.barButtonItemClear.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemClear.ImageOptions.SvgImage")));
			this.barButtonItemClear.Name = "barButtonItemClear";
			this.barButtonItemClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemClear_ItemClick);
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
            this.tcDeviceId,
            this.tcDeviceName,
            this.tcDeviceType,
            this.tcDeviceTypeRaw,
            this.tcprocessActions,
            this.tcLight,
            this.tcStartTime,
            this.tcVentilationStep,
            this.tcProgramId,
            this.tcTargetTemperature,
            this.tcActionDeviceName,
            this.tcPowerOn,
            this.tcPowerOff,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemSpinEditRegisterAddress,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEditNoOfRegisters,
            this.repositoryItemTextEditUnit,
            this.repositoryItemSpinEditFactor});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
			this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
			this.tcDeviceId.FieldName = "Device Id";
			this.tcDeviceId.Name = "tcDeviceId";
			this.tcDeviceId.OptionsColumn.AllowEdit = false;
			this.tcDeviceId.OptionsColumn.ReadOnly = true;
			// 
			// tcDeviceName
			// 
			resources.ApplyResources(this.tcDeviceName, "tcDeviceName");
			this.tcDeviceName.FieldName = "Device Name";
			this.tcDeviceName.Name = "tcDeviceName";
			this.tcDeviceName.OptionsColumn.AllowEdit = false;
			this.tcDeviceName.OptionsColumn.ReadOnly = true;
			// 
			// tcDeviceType
			// 
			resources.ApplyResources(this.tcDeviceType, "tcDeviceType");
			this.tcDeviceType.FieldName = "Device Type";
			this.tcDeviceType.Name = "tcDeviceType";
			this.tcDeviceType.OptionsColumn.AllowEdit = false;
			this.tcDeviceType.OptionsColumn.ReadOnly = true;
			// 
			// tcDeviceTypeRaw
			// 
			resources.ApplyResources(this.tcDeviceTypeRaw, "tcDeviceTypeRaw");
			this.tcDeviceTypeRaw.FieldName = "DeviceTypeRaw";
			this.tcDeviceTypeRaw.Name = "tcDeviceTypeRaw";
			// 
			// tcprocessActions
			// 
			resources.ApplyResources(this.tcprocessActions, "tcprocessActions");
			this.tcprocessActions.FieldName = "processActions";
			this.tcprocessActions.Name = "tcprocessActions";
			// 
			// tcLight
			// 
			resources.ApplyResources(this.tcLight, "tcLight");
			this.tcLight.FieldName = "Light";
			this.tcLight.Name = "tcLight";
			// 
			// tcStartTime
			// 
			resources.ApplyResources(this.tcStartTime, "tcStartTime");
			this.tcStartTime.FieldName = "StartTime";
			this.tcStartTime.Name = "tcStartTime";
			// 
			// tcVentilationStep
			// 
			resources.ApplyResources(this.tcVentilationStep, "tcVentilationStep");
			this.tcVentilationStep.FieldName = "VentilationStep";
			this.tcVentilationStep.Name = "tcVentilationStep";
			// 
			// tcProgramId
			// 
			resources.ApplyResources(this.tcProgramId, "tcProgramId");
			this.tcProgramId.FieldName = "ProgramId";
			this.tcProgramId.Name = "tcProgramId";
			// 
			// tcTargetTemperature
			// 
			resources.ApplyResources(this.tcTargetTemperature, "tcTargetTemperature");
			this.tcTargetTemperature.FieldName = "TargetTemperature";
			this.tcTargetTemperature.Name = "tcTargetTemperature";
			// 
			// tcActionDeviceName
			// 
			resources.ApplyResources(this.tcActionDeviceName, "tcActionDeviceName");
			this.tcActionDeviceName.FieldName = "ActionDeviceName";
			this.tcActionDeviceName.Name = "tcActionDeviceName";
			// 
			// tcPowerOn
			// 
			resources.ApplyResources(this.tcPowerOn, "tcPowerOn");
			this.tcPowerOn.FieldName = "PowerOn";
			this.tcPowerOn.Name = "tcPowerOn";
			// 
			// tcPowerOff
			// 
			resources.ApplyResources(this.tcPowerOff, "tcPowerOff");
			this.tcPowerOff.FieldName = "PowerOff";
			this.tcPowerOff.Name = "tcPowerOff";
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
			// repositoryItemSpinEditDeviceId
			// 
			resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
			this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditDeviceId.IsFloatValue = false;
			this.repositoryItemSpinEditDeviceId.Mask.EditMask = resources.GetString("repositoryItemSpinEditDeviceId.Mask.EditMask");
			this.repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEditDeviceId.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.MaskType")));
			this.repositoryItemSpinEditDeviceId.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.SaveLiteral")));
			this.repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEditDeviceId.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
			// 
			// repositoryItemSpinEditRegisterAddress
			// 
			resources.ApplyResources(this.repositoryItemSpinEditRegisterAddress, "repositoryItemSpinEditRegisterAddress");
			this.repositoryItemSpinEditRegisterAddress.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditRegisterAddress.IsFloatValue = false;
			this.repositoryItemSpinEditRegisterAddress.Mask.EditMask = resources.GetString("repositoryItemSpinEditRegisterAddress.Mask.EditMask");
			this.repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEditRegisterAddress.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.MaskType")));
			this.repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral")));
			this.repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEditRegisterAddress.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEditRegisterAddress.Name = "repositoryItemSpinEditRegisterAddress";
			// 
			// repositoryItemComboBox2
			// 
			resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			this.repositoryItemComboBox2.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
			// 
			// repositoryItemSpinEditNoOfRegisters
			// 
			resources.ApplyResources(this.repositoryItemSpinEditNoOfRegisters, "repositoryItemSpinEditNoOfRegisters");
			this.repositoryItemSpinEditNoOfRegisters.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditNoOfRegisters.IsFloatValue = false;
			this.repositoryItemSpinEditNoOfRegisters.Mask.EditMask = resources.GetString("repositoryItemSpinEditNoOfRegisters.Mask.EditMask");
			this.repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEditNoOfRegisters.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.MaskType")));
			this.repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral")));
			this.repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEditNoOfRegisters.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEditNoOfRegisters.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEditNoOfRegisters.Name = "repositoryItemSpinEditNoOfRegisters";
			// 
			// repositoryItemTextEditUnit
			// 
			resources.ApplyResources(this.repositoryItemTextEditUnit, "repositoryItemTextEditUnit");
			this.repositoryItemTextEditUnit.Name = "repositoryItemTextEditUnit";
			// 
			// repositoryItemSpinEditFactor
			// 
			resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
			this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
			this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// TorritoChannelListEditorForm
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
			this.Name = "TorritoChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        
        /// <summary>
        /// Appends one blank channel row at root level and focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first, so that name generation sees the name
                // currently typed in the grid.
                treeList1.PostEditor();
                // An empty requested name is passed, so the generated name depends only on the
                // base resource, the existing names in tcName, _UnallowedNames and the "000"
                // argument.
                string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.TORRITO_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                ushort startPos = 1;
                bool inuse = false;
                // A default TorritoChannel supplies the initial action lists, so new rows start
                // with the same list text as a freshly constructed channel.
                TorritoChannel blank = new TorritoChannel();
                // Values must follow the column order set in InitializeComponent: name, device id,
                // device name, type, raw type, process actions, lights, start time, ventilation,
                // program, temperature, the three action flags, in use, SPID, ID.
                TreeListNode newNode = treeList1.AppendNode(new object[] {
                    name,
                    "",
                    "",
                    "",
                    0,
                    blank.GetIntArrayString(blank.ActionsProcessActions),
                    blank.GetIntArrayString(blank.ActionsLights),
                    "",
                    blank.GetIntArrayString(blank.ActionsVentilationSteps),
                    blank.GetIntArrayString(blank.ActionsProgramId),
                    blank.GetIntArrayString(blank.ActionsTargetTemperature),
                    false,
                    false,
                    false,
                    inuse,
                    default(Sydefen.Definitions.IDs.SharedPropertyID),
                    _NextEntryID }, null);
                // Incremented after use, so the next New or service import cannot reuse this ID.
                _NextEntryID++;
                treeList1.FocusedNode = newNode;
                _Modified = true;
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Removes only the focused root row. _TorritoChannelEntryList keeps its clone, so GetId
        /// can still hand the old ID to a device with the same DeviceId.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        


        /// <summary>
        /// Converts each top-level node into a TorritoChannel and adds it to ssel under its ID.
        /// Child nodes are not visited, and neither the start time column nor the in-use column is
        /// read back.
        /// </summary>
        public void TreeListToTorritoChannelList(TreeListNodes nodes, TorritoChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                TorritoChannel newTorritoChannel = new TorritoChannel();
                // The try sits inside the loop: a row whose values fail to convert is traced and
                // skipped, and the remaining rows are still added.
                try
                {
                    //eval the values
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null) { newTorritoChannel.Name = name; }
                    // These are unboxing casts, so the cells must hold exactly a SharedPropertyID
                    // and an Int32. Both rows from New and rows from TorritoChannelListToTreeList
                    // store those types.
                    newTorritoChannel.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    newTorritoChannel.ID = (Int32)node.GetValue(tlcID.AbsoluteIndex);

                    // Convert.ToString turns a null cell into an empty string, and Convert.ToInt32
                    // and Convert.ToBoolean below turn null into 0 and false.
                    newTorritoChannel.DeviceId = System.Convert.ToString(node.GetValue(tcDeviceId.AbsoluteIndex));
                    newTorritoChannel.DeviceName = System.Convert.ToString(node.GetValue(tcDeviceName.AbsoluteIndex));
                    newTorritoChannel.DeviceType = System.Convert.ToString(node.GetValue(tcDeviceType.AbsoluteIndex));
                    newTorritoChannel.DeviceTypeRaw = System.Convert.ToInt32(node.GetValue(tcDeviceTypeRaw.AbsoluteIndex));
                    // The list text written by GetIntArrayString is parsed back with GetIntList,
                    // so the two methods must stay inverse to each other.
                    newTorritoChannel.ActionsProcessActions = newTorritoChannel.GetIntList(System.Convert.ToString(node.GetValue(tcprocessActions.AbsoluteIndex)));

                    newTorritoChannel.ActionsLights = newTorritoChannel.GetIntList(System.Convert.ToString(node.GetValue(tcLight.AbsoluteIndex)));

                    newTorritoChannel.ActionsTargetTemperature = newTorritoChannel.GetIntList(System.Convert.ToString(node.GetValue(tcTargetTemperature.AbsoluteIndex)));
                    newTorritoChannel.ActionsVentilationSteps = newTorritoChannel.GetIntList(System.Convert.ToString(node.GetValue(tcVentilationStep.AbsoluteIndex)));
                    newTorritoChannel.ActionsProgramId = newTorritoChannel.GetIntList(System.Convert.ToString(node.GetValue(tcProgramId.AbsoluteIndex)));

                    newTorritoChannel.ActionsDeviceName = System.Convert.ToBoolean(node.GetValue(tcActionDeviceName.AbsoluteIndex));
                    newTorritoChannel.ActionsPowerOn = System.Convert.ToBoolean(node.GetValue(tcPowerOn.AbsoluteIndex));
                    newTorritoChannel.ActionsPowerOff = System.Convert.ToBoolean(node.GetValue(tcPowerOff.AbsoluteIndex));

                    // The key is the decimal ID, which gives the same form as the keys the
                    // EditValue setter parses with Convert.ToInt32.
                    ssel.Add(newTorritoChannel.ID.ToString(), newTorritoChannel);
                }
                catch (System.Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }


        /// <summary>
        /// Replaces all grid rows with the channels of ssel, ordered by
        /// Sydefen.Utils.Sorting.CompareStringsWithDigits over the channel objects. The rows are
        /// always written to treeList1.
        /// </summary>
        public void TorritoChannelListToTreeList(TorritoChannelList ssel, TreeList tl)
        {
            // Clearing first means a refill never merges with earlier rows. Callers that need a
            // merge must build the combined list themselves.
            treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();
            //sort
            System.Collections.ArrayList sortedList = new System.Collections.ArrayList();
            foreach (string key in ssel.Keys)
            {
                TorritoChannel item = ssel[key];
                sortedList.Add(item);
            }
            // The comparer receives TorritoChannel instances, not keys, so the order depends on
            // how it compares those objects rather than on dictionary order.
            System.Collections.IComparer myComparer = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
            sortedList.Sort(myComparer);

            for (int i = 0; i < sortedList.Count; i++)
            {
                TorritoChannel item = (TorritoChannel)sortedList[i];

                // The parent ID -1 places the row at root level, which is where
                // TreeListToTorritoChannelList looks for it. The start time cell is filled with an
                // empty string, and the in-use cell comes from GetInUse.
                treeList1.AppendNode(new object[] {
                    item.Name,
                    item.DeviceId,
                    item.DeviceName,
                    item.DeviceType,
                    item.DeviceTypeRaw,
                    item.GetIntArrayString(item.ActionsProcessActions),
                    item.GetIntArrayString(item.ActionsLights),
                    "",
                    item.GetIntArrayString(item.ActionsVentilationSteps),
                    item.GetIntArrayString(item.ActionsProgramId),
                    item.GetIntArrayString(item.ActionsTargetTemperature),
                    item.ActionsDeviceName,
                    item.ActionsPowerOn,
                    item.ActionsPowerOff,
                    item.GetInUse(),
                    item.SPID,
                    item.ID},-1);

               
             }

            // Layout is suspended during the loop so the grid arranges itself once after all rows
            // are appended.
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }
		

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// If nothing was modified, the dialog closes with Cancel without asking.
				if(_Modified)
				{
					// A Yes answer closes with Cancel. Any other answer closes with OK, so the
					// caller receives the edited list as if OK had been pressed.
					DialogResult dr = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if(dr == DialogResult.Yes )
						this.DialogResult = DialogResult.Cancel;
					else 
						this.DialogResult = DialogResult.OK;
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
				}
			}
			catch(Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());

			}
		}


		/// <summary>
		/// Runs when a name cell is validated. It replaces the typed text with the result of
		/// GenerateChannelName for that text, checked against the other grid names and
		/// _UnallowedNames.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				string name = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, name,
					Sydefen.Resources.InvisibleRes.TORRITO_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch(Exception ex)
			{
				// On failure the exception is only traced and the typed text stays in the cell.
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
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

        /// <summary>
        /// Writes the current grid rows to a user-chosen file as XML, serialized with the runtime
        /// type of TorritoChannelList.
        /// </summary>
        private void Export()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "xml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //first get all the entries into md
                TorritoChannelList md = new TorritoChannelList();
                // The file is written from the grid content, not from _TorritoChannelEntryList.
                TreeListToTorritoChannelList(treeList1.Nodes, md);

                //now write them to file 
                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(saveFileDialog1.FileName);
                    System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(md.GetType());

                    // Serialize the channel list.
                    ser.Serialize(writer, md);
                }
                catch (Exception ex)
                {
                    // The full exception text is shown to the user and traced. The finally block
                    // then closes the writer even when the serializer throws partway through.
                    Sydefen.Utils.MsgBoxes.Error(ex.ToString());
                    Sydefen.Definitions.SimpleTrace.Error("Torrito Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (writer != null)
                        writer.Close();
                }
            }
        }

        /// <summary>
        /// Reads a TorritoChannelList from a user-chosen XML file and shows it in the grid.
        /// _TorritoChannelEntryList is left untouched.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;

            OpenFileDialog op = new OpenFileDialog();
            TorritoChannelList md = new TorritoChannelList();

            op.Filter = "XML files |*.xml|All files (*.*)|*.*";
            op.DefaultExt = "xml";
            if (op.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(op.FileName);
                    System.Xml.Serialization.XmlSerializer deser = new System.Xml.Serialization.XmlSerializer(md.GetType());

                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    // Prohibiting DTDs and clearing the resolver keep the XmlReader from
                    // processing document type declarations or loading external entities while the
                    // file is parsed.
                    settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    // The parsed list replaces the grid content; _NextEntryID is raised past the
                    // imported IDs.
                    md = (TorritoChannelList)deser.Deserialize(System.Xml.XmlReader.Create(reader, settings));
                    foreach (TorritoChannel item in md.Values)
                    {
                        // If _NextEntryID is 5 and the file holds IDs 3 and 9, the 3 changes
                        // nothing and the 9 raises it to 10. New rows then start after every
                        // imported ID.
                        if (item.ID >= _NextEntryID)
                            _NextEntryID = item.ID + 1;
                    }

                    TorritoChannelListToTreeList(md, treeList1);
                }
                catch (Exception ex)
                {
                    // Import failures are only traced, with no message box, and the grid keeps its
                    // previous rows unless the refill itself was the part that failed.
                    Sydefen.Definitions.SimpleTrace.Error("Torrito Channel Editor - Error importing channels: "+ ex.Message);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Queries the Torrito service for its devices and replaces the grid with one row per
        /// device. Rows that were already in the grid and are not returned by the service disappear
        /// from the grid.
        /// </summary>
        private void barButtonItem_ImportFromService_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TorritoWrapper mw = new TorritoWrapper(_connection);

            string errt;
            // The wrapper must initialise successfully before any query. On failure the error text
            // is shown and nothing changes.
            if (!mw.Init(out errt, false))
            {
                Sydefen.Utils.MsgBoxes.Error("Error conecting to the torrito server: "+errt);
                return;
            }

            System.Collections.Generic.Dictionary<string, DevicesResponse.DevicesResponse> devices = null;
            System.Net.HttpStatusCode resx = default(System.Net.HttpStatusCode);

            // A failed device query returns without a message and leaves the grid unchanged.
            if (!mw.GetDevices(out errt, out devices, out resx))
            {
                return;
            }

            TorritoChannelList torritoDevices = new TorritoChannelList();

            foreach (string key in devices.Keys)
            {
                DevicesResponse.DevicesResponse dr = devices[key];
                TorritoChannel newTorritoDevice = new TorritoChannel();
                newTorritoDevice.Name = dr.Ident.DeviceName;
                // The dictionary key is used as the display name when the device reports no name.
                if(string.IsNullOrEmpty(newTorritoDevice.Name))
                {
                    newTorritoDevice.Name = key;
                }
                newTorritoDevice.DeviceName = dr.Ident.DeviceName;
                newTorritoDevice.DeviceId = key;


                newTorritoDevice.DeviceType = dr.Ident.Type.ValueLocalized;
                // DeviceTypeRaw keeps its default when the service sends no raw type value.
                if (dr.Ident.Type.ValueRaw.HasValue)
                {
                    newTorritoDevice.DeviceTypeRaw = (int)dr.Ident.Type.ValueRaw.Value;
                }

                // GetId gives the device the ID it had in the list given to EditValue, so a
                // re-imported device keeps its key.
                newTorritoDevice.ID = GetId(newTorritoDevice.DeviceId);

                //now check the available actions
                SupportedActionsResponse.SupportedActionsResponse sa = default(SupportedActionsResponse.SupportedActionsResponse);
                // The action fields are filled only when the supported-actions request succeeds.
                // On failure the device is still added, with default actions, after an error box.
                if (mw.GetSupportedActions(key, out errt, out sa, out resx))
                {
                    // Each value from 1 to 7 is cast to ProcessActions and kept only if
                    // SupportsProcessAction accepts it. A device accepting 2 and 5 ends up with
                    // the list [2, 5].
                    for (int i = 1; i <= 7; i++)
                    {
                        if(newTorritoDevice.SupportsProcessAction((ProcessActions)i))
                        {
                            newTorritoDevice.ActionsProcessActions.Add(i);
                        }
                    }

                    if (newTorritoDevice.SupportsAction(Actions.Light))
                    {
                        // A light-capable device always gets the fixed values 1 and 2, and a
                        // ventilation-capable device below always gets 1 to 4.
                        newTorritoDevice.ActionsLights.Add(1);
                        newTorritoDevice.ActionsLights.Add(2);
                    }
                    if (newTorritoDevice.SupportsAction(Actions.PowerOnOff))
                    {
                        newTorritoDevice.ActionsPowerOn = true;
                        newTorritoDevice.ActionsPowerOff = true;
                    }
                    if (newTorritoDevice.SupportsAction(Actions.DeviceName)) 
                    {
                        newTorritoDevice.ActionsDeviceName = true;
                    }
                    if (newTorritoDevice.SupportsAction(Actions.VentilationStep))
                    {
                        newTorritoDevice.ActionsVentilationSteps.Add(1);
                        newTorritoDevice.ActionsVentilationSteps.Add(2);
                        newTorritoDevice.ActionsVentilationSteps.Add(3);
                        newTorritoDevice.ActionsVentilationSteps.Add(4);
                    }
                }
                else
                {
                    Sydefen.Utils.MsgBoxes.Error("Error getting supported actions Mesage: " + errt);
                }

                // AddCandidate is used instead of Add, so the key under which the device is stored
                // is decided by TorritoChannelList.
                torritoDevices.AddCandidate(newTorritoDevice);
            }

          
            TorritoChannelListToTreeList(torritoDevices, treeList1);
        }

        /// <summary>
        /// Returns the ID of the first cloned entry whose DeviceId matches the given one. Otherwise
        /// it returns the current _NextEntryID and then increments it: at 8 it returns 8 and leaves
        /// 9.
        /// </summary>
        private int GetId(string deviceId)
        {
            foreach(TorritoChannel mc in _TorritoChannelEntryList.Values)
            {
                if(mc.DeviceId.Equals(deviceId))
                {
                    return mc.ID;
                }
            }
            return _NextEntryID++;
        }


        /// <summary>
        /// Empties both the grid and the cloned list, so a later service import can no longer reuse
        /// old IDs. _NextEntryID is not reset, so new IDs continue above all earlier ones.
        /// </summary>
        private void barButtonItemClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            treeList1.Nodes.Clear();
            _TorritoChannelEntryList.Clear();
        }
    }
}
