/*
 * Lets the user edit a list of Homematic devices, master values, channels and data points in a
 * tree list, and converts between the tree rows and a HomematicDeviceChannelList. Setting
 * EditValue copies the incoming entries, works out the next free numeric ID and fills the tree so
 * that each parent node is created before its children. Reading EditValue builds a fresh list from
 * the tree rows and derives the '#'-joined hierarchical names. Import reads all devices from the
 * controller through HomematicWrapper. It keeps the ID, polling pause and master-value flag of any
 * address already in the tree, and replaces the tree only when the read succeeds. Addresses
 * connect everything: parent links, node lookups and the preserved settings are keyed by address,
 * while list keys come from the numeric ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Homematic;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentUtils.Homematic;
using Sydefen.Utils;
using Sydefen.UI;
using Sydefen.Resources;

namespace Sydefen.Editors.Homematic
{
	public class HomematicDeviceChannelListEditorForm : XtraForm
	{
		/// <summary>
		/// Names copied in from EditValue set and handed back unchanged on EditValue get.
		/// </summary>
		private StringList _UnallowedNames = new StringList();
		private System.Collections.Generic.Dictionary<String, String> _Mibs = new Dictionary<string, string>();
		/// <summary>
		/// Copy of the entries behind the tree. It is replaced on set and after a successful
		/// import, and emptied by the clear button.
		/// </summary>
		private HomematicDeviceChannelList _EntryList = new HomematicDeviceChannelList();
		/// <summary>
		/// Holds addresses, not IDs. FillList skips an entry whose address is here, because a
		/// child's recursion into AddNodeWithParents has already appended it.
		/// </summary>
		private List<string> DeviceIdsOfAlreadyProcessedNodes = new List<string>();
		/// <summary>
		/// Addresses already appended as nodes. AddNodeWithParents checks it so that a parent
		/// shared by several children is appended only once.
		/// </summary>
		private List<string> IdsAlreadyAdded = new List<string>();
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Address to entry, filled by FillList before any node is built. The first entry with a
		/// given address wins.
		/// </summary>
		private Dictionary<string, HomematicDeviceChannel> _NodesIndexKeyed = new Dictionary<string, HomematicDeviceChannel>();
		/// <summary>
		/// Address to created tree node. Children use it to find the node to append under.
		/// </summary>
		private Dictionary<string, TreeListNode> TreeListNodesByDevId = new Dictionary<string, TreeListNode>();
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		/// <summary>
		/// Next ID handed to a newly imported entry. The setter raises it to the highest key plus
		/// one, and each new import entry takes it and increments it.
		/// </summary>
		private int _NextEntryID = 0;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAdd;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private Dart.Snmp.SnmpVersion _Version;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private BarButtonItem barButtonItem1;
		private BarButtonItem barButtonItem2;
		private Sydefen.Definitions.Homematic.ConnectionConfig _Connection;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParent;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDirection;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIndex;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcOperation;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditUpdate;
		private TreeListColumn tcPollingIntervall;
		private RepositoryItemSpinEdit repositoryItemSpinEditPollingDelay;
		private BarButtonItem barButtonItem3;
		private TreeListColumn tcUnit;
		private TreeListColumn tcPropertyName;
		private TreeListColumn tcInterface;
		private TreeListColumn tcDeviceId;
		private TreeListColumn tcRoom;
		private TreeListColumn tcDataType;
		private TreeListColumn tcParentType;
		private TreeListColumn tcFunc;
		private TreeListColumn tcReadMasterValues;
		/// <summary>
		/// Polling pause given to imported entries that have no stored one, and applied to every
		/// row by the reset button.
		/// </summary>
		private int GlobalUpdateIntervall;
		/// <summary>
		/// Passed to GetDevices during import, and copied through EditValue unchanged.
		/// </summary>
		private bool ReadMasterValues;
		private RepositoryItemCheckEdit repositoryItemCheckEdit_ReadMasterValues;
		/// <summary>
		/// Set after nodes are deleted. The cancel handler then asks whether to discard the
		/// changes.
		/// </summary>
		private bool _Modified;
		private bool thereWasAtLeastOneDoubledName = false;

		public HomematicDeviceChannelListEditorForm()
		{
			InitializeComponent();
		}

		#region properties
		/// <summary>
		/// The value is exchanged by copy in both directions: set clones the incoming entries and
		/// get builds a new list, so the caller's object is never edited in place.
		/// </summary>
		public HomematicDeviceChannelList EditValue
		{
			get
			{
				// Every read rebuilds the list from the current tree rows, so edits made in the
				// grid are included without any separate save step.
				HomematicDeviceChannelList retvalue = new HomematicDeviceChannelList();
				retvalue.Connection = _Connection;
				retvalue.GlobalUpdateIntervall = GlobalUpdateIntervall;
				retvalue.ReadMasterValues = ReadMasterValues;

				// Entries are keyed by their ID as a string, and their HierarchicalName is
				// computed in the same call.
				TreeListToHomematicDeviceList(treeList1.Nodes, retvalue);

				// A new StringList is always returned, even when none was set.
				retvalue.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					retvalue.UnallowedNames.AddRange(_UnallowedNames);
				}

				return retvalue;
			}
			set
			{
				// A null value is ignored and leaves the form as it was. A non-null value must
				// carry a Connection, because its Api is read straight away.
				if (value != null)
				{
					// save connection settings
					_Connection = value.Connection;
					GlobalUpdateIntervall = value.GlobalUpdateIntervall;
					ReadMasterValues = value.ReadMasterValues;
					
					// For the cloud API, the polling pause column and the button that resets all
					// pauses are hidden.
					if (_Connection.Api == Api.Cloud)
					{
						barButtonItem3.Visibility = BarItemVisibility.Never;
						tcPollingIntervall.Visible = false;
					}
					else
					{
						barButtonItem3.Visibility = BarItemVisibility.Always;
						tcPollingIntervall.Visible = true;
					}

					_EntryList.Clear();
					_EntryList.Connection = value.Connection;

					foreach (string key in value.Keys)
					{
						// Each entry is cloned so that edits in the form do not reach the caller's
						// list until EditValue is read.
						_EntryList.Add(key, (HomematicDeviceChannel)value[key].Clone());

						// get the highest id of the entries for an unused id of a new entry
						int x = Convert.ToInt32(key);
						if (x > _NextEntryID)
						{
							_NextEntryID = x;
						}
					}
					// The counter is not reset before the loop, so each set moves it one above the
					// larger of its previous value and the highest key.
					_NextEntryID++; // nextID is highes one + 1 (for new entries)


					// The tree is built from the cloned copy, not from the caller's list.
					HomematicDevicesToTreeList(_EntryList, treeList1);

					// Cleared first so that a repeated set does not add up names from earlier
					// values.
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
					
				}
			}
		}
		
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomematicDeviceChannelListEditorForm));
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcInterface = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcChannelType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcRoom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcFunc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcReadMasterValues = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit_ReadMasterValues = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcPollingIntervall = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditPollingDelay = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcOperation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcAdd = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcParent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcParentType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcPropertyName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditUpdate = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_ReadMasterValues)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPollingDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUpdate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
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
            this.tcInterface,
            this.tcDirection,
            this.tcType,
            this.tcDataType,
            this.tcChannelType,
            this.tcRoom,
            this.tcFunc,
            this.tcUnit,
            this.tcReadMasterValues,
            this.tcPollingIntervall,
            this.tcOperation,
            this.tcAdd,
            this.tcDeviceId,
            this.tcIndex,
            this.tcParent,
            this.tcParentType,
            this.tcPropertyName,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemCheckEditUpdate,
            this.repositoryItemSpinEditPollingDelay,
            this.repositoryItemCheckEdit_ReadMasterValues});
			this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemTextEditName
			// 
			resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
			// 
			// tcInterface
			// 
			resources.ApplyResources(this.tcInterface, "tcInterface");
			this.tcInterface.FieldName = "Interface";
			this.tcInterface.Name = "tcInterface";
			this.tcInterface.OptionsColumn.AllowEdit = false;
			this.tcInterface.OptionsColumn.ReadOnly = true;
			// 
			// tcDirection
			// 
			resources.ApplyResources(this.tcDirection, "tcDirection");
			this.tcDirection.FieldName = "Direction";
			this.tcDirection.Name = "tcDirection";
			this.tcDirection.OptionsColumn.AllowEdit = false;
			this.tcDirection.OptionsColumn.ReadOnly = true;
			// 
			// tcType
			// 
			resources.ApplyResources(this.tcType, "tcType");
			this.tcType.FieldName = "Type";
			this.tcType.Name = "tcType";
			this.tcType.OptionsColumn.AllowEdit = false;
			this.tcType.OptionsColumn.ReadOnly = true;
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.FieldName = "Data Type";
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowEdit = false;
			this.tcDataType.OptionsColumn.ReadOnly = true;
			// 
			// tcChannelType
			// 
			resources.ApplyResources(this.tcChannelType, "tcChannelType");
			this.tcChannelType.FieldName = "ChannelType";
			this.tcChannelType.Name = "tcChannelType";
			this.tcChannelType.OptionsColumn.AllowEdit = false;
			this.tcChannelType.OptionsColumn.ReadOnly = true;
			// 
			// tcRoom
			// 
			resources.ApplyResources(this.tcRoom, "tcRoom");
			this.tcRoom.FieldName = "Room";
			this.tcRoom.Name = "tcRoom";
			this.tcRoom.OptionsColumn.AllowEdit = false;
			this.tcRoom.OptionsColumn.ReadOnly = true;
			// 
			// tcFunc
			// 
			resources.ApplyResources(this.tcFunc, "tcFunc");
			this.tcFunc.FieldName = "Function";
			this.tcFunc.Name = "tcFunc";
			this.tcFunc.OptionsColumn.AllowEdit = false;
			this.tcFunc.OptionsColumn.ReadOnly = true;
			// 
			// tcUnit
			// 
			resources.ApplyResources(this.tcUnit, "tcUnit");
			this.tcUnit.FieldName = "Unit";
			this.tcUnit.Name = "tcUnit";
			this.tcUnit.OptionsColumn.AllowEdit = false;
			this.tcUnit.OptionsColumn.ReadOnly = true;
			// 
			// tcReadMasterValues
			// 
			resources.ApplyResources(this.tcReadMasterValues, "tcReadMasterValues");
			this.tcReadMasterValues.ColumnEdit = this.repositoryItemCheckEdit_ReadMasterValues;
			this.tcReadMasterValues.FieldName = "Read master values";
			this.tcReadMasterValues.Name = "tcReadMasterValues";
			// 
			// repositoryItemCheckEdit_ReadMasterValues
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit_ReadMasterValues, "repositoryItemCheckEdit_ReadMasterValues");
			this.repositoryItemCheckEdit_ReadMasterValues.Name = "repositoryItemCheckEdit_ReadMasterValues";
			// 
			// tcPollingIntervall
			// 
			resources.ApplyResources(this.tcPollingIntervall, "tcPollingIntervall");
			this.tcPollingIntervall.ColumnEdit = this.repositoryItemSpinEditPollingDelay;
			this.tcPollingIntervall.FieldName = "Polling Pause [s]";
			this.tcPollingIntervall.Name = "tcPollingIntervall";
			// 
			// repositoryItemSpinEditPollingDelay
			// 
			resources.ApplyResources(this.repositoryItemSpinEditPollingDelay, "repositoryItemSpinEditPollingDelay");
			this.repositoryItemSpinEditPollingDelay.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditPollingDelay.Buttons"))))});
			this.repositoryItemSpinEditPollingDelay.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
			this.repositoryItemSpinEditPollingDelay.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.repositoryItemSpinEditPollingDelay.Name = "repositoryItemSpinEditPollingDelay";
			// 
			// tcOperation
			// 
			resources.ApplyResources(this.tcOperation, "tcOperation");
			this.tcOperation.FieldName = "Operation";
			this.tcOperation.Name = "tcOperation";
			this.tcOperation.OptionsColumn.AllowEdit = false;
			this.tcOperation.OptionsColumn.ReadOnly = true;
			// 
			// tcAdd
			// 
			resources.ApplyResources(this.tcAdd, "tcAdd");
			this.tcAdd.FieldName = "Address";
			this.tcAdd.Name = "tcAdd";
			this.tcAdd.OptionsColumn.AllowEdit = false;
			this.tcAdd.OptionsColumn.AllowMove = false;
			this.tcAdd.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcAdd.OptionsColumn.ReadOnly = true;
			this.tcAdd.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
			this.tcDeviceId.FieldName = "ISE ID";
			this.tcDeviceId.Name = "tcDeviceId";
			// 
			// tcIndex
			// 
			resources.ApplyResources(this.tcIndex, "tcIndex");
			this.tcIndex.FieldName = "Channel Index";
			this.tcIndex.Name = "tcIndex";
			this.tcIndex.OptionsColumn.AllowEdit = false;
			this.tcIndex.OptionsColumn.ReadOnly = true;
			// 
			// tcParent
			// 
			resources.ApplyResources(this.tcParent, "tcParent");
			this.tcParent.FieldName = "Parent";
			this.tcParent.Name = "tcParent";
			this.tcParent.OptionsColumn.AllowEdit = false;
			this.tcParent.OptionsColumn.ReadOnly = true;
			// 
			// tcParentType
			// 
			resources.ApplyResources(this.tcParentType, "tcParentType");
			this.tcParentType.FieldName = "ParentType";
			this.tcParentType.Name = "tcParentType";
			// 
			// tcPropertyName
			// 
			resources.ApplyResources(this.tcPropertyName, "tcPropertyName");
			this.tcPropertyName.FieldName = "treeListColumn1";
			this.tcPropertyName.Name = "tcPropertyName";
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
			// repositoryItemCheckEditUpdate
			// 
			resources.ApplyResources(this.repositoryItemCheckEditUpdate, "repositoryItemCheckEditUpdate");
			this.repositoryItemCheckEditUpdate.Name = "repositoryItemCheckEditUpdate";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 8;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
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
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
			this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
			this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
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
			// $this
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
			this.Name = "HomematicDeviceChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_ReadMasterValues)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPollingDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUpdate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		#region private event methods
		/// <summary>
		/// Normalises a typed name before it is accepted. It lower-cases it, turns spaces and
		/// underscores into hyphens and spells out umlauts and ß. Example: "Küche Licht_1" becomes
		/// "kueche-licht-1".
		/// </summary>
		private void repItemTextEditName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			DevExpress.XtraEditors.TextEdit textEdit = (DevExpress.XtraEditors.TextEdit)sender;
			string value = (string)e.NewValue;
			value = value.ToLower();
			value = value.Replace(" ", "-");
			value = value.Replace("_", "-");
			value = value.Replace("ü", "ue");
			value = value.Replace("ä", "ae");
			value = value.Replace("ö", "oe");
			value = value.Replace("ß", "ss");

			// Any character other than a digit, a lowercase letter, '^' or '-' cancels the change,
			// so the old text stays.
			Regex testRegEx = new Regex("[^0-9a-z^-]"); // OID
			MatchCollection testIDMatch = testRegEx.Matches(value);
			if (testIDMatch.Count > 0)
			{
				e.Cancel = true;
				return;
			}

			// replace name
			if (!value.Equals(e.NewValue))
			{
				// The rewritten text replaces what was typed only when normalising changed it.
				e.NewValue = value;
			}			
		}

		#region conversion TreeList <=> HomematicDeviceList
		/// <summary>
		/// Fills ssel from all tree rows at every depth, then derives each entry's HierarchicalName
		/// from its chain of parents.
		/// </summary>
		public void TreeListToHomematicDeviceList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, HomematicDeviceChannelList ssel)
		{
			// Flattens the whole tree first, so the name pass below can find any parent entry in
			// ssel, whatever its depth.
			AddTreenodeToDeviceList(nodes, ssel);
			Dictionary<string, string> tmpHierarchicalNames = new Dictionary<string, string>();
			// find all parents hierarchical names
			foreach (HomematicDeviceChannel tmpHomematicDevice in ssel.Values)
			{
				// The dictionary maps address to finished hierarchical name. An entry already
				// named by an earlier recursive call is skipped here.
				if (!tmpHierarchicalNames.ContainsKey(tmpHomematicDevice.Address))
				{
					// otherwise find all parents (if there are some)
					AddParentToHierachicalName(tmpHomematicDevice, tmpHierarchicalNames, ssel);
				}
			}

		}

		/// <summary>
		/// Walks the rows depth-first, parents before children. An exception while reading one row
		/// is logged, and that row's whole subtree is left out, because the recursive call sits
		/// inside the same try.
		/// </summary>
		private void AddTreenodeToDeviceList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, HomematicDeviceChannelList ssel)
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
			{
				try
				{
					HomematicDeviceChannel tmpHomematicDevice = GetHomematicDeviceFromTreeListNode(node);

					if (tmpHomematicDevice != null)
					{
						ssel.Add(tmpHomematicDevice.ID.ToString(), tmpHomematicDevice);
					}

					AddTreenodeToDeviceList(node.Nodes, ssel);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

		/// <summary>
		/// Builds a name from the root down, joined by '#'. A root is its Name, plus " (Address)"
		/// when the two differ. Example: device "Lamp" at address "X1" gives "Lamp (X1)", and its
		/// channel "Ch" gives "Lamp (X1)#Ch". Master values get an extra "SpNameFolderMasterValues"
		/// segment before their own name.
		/// </summary>
		private void AddParentToHierachicalName(HomematicDeviceChannel device, Dictionary<string, string> tmpHierarchicalNames, HomematicDeviceChannelList ssel)
		{
			// yeah i know, very dirty
			try
			{
				// Entries with no Parent are roots and end the recursion.
				if (string.IsNullOrEmpty(device.Parent))
				{
					device.HierarchicalName = device.Name;
					if (device.Name != device.Address)
					{
						device.HierarchicalName = device.HierarchicalName + " (" + device.Address + ")";
					}
					tmpHierarchicalNames.Add(device.Address, device.HierarchicalName);
				}
				else
				{
					// The parent is already named, so its name is reused without a search.
					if (tmpHierarchicalNames.ContainsKey(device.Parent))
					{
						device.HierarchicalName = tmpHierarchicalNames[device.Parent] + "#";
						if (device.ChannelType == ChannelType.MasterValue)
						{
							device.HierarchicalName += "SpNameFolderMasterValues#";
						}
						device.HierarchicalName += device.Name;
						tmpHierarchicalNames.Add(device.Address, device.HierarchicalName);
					}
					else
					{
						// Otherwise the parent is found in ssel by address and named first through
						// recursion. If no entry has that address, this entry's HierarchicalName
						// is left unchanged.
						foreach (HomematicDeviceChannel tmpHomematicDevice in ssel.Values)
						{
							if (tmpHomematicDevice.Address.Equals(device.Parent))
							{
								// Recursing makes an unnamed grandparent get named before the
								// parent, so a chain of any depth resolves in a single call.
								AddParentToHierachicalName(tmpHomematicDevice,
									tmpHierarchicalNames, ssel);
								device.HierarchicalName = tmpHomematicDevice.HierarchicalName + "#";
								if (device.ChannelType == ChannelType.MasterValue)
								{
									device.HierarchicalName += "SpNameFolderMasterValues#";
								}
								device.HierarchicalName += device.Name;

								tmpHierarchicalNames.Add(device.Address, device.HierarchicalName);
								break;
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps a resource string shown in the Direction column back to the enum. Any text that
		/// matches none of them yields None.
		/// </summary>
		private Directions GetDirectionEnumValue(string sValue)
		{
			Directions tmpdirection = Directions.None;
			if (sValue == InvisibleRes.ENUM_HOMEMATIC_DIRECTION_NONE)
			{ tmpdirection = Directions.None; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_DIRECTION_SENDER)
			{ tmpdirection = Directions.Sender; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_DIRECTION_RECEIVER)
			{ tmpdirection = Directions.Receiver; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_DIRECTION_NA)
			{ tmpdirection = Directions.NA; }

			return tmpdirection;
		}

		/// <summary>
		/// The inverse of GetDirectionEnumValue. An enum value that is not listed gives an empty
		/// string.
		/// </summary>
		private string GetDirectionStringValue(Directions direction)
		{
			string sDirection = string.Empty;

			switch (direction)
			{
				case Directions.None:
					sDirection = InvisibleRes.ENUM_HOMEMATIC_DIRECTION_NONE;
					break;
				case Directions.Receiver:
					sDirection = InvisibleRes.ENUM_HOMEMATIC_DIRECTION_RECEIVER;
					break;
				case Directions.Sender:
					sDirection = InvisibleRes.ENUM_HOMEMATIC_DIRECTION_SENDER;
					break;
				case Directions.NA:
					sDirection = InvisibleRes.ENUM_HOMEMATIC_DIRECTION_NA;
					break;
				default:
					break;
			}

			return sDirection;
		}

		/// <summary>
		/// Maps a resource string shown in the ChannelType column back to the enum. Any text that
		/// matches none of them defaults to Device.
		/// </summary>
		private ChannelType GetChannelTypeEnumValue(string sValue)
		{
			ChannelType tmpChannelType = ChannelType.Device;
			if (sValue == InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_CHANNEL)
			{ tmpChannelType = ChannelType.Channel; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_DEVICE)
			{ tmpChannelType = ChannelType.Device; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_PROPERTY)
			{ tmpChannelType = ChannelType.Property; }
			else if (sValue == InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_MASTERVALUE)
			{ tmpChannelType = ChannelType.MasterValue; }

			return tmpChannelType;
		}

		/// <summary>
		/// The inverse of GetChannelTypeEnumValue. An enum value that is not listed gives an empty
		/// string.
		/// </summary>
		private string GetChannelTypeStringValue(ChannelType channelType)
		{
			string sChannelType = string.Empty;

			switch (channelType)
			{
				case ChannelType.Channel:
					sChannelType = InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_CHANNEL;
					break;
				case ChannelType.Device:
					sChannelType = InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_DEVICE;
					break;
				case ChannelType.Property:
					sChannelType = InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_PROPERTY;
					break;
				case ChannelType.MasterValue:
					sChannelType = InvisibleRes.ENUM_HOMEMATIC_CHANNELTYPE_MASTERVALUE;
					break;
				default:
					break;
			}

			return sChannelType;
		}

		/// <summary>
		/// When getSpeakingName is true, a raw value type becomes a display label. When it is
		/// false, a label becomes a type name again. Both directions pass unknown text through
		/// unchanged. Example: "16" is shown as "Integer" and read back as "INTEGER", so a round
		/// trip stores the name instead of the code.
		/// </summary>
		private string GetDataTypeStringValue(string name, bool getSpeakingName)
		{
			string retval = string.Empty;
			if (getSpeakingName)
			{
				// show human readable names in the table
				if (name == "FLOAT" || name == "4" || name == "6")
				{
					retval = "Float";
				}
				else if (name == "INTEGER" || name == "8" || name == "16")
				{
					retval = "Integer";
				}
				else if (name == "BOOL" || name == "2")
				{
					retval = "Boolean";
				}
				else if (name == "ENUM")
				{
					retval = "Enum (Integer)";
				}
				else if (name == "STRING")
				{
					retval = "String";
				}
				else if (name == "ACTION")
				{
					retval = "Action (Boolean)";
				}
				else
				{
					retval = name;
				}
			}
			else
			{
				// translate speaking name into datatype information
				if (name == "Float")
				{
					retval = "FLOAT";
				}
				else if (name == "Integer")
				{
					retval = "INTEGER";
				}
				else if (name == "Boolean")
				{
					retval = "BOOL";
				}
				else if (name == "Enum (Integer)")
				{
					retval = "ENUM";
				}
				else if (name == "String")
				{
					retval = "STRING";
				}
				else if (name == "Action (Boolean)")
				{
					retval = "ACTION";
				}
				else
				{
					retval = name;
				}
			}
			return retval;
		}

		/// <summary>
		/// Rebuilds one entry from a row by reading every column through its AbsoluteIndex. The
		/// Convert calls turn empty cells into empty strings, zero or false. Enum and data-type
		/// cells are mapped back from their display text.
		/// </summary>
		private HomematicDeviceChannel GetHomematicDeviceFromTreeListNode(DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode)
		{
			HomematicDeviceChannel tmpHomematicDevice = new HomematicDeviceChannel();
			string str = (string)(treeListNode.GetValue(tcName.AbsoluteIndex));
			if (str != null)
			{
				tmpHomematicDevice.Name = str;
			}
			// This assignment decides Name; an empty cell becomes an empty string.
			tmpHomematicDevice.Name = Convert.ToString(treeListNode.GetValue(tcName.AbsoluteIndex));
			tmpHomematicDevice.Address = Convert.ToString(treeListNode.GetValue(tcAdd.AbsoluteIndex));
			tmpHomematicDevice.Parent = Convert.ToString(treeListNode.GetValue(tcParent.AbsoluteIndex));
			tmpHomematicDevice.ParentType = Convert.ToString(treeListNode.GetValue(tcParentType.AbsoluteIndex));
			tmpHomematicDevice.Interface = Convert.ToString(treeListNode.GetValue(tcInterface.AbsoluteIndex));
			tmpHomematicDevice.Direction = this.GetDirectionEnumValue(Convert.ToString(treeListNode.GetValue(tcDirection.AbsoluteIndex)));
			tmpHomematicDevice.Type = Convert.ToString(treeListNode.GetValue(tcType.AbsoluteIndex));
			tmpHomematicDevice.ChannelType = this.GetChannelTypeEnumValue(Convert.ToString(treeListNode.GetValue(tcChannelType.AbsoluteIndex)));
			tmpHomematicDevice.Index = Convert.ToInt32(treeListNode.GetValue(tcIndex.AbsoluteIndex));
			tmpHomematicDevice.Unit = Convert.ToString(treeListNode.GetValue(tcUnit.AbsoluteIndex));
			tmpHomematicDevice.Operations = Convert.ToByte(treeListNode.GetValue(tcOperation.AbsoluteIndex));
			tmpHomematicDevice.Room = Convert.ToString(treeListNode.GetValue(tcRoom.AbsoluteIndex));
			tmpHomematicDevice.Function = Convert.ToString(treeListNode.GetValue(tcFunc.AbsoluteIndex));
			tmpHomematicDevice.ReadMasterValues = Convert.ToBoolean(treeListNode.GetValue(tcReadMasterValues.AbsoluteIndex));
			tmpHomematicDevice.PollingIntervalSeconds = Convert.ToInt32(treeListNode.GetValue(tcPollingIntervall.AbsoluteIndex));
			tmpHomematicDevice.PropertyName = Convert.ToString(treeListNode.GetValue(tcPropertyName.AbsoluteIndex));
			tmpHomematicDevice.DataType = this.GetDataTypeStringValue(Convert.ToString(treeListNode.GetValue(tcDataType.AbsoluteIndex)), false);
			tmpHomematicDevice.IseId = Convert.ToString(treeListNode.GetValue(tcDeviceId.AbsoluteIndex));
			// SPID and ID are unboxed directly, so a row whose cells do not hold exactly these
			// types throws. Callers rely on their own try blocks to handle that.
			tmpHomematicDevice.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
			tmpHomematicDevice.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);

			return (tmpHomematicDevice);
		}

		// fills the _EntryList and the treelist with the given data
		public void HomematicDevicesToTreeList(HomematicDeviceChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
		{
			// Clears treeList1 and refills it inside an unbound load, so the control is not relaid
			// out for every node, and then expands every level. Exceptions are logged and the tree
			// keeps whatever was added before the failure.
			try
			{
				treeList1.Nodes.Clear();

				treeList1.SuspendLayout();
				treeList1.BeginUnboundLoad();
				{
					if (ssel.Count > 0)
					{
						FillList(ssel);
					}
				}
				treeList1.EndUnboundLoad();
				treeList1.ResumeLayout();
				treeList1.Refresh();
				treeList1.ExpandAll();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Resets all node bookkeeping, since a new fill makes earlier node references invalid.
		/// </summary>
		private void FillList(HomematicDeviceChannelList ssel)
		{
			TreeListNodesByDevId.Clear();
			DeviceIdsOfAlreadyProcessedNodes.Clear();
			IdsAlreadyAdded.Clear();
			_NodesIndexKeyed.Clear();
			// Every address is indexed before any node is created, so a child can look up its
			// parent even when the parent comes later in ssel.
			foreach (HomematicDeviceChannel control in ssel.Values)
			{
				if (!_NodesIndexKeyed.ContainsKey(control.Address))
				{
					_NodesIndexKeyed.Add(control.Address, control);
				}
			}
			// add childItems on this level
			foreach (HomematicDeviceChannel control in ssel.Values)
			{
				// no entry with this id was processed jet
				if (!DeviceIdsOfAlreadyProcessedNodes.Contains(control.Address))
				{
					// Each entry is appended after all of its ancestors, so children always find
					// their parent's node, whatever the order in which ssel enumerates them.
					AddNodeWithParents(control, ssel);
				}
			}
		}

		/// <summary>
		/// Appends one entry as a node and recursively appends its parent first if it is not there
		/// yet. When the Parent names an address that is not in the list, the indexer lookup
		/// throws, the catch logs it, and no node is created for this entry.
		/// </summary>
		private void AddNodeWithParents(HomematicDeviceChannel control, HomematicDeviceChannelList ssel)
		{
			try
			{
				TreeListNode parentNode = null;

				// first: search the parent;
				if (String.IsNullOrEmpty(control.Parent) || !IdsAlreadyAdded.Contains(control.Parent))
				{ // the parent was not added beforehand
					// The recursion only happens when the parent is an entry of this list;
					// otherwise the entry is placed as a root node.
					if (_NodesIndexKeyed.ContainsKey(control.Parent))
					{
						// recursive call
						AddNodeWithParents(_NodesIndexKeyed[control.Parent], ssel);
					}
				}
				// The parent node is null when the parent has not been appended, and the node then
				// goes to the top level.
				if (parentNode == null && !String.IsNullOrEmpty(control.Parent))
				{ // parent not allready added
					//returns the treelist representation of a mib editor item
					parentNode = GetTreelistNodeFromHomematicDevice(_NodesIndexKeyed[control.Parent]);
				}
				// mark this entry as already processed
				DeviceIdsOfAlreadyProcessedNodes.Add(control.Address);
				// The values are placed by position and must keep the order of the columns added
				// in InitializeComponent, from Name through ID. Adding or moving a column means
				// changing this array to match.
				TreeListNode node = treeList1.AppendNode(new object[] { control.Name, control.Interface, GetDirectionStringValue(control.Direction),
						control.Type, GetDataTypeStringValue(control.DataType, true), GetChannelTypeStringValue(control.ChannelType),
						control.Room, control.Function, control.Unit, control.ReadMasterValues, control.PollingIntervalSeconds, control.Operations,
						control.Address, control.IseId, control.Index, control.Parent, control.ParentType, control.PropertyName, control.GetInUse(), control.SPID, control.ID }, parentNode);

				// The address is registered after the node exists, so children appended later find
				// it in TreeListNodesByDevId.
				IdsAlreadyAdded.Add(control.Address);
				if (!TreeListNodesByDevId.ContainsKey(control.Address))
				{
					TreeListNodesByDevId.Add(control.Address, node);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Homematic Device Editor Treelist creatation exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns null for an address that has no node yet. AppendNode then treats the node as top
		/// level.
		/// </summary>
		private TreeListNode GetTreelistNodeFromHomematicDevice(HomematicDeviceChannel control)
		{
			if (TreeListNodesByDevId.ContainsKey(control.Address))
			{
				return TreeListNodesByDevId[control.Address];
			}
			return null;
		}
		#endregion conversion TreeList <=> HomematicDeviceList

		/// <summary>
		/// With no edits the dialog closes as Cancel. After edits, Yes in the prompt discards them.
		/// Any other answer closes as OK, so the caller takes over the current tree through
		/// EditValue.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					DialogResult dlgRes = DataChanged.CheckYesNo(this);
					if (dlgRes == DialogResult.Yes)
					{
						// ok: so quit without storing my own ;)
						DialogResult = DialogResult.Cancel;
					}
					else
					{
						// no: so store it my own :)
						DialogResult = DialogResult.OK;
					}
				}
				else
				{
					// ok: so quit without storing my own ;)
					DialogResult = DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion


		#region importer

		/// <summary>
		/// importer
		/// </summary>
		private void Import()
		{
			try
			{
				HomematicDeviceChannelList devList = new HomematicDeviceChannelList();
				HomematicDeviceChannelList mangedDevList = new HomematicDeviceChannelList();
				// Reads the current rows so that settings the user made can be carried over to
				// devices that the controller still reports.
				TreeListToHomematicDeviceList(treeList1.Nodes, mangedDevList);
				// The tree is emptied only after the controller returned its devices. If GetDevices
				// fails, the tree and _EntryList keep the old entries.

				Dictionary<string, int> idsByAddress = new Dictionary<string, int>();
				// Three address-keyed lookups are built from the current rows: ID, polling pause
				// and master-value flag. The first row with a given address wins.
				foreach (HomematicDeviceChannel device in mangedDevList.Values)
				{
					if (!idsByAddress.ContainsKey(device.Address))
					{
						idsByAddress.Add(device.Address, device.ID);
					}
				}

				Dictionary<string, int> pollingIntervalByAddress = new Dictionary<string, int>();
				foreach (HomematicDeviceChannel device in mangedDevList.Values)
				{
					if (!pollingIntervalByAddress.ContainsKey(device.Address))
					{
						pollingIntervalByAddress.Add(device.Address, device.PollingIntervalSeconds);
					}
				}

				Dictionary<string, bool> readMasterValuesByAddress = new Dictionary<string, bool>();
				foreach (HomematicDeviceChannel device in mangedDevList.Values)
				{
					if (!readMasterValuesByAddress.ContainsKey(device.Address))
					{
						readMasterValuesByAddress.Add(device.Address, device.ReadMasterValues);
					}
				}

				// The connection comes from the last EditValue set, so Import needs EditValue to
				// have been set beforehand.
				HomematicWrapper hmw = new HomematicWrapper(_Connection.Api, _Connection.Ip, _Connection.Port, _Connection.SID, _Connection.Timeout);
				DeviceInfos devices;
				string errorMessage;
				List<string> failedImportsIseId = new List<string>();
				// The ReadMasterValues flag of the whole list is passed to the controller here.
				if (hmw.GetDevices(out devices, true, ReadMasterValues, false, out errorMessage))
				{
					/** dicts are being set new, so old references from before or wrong calculated ones will be deleted 
					 *  no other chance to get all references back without recalculating source provider
					 */

					DeviceIdsOfAlreadyProcessedNodes.Clear();
					foreach (Device dev in devices.Device)
					{
						try
						{
							HomematicDeviceChannel dentry = new HomematicDeviceChannel();
							dentry.Name = dev.Name;
							dentry.Address = dev.Address;
							dentry.IseId = dev.Ise_id;
							dentry.ChannelType = ChannelType.Device;
							dentry.Type = dev.Type;
							dentry.Interface = dev.Interface;
							dentry.ReadMasterValues = true;
							// A known address keeps its ID, so references to it stay valid. A new
							// address takes the next counter value. Example: with _NextEntryID at
							// 8, two new addresses receive 8 and 9 and the counter ends at 10.
							if (idsByAddress.ContainsKey(dev.Address))
							{
								dentry.ID = idsByAddress[dev.Address];
							}
							else
							{
								dentry.ID = _NextEntryID++;
							}
							if (pollingIntervalByAddress.ContainsKey(dev.Address))
							{
								dentry.PollingIntervalSeconds = pollingIntervalByAddress[dev.Address];
							}
							else
							{
								dentry.PollingIntervalSeconds = GlobalUpdateIntervall;
							}
							if (readMasterValuesByAddress.ContainsKey(dev.Address))
							{
								dentry.ReadMasterValues = readMasterValuesByAddress[dev.Address];
							}
							else
							{
								dentry.ReadMasterValues = true;
							}
							// The device is added before its master values, channels and data
							// points, so a failure in any of those still leaves the device itself
							// in the list.
							devList.AddCandidate(dentry);

							if (dev.MasterValues != null)
							{
								foreach (MasterValue master in dev.MasterValues)
								{
									try
									{
										HomematicDeviceChannel mentry = new HomematicDeviceChannel();
										mentry.Name = master.Name;
										// Master-value addresses are "device address:name" and
										// share the device's IseId, so IDs and pauses stored under
										// that address are found again on the next import.
										mentry.Address = dentry.Address + ":" + master.Name;
										mentry.IseId = dentry.IseId;
										mentry.Parent = dentry.Address;
										mentry.Interface = dentry.Interface;
										mentry.ChannelType = ChannelType.MasterValue;
										if (idsByAddress.ContainsKey(mentry.Address))
										{
											mentry.ID = idsByAddress[mentry.Address];
										}
										else
										{
											mentry.ID = _NextEntryID++;
										}
										if (pollingIntervalByAddress.ContainsKey(mentry.Address))
										{
											mentry.PollingIntervalSeconds = pollingIntervalByAddress[mentry.Address];
										}
										else
										{
											mentry.PollingIntervalSeconds = GlobalUpdateIntervall;
										}
										devList.AddCandidate(mentry);
									}
									catch (Exception ex)
									{
										SimpleTrace.Error("Homematic Editor import error processing master value " + master.Name + " of device " + dentry.Name + " (" + dentry.IseId + "): " + ex.Message);
										if (!failedImportsIseId.Contains(dentry.IseId))
										{
											failedImportsIseId.Add(dentry.IseId);
										}
									}
								}
							}

							// Each channel has its own try block, so one bad channel is reported
							// under its device's IseId without stopping the other channels.
							foreach (Channel c in dev.Channel)
							{
								try
								{
									HomematicDeviceChannel centry = new HomematicDeviceChannel();
									// For names containing ':', only the text after the last colon
									// is kept. Example: "a:b:c" becomes "c".
									if (!c.Name.Contains(":"))
									{ centry.Name = c.Name; }
									else
									{
										int x = c.Name.LastIndexOf(":");
										centry.Name = c.Name.Substring(x + 1, c.Name.Length - x - 1);
									}
									centry.Room = c.Room;
									centry.Function = c.Function;
									centry.Interface = dentry.Interface;
									centry.Address = c.Address;
									centry.IseId = c.Ise_id;
									centry.Parent = dev.Address;
									centry.ParentType = dev.Type;
									centry.ChannelType = ChannelType.Channel;
									centry.Type = c.Type;
									// The controller's direction strings are mapped here; any
									// other text becomes None.
									if (c.Direction == "SENDER")
									{
										centry.Direction = Directions.Sender;
									}
									else if (c.Direction == "RECEIVER")
									{
										centry.Direction = Directions.Receiver;
									}
									else
									{
										centry.Direction = Directions.None;
									}
									// A non-numeric index throws before AddCandidate, so that
									// channel and all of its data points are skipped.
									centry.Index = int.Parse(c.Index);

									if (idsByAddress.ContainsKey(c.Address))
									{
										centry.ID = idsByAddress[c.Address];
									}
									else
									{
										centry.ID = _NextEntryID++;
									}
									if (pollingIntervalByAddress.ContainsKey(c.Address))
									{
										centry.PollingIntervalSeconds = pollingIntervalByAddress[c.Address];
									}
									else
									{
										centry.PollingIntervalSeconds = GlobalUpdateIntervall;
									}
									devList.AddCandidate(centry);
									foreach (Datapoint dp in c.Datapoint)
									{
										HomematicDeviceChannel pentry = new HomematicDeviceChannel();
										try
										{
											// Data point addresses are "channel address.point
											// name". Both the lookups and the data point's Address
											// use this form.
											string currentAdd = centry.Address + "." + dp.Name;
											pentry.PropertyName = dp.Name;
											pentry.Name = dp.Name;
											pentry.Room = centry.Room;
											pentry.Function = centry.Function;
											pentry.Interface = centry.Interface;
											pentry.Address = currentAdd;
											pentry.IseId = dp.Ise_id;
											pentry.Direction = Directions.NA;
											pentry.Parent = centry.Address;
											pentry.ParentType = centry.Type;
											pentry.Type = dp.Type;
											pentry.DataType = dp.Valuetype;
											pentry.Index = -1;
											pentry.ChannelType = ChannelType.Property;
											pentry.Unit = dp.Valueunit;
											byte outvalue;
											// When parsing fails, outvalue is left at 0, so
											// unreadable operations become 0.
											byte.TryParse(dp.Operations, out outvalue);
											pentry.Operations = outvalue;
											pentry.PollingIntervalSeconds = GlobalUpdateIntervall;
											if (idsByAddress.ContainsKey(currentAdd))
											{
												pentry.ID = idsByAddress[currentAdd];
											}
											else
											{
												pentry.ID = _NextEntryID++;
											}
											// The polling interval is looked up by currentAdd, so a
											// data point keeps its own stored interval, and falls
											// back to the global one only when the point was new.
											if (pollingIntervalByAddress.ContainsKey(currentAdd))
											{
												pentry.PollingIntervalSeconds = pollingIntervalByAddress[currentAdd];
											}
											else
											{
												pentry.PollingIntervalSeconds = GlobalUpdateIntervall;
											}
											devList.AddCandidate(pentry);
										}
										catch (Exception ex)
										{
											SimpleTrace.Error("Homematic Editor import error processing datapoint " + dp.Name + " of channel " + c.Name + " of device " + dentry.Name + " (" + dentry.IseId + "): " + ex.Message);
											if (!failedImportsIseId.Contains(dentry.IseId))
											{
												failedImportsIseId.Add(dentry.IseId);
											}
										}
									}
								}
								catch (Exception ex)
								{
									SimpleTrace.Error("Homematic Editor import error processing channel " + c.Name + " of device " + dentry.Name + " (" + dentry.IseId + "): " + ex.Message);
									if (!failedImportsIseId.Contains(dentry.IseId))
									{
										failedImportsIseId.Add(dentry.IseId);
									}
								}
							}
						}
						catch (Exception ex)
						{
							// An error outside the inner blocks skips the rest of that device and
							// records its IseId once.
							SimpleTrace.DebugError("Homematic Editor import error on channel add: " + ex.Message);
							if (!failedImportsIseId.Contains(dev.Ise_id))
							{
								failedImportsIseId.Add(dev.Ise_id);
							}
						}
					}

					// All failed device IseIds are shown together in one message after the loop,
					// rather than one message per failure.
					if (failedImportsIseId.Count > 0)
					{
						MsgBoxes.Error("Problems importing the folowing devices (check Sydefen Log for details): " + string.Join(";", failedImportsIseId));
					}
					// The old tree and _EntryList are replaced only at this point, after the whole
					// import has been assembled.
					treeList1.Nodes.Clear();
					_EntryList = devList;
					HomematicDevicesToTreeList(devList, treeList1);
				}
				else
				{
					MsgBoxes.Error("Error reading devices: " + errorMessage);
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error("Homematic Device Editor - Exception: " + ex.Message);
			}
		}
		#endregion

		/// <summary>
		/// Removes all selected rows in a single unbound load and marks the form as modified.
		/// </summary>
		private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell editor first, so a pending edit is not lost or applied to
				// a deleted node.
				treeList1.PostEditor();

				if (treeList1.Selection.Count > 0)
				{
					// intermediate list has to be desingned because treelist selection list will not be 
					// directly editable as long as parent items will be removed
					List<TreeListNode> intermediateList = new List<TreeListNode>();
					// Selection is copied first, because deleting nodes, including parents whose
					// children are also selected, changes the Selection collection while it is
					// being walked.
					for (int i = 0; i < treeList1.Selection.Count; i++)
					{
						intermediateList.Add(treeList1.Selection[i]);
					}

					treeList1.SuspendLayout();
					treeList1.BeginUnboundLoad();
					foreach (TreeListNode node in intermediateList)
					{
						treeList1.DeleteNode(node);
					}
					treeList1.EndUnboundLoad();
					treeList1.ResumeLayout();
					treeList1.Refresh();
					_Modified = true;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import();
		}

		/// <summary>
		/// Lets the master-values checkbox be edited only on device rows. Whether other columns can
		/// be edited is decided by their AllowEdit settings.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
			int col = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
			HomematicDeviceChannel tmpHomematicDevice = GetHomematicDeviceFromTreeListNode(node);

			// The row's ChannelType text is mapped again from the cell. Any type other than Device
			// cancels the editor before it opens.
			if (col == tcReadMasterValues.AbsoluteIndex)
			{
				tmpHomematicDevice.ChannelType = GetChannelTypeEnumValue(Convert.ToString(node.GetValue(tcChannelType.AbsoluteIndex)));
				if (tmpHomematicDevice.ChannelType != ChannelType.Device)
				{
					e.Cancel = true;
				}
			}
		}

		private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e)
		{
		}

		/// <summary>
		/// Collects the distinct names of all rows at every depth, in breadth-first order.
		/// </summary>
		private List<string> GetAllNodeNames()
		{
			List<TreeListNode> lst = FlattenBreath(treeList1);
			List<string> retvalue = new List<string>();
			foreach (TreeListNode node in lst)
			{
				string nodeName = (string)(node.GetValue(tcName.AbsoluteIndex));
				if (!retvalue.Contains(nodeName))
				{
					retvalue.Add(nodeName);
				}
			}
			return retvalue;
		}



		/// <summary>
		/// Rejects a name that any row already has, which keeps names unique across the whole tree.
		/// </summary>
		private void repItemTextEditName_Validating(object sender, CancelEventArgs e)
		{
			DevExpress.XtraEditors.TextEdit textEdit = (DevExpress.XtraEditors.TextEdit)sender;
			List<string> names = GetAllNodeNames();
			if (names.Contains(textEdit.Text))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Returns every node level by level. Example: roots A and B, with A1 and A2 under A and B1
		/// under B, give A, B, A1, A2, B1.
		/// </summary>
		public static List<TreeListNode> FlattenBreath(DevExpress.XtraTreeList.TreeList tree)
		{
			List<TreeListNode> retvalue = new List<TreeListNode>();
			Queue<TreeListNode> resultQueue = new Queue<TreeListNode>();
			
			foreach (TreeListNode node in tree.Nodes)
			{
				resultQueue.Enqueue(node);
			}
			// Children are queued behind the rest of their level, which gives the breadth-first
			// order. Null entries are dropped.
			while (resultQueue.Count > 0)
			{
				TreeListNode currentObject = resultQueue.Dequeue();
				if (currentObject != null)
				{
					retvalue.Add(currentObject);
					if (currentObject.Nodes != null && currentObject.Nodes.Count > 0)
					{
						foreach (TreeListNode subnode in currentObject.Nodes)
						{
							resultQueue.Enqueue(subnode);
						}
					}
				}
			}
			return retvalue;
		}

		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
			Import();
		}

		/// <summary>
		/// Empties the tree and _EntryList. A following EditValue read then returns only the
		/// connection settings and names.
		/// </summary>
		private void barButtonItem2_ItemClick_1(object sender, ItemClickEventArgs e)
		{
			treeList1.Nodes.Clear();
			_EntryList.Clear();
		}

		/// <summary>
		/// Sets every row's polling pause to the global interval by converting the rows to entries,
		/// changing them and rebuilding the tree.
		/// </summary>
		private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
		{
			HomematicDeviceChannelList devList = new HomematicDeviceChannelList();
			
			TreeListToHomematicDeviceList(treeList1.Nodes, devList);

			// set polling intervall of nodes
			foreach (HomematicDeviceChannel node in devList.Values)
			{
				// Every kind of entry receives the same value, including devices, channels and
				// data points.
				node.PollingIntervalSeconds = GlobalUpdateIntervall;
			}

			// Rebuilding creates new nodes and new bookkeeping, so any earlier node references are
			// invalid afterwards.
			HomematicDevicesToTreeList(devList, treeList1);
		}
	}

}
