/*
 * Lets a user view Global Cache connectors as rows of a DevExpress tree list, delete rows, and
 * refill the rows by querying a live gateway. The EditValue setter clones the given connectors
 * into _GlobalCacheChannelEntryList, notes the highest numeric key and fills the tree. The getter
 * builds a fresh list from whatever rows the tree holds, so the rows, not the stored list, are
 * what gets returned. A gateway import builds new connectors, gives them the IDs and shared
 * property IDs of stored connectors with the same name, and replaces the rows. Rows are written
 * and read back in the column order set up for treeList1.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Utils;
using Sydefen.Definitions.Com.Cyteza;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Resources;
using Sydefen.Utils.GlobalCache;
using Sydefen.Utils.Sorting;

namespace Sydefen.Editors.GlobalCache
{
	/// <summary>
	/// Dialog form whose OK and Cancel buttons set DialogResult, so it is shown modally and read
	/// through EditValue.
	/// </summary>
	public class GlobalCacheConnectorListEditorForm : XtraForm
	{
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
		private TreeList treeList1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private SimpleButton btnOkay;
		private SimpleButton btnCancel;
		private TreeListColumn tcName;
		private TreeListColumn tcInUse;
		private BarButtonItem btnHelp;
		private TreeListColumn tcSPID;
		/// <summary>
		/// Gateway host passed to GlobalCacheWrapper on import and copied into the list the getter
		/// returns.
		/// </summary>
		string Server;
		/// <summary>
		/// One more than the highest connector ID seen; the setter and PreserveIds recompute it,
		/// and PreserveIds hands out fresh IDs from it.
		/// </summary>
		int _NextEntryID = 0;
		/// <summary>
		/// Set when a row is deleted; the Cancel button reads it to decide whether to ask before
		/// closing.
		/// </summary>
		private bool _Modified = false;
		/// <summary>
		/// Names passed to name generation when a name cell is validated; copied in from, and back
		/// out to, the edited list.
		/// </summary>
		StringList _UnallowedNames = new StringList();
        private TreeListColumn tlcID;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditIdentifier;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
		private BarButtonItem barButtonItem_ImportFromGateway;
		private BarButtonItem barButtonItem2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCount;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDirection;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;
		private BarButtonItem barButtonItem_ImportFromFile;
		private TreeListColumn tcType;
		private TreeListColumn tcConfigAddress;
		private TreeListColumn tcAddress;
		/// <summary>
		/// Clones of the connectors given to the setter; PreserveIds matches imported connectors
		/// against it by name.
		/// </summary>
		GlobalCacheConnectorList _GlobalCacheChannelEntryList = new GlobalCacheConnectorList();

		public GlobalCacheConnectorListEditorForm()
		{
			try
			{
				InitializeComponent();

			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			treeList1.ColumnPanelRowHeight = 20;
		}

		public GlobalCacheConnectorList EditValue
		{
			get
			{
				// A new list is built on each read, so changes to the returned object do not reach
				// the form.
				GlobalCacheConnectorList dlg = new GlobalCacheConnectorList();
				dlg.Server = Server;
                // Rows that fail to convert are logged and left out of the result.
                TreeListToGlobalCacheChannelList(treeList1.Nodes, dlg);

				// A copy goes out, not the form's own StringList.
				dlg.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					dlg.UnallowedNames.AddRange(_UnallowedNames);
				}

				return dlg;
			}
			set
			{
				// A null value leaves the form unchanged.
				if (value != null)
				{
					_GlobalCacheChannelEntryList.Clear();
					_GlobalCacheChannelEntryList.Server = value.Server;
					Server = value.Server;

					foreach (string key in value.Keys)
					{
						// The connectors are cloned, so edits made here don't touch the caller's
						// connectors.
						_GlobalCacheChannelEntryList.Add(key, (GlobalCacheConnector)value[key].Clone());
						// Keys must parse as integers, because Convert.ToInt32 throws on other
						// text. Starting from 0, keys "2" and "9" leave 9 here, and the increment
						// below makes it 10.
						int id = Convert.ToInt32(key);
                        if (id > _NextEntryID) _NextEntryID = id;
					}

				    _NextEntryID++;
				    
                    GlobalCacheChannelListToTreeList(_GlobalCacheChannelEntryList, treeList1);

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
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalCacheConnectorListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcConfigAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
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
            this.barButtonItem_ImportFromFile});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromGateway),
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
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem_ImportFromGateway
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromGateway, "barButtonItem_ImportFromGateway");
            this.barButtonItem_ImportFromGateway.Id = 5;
            this.barButtonItem_ImportFromGateway.Name = "barButtonItem_ImportFromGateway";
            this.barButtonItem_ImportFromGateway.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromGateway_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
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
            // btnNew
            // 
            this.btnNew.Id = 0;
            this.btnNew.Name = "btnNew";
            this.btnNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Id = 1;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // barButtonItem_ImportFromFile
            // 
            this.barButtonItem_ImportFromFile.Id = 7;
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
            this.tcAddress,
            this.tcConfigAddress,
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
			// tcAddress
			// 
			this.tcAddress.FieldName = "Adresse";
			this.tcAddress.Name = "tcAddress";
			this.tcAddress.OptionsColumn.AllowEdit = false;
			this.tcAddress.OptionsColumn.ReadOnly = true;
			// 
			// tcConfigAddress
			// 
			resources.ApplyResources(this.tcConfigAddress, "tcConfigAddress");
			this.tcConfigAddress.FieldName = "Config Address";
			this.tcConfigAddress.Name = "tcConfigAddress";
			this.tcConfigAddress.OptionsColumn.AllowEdit = false;
			this.tcConfigAddress.OptionsColumn.ReadOnly = true;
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
			this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
			// 
			// GlobalCacheConnectorListEditorForm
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
			this.Name = "GlobalCacheConnectorListEditorForm";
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
		/// Maps a connector type to its display text from resources. A value not in the switch
		/// yields an empty string. GetTypeEnumValue does the reverse when rows are read back.
		/// </summary>
		object GetTypeStringValue(GlobalCacheConnectorTypes type)
		{
			string s = string.Empty;

			switch (type)
			{
				case GlobalCacheConnectorTypes.ir:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IR;
					break;
				case GlobalCacheConnectorTypes.irblaster:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTER;
					break;
				case GlobalCacheConnectorTypes.irblastertriport:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTERTRIPORT;
					break;
				case GlobalCacheConnectorTypes.irtriport:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRTRIPORT;
					break;
				case GlobalCacheConnectorTypes.serial:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_SERIAL;
					break;
				case GlobalCacheConnectorTypes.unknown:
					s = InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_UNKNOWN;
					break;
			}

			return s;
		}

		/// <summary>
		/// Compares by exact string equality in the order shown. Text that matches none of the
		/// resource strings, including an empty string, gives ir.
		/// </summary>
		GlobalCacheConnectorTypes GetTypeEnumValue(string p)
		{
			GlobalCacheConnectorTypes e = GlobalCacheConnectorTypes.ir;

			if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IR)
				e = GlobalCacheConnectorTypes.ir;
			else if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTER)
				e = GlobalCacheConnectorTypes.irblaster;
			else if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRBLASTERTRIPORT)
				e = GlobalCacheConnectorTypes.irblastertriport;
			else if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_IRTRIPORT)
				e = GlobalCacheConnectorTypes.irtriport;
			else if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_SERIAL)
				e = GlobalCacheConnectorTypes.serial;
			else if (p == InvisibleRes.ENUM_GLOBALCACHE_CONNECTORTYPE_UNKNOWN)
				e = GlobalCacheConnectorTypes.unknown;

			return e;
		}

		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (treeList1.FocusedNode != null)
				{
					// Rows are appended with parent -1, so all of them are root nodes and removing
					// from treeList1.Nodes covers any row.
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
        /// Reads each root node's cells by the columns' absolute indexes and adds a new connector
        /// keyed by its ID as text. SPID and ID are cast directly, so a row whose cells hold other
        /// types throws. Each such exception is logged and that row is skipped while the rest
        /// continue. The in-use cell is not read back.
        /// </summary>
        public void TreeListToGlobalCacheChannelList(TreeListNodes nodes, GlobalCacheConnectorList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				GlobalCacheConnector sssel = new GlobalCacheConnector();

				try
				{
					string s = (string)node.GetValue(tcName.AbsoluteIndex);
					// A null name keeps whatever the GlobalCacheConnector constructor set.
					if (s != null)
						sssel.Name = s;

					sssel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
					sssel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

					sssel.ConnectorType = GetTypeEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
					sssel.Address = Convert.ToString(node.GetValue(tcAddress.AbsoluteIndex));
					sssel.ConfigAddress = Convert.ToString(node.GetValue(tcConfigAddress.AbsoluteIndex));

					ssel.Add(sssel.ID.ToString(), sssel);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

        /// <summary>
        /// Replaces all rows in treeList1 with the connectors of ssel, sorted by
        /// CompareStringsWithDigits. Each row's values follow the column order tcName, tcType,
        /// tcAddress, tcConfigAddress, tcInUse, tcSPID, tlcID. TreeListToGlobalCacheChannelList
        /// relies on that order when it reads the rows back.
        /// </summary>
        public void GlobalCacheChannelListToTreeList(GlobalCacheConnectorList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();

            // Layout is suspended while rows are added, then resumed and refreshed at the end.
            treeList1.SuspendLayout();

            ArrayList list = new ArrayList();

            foreach (string Key in ssel.Keys)
            {
                GlobalCacheConnector o = ssel[Key];
                list.Add(o);
            }

            IComparer c = new CompareStringsWithDigits();
            list.Sort(c);

            for (int i = 0; i < list.Count; i++)
            {
                GlobalCacheConnector o = (GlobalCacheConnector)list[i];

                // A parent of -1 appends the row at root level.
                treeList1.AppendNode(new object[] { o.Name, GetTypeStringValue(o.ConnectorType), o.Address, o.ConfigAddress, o.GetInUse(), o.SPID, o.ID }, -1);
       
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

		/// <summary>
		/// With no deletions the form closes with Cancel. After a deletion it asks through
		/// DataChanged.CheckYesNo: Yes closes with Cancel, and any other answer closes with OK.
		/// This overwrites the Cancel result that the button itself carries.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					DialogResult dr = DataChanged.CheckYesNo(this);
					if (dr == System.Windows.Forms.DialogResult.Yes)
					{
						DialogResult = System.Windows.Forms.DialogResult.Cancel;
					}
					else
					{
						DialogResult = System.Windows.Forms.DialogResult.OK;
					}
				}
				else
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Replaces the typed name with the result of EditorUtils.GenerateChannelName. That call
		/// receives the tree, the name column, the typed text, a base name from resources, the
		/// disallowed names and the format "000". Exceptions are logged and the typed text stays.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				string s = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, s, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch (Exception ex)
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

        void Export()
        {
   
        }

        void Import()
        {
  
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            
        }

		private void repositoryItemComboBoxDataType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

        /// <summary>
        /// Both the gateway import button and the file import button raise this handler.
        /// </summary>
        private void barButtonItem_ImportFromGateway_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportFromGateway();
        }

        /// <summary>
        /// Asks the gateway at Server for host info, then for its connectors. If either call fails,
        /// the response text is shown in an error box and the rows stay as they were. On success
        /// each connector becomes a GlobalCacheConnector whose ID starts as its position in the
        /// list (0, 1, 2, ...). PreserveIds then replaces those IDs and the rows are redrawn, while
        /// _GlobalCacheChannelEntryList itself is not changed.
        /// </summary>
        void ImportFromGateway()
        {
            GlobalCacheWrapper gcw = new GlobalCacheWrapper(Server);

            string response;
            HostResponse h;
 
            if (gcw.GetHostInfo(out response, out h))
            {
                HttpStatusCode httpCode;
                ConnectorsResponse crs;
                if (gcw.GetConnectors(out response, out crs, out httpCode))
                {
                    GlobalCacheConnectorList sioCacheList = new GlobalCacheConnectorList();

                    foreach (Connector connector in crs.connectors)
                    {
                        GlobalCacheConnector sioCache = new GlobalCacheConnector();
                        sioCache.ID = sioCacheList.Count;
                        sioCache.Address = connector.address;
                        sioCache.ConfigAddress = connector.configuration;

                        // Type strings are matched exactly and case-sensitively, and any other
                        // text becomes unknown.
                        if (connector.type.Equals("IR"))
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.ir;
                        else if (connector.type.Equals("IRBlaster"))
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.irblaster;
                        else if (connector.type.Equals("IRTriPort"))
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.irtriport;
                        else if (connector.type.Equals("IRTriPortBlaster"))
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.irblastertriport;
                        else if (connector.type.Equals("Serial"))
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.serial;
                        else
                            sioCache.ConnectorType = GlobalCacheConnectorTypes.unknown;

                        // The name suffix is the configuration text after the first '/': "x/y"
                        // gives "y" and "a/b/c" gives "b/c". With no '/', IndexOf returns -1 and
                        // the whole text is kept. Type "IR" with "x/y" yields the name "IR y".
                        int i = connector.configuration.IndexOf("/");
                        string ii = connector.configuration.Substring(i + 1, connector.configuration.Length - i - 1);

                        sioCache.Name = connector.type + " " + ii;

                        sioCacheList.Add(sioCache.ID.ToString(), sioCache);
                    }

                    PreserveIds(sioCacheList);
                    GlobalCacheChannelListToTreeList(sioCacheList, treeList1);
                }
                else
                    MsgBoxes.Error("Error getting connector list from gateway: " + response);
            }
            else
                MsgBoxes.Error("Error connecting to the Global Cache Gateway: " + response);
        }
        /// <summary>
        /// Gives imported connectors stable identities. _NextEntryID becomes one more than the
        /// highest ID in either the imported or the stored list, with 1 as the floor. Each imported
        /// connector then takes the SPID and ID of the first stored connector with the same name.
        /// If that ID was already taken in this pass, or no name matches, it gets a fresh ID from
        /// _NextEntryID, and with no match also a new SharedPropertyID. Example: stored A=3 and
        /// B=7, imported A, C, B with IDs 0, 1, 2; next starts at 8, so A gets 3, C gets 8 and B
        /// gets 7.
        /// </summary>
        void PreserveIds(GlobalCacheConnectorList channelList)
        {
            // find next id
            _NextEntryID = 1;
            foreach (GlobalCacheConnector sioCache in channelList.Values)
            {
                if (sioCache.ID >= _NextEntryID)
                {
                    _NextEntryID = sioCache.ID + 1;
                }
            }
            foreach (GlobalCacheConnector sioCache in _GlobalCacheChannelEntryList.Values)
            {
                if (sioCache.ID >= _NextEntryID)
                {
                    _NextEntryID = sioCache.ID + 1;
                }
            }

            int counter = 0;
            List<int> assignedIds = new List<int>();
            foreach (GlobalCacheConnector sioCache in channelList.Values)
            {
                // find old matching one
                GlobalCacheConnector sioCacheMatching = null;
                foreach (GlobalCacheConnector sioCache2 in _GlobalCacheChannelEntryList.Values)
                {
                    if (sioCache.Name == sioCache2.Name)
                    {
                        sioCacheMatching = sioCache2;
                        break;
                    }
                }

                if (sioCacheMatching != null)
                {
                    // found one
                    sioCache.SetSPID(sioCacheMatching.GetSPID());
                    // assignedIds holds only reused stored IDs. Fresh IDs are above every existing
                    // one, so all resulting IDs are distinct even when two imported connectors
                    // match the same stored name.
                    if (!assignedIds.Contains(sioCacheMatching.ID))
                    {
                        sioCache.ID = sioCacheMatching.ID;
                        assignedIds.Add(sioCacheMatching.ID);
                    }
                    else
                    {
                        // find a new one
                        sioCache.ID = _NextEntryID++;
                    }
                }
                else
                {
                    // no, get a new one
                    sioCache.ID = _NextEntryID++;
                    sioCache.SetSPID(new SharedPropertyID());
                }
            }
        }
    }
}
