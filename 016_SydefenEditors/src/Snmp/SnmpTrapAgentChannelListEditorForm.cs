/*
 * Hosts a dialog in which a list of SNMP trap agent channels is edited as rows of a DevExpress
 * tree list. Each row holds, in column order, the name, trap number, object ID, data type text,
 * in-use flag, shared property ID and numeric ID. A caller assigns EditValue, which caches the
 * list, advances the next free ID and fills the tree. Reading EditValue rebuilds a fresh list from
 * the current rows, so the caller gets back the rows, not the cache. Toolbar items add or delete
 * rows, import or export the rows as XML, and write a MIB text whose layout follows the stored
 * SNMP version. Paired converter methods translate between enum values and the resource strings
 * shown in the combo editors.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Snmp;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Mask;
using Sydefen.Definitions.IDs;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Dart.Snmp;
using DevExpress.XtraEditors.Repository;
using Sydefen.Editors.SnmpCommon;
using SnmpVersion = Sydefen.Definitions.Snmp.SnmpVersion;
using PrivacyProtocol = Sydefen.Definitions.Snmp.PrivacyProtocol;
using AuthenticationProtocol = Sydefen.Definitions.Snmp.AuthenticationProtocol;

namespace Sydefen.Editors.Snmp
{
	/// <summary>
	/// Dialog result semantics matter to callers: OK means EditValue should be read back, Cancel
	/// means discard; btnCancel_Click can turn a cancel into OK when there are unsaved changes.
	/// </summary>
	public class SnmpTrapAgentChannelListEditorForm : DevExpress.XtraEditors.XtraForm
	{


		#region Private Data

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarButtonItem btnDelete;

		/// <summary>
		/// Names passed to the name generator as taken; copied in from EditValue and handed back
		/// unchanged in the getter.
		/// </summary>
		private StringList _UnallowedNames = new StringList();

		/// <summary>
		/// Snapshot of the channels last assigned through EditValue; Import matches imported names
		/// against this snapshot, not against the rows as currently edited.
		/// </summary>
		private SnmpTrapAgentChannelList _SnmpAgentChannelEntryList = new SnmpTrapAgentChannelList();
		/// <summary>
		/// Next ID to give a new row. It only grows: the EditValue setter raises it past the
		/// highest key, Import raises it past imported IDs, and btnNew uses then increments it.
		/// </summary>
		private int _NextEntryID = 0;
		/// <summary>
		/// Set only by btnNew_ItemClick and btnDelete_ItemClick; btnCancel_Click reads it to decide
		/// whether to ask before closing.
		/// </summary>
		private bool _Modified;

		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		#endregion
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboDataType;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditManagerPort;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditManagerIp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxVersion;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUser;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPassword;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxAuthProtocol;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextPrivacyPassword;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPrivacyProtocol;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditAuthEngineId;
		/// <summary>
		/// SNMP version carried through from EditValue; the getter writes it back and ExportMib
		/// uses it to pick the MIB layout.
		/// </summary>
		private SnmpVersion _Version;
		/// <summary>
		/// Module identity passed to the SNMPv2/v3 MIB export for the MODULE-IDENTITY block.
		/// </summary>
		private MibModuleIdentity _Identity = new MibModuleIdentity();
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectId;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditObjectId;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrapNumber;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditTrapNumber;
		#region Constructor

		/// <summary>
		/// Builds the designer controls first, then refills the combo editors at run time. The
		/// items must be the exact resource strings, because the converters below match on string
		/// equality and fall back to a default on any other text.
		/// </summary>
		public SnmpTrapAgentChannelListEditorForm()
		{


			InitializeComponent();

			// Offers five data types; the converters also know UINT64, which is not among these
			// items.
			repositoryItemComboDataType.Items.Clear();
            repositoryItemComboDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL);
            repositoryItemComboDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE);
            repositoryItemComboDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32);
			repositoryItemComboDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32);
            repositoryItemComboDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING);

            repositoryItemComboBoxVersion.Items.Clear();
            repositoryItemComboBoxVersion.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VERSION_V1);
            repositoryItemComboBoxVersion.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VERSION_V2);
            repositoryItemComboBoxVersion.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VERSION_V3);

            repositoryItemComboBoxAuthProtocol.Items.Clear();
            repositoryItemComboBoxAuthProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE);
            repositoryItemComboBoxAuthProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5);
            repositoryItemComboBoxAuthProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA);

            repositoryItemComboBoxPrivacyProtocol.Items.Clear();
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE);
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128);
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192);
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256);
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES);
            repositoryItemComboBoxPrivacyProtocol.Items.Add(InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES);


            // Row height of the column header panel, in pixels.
            this.treeList1.ColumnPanelRowHeight = 20;
		}



		#endregion
		#region Public Events/Methods

		/// <summary>
		/// Hooked to repositoryItemComboBox1's EditValueChanged in InitializeComponent; the body is
		/// empty, so changes there have no effect.
		/// </summary>
		public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Channel list being edited. Assigning loads it into the tree; reading builds a new list
		/// from the rows each time, so two reads give two separate objects.
		/// </summary>
		public SnmpTrapAgentChannelList EditValue
		{
            get
            {
                // Version comes from the stored field because the rows carry no version column.
                SnmpTrapAgentChannelList ssel = new SnmpTrapAgentChannelList();
                ssel.Version = _Version;
                TreeListToSnmpAgentChannelList(treeList1.Nodes, ssel);

                // Always a new, non-null StringList, even when none was assigned.
                ssel.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					ssel.UnallowedNames.AddRange(_UnallowedNames);
				}

				return ssel;
			}

			// A null assignment is ignored and leaves the previous state in place.
			set
			{
				if (value != null)
				{
					_Version = value.Version;
					

					// The cache is cleared before the copy, so it holds only the new list's
					// entries.
					_SnmpAgentChannelEntryList.Clear();
					foreach (string key in value.Keys)
					{
						_SnmpAgentChannelEntryList.Add(key, value[key]);
						// Keys must be numeric strings; Convert.ToInt32 throws on anything else,
						// and the exception leaves the setter with the cache only partly filled.
						// Example: keys "3" and "7" with _NextEntryID at 0 raise it to 7.
						int id = Convert.ToInt32(key);
						if (id > _NextEntryID)
						{
							_NextEntryID = id;
						}
					}
					// One past the highest key, so in the example above new rows start at ID 8.
					// The field is not reset first, so a later assignment with lower keys keeps
					// the larger value.
					_NextEntryID++;

                    // Fills the tree from the cache, which replaces any rows already shown.
                    SnmpAgentChannelListToTreeList(_SnmpAgentChannelEntryList, this.treeList1);
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Releases the designer-created components held in the container before the base form
		/// disposes its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Designer-generated layout. It binds the toolbar buttons and the tree list's
		/// ShowingEditor to the handlers in this class, and it attaches the name editor's
		/// Validating event. Column order here must match the value arrays built in
		/// btnNew_ItemClick and SnmpAgentChannelListToTreeList.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpTrapAgentChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcTrapNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditTrapNumber = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcObjectId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditObjectId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTextEditManagerIp = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemSpinEditManagerPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBoxVersion = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemTextEditUser = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextEditPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextPrivacyPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextEditAuthEngineId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBoxAuthProtocol = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBoxPrivacyProtocol = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTrapNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDataType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditManagerIp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditManagerPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPrivacyPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAuthEngineId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAuthProtocol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPrivacyProtocol)).BeginInit();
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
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
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.Name = "btnNew";
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.Name = "btnDelete";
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
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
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
            this.tcTrapNumber,
            this.tcObjectId,
            this.tcDataType,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditManagerPort,
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEdit3,
            this.repositoryItemComboDataType,
            this.repositoryItemTextEditManagerIp,
            this.repositoryItemComboBoxVersion,
            this.repositoryItemTextEditUser,
            this.repositoryItemTextEditPassword,
            this.repositoryItemComboBoxAuthProtocol,
            this.repositoryItemTextPrivacyPassword,
            this.repositoryItemComboBoxPrivacyProtocol,
            this.repositoryItemTextEditAuthEngineId,
            this.repositoryItemTextEditObjectId,
            this.repositoryItemSpinEditTrapNumber});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEditName
			// 
			resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
			this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
			this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
			this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.ValidateOnEnterKey = true;
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcTrapNumber
			// 
			resources.ApplyResources(this.tcTrapNumber, "tcTrapNumber");
			this.tcTrapNumber.ColumnEdit = this.repositoryItemSpinEditTrapNumber;
			this.tcTrapNumber.FieldName = "Trap Number";
			this.tcTrapNumber.Name = "tcTrapNumber";
			// 
			// repositoryItemSpinEditTrapNumber
			// 
			resources.ApplyResources(this.repositoryItemSpinEditTrapNumber, "repositoryItemSpinEditTrapNumber");
			this.repositoryItemSpinEditTrapNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditTrapNumber.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.repositoryItemSpinEditTrapNumber.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.repositoryItemSpinEditTrapNumber.Name = "repositoryItemSpinEditTrapNumber";
			// 
			// tcObjectId
			// 
			resources.ApplyResources(this.tcObjectId, "tcObjectId");
			this.tcObjectId.ColumnEdit = this.repositoryItemTextEditObjectId;
			this.tcObjectId.FieldName = "ObjectID";
			this.tcObjectId.Name = "tcObjectId";
			// 
			// repositoryItemTextEditObjectId
			// 
			resources.ApplyResources(this.repositoryItemTextEditObjectId, "repositoryItemTextEditObjectId");
			this.repositoryItemTextEditObjectId.Name = "repositoryItemTextEditObjectId";
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.ColumnEdit = this.repositoryItemComboDataType;
			this.tcDataType.FieldName = "Device ID";
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowMove = false;
			this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemComboDataType
			// 
			resources.ApplyResources(this.repositoryItemComboDataType, "repositoryItemComboDataType");
			this.repositoryItemComboDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboDataType.Buttons"))))});
			this.repositoryItemComboDataType.Name = "repositoryItemComboDataType";
			this.repositoryItemComboDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemTextEditManagerIp
			// 
			resources.ApplyResources(this.repositoryItemTextEditManagerIp, "repositoryItemTextEditManagerIp");
			this.repositoryItemTextEditManagerIp.Name = "repositoryItemTextEditManagerIp";
			// 
			// repositoryItemSpinEditManagerPort
			// 
			resources.ApplyResources(this.repositoryItemSpinEditManagerPort, "repositoryItemSpinEditManagerPort");
			this.repositoryItemSpinEditManagerPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditManagerPort.IsFloatValue = false;
			this.repositoryItemSpinEditManagerPort.Mask.EditMask = resources.GetString("repositoryItemSpinEditManagerPort.Mask.EditMask");
			this.repositoryItemSpinEditManagerPort.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEditManagerPort.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.MaskType")));
			this.repositoryItemSpinEditManagerPort.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.SaveLiteral")));
			this.repositoryItemSpinEditManagerPort.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEditManagerPort.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEditManagerPort.Name = "repositoryItemSpinEditManagerPort";
			// 
			// repositoryItemComboBoxVersion
			// 
			resources.ApplyResources(this.repositoryItemComboBoxVersion, "repositoryItemComboBoxVersion");
			this.repositoryItemComboBoxVersion.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxVersion.Buttons"))))});
			this.repositoryItemComboBoxVersion.Name = "repositoryItemComboBoxVersion";
			this.repositoryItemComboBoxVersion.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemTextEditUser
			// 
			resources.ApplyResources(this.repositoryItemTextEditUser, "repositoryItemTextEditUser");
			this.repositoryItemTextEditUser.Name = "repositoryItemTextEditUser";
			// 
			// repositoryItemTextEditPassword
			// 
			resources.ApplyResources(this.repositoryItemTextEditPassword, "repositoryItemTextEditPassword");
			this.repositoryItemTextEditPassword.Name = "repositoryItemTextEditPassword";
			// 
			// repositoryItemTextPrivacyPassword
			// 
			resources.ApplyResources(this.repositoryItemTextPrivacyPassword, "repositoryItemTextPrivacyPassword");
			this.repositoryItemTextPrivacyPassword.Name = "repositoryItemTextPrivacyPassword";
			// 
			// repositoryItemTextEditAuthEngineId
			// 
			resources.ApplyResources(this.repositoryItemTextEditAuthEngineId, "repositoryItemTextEditAuthEngineId");
			this.repositoryItemTextEditAuthEngineId.Name = "repositoryItemTextEditAuthEngineId";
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
			// repositoryItemSpinEdit2
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
			this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
			this.repositoryItemSpinEdit2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEdit2.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit2.Mask.MaskType")));
			this.repositoryItemSpinEdit2.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.SaveLiteral")));
			this.repositoryItemSpinEdit2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
			// 
			// repositoryItemComboBox2
			// 
			resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			// 
			// repositoryItemSpinEdit3
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
			this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit3.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEdit3.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
			// 
			// repositoryItemComboBoxAuthProtocol
			// 
			resources.ApplyResources(this.repositoryItemComboBoxAuthProtocol, "repositoryItemComboBoxAuthProtocol");
			this.repositoryItemComboBoxAuthProtocol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxAuthProtocol.Buttons"))))});
			this.repositoryItemComboBoxAuthProtocol.Name = "repositoryItemComboBoxAuthProtocol";
			this.repositoryItemComboBoxAuthProtocol.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemComboBoxPrivacyProtocol
			// 
			resources.ApplyResources(this.repositoryItemComboBoxPrivacyProtocol, "repositoryItemComboBoxPrivacyProtocol");
			this.repositoryItemComboBoxPrivacyProtocol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxPrivacyProtocol.Buttons"))))});
			this.repositoryItemComboBoxPrivacyProtocol.Name = "repositoryItemComboBoxPrivacyProtocol";
			this.repositoryItemComboBoxPrivacyProtocol.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
			// 
			// SnmpTrapAgentChannelListEditorForm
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
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SnmpTrapAgentChannelListEditorForm.IconOptions.Icon")));
			this.Name = "SnmpTrapAgentChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTrapNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDataType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditManagerIp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditManagerPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPrivacyPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAuthEngineId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAuthProtocol)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPrivacyProtocol)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any cell still being edited, so the focused row's values read below are
				// current.
				treeList1.PostEditor();

				// Gets a name for the new row from the shared generator, passing the tree's name
				// column and the reserved names.
				string newName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex
															, "", InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // Defaults used when no row is focused or reading the focused row fails.
                SnmpValueTypes valueType = SnmpValueTypes.STRING;

                var objectId = "1.3.6.1.4.1.";
                int trapNumber = 1;
                try
                {
                    // The new row copies its settings from the focused row: its trap number plus
                    // one and its data type.
                    if (this.treeList1.FocusedNode != null)
                    {
                        // Spin edit cells hold decimals; Convert.ToInt16 turns the value into a
                        // short. Example: a focused trap number of 4 gives trapNumber 5.
                        int number = Convert.ToInt16(this.treeList1.FocusedNode.GetValue(this.tcTrapNumber.AbsoluteIndex));
                        trapNumber = number + 1;

                        string id = Convert.ToString(this.treeList1.FocusedNode.GetValue(this.tcObjectId.AbsoluteIndex));
                        // An ID without a dot gives -1 here, and the Substring call then throws.
                        // The empty catch swallows this, keeping trapNumber from above and leaving
                        // valueType at STRING.
                        int indexWithin = id.LastIndexOf('.');
                        var left = id.Substring(0, indexWithin);
                        var right = id.Substring((indexWithin + 1), (id.Length - indexWithin - 1));

                        valueType = GetSnmpAgentDataType
                                ((string)this.treeList1.FocusedNode.GetValue(this.tcDataType.AbsoluteIndex));
                    }
                }
                catch
                {
                }
                // The object ID is the fixed prefix followed by the trap number, for example
                // "1.3.6.1.4.1." and 5 give "1.3.6.1.4.1.5".
                objectId += trapNumber.ToString();

                bool inUse = false;

                // Values follow the column order set in InitializeComponent. The data type is
                // stored as display text, the SPID as the type's default value, and the node is
                // appended at root level.
                DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList1.AppendNode(
					new object[] { newName, trapNumber, objectId, GetSnmpAgentDataType(valueType), inUse, default(SharedPropertyID)
                                    , this._NextEntryID }, (TreeListNode)null);
				// Incremented after use, so each row added in this session gets a distinct ID.
				_NextEntryID++;

				// Focusing the new row makes the next New copy its trap number, giving consecutive
				// numbers when New is pressed repeatedly.
				this.treeList1.FocusedNode = node;
				_Modified = true;
			}
			catch (Exception ex)
			{
				// Errors are shown to the user and also written to the trace.
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Maps combo text to a privacy protocol; any text not matching one of the six resource
		/// strings, including null, yields TripleDes.
		/// </summary>
		private PrivacyProtocol GetSnmpAgentPrivProt(string sValue)
		{
			PrivacyProtocol ret = PrivacyProtocol.TripleDes;
            if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE)
				ret = PrivacyProtocol.None;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128)
				ret = PrivacyProtocol.Aes128;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192)
				ret = PrivacyProtocol.Aes192;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256)
				ret = PrivacyProtocol.Aes256;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES)
				ret = PrivacyProtocol.Des;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES)
				ret = PrivacyProtocol.TripleDes;

			return ret;
		}
		/// <summary>
		/// Reverse mapping for the privacy combo; an enum value with no case returns an empty
		/// string.
		/// </summary>
		private string GetSnmpAgentPrivProt(PrivacyProtocol privProt)
		{
			string ret = String.Empty;
			switch (privProt)
			{
				case PrivacyProtocol.None:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE;
					break;
				case PrivacyProtocol.Aes128:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128;
					break;
				case PrivacyProtocol.Aes192:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192;
					break;
				case PrivacyProtocol.Aes256:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256;
					break;
				case PrivacyProtocol.Des:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES;
					break;
				case PrivacyProtocol.TripleDes:
                    ret = InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES;
					break;
			}

			return ret;
		}
		/// <summary>
		/// Maps combo text to an authentication protocol; unmatched text yields Sha.
		/// </summary>
		private AuthenticationProtocol GetSnmpAgentAuthProt(string sValue)
		{
			AuthenticationProtocol ret = AuthenticationProtocol.Sha;
            if (sValue == InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE)
				ret = AuthenticationProtocol.None;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5)
				ret = AuthenticationProtocol.Md5;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA)
				ret = AuthenticationProtocol.Sha;

			return ret;
		}
		/// <summary>
		/// Reverse mapping for the authentication combo; an unlisted value returns an empty string.
		/// </summary>
		private string GetSnmpAgentAuthProt(AuthenticationProtocol authProt)
		{
			string ret = String.Empty;
			switch (authProt)
			{
				case AuthenticationProtocol.None:
                    ret = InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE;
					break;
				case AuthenticationProtocol.Md5:
                    ret = InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5;
					break;
				case AuthenticationProtocol.Sha:
                    ret = InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA;
					break;
			}

			return ret;
		}
		/// <summary>
		/// Maps the data type column's text to the enum; unmatched or null text yields STRING, so a
		/// blank cell is saved as a string channel.
		/// </summary>
		private SnmpValueTypes GetSnmpAgentDataType(string sValue)
		{
            SnmpValueTypes ret = SnmpValueTypes.STRING; // Default
            if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING)
                ret = SnmpValueTypes.STRING;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32)
                ret = SnmpValueTypes.INT32;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32)
                ret = SnmpValueTypes.UNSIGNED32;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT64)
                ret = SnmpValueTypes.UNSIGNED64;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE)
                ret = SnmpValueTypes.DOUBLE;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL)
                ret = SnmpValueTypes.BOOL;


            return ret;
		}
		/// <summary>
		/// Produces the text stored in the data type column; an enum value with no case, such as
		/// UNDEFINED, gives an empty string, which reads back as STRING.
		/// </summary>
		private string GetSnmpAgentDataType(SnmpValueTypes dataType)
		{
			string ret = String.Empty;
			switch (dataType)
			{
				case SnmpValueTypes.STRING:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING;
					break;
				case SnmpValueTypes.INT32:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32;
					break;
				case SnmpValueTypes.UNSIGNED32:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32;
					break;
				case SnmpValueTypes.UNSIGNED64:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT64;
					break;
				case SnmpValueTypes.DOUBLE:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE;
					break;
				case SnmpValueTypes.BOOL:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Maps version combo text to the enum; unmatched text yields ONE.
		/// </summary>
		private SnmpVersion GetSnmpAgentVersion(string sValue)
		{
            SnmpVersion ret = SnmpVersion.ONE;
            if (sValue == InvisibleRes.ENUM_SNMPAGENT_VERSION_V1)
                ret = SnmpVersion.ONE;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VERSION_V2)
				ret = SnmpVersion.TWO;
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VERSION_V3)
                ret = SnmpVersion.THREE;

			return ret;
		}
		/// <summary>
		/// Reverse mapping for the version combo; an unlisted value returns an empty string.
		/// </summary>
		private string GetSnmpAgentVersion(SnmpVersion dataType)
		{
			string ret = String.Empty;
			switch (dataType)
			{
				case SnmpVersion.ONE:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VERSION_V1;
					break;
				case SnmpVersion.TWO:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VERSION_V2;
					break;
				case SnmpVersion.THREE:
                    ret = InvisibleRes.ENUM_SNMPAGENT_VERSION_V3;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Removes only the focused node, with no confirmation. The getter rebuilds from the rows,
		/// so the deletion reaches the caller only when EditValue is read after OK.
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
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Copies each root node into a new channel and adds it to ssel keyed by its ID as text.
		/// Child nodes are not visited.
		/// </summary>
		public void TreeListToSnmpAgentChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, SnmpTrapAgentChannelList ssel)
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
			{
                SnmpTrapAgentChannel c = new SnmpTrapAgentChannel();
				// Each node has its own try block, so a row that fails to convert is logged and
				// left out while the others still go through.
				try
				{
					string name = (string)node.GetValue(this.tcName.AbsoluteIndex);
					if (name != null)
					{
						// A null name keeps whatever name a new channel starts with.
						c.Name = name;
					}
					// Convert.ToInt32 accepts the decimal a spin edit leaves in the cell as well
					// as the int placed there at load.
					c.V1TrapNumber = Convert.ToInt32(node.GetValue(this.tcTrapNumber.AbsoluteIndex));
                    c.ObjectId = (string)node.GetValue(this.tcObjectId.AbsoluteIndex);
                    c.Type = GetSnmpAgentDataType
                        ((string)node.GetValue(this.tcDataType.AbsoluteIndex));
					// Plain casts: the SPID cell must hold a SharedPropertyID and the ID cell a
					// boxed int. Otherwise the cast throws and the row is skipped.
					c.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
					c.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);

					// The ID string becomes the key, which is what the EditValue setter later
					// parses back with Convert.ToInt32.
					ssel.Add(c.ID.ToString(), c);
				}		
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

        /// <summary>
        /// Replaces all rows of treeList1 with the channels in ssel, sorted by
        /// CompareStringsWithDigits, one root node each. The value order must match the column
        /// order.
        /// </summary>
        public void SnmpAgentChannelListToTreeList(SnmpTrapAgentChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
		{
			// Clearing first means the tree shows only ssel's entries afterwards.
			treeList1.Nodes.Clear();
			this.treeList1.SuspendLayout();
			System.Collections.ArrayList sysEntries = new System.Collections.ArrayList();
			foreach (string key in ssel.Keys)
			{
                SnmpTrapAgentChannel c = (SnmpTrapAgentChannel)ssel[key];

				sysEntries.Add(c);
			}
			//hier wird die Liste sotiert
			System.Collections.IComparer myComparer = new CompareStringsWithDigits();
			// ArrayList.Sort hands whole channel objects to the comparer, so the comparer decides
			// which channel field the order follows.
			sysEntries.Sort(myComparer);

			for(int i = 0; i < sysEntries.Count; i++)
			{
                SnmpTrapAgentChannel c = (SnmpTrapAgentChannel)sysEntries[i];
                // A parent ID of -1 appends at root level. The data type is converted to its
                // display text and the in-use flag is taken from the channel at load time.
                treeList1.AppendNode(
						new object[] { c.Name, c.V1TrapNumber, c.ObjectId, GetSnmpAgentDataType(c.Type), c.GetInUse(), c.SPID, c.ID }, -1);
			}
			// Layout is resumed and the control repainted once after all rows are added, rather
			// than after each row.
			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();
		}

		/// <summary>
		/// Runs before the button's own DialogResult closes the form, and overrides that result.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// With no recorded change the dialog simply cancels. Edits made inside cells and
				// imports do not set _Modified, so they close without the prompt.
				if (_Modified)
				{
					System.Windows.Forms.DialogResult res = DataChanged.CheckYesNo(this);
					// Yes closes with Cancel and discards the edits. Any other answer closes with
					// OK, so the caller takes the edited list.
					if (res == System.Windows.Forms.DialogResult.Yes)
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
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Runs when the name cell editor is left or Enter is pressed. The typed name is passed
		/// through the same generator used for new rows, and the editor value is replaced with its
		/// result before it is committed.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				string name = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex
											, name, InvisibleRes.SNMPAGENT_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Reads the focused node and column but leaves e.Cancel unchanged, so every cell opens its
		/// editor.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			int u = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		/// <summary>
		/// Toolbar item bound to the XML import.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Import();
		}

		/// <summary>
		/// Toolbar item bound to the XML export.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Export();
		}
        /// <summary>
        /// Writes the current rows, not the cached EditValue list, to a user-chosen XML file using
        /// XmlSerializer for the list's runtime type. Version and reserved names are not set on
        /// this list, so the file carries only what the rows yield.
        /// </summary>
        private void Export()
        {
            System.Windows.Forms.SaveFileDialog sf = new System.Windows.Forms.SaveFileDialog();
            sf.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sf.DefaultExt = "xml";

            if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SnmpTrapAgentChannelList export = new SnmpTrapAgentChannelList();
                TreeListToSnmpAgentChannelList(treeList1.Nodes, export);

                System.IO.TextWriter writer = null;
                try
                {
                    writer = new System.IO.StreamWriter(sf.FileName);
                    var serializer = new System.Xml.Serialization.XmlSerializer(
                                                            (export.GetType()));
                    // A failure part way through can leave a partly written file. The exception is
                    // shown in full and traced, and the finally block closes the writer in both
                    // cases.
                    serializer.Serialize(writer, export);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("SNMP Trap Editor: Error exporting channels/events." + ex.ToString());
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
		/// <summary>
		/// Loads channels from an XML file and replaces all rows with them. Existing rows are not
		/// merged; they disappear from the tree.
		/// </summary>
		private void Import()
		{
			System.IO.TextReader reader = null;
			System.Windows.Forms.OpenFileDialog of = new System.Windows.Forms.OpenFileDialog();
			SnmpTrapAgentChannelList import = new SnmpTrapAgentChannelList();

			of.Filter = "XML files |*.xml|All files (*.*)|*.*";
			of.DefaultExt = "xml";
			if (of.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					reader = new System.IO.StreamReader(of.FileName);
					var serializer = new System.Xml.Serialization.XmlSerializer(
															(import.GetType()));
					import = (SnmpTrapAgentChannelList)serializer.Deserialize(reader);

					foreach (SnmpTrapAgentChannel iAi in import.Values)
					{
						//Schauen ob der Name eines Importierten Datenelements
						//bereits vorhanden ist. wenn ja wird die SPID des vorhandenen Verwendet, und
						//der Importierte verworfen.
						SnmpTrapAgentChannel ai = null;
						// Matching is by exact name against the list assigned through EditValue.
						// Rows added or renamed in this session are not considered.
						foreach (SnmpTrapAgentChannel lai in this._SnmpAgentChannelEntryList.Values)
						{
							if (iAi.Name == lai.Name)
							{
								ai = lai;
								break;
							}
						}

						// Ist das Datenelement schon in der Liste wird die SPID des vorhandenen weiterverwendet.
						if (ai != null)
						{
							// A name that is already known keeps its shared property ID, so
							// references to that property survive the import. A new name gets a
							// fresh SharedPropertyID.
							iAi.SetSPID(ai.GetSPID());
						}
						else
						{
							iAi.SetSPID(new SharedPropertyID());
						}
						// Keeps new rows clear of imported IDs. Example: imported IDs 4 and 12
						// with _NextEntryID at 10 leave it at 13. Imported IDs themselves are kept
						// as they are.
						if (iAi.ID >= _NextEntryID)
						{
							_NextEntryID = iAi.ID + 1;
						}
					}
					SnmpAgentChannelListToTreeList(import, treeList1);
				}
				catch (Exception ex)
				{
					// Import errors are only traced, with no message to the user, unlike Export.
					SimpleTrace.Error("SNMP Trap Editor - Error importing channels: " + ex.Message);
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

        /// <summary>
        /// Hidden toolbar item that exports the MIB with full object IDs.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MibExport mf = new MibExport();
            this.ExportMib(true);
        }
        #region MibExport
        /// <summary>
        /// Builds a channel list from the current rows and writes it in the SNMPv1 layout for
        /// version ONE, or in the SNMPv2 layout for TWO or THREE. Any other version value writes
        /// nothing.
        /// </summary>
        private void ExportMib(bool exportFullObjectIds)
        {
            SnmpTrapAgentChannelList chs = new SnmpTrapAgentChannelList();
            TreeListToSnmpAgentChannelList(treeList1.Nodes, chs);

            if (this._Version == SnmpVersion.ONE)
            {
                ExportMibv1(chs, exportFullObjectIds, false);
            }
            else if ((this._Version == SnmpVersion.TWO) || (this._Version == SnmpVersion.THREE))
            {
                ExportMibv2(chs, this._Identity, exportFullObjectIds, false);
            }
        }
        /// <summary>
        /// Returns the MIB text for the SNMPv1 layout and, unless doNotSave is true, asks for a
        /// .mib file and writes the text there. Cancelling the dialog still returns the text.
        /// </summary>
        private string ExportMibv1(SnmpTrapAgentChannelList _Property_Channels, bool exportFullObjectIds, bool doNotSave)
        {
            string defaultSMIBase = "EXPORTED-MIB DEFINITIONS ::= BEGIN"
                                                        + Environment.NewLine
                                                    + "IMPORTS" + Environment.NewLine
                                                    + "OBJECT-TYPE" + Environment.NewLine
                                                    + "FROM RFC-1155-SMI" + Environment.NewLine
                                                    + "DisplayString" + Environment.NewLine
                                                    + "FROM RFC-1213";
            // When object IDs are not exported in full, the enterprises import is added to the
            // IMPORTS clause.
            if (!exportFullObjectIds)
            {
                defaultSMIBase += Environment.NewLine
                                                    + "enterprises" + Environment.NewLine
                                                    + "FROM RFC-1155-SMI";
            }
            defaultSMIBase += ";" + Environment.NewLine + Environment.NewLine;

            // END
            string endSMIBase = "END"; 
            string imports = "";
            string entries = "";
            // Channels come in the list's own enumeration order, so the MIB entries are not sorted
            // like the tree.
            foreach (SnmpTrapAgentChannel c in _Property_Channels.Values)
            {
                string typeStr = "";
                // DOUBLE, STRING and any other type are written as DisplayString; UNSIGNED64
                // becomes Counter64 and BOOL an INTEGER with two named values.
                switch (c.Type)
                {
                    case SnmpValueTypes.BOOL:
                        typeStr = "INTEGER { true(1), false(2) }";
                        break;
                    case SnmpValueTypes.INT32:
                        typeStr = "Integer32";
                        break;
                    case SnmpValueTypes.UNSIGNED32:
                        typeStr = "Unsigned32";
                        break;
                    case SnmpValueTypes.UNSIGNED64:
                        typeStr = "Counter64";
                        break;
                    case SnmpValueTypes.DOUBLE:
                    case SnmpValueTypes.STRING:
                    default:
                        typeStr = "DisplayString";
                        break;
                }
                // UNDEFINED channels are left out even though the default branch above gave them a
                // type string.
                if (c.Type != SnmpValueTypes.UNDEFINED)
                {
                    entries += c.Name + " OBJECT-TYPE" + Environment.NewLine
                            + "SYNTAX  " + typeStr + Environment.NewLine
                            + "ACCESS  read-only" + Environment.NewLine
                            + "STATUS  mandatory" + Environment.NewLine
                            + "DESCRIPTION" + Environment.NewLine
                            + "\"\"" + Environment.NewLine;
                    // The dotted object ID becomes the space-separated OID value. Example:
                    // "1.3.6.1.4.1.5" is written as "::= {1 3 6 1 4 1 5}".
                    entries += "::= {" + c.ObjectId.Replace(".", " ") + "}" + Environment.NewLine 
                                                                            + Environment.NewLine;
                }
            }

            // imports is always empty here, so its place shows up only as blank lines between
            // header and entries.
            string file = defaultSMIBase
                            + Environment.NewLine
                            + imports
                            + Environment.NewLine
                            + entries
                            + Environment.NewLine
                            + endSMIBase;

            System.Windows.Forms.SaveFileDialog of = new System.Windows.Forms.SaveFileDialog();
            of.Filter = "Message Information Base|*.mib";
            of.Title = "Export MIB";
            // With doNotSave true the dialog is never shown and only the string is returned.
            if (!doNotSave)
            {
                if (of.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = of.FileName;

                    System.IO.File.WriteAllText(fileName, file);
                }
            }
            return file;
        }
        /// <summary>
        /// SNMPv2 variant of ExportMibv1. It uses SNMPv2 imports, adds a MODULE-IDENTITY block
        /// built from moduleId, and writes MAX-ACCESS and STATUS current in each entry; otherwise
        /// it follows the same steps.
        /// </summary>
        private string ExportMibv2(SnmpTrapAgentChannelList _Property_Channels, MibModuleIdentity moduleId, bool exportFullObjectIds, bool doNotSave)
        {
            string defaultSMIBase = "EXPORTED-MIB DEFINITIONS ::= BEGIN" + Environment.NewLine
                                               + "IMPORTS" + Environment.NewLine
                                               + "OBJECT-GROUP, MODULE-COMPLIANCE" + Environment.NewLine
                                               + "FROM SNMPv2-CONF" + Environment.NewLine
                                               + "MODULE-IDENTITY, OBJECT-TYPE, Integer32" + Environment.NewLine
                                               + "FROM SNMPv2-SMI" + Environment.NewLine
                                               + "DisplayString" + Environment.NewLine
                                               + "FROM RFC-1213";
            if (!exportFullObjectIds)
            {
                                    defaultSMIBase += Environment.NewLine
                                                    + "enterprises" + Environment.NewLine
                                                    + "FROM RFC-1155-SMI";
            }
            defaultSMIBase += ";" + Environment.NewLine + Environment.NewLine;

            // Every moduleId field is inserted as is, and its objectId gets the same dot-to-space
            // conversion as the channel object IDs.
            string moduleInfo = moduleId.name + " MODULE-IDENTITY" + Environment.NewLine
                                      + "LAST-UPDATED \"" + moduleId.lastUpdated + "\"" + Environment.NewLine
                                      + "ORGANIZATION \"" + moduleId.organization + "\"" + Environment.NewLine
                                      + "CONTACT-INFO" + Environment.NewLine
                                      + "\"" + moduleId.contactInfo + "\"" + Environment.NewLine
                                      + "DESCRIPTION \"" + moduleId.description + "\"" + Environment.NewLine
                                      + "REVISION \"" + moduleId.revision + "\"" + Environment.NewLine
                                      + "DESCRIPTION \"" + moduleId.description + "\"" + Environment.NewLine
                                      + "::= {" + moduleId.objectId.Replace(".", " ") + "}" + Environment.NewLine;

            // END
            string endSMIBase = "END";
            string imports = "";
            string entries = "";
            foreach (SnmpTrapAgentChannel c in _Property_Channels.Values)
            {
                string typeStr = "";
                switch (c.Type)
                {
                    case SnmpValueTypes.BOOL:
                        typeStr = "INTEGER { true(1), false(2) }";
                        break;
                    case SnmpValueTypes.INT32:
                        typeStr = "Integer32";
                        break;
                    case SnmpValueTypes.UNSIGNED32:
                        typeStr = "Unsigned32";
                        break;
                    case SnmpValueTypes.UNSIGNED64:
                        typeStr = "Counter64";
                        break;
                    case SnmpValueTypes.DOUBLE:
                    case SnmpValueTypes.STRING:
                    default:
                        typeStr = "DisplayString";
                        break;
                }
                // As in the v1 export, UNDEFINED channels produce no entry.
                if (c.Type != SnmpValueTypes.UNDEFINED)
                {
                    entries += c.Name + " OBJECT-TYPE" + Environment.NewLine
                            + "SYNTAX  " + typeStr + Environment.NewLine
                            + "MAX-ACCESS  read-only" + Environment.NewLine
                            + "STATUS  current" + Environment.NewLine
                            + "DESCRIPTION" + Environment.NewLine
                            + "\"\"" + Environment.NewLine;
                    entries += "::= {" + c.ObjectId.Replace(".", " ") + "}" + Environment.NewLine
                                                                            + Environment.NewLine;
                }
            }

            // The module identity block sits between the IMPORTS header and the object entries.
            string file = defaultSMIBase
                            + Environment.NewLine
                            + moduleInfo
                            + Environment.NewLine
                            + imports
                            + Environment.NewLine
                            + entries
                            + Environment.NewLine
                            + endSMIBase;

            System.Windows.Forms.SaveFileDialog of = new System.Windows.Forms.SaveFileDialog();
            of.Filter = "Message Information Base|*.mib";
            of.Title = "Export MIB";
            // Writes the file only when saving is requested and the user confirms the dialog; the
            // text is returned in every case.
            if (!doNotSave)
            {
                if (of.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = of.FileName;

                    System.IO.File.WriteAllText(fileName, file);
                }
            }
            return file;
        }
        #endregion

    }
}
