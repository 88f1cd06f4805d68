/*
 * Edits a hierarchical list of UPnP channels (devices, services, actions, arguments and state
 * variables) in a DevExpress tree. The EditValue setter clones the incoming channels, raises the
 * ID counter and builds the tree through UpnpChannelListToTreeList, FillList and
 * AddNodeWithParents; the getter walks the tree back into a fresh list through
 * GetUpnpChannelFromTreeListNode. Discovery flattens a chosen UPnP device into channels with
 * AddDeviceToList, carries IDs and user settings over from the old tree by hierarchical name, then
 * replaces the tree. Import and export use XmlSerializer on the same list type. All paths share
 * _NextEntryID for new IDs, and every node's value array must follow the tree's column order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Upnp;
using Sydefen.Resources;
using DevExpress.XtraTreeList.Columns;
using OpenSource.UPnP;

namespace Sydefen.Editors.Upnp
{
	public class UpnpChannelListEditorForm : XtraForm
	{
		#region Fields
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
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItemDiscover;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcUrn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcUuid;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcMac;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcService;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAction;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDefaultValue;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDefaultValue;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcArgumentIndex;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcArgumentDirection;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcTriggerOnChange;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditTriggerAction;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInstanceCount;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannels;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcHierarchicalName;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;

		///<summary>Mngt.</summary>
		private Definitions.Common.StringList _UnallowedNames = new Definitions.Common.StringList();

		/// <summary>
		/// Holds cloned copies of the channels passed to the EditValue setter; the getter rebuilds
		/// its result from the tree instead of reading this list.
		/// </summary>
		private UpnpChannelList _UpnpChannelEntryList = new UpnpChannelList();

		/// <summary>
		/// Next free channel ID. The setter, Import, AddElementToList and btnNew only ever move it
		/// upward, and nothing shown resets it, not even clearing the list.
		/// </summary>
		private int _NextEntryID;

		#region Modified
		/// <summary>
		/// Set only by adding or deleting a node, and read by the Cancel handler to decide whether
		/// to prompt.
		/// </summary>
		private bool _Modified = false;
		#endregion

		private bool thereWasAtLeastOneDoubledName;

		#endregion Fields

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UpnpChannelListEditorForm"/> class.
		/// </summary>
		public UpnpChannelListEditorForm()
		{
			

			try
			{
				// A designer failure is logged and swallowed, so the form is still constructed.
				this.InitializeComponent();

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			// Runs after InitializeComponent, so it overrides any header height applied from the
			// resources.
			treeList1.ColumnPanelRowHeight = 20;
		}

		#endregion Constructors and Destructors

		#region Properties

		/// <summary>
		/// Holt oder setzt die EditValue.
		/// </summary>
		public Sydefen.Definitions.Upnp.UpnpChannelList EditValue
		{
			get
			{
				// Each read builds a new list from the current tree, so edits made in the grid are
				// included and the caller gets no shared references.
				Sydefen.Definitions.Upnp.UpnpChannelList cList = new UpnpChannelList();
				this.TreeListToUpnpChannelList(this.treeList1.Nodes, cList);
				// The unallowed names are copied into a new StringList, so the caller can change
				// them without affecting this form.
				cList.UnallowedNames = new StringList();

				if (_UnallowedNames != null)
				{
					cList.UnallowedNames.AddRange(_UnallowedNames);
				}

				return cList;
			}

			set
			{
				// A null value is ignored and leaves the current tree and names as they are.
				if (value != null)
				{
					_UpnpChannelEntryList.Clear();					

					foreach (string key in value.Keys)
					{
						// Each channel is cloned, so edits in the form do not reach the caller's
						// objects until the getter is read.
						this._UpnpChannelEntryList.Add(key, (Sydefen.Definitions.Upnp.UpnpChannel)value[key].Clone());

						// Keys must be numeric strings; any other key makes Convert.ToInt32 throw
						// out of the setter.
						int temp = Convert.ToInt32(key);

						if (temp > _NextEntryID)
						{
							_NextEntryID = temp;
						}
					}

					// The counter ends one past the largest key seen. For example, keys "3", "7"
					// and "5" with a starting counter of 0 give 7, then 8.
					_NextEntryID = _NextEntryID + 1;

					UpnpChannelListToTreeList(this._UpnpChannelEntryList, this.treeList1);

					// The unallowed names are replaced after the tree is built; they are used
					// later when channel names are generated.
					this._UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						this._UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}
		#endregion Properties
		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpnpChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemDiscover = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcUrn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcUuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcMac = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInstanceCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcChannels = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDefaultValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditDefaultValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcTriggerOnChange = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditTriggerAction = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcService = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcAction = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcArgumentIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcArgumentDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcHierarchicalName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDefaultValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerAction)).BeginInit();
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
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItemDiscover,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButtonItem5});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDiscover),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5)});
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
			this.btnNew.Name = "btnNew";
			this.btnNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
			// 
			// barButtonItemDiscover
			// 
			resources.ApplyResources(this.barButtonItemDiscover, "barButtonItemDiscover");
			this.barButtonItemDiscover.Id = 7;
			this.barButtonItemDiscover.Name = "barButtonItemDiscover";
			this.barButtonItemDiscover.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDiscover_ItemClick);
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 8;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
			// 
			// barButtonItem4
			// 
			resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
			this.barButtonItem4.Id = 9;
			this.barButtonItem4.Name = "barButtonItem4";
			this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
			// 
			// barButtonItem5
			// 
			resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
			this.barButtonItem5.Id = 10;
			this.barButtonItem5.Name = "barButtonItem5";
			this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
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
            this.tcType,
            this.tcUrn,
            this.tcUuid,
            this.tcDeviceType,
            this.tcMac,
            this.tcDataType,
            this.tcInstanceCount,
            this.tcChannels,
            this.tcDefaultValue,
            this.tcTriggerOnChange,
            this.tcService,
            this.tcAction,
            this.tcArgumentIndex,
            this.tcArgumentDirection,
            this.tcHierarchicalName,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEditDefaultValue,
            this.repositoryItemCheckEditTriggerAction,
            this.repositoryItemSpinEdit1});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcName.FieldName = "treeListColumn1";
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
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
			this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcType
			// 
			resources.ApplyResources(this.tcType, "tcType");
			this.tcType.FieldName = "Channel Type";
			this.tcType.Name = "tcType";
			this.tcType.OptionsColumn.AllowEdit = false;
			this.tcType.OptionsColumn.ReadOnly = true;
			// 
			// tcUrn
			// 
			resources.ApplyResources(this.tcUrn, "tcUrn");
			this.tcUrn.FieldName = "URN";
			this.tcUrn.Name = "tcUrn";
			this.tcUrn.OptionsColumn.AllowEdit = false;
			this.tcUrn.OptionsColumn.ReadOnly = true;
			// 
			// tcUuid
			// 
			resources.ApplyResources(this.tcUuid, "tcUuid");
			this.tcUuid.FieldName = "UUID";
			this.tcUuid.Name = "tcUuid";
			this.tcUuid.OptionsColumn.AllowEdit = false;
			this.tcUuid.OptionsColumn.ReadOnly = true;
			// 
			// tcDeviceType
			// 
			resources.ApplyResources(this.tcDeviceType, "tcDeviceType");
			this.tcDeviceType.FieldName = "Device Type";
			this.tcDeviceType.Name = "tcDeviceType";
			this.tcDeviceType.OptionsColumn.AllowEdit = false;
			this.tcDeviceType.OptionsColumn.ReadOnly = true;
			// 
			// tcMac
			// 
			resources.ApplyResources(this.tcMac, "tcMac");
			this.tcMac.FieldName = "MAC";
			this.tcMac.Name = "tcMac";
			this.tcMac.OptionsColumn.AllowEdit = false;
			this.tcMac.OptionsColumn.ReadOnly = true;
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.FieldName = "DataType";
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowEdit = false;
			this.tcDataType.OptionsColumn.ReadOnly = true;
			// 
			// tcInstanceCount
			// 
			resources.ApplyResources(this.tcInstanceCount, "tcInstanceCount");
			this.tcInstanceCount.ColumnEdit = this.repositoryItemSpinEdit1;
			this.tcInstanceCount.FieldName = "Instance Count";
			this.tcInstanceCount.Name = "tcInstanceCount";
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// tcChannels
			// 
			resources.ApplyResources(this.tcChannels, "tcChannels");
			this.tcChannels.FieldName = "Channels";
			this.tcChannels.Name = "tcChannels";
			this.tcChannels.OptionsColumn.AllowEdit = false;
			this.tcChannels.OptionsColumn.ReadOnly = true;
			// 
			// tcDefaultValue
			// 
			resources.ApplyResources(this.tcDefaultValue, "tcDefaultValue");
			this.tcDefaultValue.ColumnEdit = this.repositoryItemTextEditDefaultValue;
			this.tcDefaultValue.FieldName = "Default Value";
			this.tcDefaultValue.Name = "tcDefaultValue";
			// 
			// repositoryItemTextEditDefaultValue
			// 
			resources.ApplyResources(this.repositoryItemTextEditDefaultValue, "repositoryItemTextEditDefaultValue");
			this.repositoryItemTextEditDefaultValue.Name = "repositoryItemTextEditDefaultValue";
			// 
			// tcTriggerOnChange
			// 
			resources.ApplyResources(this.tcTriggerOnChange, "tcTriggerOnChange");
			this.tcTriggerOnChange.ColumnEdit = this.repositoryItemCheckEditTriggerAction;
			this.tcTriggerOnChange.FieldName = "Trigger action";
			this.tcTriggerOnChange.Name = "tcTriggerOnChange";
			// 
			// repositoryItemCheckEditTriggerAction
			// 
			resources.ApplyResources(this.repositoryItemCheckEditTriggerAction, "repositoryItemCheckEditTriggerAction");
			this.repositoryItemCheckEditTriggerAction.Name = "repositoryItemCheckEditTriggerAction";
			// 
			// tcService
			// 
			resources.ApplyResources(this.tcService, "tcService");
			this.tcService.FieldName = "Service";
			this.tcService.Name = "tcService";
			this.tcService.OptionsColumn.AllowEdit = false;
			this.tcService.OptionsColumn.ReadOnly = true;
			// 
			// tcAction
			// 
			resources.ApplyResources(this.tcAction, "tcAction");
			this.tcAction.FieldName = "Aktion";
			this.tcAction.Name = "tcAction";
			this.tcAction.OptionsColumn.AllowEdit = false;
			this.tcAction.OptionsColumn.ReadOnly = true;
			// 
			// tcArgumentIndex
			// 
			resources.ApplyResources(this.tcArgumentIndex, "tcArgumentIndex");
			this.tcArgumentIndex.FieldName = "Argument Index";
			this.tcArgumentIndex.Name = "tcArgumentIndex";
			this.tcArgumentIndex.OptionsColumn.AllowEdit = false;
			this.tcArgumentIndex.OptionsColumn.ReadOnly = true;
			// 
			// tcArgumentDirection
			// 
			resources.ApplyResources(this.tcArgumentDirection, "tcArgumentDirection");
			this.tcArgumentDirection.FieldName = "Argument Direction";
			this.tcArgumentDirection.Name = "tcArgumentDirection";
			this.tcArgumentDirection.OptionsColumn.AllowEdit = false;
			this.tcArgumentDirection.OptionsColumn.ReadOnly = true;
			// 
			// tcHierarchicalName
			// 
			resources.ApplyResources(this.tcHierarchicalName, "tcHierarchicalName");
			this.tcHierarchicalName.FieldName = "Hierarchical Name";
			this.tcHierarchicalName.Name = "tcHierarchicalName";
			// 
			// tcParentId
			// 
			resources.ApplyResources(this.tcParentId, "tcParentId");
			this.tcParentId.FieldName = "Parent ID";
			this.tcParentId.Name = "tcParentId";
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
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// UpnpChannelListEditorForm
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
			this.Name = "UpnpChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerAction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region treeList function

        /// <summary>
        /// Neuen Kanal anlegen.
        /// </summary>
        /// <param name="sender">akt. Objekt</param>
        /// <param name="e">akt. Args</param>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell edit first, so name generation sees the current cell
				// values.
				this.treeList1.PostEditor();

				string name = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex,
															  "",
															  InvisibleRes.COMPONENTTEMPLATE_CHANNEL_NAME_BASE,
															  this._UnallowedNames,
															  "000");

				ushort dimmerLevel = 1;
				bool commandSent = false;

				// The new node is appended at root level because the parent argument is null.
				TreeListNode node =	this.treeList1.AppendNode(new object[] { name, commandSent, default(SharedPropertyID),
																			   _NextEntryID }, null);
				_NextEntryID++;

				this.treeList1.FocusedNode = node;

				_Modified = true;
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Handles the Click event of the btnDelete control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
                    // Does nothing when no row is focused. Removing a node also removes its child
                    // nodes from the tree.
                    if (this.treeList1.FocusedNode != null)
                    {

                        this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);

                        _Modified = true;
                    }
            }
            catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}


		public void TreeListToUpnpChannelList(TreeListNodes nodes, UpnpChannelList ssel)
		{
			// Fills the supplied list instead of returning a new one, so the caller chooses an
			// empty or pre-filled list.
			AddTreenodeToDeviceList(nodes, ssel);
		}

		private void AddTreenodeToDeviceList(TreeListNodes nodes, UpnpChannelList ssel)
		{
			// Walks the tree depth-first, adding each parent before its children, with the channel
			// ID as the key.
			foreach (TreeListNode node in nodes)
			{
				// The try covers the recursive call too, so a node whose cells fail to convert is
				// logged and skipped together with its whole subtree.
				try
				{
					UpnpChannel channel = this.GetUpnpChannelFromTreeListNode(node);

					ssel.Add(channel.ID.ToString(), channel);

					AddTreenodeToDeviceList(node.Nodes, ssel);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

		private UpnpChannel GetUpnpChannelFromTreeListNode(TreeListNode treeListNode)
		{
			UpnpChannel channel = new UpnpChannel();

			// A null name cell leaves the channel's default Name unchanged.
			string name = (string)treeListNode.GetValue(tcName.AbsoluteIndex);

			if (name != null)
			{
				channel.Name = name;
			}

           // Convert.ToString turns a null cell into an empty string, and Convert.ToInt32,
           // ToBoolean and ToByte turn it into 0 or false.
           channel.Mac = Convert.ToString(treeListNode.GetValue(tcMac.AbsoluteIndex));
            channel.Urn = Convert.ToString(treeListNode.GetValue(tcUrn.AbsoluteIndex));
            channel.Uuid = Convert.ToString(treeListNode.GetValue(tcUuid.AbsoluteIndex)); ;
            // The type, parent ID, SPID and ID cells are cast directly, so a null or differently
            // typed cell throws, and AddTreenodeToDeviceList catches that.
            channel.ChannelType = (ChannelTypes)treeListNode.GetValue(tcType.AbsoluteIndex);
            channel.ParentId = (int)treeListNode.GetValue(tcParentId.AbsoluteIndex);
            channel.DeviceType = Convert.ToString(treeListNode.GetValue(tcDeviceType.AbsoluteIndex));
            channel.Service = Convert.ToString(treeListNode.GetValue(tcService.AbsoluteIndex));
            channel.Action = Convert.ToString(treeListNode.GetValue(tcAction.AbsoluteIndex));
            channel.DataType = Convert.ToString(treeListNode.GetValue(tcDataType.AbsoluteIndex));
            channel.DefaultValue = Convert.ToString(treeListNode.GetValue(tcDefaultValue.AbsoluteIndex));
            channel.ArgumentIndex = Convert.ToInt32(treeListNode.GetValue(tcArgumentIndex.AbsoluteIndex));
            channel.ArgumentDirection = Convert.ToString(treeListNode.GetValue(tcArgumentDirection.AbsoluteIndex));
            channel.TriggerAction = Convert.ToBoolean(treeListNode.GetValue(tcTriggerOnChange.AbsoluteIndex));
            channel.InstanceCount = Convert.ToByte(treeListNode.GetValue(tcInstanceCount.AbsoluteIndex));
            channel.Channels = Convert.ToString(treeListNode.GetValue(tcChannels.AbsoluteIndex));
            channel.HierarchicalName = Convert.ToString(treeListNode.GetValue(tcHierarchicalName.AbsoluteIndex));
			channel.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
			channel.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
			
			return channel;
		}

		public void UpnpChannelListToTreeList(UpnpChannelList ssel, TreeList tl)
		{
			try
			{
                TreeListNode node = null;

				// An empty list adds no nodes; the tree is only expanded.
				if (ssel.Count > 0)
				{
					this.FillList(ssel);
				}

                // Expands every node, including nodes that were already in the tree before this
                // call.
                this.treeList1.ExpandAll();
            }
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		#endregion

		#region edit function

		/// <summary>
		/// Cancel the editForm.
		/// </summary>
		/// <param name="sender">akt. Objekt</param>
		/// <param name="e">akt. Args</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
			{
				// Prompts only after New or Delete has changed something. A Yes answer closes the
				// form with Cancel, and any other answer closes it with OK, keeping the edits.
				if (this._Modified)
				{
                    DialogResult result = DataChanged.CheckYesNo(this);

                    if (result == DialogResult.Yes)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
				else
				{
					// When nothing is modified, the form closes with Cancel and no prompt.
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				}
			}
			catch (Exception ex)
            {
				MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
		}

		#endregion

		/// <summary>
		/// Handles the Validating event of the repositoryItemTextEdit1 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// The typed text goes through the same generator used for new channels, and
				// whatever it returns replaces the editor value before the cell is committed.
				string typed = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;

				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex,
																									   typed,
																									   InvisibleRes.COMPONENTTEMPLATE_CHANNEL_NAME_BASE,
																									   this._UnallowedNames,
																									   "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode activeNode = treeList1.FocusedNode;
			// The column is taken from the sending tree, and the node from treeList1.
			int currentColumn = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			
			ChannelTypes channelType = (ChannelTypes)activeNode.GetValue(tcType.AbsoluteIndex);
			string argumentDirection = Convert.ToString(activeNode.GetValue(tcArgumentDirection.AbsoluteIndex));

			// Only the trigger and default-value cells are restricted here. They can be edited
			// only on Argument channels whose direction is exactly "in". For example, an "out"
			// argument or a Service row cancels the editor.
			if (currentColumn == tcTriggerOnChange.AbsoluteIndex || currentColumn == tcDefaultValue.AbsoluteIndex)
			{
				if (channelType != ChannelTypes.Argument || argumentDirection != "in")
				{
					e.Cancel = true;
				}
			}
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			
		}

		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Import();
		}

		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Export();
		}

		private void Export()
		{
			// Serializes a snapshot of the current tree. Closing the dialog without OK writes
			// nothing.
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fileDialog.DefaultExt = "xml";

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				var tempList = new UpnpChannelList();
				this.TreeListToUpnpChannelList(this.treeList1.Nodes, tempList);
				TextWriter writer = null;

				try
				{
					// Any failure is shown to the user and logged, and the finally block closes
					// the writer whether or not serialization succeeded.
					writer = new StreamWriter(fileDialog.FileName);
					XmlSerializer serializer = new XmlSerializer(tempList.GetType());
					serializer.Serialize(writer, tempList);
				}
				catch (Exception ex)
				{
					MsgBoxes.Error(ex.ToString());

					SimpleTrace.Error("Upnp Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					if (writer != null)
					{
						writer.Close();
					}
				}
			}
		}

		private void Import()
		{
			TextReader reader = null;
			OpenFileDialog fileDialog = new OpenFileDialog();
			UpnpChannelList tempList = new UpnpChannelList();

			fileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fileDialog.DefaultExt = "xml";

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					reader = new StreamReader(fileDialog.FileName);
					XmlSerializer deSerializer = new XmlSerializer(tempList.GetType());
					// The file must hold a serialized UpnpChannelList; a mismatch throws and is
					// only logged, with no message to the user.
					tempList = (UpnpChannelList)deSerializer.Deserialize(reader);

					UpnpChannelList existing = new UpnpChannelList();
					// Takes a snapshot of the channels already in the tree, so that ID clashes can
					// be detected.
					this.TreeListToUpnpChannelList(this.treeList1.Nodes, existing);
					Dictionary<int, int> newIds = new Dictionary<int, int>();

					// First pass: moves the counter past the largest imported ID, so IDs handed
					// out for remapping cannot hit any imported ID.
					foreach (UpnpChannel channel in tempList.Values)
					{
						if (channel.ID >= _NextEntryID)
						{
							_NextEntryID = channel.ID + 1;
						}
					}

					// Second pass: each imported ID that already exists in the tree gets a fresh
					// ID. Example: the tree holds IDs 1 and 2, the counter is 3, and the file
					// holds 2 and 3 with 3 a child of 2. The first pass raises the counter to 4,
					// and this pass maps 2 to 4.
					foreach (UpnpChannel channel in tempList.Values)
					{
						if (existing.Keys.Contains(channel.ID.ToString()) && !newIds.ContainsKey(channel.ID))
						{
							newIds.Add(channel.ID, _NextEntryID++);
						}
					}

					// Third pass: applies the map to both ID and ParentId, so imported children
					// follow their remapped parent. In the example, channel 2 becomes 4 and
					// channel 3 gets parent 4.
					foreach (UpnpChannel channel in tempList.Values)
					{
						if (newIds.ContainsKey(channel.ID))
						{
							channel.ID = newIds[channel.ID];
						}

						if (newIds.ContainsKey(channel.ParentId))
						{
							channel.ParentId = newIds[channel.ParentId];
						}
					}

					// FillList indexes only the imported channels, so imported nodes nest among
					// themselves and are appended after the existing ones.
					this.UpnpChannelListToTreeList(tempList, this.treeList1);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("Upnp Channel Editor - Error importing channels: " + ex.Message);
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}

		private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
		{

		}

		private void barButtonItemDiscover_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UpnpDiscoveryEditorForm dlg = new UpnpDiscoveryEditorForm();

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				UpnpDeviceProperty deviceProperty = dlg.EditValue;

				// Nothing changes unless the dialog returns a device with data.
				if (deviceProperty.DeviceData != null)
				{
					// Takes a snapshot of the current tree first, so IDs and user settings of
					// matching channels survive the rebuild.
					UpnpChannelList oldList = new UpnpChannelList();
					// Alte Aktionen in einer Liste sichern
					TreeListToUpnpChannelList(treeList1.Nodes, oldList);

					// Neues Device abarbeiten
					UpnpChannelList ssel = new UpnpChannelList();
					// Builds the new channels from the counter, which only grows, so their IDs
					// start above the IDs already handed out.
					AddDeviceToList(deviceProperty.DeviceData, deviceProperty.MacAddress, ssel);

					PreserveOldListData(oldList, ssel);

					// The whole tree is replaced by the discovered device; old channels with no
					// match in the new device are dropped.
					treeList1.ClearNodes();
					UpnpChannelListToTreeList(ssel, treeList1);
				}
			}
		}

		/// <summary>
		/// Matches channels by HierarchicalName and takes the first old match. The new channel then
		/// takes the old ID, DefaultValue and TriggerAction.
		/// </summary>
		private void PreserveOldListData(UpnpChannelList oldList, UpnpChannelList newList)
		{
			foreach(UpnpChannel newChannel in newList.Values)
			{
				foreach (UpnpChannel oldChannel in oldList.Values)
				{
					if (newChannel.HierarchicalName.Equals(oldChannel.HierarchicalName))
					{
						// update all following channel parentIds
						foreach (UpnpChannel tempChannel in newList.Values)
						{
							// Children are repointed before the new channel's own ID is
							// overwritten, because the comparison needs the new ID. Example: a new
							// service with ID 40 matches old ID 7, so its actions' ParentId
							// changes from 40 to 7, then the service's ID becomes 7.
							if (tempChannel.ParentId == newChannel.ID)
							{
								tempChannel.ParentId = oldChannel.ID;
							}
						}

						newChannel.ID = oldChannel.ID;
						newChannel.DefaultValue = oldChannel.DefaultValue;
						newChannel.TriggerAction = oldChannel.TriggerAction;

						break;
					}
				}
			}
		}

		private void AddDeviceToList(OpenSource.UPnP.UPnPDevice device, string mac, UpnpChannelList ssel, UpnpChannel parentChannel = null, string hierarchie = "")
		{
			// -1 marks a root channel. AddNodeWithParents treats it as having no parent node.
			int parentId = -1;

			if (parentChannel != null)
			{
				parentId = parentChannel.ID;
			}

			string name = device.FriendlyName;
			string hName = "";

			// Hierarchical names join the path with '#'. For example, an embedded device gets
			// "Root#SubDevices#Child".
			if (string.IsNullOrEmpty(hierarchie))
			{
				hName = device.FriendlyName;
			}
			else
			{
				hName = hierarchie + "#" + device.FriendlyName;
			}

			
			// The device channel is created first, because its ID is the parent ID for embedded
			// devices and services.
			var dChannel = AddElementToList(name, hName,
										  device.DeviceURN, ChannelTypes.Device,
										  device.UniqueDeviceName, mac, device.DeviceURN,
										  "", "",
										  parentId,
										  "", -1, "", 0, "", ssel);

			// Embedded devices recurse with an empty MAC and take their IDs before this device's
			// services.
			foreach (var embeddedDevice in device.EmbeddedDevices)
			{
				AddDeviceToList(embeddedDevice, "", ssel, dChannel, hName + "#SubDevices");
			}

			// Dienste den Knoten hinzufügen.
			foreach (UPnPService service in device.Services)
			{
				string sName = service.ServiceID;

				int pos = sName.LastIndexOf(":");
				// Keeps the part after the last colon. For example,
				// "urn:upnp-org:serviceId:AVTransport" gives "AVTransport". With no colon (-1) or
				// only a leading colon (0), the whole ID is kept.
				if (pos > 0)
				{
					sName = sName.Substring(pos + 1, sName.Length - pos - 1);
				}

				string channels = "";

				// fill only for rendering device
				if (service.ServiceURN.Contains(":RenderingControl:"))
				{
					// For a RenderingControl service, the allowed values of A_ARG_TYPE_Channel are
					// joined with ';', for example "Master;LF;RF".
					var av = service.GetStateVariables();

					foreach (UPnPStateVariable sv in av)
					{
						if (sv.Name.Equals("A_ARG_TYPE_Channel"))
						{
							foreach (string aValue in sv.AllowedStringValues)
							{
								if (!string.IsNullOrEmpty(channels))
								{
									channels += ";";
								}

								channels += aValue;
							}

							break;
						}
					}

					// When no allowed values are found, "Master" is used.
					if (channels == "")
					{
						channels = "Master";
					}
				}

				// Services sit under a "#Services#" segment, for example
				// "Tv#Services#RenderingControl". Actions, arguments and state variables extend
				// this path further.
				var sHierarchy = hName + "#Services#" + sName;

				// Service
				var sserviceChannel = AddElementToList(sName, sHierarchy,
													   service.ServiceURN, ChannelTypes.Service, 
													   "", "", "",  
													   "", "", 
													   dChannel.ID, 
													   "",
													   -1, "", 1,
													   channels, 
													   ssel);

				// create service actions
				
				foreach (UPnPAction action in service.Actions)
				{
					// Each action is a child of its service channel, and its Service field stores
					// the service's hierarchical name.
					var aHierarchy = sHierarchy + "#Actions#" + action.Name;

					// Actionnames
					var sactionchannel = AddElementToList(action.Name, aHierarchy,
												          "", ChannelTypes.Action, 
														  "", "", "",
														  sHierarchy, "",
													      sserviceChannel.ID, "", 
														  -1, "", 0, 
														  "", ssel);


					// Arguments per action
					int argumentIndex = 0;

					foreach (UPnPArgument argument in action.ArgumentList)
					{
						var argHierarchy = aHierarchy + "#Arguments#" + argument.Name;
						string dataType = "";                        
                        
						if (string.IsNullOrEmpty(argument.DataType))
						{
							dataType = argument.DataType;
						}

						// When no data type is set, the related state variable's ValueType is used
						// if it exists.
						if (string.IsNullOrEmpty(dataType))
						{
							if (argument.RelatedStateVar != null && argument.RelatedStateVar.ValueType != null)
							{
								dataType = argument.RelatedStateVar.ValueType;
							}
						}

						AddElementToList(argument.Name, argHierarchy,
										 "", ChannelTypes.Argument,
										 "", "", "",
										 sHierarchy, action.Name,
										 sactionchannel.ID, 
										 dataType, 
										 argumentIndex++, argument.Direction, 0, "", ssel);
					}
				}

				// State-Variables per rendering service
				foreach (UPnPStateVariable svar in service.GetStateVariables())
				{
					// State variables are children of the service, not of any action.
					var vHierarchy = sHierarchy + "#StateVariables#" + svar.Name;

					// Variablename
					AddElementToList(svar.Name, vHierarchy,
									 "", ChannelTypes.Variable, 
									 "", "", "", 
									 sHierarchy, "", 
									 sserviceChannel.ID, 
									 svar.ValueType, -1, "", 0, "", ssel);

				}
			}
		}

		private UpnpChannel AddElementToList(string name, string hierarchicalName,
											 string urn, ChannelTypes channelType,
											 string uuid, string mac, string deviceType,
											 string service, string action, int parentId,
											 string dataType, int argumentIndex, string argumentDirection, byte instanceCount, string channels,
											 UpnpChannelList ssel)
		{
			// Every value is passed positionally, so a maintainer adding a parameter must keep the
			// call sites in step with this order.
			UpnpChannel channel = new UpnpChannel();

			channel.Name = name;
			channel.HierarchicalName = hierarchicalName;
			channel.ChannelType = channelType;
			channel.ParentId = parentId;

			channel.Urn = urn;
			channel.Uuid = uuid;
			channel.Mac = mac;
			channel.DeviceType = deviceType;

			channel.Service = service;
			channel.Action = action;

			channel.DefaultValue = null;
			channel.ArgumentIndex = argumentIndex;
			channel.ArgumentDirection = argumentDirection;
			channel.DefaultValue = null;
			channel.TriggerAction = false;

			channel.InstanceCount = instanceCount;
			channel.Channels = channels;


			// An empty data type leaves the channel's default DataType unchanged.
			if (!string.IsNullOrEmpty(dataType))
			{
				channel.DataType = dataType;
			}

			// Post-increment: the channel takes the current counter value and the counter moves up
			// by one.
			channel.ID = _NextEntryID++;

			ssel.AddCandidate(channel);

			// The channel is returned so callers can use its ID as the ParentId of its children.
			return channel;
		}

		
		private void FillList(UpnpChannelList ssel)
		{
			// Resets all lookup state on each build. It does not remove nodes already in the tree,
			// so a node added earlier cannot be found as a parent.
			TreeListNodesByChannelId.Clear();
			_usedNames.Clear();
			ChannelIdsOfAlreadyProcessedChannels.Clear();
			IdsAlreadyAdded.Clear();

			_ChannelsIndexKeyed.Clear();

			// Builds an ID index for parent lookup; for duplicate IDs, the first channel wins.
			foreach (var channel in ssel.Values)
			{
				if (!_ChannelsIndexKeyed.ContainsKey(channel.ID))
				{
					_ChannelsIndexKeyed.Add(channel.ID, channel);
				}
			}

			// Channels can arrive in any order; channels already placed while placing a child are
			// skipped here.
			foreach (var channel in ssel.Values)
			{
				if (!ChannelIdsOfAlreadyProcessedChannels.Contains(channel.ID))
				{
					AddNodeWithParents(channel, ssel);
				}
			}
		}

		List<string> _usedNames = new List<string>();

		// Dictionary with <channel.ID, TreeNode>
		Dictionary<int, TreeListNode> TreeListNodesByChannelId = new Dictionary<int, TreeListNode>();
		/// <summary>
		/// Adds a node to treelist control by a given channel.
		/// If a parent channel is not already added to treelist it will be added first
		/// </summary>
		/// <param name="channel"></param>
		private void AddNodeWithParents(UpnpChannel channel, UpnpChannelList ssel)
		{
			try
			{
				// Places the parent first, recursing up the chain. Example: an argument (12,
				// parent 11), action (11, parent 10), service (10, parent 5) and device (5, -1)
				// visited in that order give the nodes 5, then 10, 11 and 12, each under the
				// previous one.
				if (channel.ParentId != -1 && !IdsAlreadyAdded.Contains(channel.ParentId))
				{
					if (_ChannelsIndexKeyed.ContainsKey(channel.ParentId))
					{
						AddNodeWithParents(_ChannelsIndexKeyed[channel.ParentId], ssel);
					}
				}

				TreeListNode parentNode = null;
				if (channel.ParentId != -1)
				{
					// If ParentId names a channel that is not in the list, the indexer throws. The
					// catch then logs it and no node is added for this channel.
					parentNode = GetTreelistNodeFromChannel(_ChannelsIndexKeyed[channel.ParentId]);
				}

				// Marked as processed before AppendNode, so a failed append is still skipped by
				// FillList's loop but is not recorded in IdsAlreadyAdded.
				ChannelIdsOfAlreadyProcessedChannels.Add(channel.ID);

				// The values must follow the column order given in InitializeComponent, from Name
				// through ID, because AppendNode maps them by position. A null parentNode makes
				// the node a root node.
				TreeListNode node =
					treeList1.AppendNode(new object[] { channel.Name,
														channel.ChannelType,
														channel.Urn,
														channel.Uuid,
														channel.DeviceType,
														channel.Mac,
														channel.DataType,
														channel.InstanceCount,
														channel.Channels,
														channel.DefaultValue,
														channel.TriggerAction,
														channel.Service,
														channel.Action,
														channel.ArgumentIndex,
														channel.ArgumentDirection,
                                                        channel.HierarchicalName,
														channel.ParentId,
														channel.GetInUse(),
														channel.SPID,
														channel.ID }, parentNode);

				IdsAlreadyAdded.Add(channel.ID);

				// Keeps the first node for a duplicate ID, so children of that ID attach under it.
				if (!TreeListNodesByChannelId.ContainsKey(channel.ID))
				{
					TreeListNodesByChannelId.Add(channel.ID, node);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("ZWave Device Editor Treelist creatation exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns null when the channel has no node yet; AppendNode then places the child at root
		/// level.
		/// </summary>
		private TreeListNode GetTreelistNodeFromChannel(UpnpChannel channel)
		{
			if (TreeListNodesByChannelId.ContainsKey(channel.ID))
			{
				return TreeListNodesByChannelId[channel.ID];
			}

			return null;
		}

		// Dictionary with <channel.ID, channel>
		Dictionary<int, UpnpChannel> _ChannelsIndexKeyed = new Dictionary<int, UpnpChannel>();

		// keep track of already added channels
		List<int> ChannelIdsOfAlreadyProcessedChannels = new List<int>();

		/// <summary>
		/// Holds only the IDs whose node was appended, and decides whether a parent still has to be
		/// placed.
		/// </summary>
		List<int> IdsAlreadyAdded = new List<int>();

		private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.CollapseAll();
		}

		private void barButtonItem4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.ExpandAll();
		}

		private void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Clears both the backing list and the tree. The ID counter is left as it is, so later
			// IDs continue from it.
			_UpnpChannelEntryList.Clear();
			treeList1.ClearNodes();
		}
		#endregion
    }
}
