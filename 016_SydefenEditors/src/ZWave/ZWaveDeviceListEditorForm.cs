/*
 * Shows a Z-Wave device list as an editable tree and can refresh it from a controller through
 * FibaroWrapper. Setting EditValue clones the incoming devices into _EntryList and builds one tree
 * row per device, always appending a parent before its children. Reading EditValue ignores
 * _EntryList, walks the tree rows back into a new ZWaveDeviceList and derives '#'-joined
 * hierarchical names. Import merges fetched devices into _EntryList by Z-Wave device id, keeps
 * only devices the controller still reports, and rebuilds the tree. Two id spaces coexist: ID and
 * ParentId are the list's own keys, while ZWaveDeviceId and ZWaveParentId come from the
 * controller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using Dart.Snmp;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ZWave;
using Sydefen.Utils;

namespace Sydefen.Editors.ZWave
{
	public class ZWaveDeviceListEditorForm : DevExpress.XtraEditors.XtraForm {
		IContainer components;
		Sydefen.Definitions.ZWave.ConnectionConfig _Connection;
		DevExpress.XtraBars.Bar bar2;
		TreeList treeList1;
		SimpleButton btnOkay;
		SimpleButton btnCancel;
		TreeListColumn tcName;
		TreeListColumn tcInUse;
		TreeListColumn tcSPID;
		/// <summary>
		/// ID given to devices that Import creates. The EditValue setter raises it to one above the
		/// largest numeric key, e.g. keys 3, 7, 5 give 8. Clearing the list does not lower it.
		/// </summary>
		int _NextEntryID;

		StringList _UnallowedNames = new StringList();
		private TreeListColumn tlcID;
		private TreeListColumn tcParentId;
		private TreeListColumn tcAddress;
		private TreeListColumn tcFunction;
		private RepositoryItemComboBox repositoryItemComboBox1;
		Dictionary<string, string> _Mibs = new Dictionary<string, string>();
		private SnmpVersion _Version;
		bool _Modified;

		private RepositoryItemTextEdit repositoryItemTextEditName;

		/// <summary>
		/// Working copy of the devices: cloned in by the EditValue setter, merged and then replaced
		/// by Import, and emptied by the clear button.
		/// </summary>
		ZWaveDeviceList _EntryList = new ZWaveDeviceList();
		private TreeListColumn tcDeviceId;
		private RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
		private TreeListColumn tcFibaroInterfaces;
		private TreeListColumn tcParentDeviceId;
		private TreeListColumn tcCommandClasses;
		private TreeListColumn tcNumberOfSubChannels;
		private TreeListColumn tcFibaroActions;
		private TreeListColumn tcRoomId;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		BarButtonItem barButtonItem1;
		private BarButtonItem barButtonItem2;
		BarDockControl barDockControlTop;
		BarDockControl barDockControlBottom;
		BarDockControl barDockControlLeft;
		BarDockControl barDockControlRight;
		private TreeListColumn tcFibaroProperties;
		bool thereWasAtLeastOneDoubledName = false;

		/// <summary>
		/// Z-Wave device ids already turned into rows during one FillList pass, so FillList skips
		/// parents already added recursively.
		/// </summary>
		List<int> DeviceIdsOfAlreadyProcessedNodes = new List<int>();
		/// <summary>
		/// List IDs (not Z-Wave ids) already appended, checked before recursing into a parent.
		/// </summary>
		List<int> IdsAlreadyAdded = new List<int>();
		/// <summary>
		/// Devices by list ID for the current fill; the first device wins when two share an ID.
		/// </summary>
		Dictionary<int, ZWaveDevice> _NodesIndexKeyed = new Dictionary<int, ZWaveDevice>();
		/// <summary>
		/// Tree rows by Z-Wave device id, used to find the row a child must hang under.
		/// </summary>
		Dictionary<int, TreeListNode> TreeListNodesByDevId = new Dictionary<int, TreeListNode>();
		List<string> _usedNames = new List<string>();
		public ZWaveDeviceListEditorForm() {
			InitializeComponent();
		}
		/// <summary>
		/// Setting null changes nothing.
		/// </summary>
		public Sydefen.Definitions.ZWave.ZWaveDeviceList EditValue {
			get {
				ZWaveDeviceList retVal = new ZWaveDeviceList();
				retVal.Connection = _Connection;
				// Rows are read back in tree order, so edits and deletions made in the tree are
				// what the caller gets.
				TreeListToZWaveDeviceList(treeList1.Nodes, retVal);
				retVal.UnallowedNames = new StringList();
				if (null != this._UnallowedNames) {
					retVal.UnallowedNames.AddRange(_UnallowedNames);
				}

				return retVal;
			}
			set {
				if (null != value) {
					this._Connection = value.Connection;
					_EntryList.Clear();
					_EntryList.Connection = value.Connection;
					foreach (string strKey in value.Keys) {
						_EntryList.Add(strKey, (ZWaveDevice)value[strKey].Clone());
						// Keys must be numeric strings, since each is parsed to track the highest
						// ID.
						int iKey = Convert.ToInt32(strKey);
						if (iKey > _NextEntryID) _NextEntryID = iKey;
					}

					_NextEntryID++;
					this.ZWaveDevicesToTreeList(_EntryList, treeList1);
					_UnallowedNames.Clear();
					if (null != value.UnallowedNames) {
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}
		#region Windows Form Designer generated code

		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZWaveDeviceListEditorForm));
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcParentDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcFibaroInterfaces = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcCommandClasses = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcFibaroActions = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcNumberOfSubChannels = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcRoomId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.tcFibaroProperties = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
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
						this.tcDeviceId,
						this.tcParentId,
						this.tcParentDeviceId,
						this.tcFibaroInterfaces,
						this.tcCommandClasses,
						this.tcFibaroActions,
						this.tcFibaroProperties,
						this.tcNumberOfSubChannels,
						this.tcRoomId,
						this.tcInUse,
						this.tcSPID,
						this.tlcID});
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
						this.repositoryItemTextEditName,
						this.repositoryItemSpinEditDeviceId});
			this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEditName
			// 
			resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
			this.tcDeviceId.ColumnEdit = this.repositoryItemSpinEditDeviceId;
			this.tcDeviceId.FieldName = "Device ID";
			this.tcDeviceId.Name = "tcDeviceId";
			this.tcDeviceId.OptionsColumn.AllowEdit = false;
			this.tcDeviceId.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemSpinEditDeviceId
			// 
			resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
			this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
						new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
			// 
			// tcParentId
			// 
			resources.ApplyResources(this.tcParentId, "tcParentId");
			this.tcParentId.FieldName = "Parent ID";
			this.tcParentId.Name = "tcParentId";
			this.tcParentId.OptionsColumn.AllowEdit = false;
			this.tcParentId.OptionsColumn.AllowMove = false;
			this.tcParentId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcParentId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcParentDeviceId
			// 
			resources.ApplyResources(this.tcParentDeviceId, "tcParentDeviceId");
			this.tcParentDeviceId.FieldName = "treeListColumn1";
			this.tcParentDeviceId.Name = "tcParentDeviceId";
			// 
			// tcFibaroInterfaces
			// 
			resources.ApplyResources(this.tcFibaroInterfaces, "tcFibaroInterfaces");
			this.tcFibaroInterfaces.FieldName = "Interfaces";
			this.tcFibaroInterfaces.Name = "tcFibaroInterfaces";
			this.tcFibaroInterfaces.OptionsColumn.AllowEdit = false;
			this.tcFibaroInterfaces.OptionsColumn.ReadOnly = true;
			// 
			// tcCommandClasses
			// 
			resources.ApplyResources(this.tcCommandClasses, "tcCommandClasses");
			this.tcCommandClasses.FieldName = "treeListColumn1";
			this.tcCommandClasses.Name = "tcCommandClasses";
			this.tcCommandClasses.OptionsColumn.AllowEdit = false;
			this.tcCommandClasses.OptionsColumn.ReadOnly = true;
			// 
			// tcFibaroActions
			// 
			resources.ApplyResources(this.tcFibaroActions, "tcFibaroActions");
			this.tcFibaroActions.FieldName = "Actions";
			this.tcFibaroActions.Name = "tcFibaroActions";
			this.tcFibaroActions.OptionsColumn.AllowEdit = false;
			this.tcFibaroActions.OptionsColumn.ReadOnly = true;
			// 
			// tcNumberOfSubChannels
			// 
			resources.ApplyResources(this.tcNumberOfSubChannels, "tcNumberOfSubChannels");
			this.tcNumberOfSubChannels.FieldName = "Number of sub-channels";
			this.tcNumberOfSubChannels.Name = "tcNumberOfSubChannels";
			this.tcNumberOfSubChannels.OptionsColumn.AllowEdit = false;
			this.tcNumberOfSubChannels.OptionsColumn.ReadOnly = true;
			// 
			// tcRoomId
			// 
			resources.ApplyResources(this.tcRoomId, "tcRoomId");
			this.tcRoomId.FieldName = "Room Id";
			this.tcRoomId.Name = "tcRoomId";
			this.tcRoomId.OptionsColumn.AllowEdit = false;
			this.tcRoomId.OptionsColumn.ReadOnly = true;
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
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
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
						this.barButtonItem2});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 7;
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
						new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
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
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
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
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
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
			// tcFibaroProperties
			// 
			resources.ApplyResources(this.tcFibaroProperties, "tcFibaroProperties");
			this.tcFibaroProperties.FieldName = "treeListColumn1";
			this.tcFibaroProperties.Name = "tcFibaroProperties";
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
			this.Name = "ZWaveDeviceListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Normalises a typed name: lower case, spaces and underscores become '-', umlauts and ß
		/// are spelled out. For example "Küche 1" becomes "kueche-1" and is accepted with the
		/// rewritten value. Any remaining character outside the allowed set cancels the change,
		/// leaving the old text.
		/// </summary>
		private void repItemTextEditName_EditValueChanging(object sender, ChangingEventArgs e) {
			TextEdit nodeName = (TextEdit)sender;
			string value = (string)e.NewValue;
			value = value.ToLower();
			value = value.Replace(" ", "-");
			value = value.Replace("_", "-");
			value = value.Replace("ü", "ue");
			value = value.Replace("ä", "ae");
			value = value.Replace("ö", "oe");
			value = value.Replace("ß", "ss");
			// The class allows digits, lower-case letters, '^' and '-'; any match is a forbidden
			// character.
			System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^0-9a-z^-]");
			System.Text.RegularExpressions.MatchCollection matches = rgx.Matches(value);
			if (matches.Count > 0) {
				e.Cancel = true;
			} else {
				if (!value.Equals(e.NewValue)) {
					e.NewValue = value;
				}
			}
		}
		/// <summary>
		/// Flattens the rows into ssel, keyed by ID as a string, then gives every device a
		/// HierarchicalName. For example root "house" (ID 1, ParentId -1) and child "hall"
		/// (ParentId 1) become "house" and "house#hall".
		/// </summary>
		public void TreeListToZWaveDeviceList(TreeListNodes nodes, ZWaveDeviceList ssel) {
			this.AddTreenodeToDeviceList(nodes, ssel);
			
			
			Dictionary<int, string> tmpHierarchicalNames = new Dictionary<int, string>();
			foreach (ZWaveDevice aDevice in ssel.Values) {
				// A device may already have been named while resolving a child, and adding its ID
				// again would throw.
				if (!tmpHierarchicalNames.ContainsKey(aDevice.ID)) {
					this.AddParentToHierachicalName(aDevice, tmpHierarchicalNames, ssel);
				}
			}
		}
		/// <summary>
		/// Depth-first, parent before children. If reading or adding a row throws, the error is
		/// traced and that row's whole subtree is left out.
		/// </summary>
		private void AddTreenodeToDeviceList(TreeListNodes nodes, ZWaveDeviceList ssel) {
			foreach (TreeListNode subNode in nodes) {
				try {
					ZWaveDevice aDevice = this.GetZWaveDeviceFromTreeListNode(subNode);
					ssel.Add(aDevice.ID.ToString(), aDevice);
					this.AddTreenodeToDeviceList(subNode.Nodes, ssel);
				} catch (Exception ex) {
					SimpleTrace.Error(ex.ToString());
				}
			}
		}
		/// <summary>
		/// Builds names recursively and caches them by ID in tmpHierarchicalNames. A device whose
		/// ParentId matches no device in ssel gets no name and no cache entry.
		/// </summary>
		private void AddParentToHierachicalName(ZWaveDevice device, Dictionary<int, string> tmpHierarchicalNames, ZWaveDeviceList ssel) {
			if (device.ParentId == -1) {
				device.HierarchicalName = device.Name;
				tmpHierarchicalNames.Add(device.ID, device.HierarchicalName);
				return;
			}
			if (tmpHierarchicalNames.ContainsKey(device.ParentId)) {
				device.HierarchicalName = tmpHierarchicalNames[device.ParentId] + "#" + device.Name;
				tmpHierarchicalNames.Add(device.ID, device.HierarchicalName);
				return;
			}
			// Parent not cached yet: name it first, then prefix its name to this one.
			foreach (ZWaveDevice aParent in ssel.Values) {
				if (aParent.ID == device.ParentId) {
					this.AddParentToHierachicalName(aParent, tmpHierarchicalNames, ssel);
					device.HierarchicalName = aParent.HierarchicalName + "#" + device.Name;
					tmpHierarchicalNames.Add(device.ID, device.HierarchicalName);
					break;
				}
			}
		}
		/// <summary>
		/// Reads each cell by its column's AbsoluteIndex; these indexes follow the same order as
		/// the values AddNodeWithParents appends. Empty numeric cells convert to 0; the in-use cell
		/// is not read back.
		/// </summary>
		private ZWaveDevice GetZWaveDeviceFromTreeListNode(TreeListNode treeListNode) {
			ZWaveDevice retVal = new ZWaveDevice();
			string strName = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
			if (null != strName) retVal.Name = strName;
			retVal.ZWaveDeviceId = Convert.ToInt32(treeListNode.GetValue(tcDeviceId.AbsoluteIndex));
			retVal.ParentId = Convert.ToInt32(treeListNode.GetValue(tcParentId.AbsoluteIndex));
			retVal.ZWaveParentId = Convert.ToInt32(treeListNode.GetValue(tcParentDeviceId.AbsoluteIndex));
			string tmpInterfaces = Convert.ToString(treeListNode.GetValue(tcFibaroInterfaces.AbsoluteIndex));
			string tmpCmdClasses = Convert.ToString(treeListNode.GetValue(tcCommandClasses.AbsoluteIndex));
			retVal.FibaroInterfaceList = retVal.GetInterfaceListFromCsv(Convert.ToString(treeListNode.GetValue(this.tcFibaroInterfaces.AbsoluteIndex)));
			retVal.FibaroActions = retVal.GetActionsFromCsv(Convert.ToString(treeListNode.GetValue(this.tcFibaroActions.AbsoluteIndex)));
			retVal.FibaroProperties = retVal.GetPropertiesFromCsv(Convert.ToString(treeListNode.GetValue(this.tcFibaroProperties.AbsoluteIndex)));
			retVal.CommandClassList = retVal.GetCommandClassesFromCsv(Convert.ToString(treeListNode.GetValue(this.tcCommandClasses.AbsoluteIndex)));
			retVal.NumberOfSubChannels = Convert.ToInt16(treeListNode.GetValue(tcNumberOfSubChannels.AbsoluteIndex));
			retVal.ZWaveAssociatedRoomId = Convert.ToInt16(treeListNode.GetValue(this.tcRoomId.AbsoluteIndex));

			// Direct casts: these cells must hold a SharedPropertyID and an int exactly, or the
			// cast throws and AddTreenodeToDeviceList skips the row.
			retVal.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
			retVal.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);
			return retVal;
		}

		public void ZWaveDevicesToTreeList(ZWaveDeviceList ssel, TreeList tl) {
			try {
				TreeListNode newNode = null;
				// Batching the unbound load keeps the tree from relayouting after every appended
				// row; the tree is expanded fully afterwards.
				treeList1.BeginUnboundLoad();
				if (ssel.Count > 0) {
					FillList(ssel);
				}
				this.treeList1.EndUnboundLoad();
				this.treeList1.ExpandAll();

			} catch (Exception ex) {
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}
		/// <summary>
		/// Resets all per-fill lookups, indexes devices by ID, then appends every device whose
		/// Z-Wave id has not yet produced a row.
		/// </summary>
		private void FillList(ZWaveDeviceList ssel) {
			TreeListNodesByDevId.Clear();
			_usedNames.Clear();
			this.DeviceIdsOfAlreadyProcessedNodes.Clear();
			this.IdsAlreadyAdded.Clear();
			this._NodesIndexKeyed.Clear();
			foreach (ZWaveDevice aDevice in ssel.Values) {
				if (!this._NodesIndexKeyed.ContainsKey(aDevice.ID)) {
					this._NodesIndexKeyed.Add(aDevice.ID, aDevice);
				}
			}
			foreach (ZWaveDevice aDevice in ssel.Values) {
				if (!this.DeviceIdsOfAlreadyProcessedNodes.Contains(aDevice.ZWaveDeviceId)) {
					this.AddNodeWithParents(aDevice, ssel);
				}
			}
		}
		/// <summary>
		/// Returns null when no row exists for that Z-Wave id yet, which makes the child a root
		/// row.
		/// </summary>
		private TreeListNode GetTreelistNodeFromZWaveDevice(ZWaveDevice device) {
			if (TreeListNodesByDevId.ContainsKey(device.ZWaveDeviceId)) {
				return TreeListNodesByDevId[device.ZWaveDeviceId];
			}
			return null;
		}
		/// <summary>
		/// Appends the parent chain first so that the parent's row exists when the child is
		/// attached. The parent is looked up by list ID, but its row by Z-Wave id.
		/// </summary>
		private void AddNodeWithParents(ZWaveDevice node, ZWaveDeviceList ssel) {
			try {
				if ((node.ParentId != -1) && (!this.IdsAlreadyAdded.Contains(node.ParentId)) &&
					(this._NodesIndexKeyed.ContainsKey(node.ParentId))) {
					this.AddNodeWithParents(this._NodesIndexKeyed[node.ParentId], ssel);
				}
				TreeListNode parentNode = null;
				if (node.ParentId != -1) {
					// A ParentId naming no device in the list makes this indexer throw; the catch
					// below traces it and the device gets no row.
					parentNode = this.GetTreelistNodeFromZWaveDevice(this._NodesIndexKeyed[node.ParentId]);
				}

				this.DeviceIdsOfAlreadyProcessedNodes.Add(node.ZWaveDeviceId);
				// These thirteen values must stay in the order of the columns added in
				// InitializeComponent.
				TreeListNode treeListNode = this.treeList1.AppendNode(new object[] {
					node.Name,
					node.ZWaveDeviceId,
					node.ParentId,
					node.ZWaveParentId,
					node.GetInterfacesAsCsv(),
					node.GetCommandClassesAsCsv(),
					node.GetActionsAsCsv(),
					node.GetPropertiesAsCsv(),
					node.NumberOfSubChannels,
					node.ZWaveAssociatedRoomId,
					node.GetInUse(),
					node.SPID,
					node.ID}, parentNode);
				this.IdsAlreadyAdded.Add(node.ID);
				if (!TreeListNodesByDevId.ContainsKey(node.ZWaveDeviceId)) {
					TreeListNodesByDevId.Add(node.ZWaveDeviceId, treeListNode);
				}
			} catch (Exception ex) {
				Sydefen.Definitions.SimpleTrace.Error("ZWave Device Editor Treelist creatation exception: " + ex.Message);
			}
		}
		/// <summary>
		/// Without changes the dialog closes as Cancel. With changes, a Yes answer to the
		/// data-changed prompt gives Cancel and any other answer gives OK.
		/// </summary>
		void btnCancel_Click(object sender, System.EventArgs e) {
			try {
				if (this._Modified) {
					DialogResult dlgRslt = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if (dlgRslt == DialogResult.Yes) {
						this.DialogResult = DialogResult.Cancel;
					} else {
						this.DialogResult = DialogResult.OK;
					}
				} else {
					this.DialogResult = DialogResult.Cancel;
				}
			} catch (Exception ex) {
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Fetches the controller's devices and merges them into _EntryList by Z-Wave device id. If
		/// Init or GetDevices fails nothing changes and no message is shown. Any exception is
		/// traced and shown to the user.
		/// </summary>
		void Import() {
			TextReader fiTr = null;
			ZWaveDeviceList ssel = this._EntryList;
			try {
				ZWaveDeviceList tmpssel1 = new ZWaveDeviceList();
				// Snapshot of the current rows, so a re-imported device can get back the ID and
				// SPID its row already had.
				this.TreeListToZWaveDeviceList(treeList1.Nodes, tmpssel1);
				Sydefen.Utils.ZWave.FibaroHomeCenter.FibaroJsonDeviceList devList = null;

				object propCentralSceneSupport = null;
				string strCentralSceneSupport = null;
				string errorMessage;
				string errorDetails;
				string rawResponse = null;
				System.Net.HttpStatusCode statusCode;
				Sydefen.Utils.ZWave.FibaroHomeCenter.FibaroWrapper wrapper = new Sydefen.Utils.ZWave.FibaroHomeCenter.FibaroWrapper(this._Connection);
				if (wrapper.Init(-1, -1, out errorMessage, out errorDetails, out statusCode) &&
					wrapper.GetDevices(out devList, out errorDetails, out rawResponse, out errorMessage, out statusCode)) {

					foreach (Sydefen.Utils.ZWave.FibaroHomeCenter.FibaroJsonDevice tmp in devList.devices) {
						bool alreadyInEntries = false;
						foreach (ZWaveDevice aZWDevice in ssel.Values) {
							if (aZWDevice.ZWaveDeviceId == tmp.id) {
								alreadyInEntries = true;
								// Names get the Z-Wave id appended, e.g. "Lamp" with id 12 becomes
								// "Lamp (12)". An existing entry keeps its ZWaveParentId.
								aZWDevice.Name = tmp.name + " (" + tmp.id.ToString() + ")";
								aZWDevice.ZWaveAssociatedRoomId = tmp.roomID;
								aZWDevice.FibaroInterfaceList.Clear();
								foreach (string intFace in tmp.interfaces) {
									if (!aZWDevice.FibaroInterfaceList.Contains(intFace)) {
										aZWDevice.FibaroInterfaceList.Add(intFace);
									}
								}
								aZWDevice.FibaroProperties = tmp.parsedPropertyList;
								aZWDevice.FibaroActions = tmp.parsedActionList;
								// Devices offering setArmed also get an "unsetArmed[PIN]" action,
								// and a plain setThermostatSetpoint is replaced by its
								// parameterised form.
								if ((aZWDevice.FibaroActions.ContainsKey("setArmed")) && (!aZWDevice.FibaroActions.ContainsKey("unsetArmed[PIN]"))) {
									aZWDevice.FibaroActions.Add("unsetArmed[PIN]", 1);
								}
								if (aZWDevice.FibaroActions.ContainsKey("setThermostatSetpoint")) {
									aZWDevice.FibaroActions.Remove("setThermostatSetpoint");
									if (!aZWDevice.FibaroActions.ContainsKey("setThermostatSetpoint[p1, temp]")) {
										aZWDevice.FibaroActions.Add("setThermostatSetpoint[p1, temp]", 2);
									}
								}
								// Command classes are derived from the interface list, so they
								// must be set after the interfaces.
								aZWDevice.CommandClassList = aZWDevice.GetCommandClassesFromFibaroInterfaces();
								propCentralSceneSupport = Sydefen.Definitions.ZWave.HelperFunctions.GetPropertyValue((Dictionary<string, object>)tmp.properties, "centralSceneSupport");
								strCentralSceneSupport = null;
								if ((null != propCentralSceneSupport) && (propCentralSceneSupport.GetType() == typeof(string))) {
									strCentralSceneSupport = (string)propCentralSceneSupport;
								}
								// The sub-channel count is changed only for scene-activation
								// devices that report a non-empty centralSceneSupport string.
								if ((aZWDevice.CommandClassList.Contains(Sydefen.Definitions.ZWave.CommandClasses.SceneActivation)) && (!string.IsNullOrEmpty(strCentralSceneSupport))) {
									aZWDevice.NumberOfSubChannels = this.GetNumberOfSubchannelsFromCentralSceneString(strCentralSceneSupport);
								}
								break;
							}
						}
						if (!alreadyInEntries) {
							ZWaveDevice newZWDevice = new ZWaveDevice();
							newZWDevice.SetSPID(default(Sydefen.Definitions.IDs.SharedPropertyID));
							newZWDevice.ID = -1; newZWDevice.ParentId = -1;
							newZWDevice.Name = tmp.name + " (" + tmp.id.ToString() + ")";
							newZWDevice.ZWaveDeviceId = tmp.id;
							newZWDevice.ZWaveParentId = tmp.parentId;

							newZWDevice.ZWaveAssociatedRoomId = tmp.roomID;
							foreach (string intFace in tmp.interfaces) {
								if (!newZWDevice.FibaroInterfaceList.Contains(intFace)) {
									newZWDevice.FibaroInterfaceList.Add(intFace);
								}
							}
							newZWDevice.FibaroProperties = tmp.parsedPropertyList;
							newZWDevice.FibaroActions = tmp.parsedActionList;
							if ((newZWDevice.FibaroActions.ContainsKey("setArmed")) && (!newZWDevice.FibaroActions.ContainsKey("unsetArmed[PIN]"))) {
								newZWDevice.FibaroActions.Add("unsetArmed[PIN]", 1);
							}
							if (newZWDevice.FibaroActions.ContainsKey("setThermostatSetpoint")) {
								newZWDevice.FibaroActions.Remove("setThermostatSetpoint");
								if (!newZWDevice.FibaroActions.ContainsKey("setThermostatSetpoint[p1, temp]")) {
									newZWDevice.FibaroActions.Add("setThermostatSetpoint[p1, temp]", 2);
								}
							}
							newZWDevice.CommandClassList = newZWDevice.GetCommandClassesFromFibaroInterfaces();

							propCentralSceneSupport = Sydefen.Definitions.ZWave.HelperFunctions.GetPropertyValue((Dictionary<string, object>)tmp.properties, "centralSceneSupport");
							strCentralSceneSupport = null;
							if ((null != propCentralSceneSupport) && (propCentralSceneSupport.GetType() == typeof(string))) {
								strCentralSceneSupport = (string)propCentralSceneSupport;
							}
							if ((newZWDevice.CommandClassList.Contains(Sydefen.Definitions.ZWave.CommandClasses.SceneActivation)) &&
								(!string.IsNullOrEmpty(strCentralSceneSupport))) {
								newZWDevice.NumberOfSubChannels = this.GetNumberOfSubchannelsFromCentralSceneString(strCentralSceneSupport);
							}
							// Reuse the ID and SPID of an existing row with the same Z-Wave id;
							// otherwise take the next free ID.
							foreach (ZWaveDevice tmpDev in tmpssel1.Values) {
								if (tmpDev.ZWaveDeviceId == newZWDevice.ZWaveDeviceId) {
									newZWDevice.ID = tmpDev.ID;
									newZWDevice.SetSPID(tmpDev.GetSPID());
									break;
								}
							}
							if (newZWDevice.ID == -1) {
								newZWDevice.ID = this._NextEntryID++;
							}
							ssel.AddCandidate(newZWDevice);
						}
					}
					// Resolve each device's ParentId from its ZWaveParentId by finding the device
					// with that Z-Wave id. Without a match ParentId stays as it was, -1 for new
					// devices.
					foreach (ZWaveDevice aDevice in ssel.Values) {
						try {
							int parentDevId = aDevice.ZWaveParentId;
							foreach (ZWaveDevice parentDevice in ssel.Values) {
								if (parentDevice.ZWaveDeviceId == parentDevId) {
									aDevice.ParentId = parentDevice.ID;
									break;
								}
							}
						} catch (Exception) {

						}
					}
					// Only devices the controller still reports are kept, so entries it no longer
					// lists drop out of the list and the tree.
					ZWaveDeviceList tmpssel = new ZWaveDeviceList();
					foreach (ZWaveDevice aDevice in ssel.Values) {
						foreach (Sydefen.Utils.ZWave.FibaroHomeCenter.FibaroJsonDevice aFibaroDevice in devList.devices) {
							if (aDevice.ZWaveDeviceId == aFibaroDevice.id) {
								tmpssel.AddCandidate(aDevice);
								break;
							}
						}
					}
					this._EntryList = tmpssel;
					treeList1.Nodes.Clear();
					this.ZWaveDevicesToTreeList(tmpssel, treeList1);
				}
			} catch (Exception ex) {
				SimpleTrace.Error("ZWave Device Editor - Error importing channels: " + ex.Message);
				Sydefen.Utils.MsgBoxes.Error("ZWave Device Editor - Error importing channels: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Wraps the JSON array in an object so it deserialises into the sceneSupportInfos list,
		/// and returns the element count. For example "[{…},{…}]" gives 2. Any parse failure,
		/// including a missing list, yields 0.
		/// </summary>
		private int GetNumberOfSubchannelsFromCentralSceneString(string json) {
			int nSubChannels = 0;
			string jsonToConvert = "{\"sceneSupportInfos\":" + json + "}";
			try {
				Sydefen.Utils.ZWave.FibaroHomeCenter.JsonCentraSceneSupportList cssList = Newtonsoft.Json.JsonConvert.DeserializeObject<Sydefen.Utils.ZWave.FibaroHomeCenter.JsonCentraSceneSupportList>(jsonToConvert);
				if (null != cssList) {
					nSubChannels = cssList.sceneSupportInfos.Count;
				}
			} catch { }
			return nSubChannels;
		}

		private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			try {
				// PostEditor commits an open cell edit before the focused row is removed.
				treeList1.PostEditor();
				if (null != treeList1.FocusedNode) {
					treeList1.DeleteNode(treeList1.FocusedNode);
				}
			} catch (Exception ex) {
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			this.Import();
		}

		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e) {
			TreeListNode node = treeList1.FocusedNode;
			int columnIdx = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			ZWaveDevice ZWaveDevice = this.GetZWaveDeviceFromTreeListNode(node);
		}
		private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e) {
			
		}
		/// <summary>
		/// Distinct names of all rows in breadth-first order.
		/// </summary>
		private List<string> GetAllNodeNames() {
			List<TreeListNode> allTreeListNodes = FlattenBreath(treeList1);
			List<string> retVal = new List<string>();
			foreach (TreeListNode aNode in allTreeListNodes) {
				string strName = (string)aNode.GetValue(this.tcName.AbsoluteIndex);
				if (!retVal.Contains(strName)) {
					retVal.Add(strName);
				}
			}
			return retVal;
		}
		/// <summary>
		/// Rejects a name equal to any name already in the tree, keeping the editor open.
		/// </summary>
		private void repItemTextEditName_Validating(object sender, CancelEventArgs e) {
			TextEdit ted = (TextEdit)sender;
			List<string> allNodeNames =GetAllNodeNames();
			
			
			if(allNodeNames.Contains(ted.Text)){
				e.Cancel = true;
			}
			
		}
		/// <summary>
		/// Breadth-first: all roots in order, then their children level by level. For example roots
		/// A and B, where A has child A1, give A, B, A1. Null entries are skipped.
		/// </summary>
		public static List<TreeListNode> FlattenBreath(TreeList tree) {
			var output = new List<TreeListNode>();
			var queue = new Queue<TreeListNode>();
			foreach (TreeListNode a in tree.Nodes) {
				queue.Enqueue(a);
			}
			while (queue.Count > 0) {
				TreeListNode item = queue.Dequeue();
				if (null != item) {
					output.Add(item);
					if ((null != item.Nodes) && (item.Nodes.Count > 0)) {
						foreach (TreeListNode sub in item.Nodes)
							queue.Enqueue(sub);
					}
				}
			}
			return output;
		}

		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			this.Import();
		}

		/// <summary>
		/// Empties both the tree and the working list. _NextEntryID is not reset, so later imports
		/// keep counting upward.
		/// </summary>
		private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			treeList1.Nodes.Clear();
			this._EntryList.Clear();
		}
	}
}
