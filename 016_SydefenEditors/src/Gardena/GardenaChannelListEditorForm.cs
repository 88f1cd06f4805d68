/*
 * Edits a list of Gardena channels shown as rows of a DevExpress tree list. Assigning EditValue
 * stores clones of the incoming entries, seeds the next free ID from the highest numeric key, and
 * fills the tree through GardenaChannelListToTreeList. Reading EditValue builds a fresh list from
 * the tree rows through TreeListToGardenaChannelList. A toolbar button asks the online service,
 * through a wrapper, for its locations and each location's devices, then replaces the tree rows.
 * Imported devices whose id matches a stored entry keep that entry's SPID and ID. Device types are
 * held in the tree as resource strings and converted by two mapping methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Sydefen.Editor.WpfControls;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Presentation;
using Sydefen.Editor;
using Sydefen.Definitions.Gardena;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editors.Gardena
{
  public class GardenaChannelListEditorForm : DevExpress.XtraEditors.XtraForm
  {
    private System.ComponentModel.IContainer components;

    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.XtraBars.Bar bar2;
    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
    private DevExpress.XtraEditors.SimpleButton btnOkay;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraBars.BarButtonItem btnHelp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
    /// <summary>
    /// ID handed to the next imported device that matches no stored entry. The EditValue setter
    /// raises it to one above the highest key; for example, keys "3" and "7" leave it at 8.
    /// </summary>
    private int _NextEntryID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceType;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditNetwork;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditApplication;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditGroup;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxGroupType;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxRamp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNetworkId;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditApplicationId;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditGroupId;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcLocation;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcLocationId;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAbilities;

    public GardenaChannelListEditorForm()
    {
      InitializeComponent();

      this.repositoryItemComboBoxGroupType.Items.Clear();
    }

    /// <summary>
    /// Connection settings taken from the assigned list. They are passed back out by the getter and
    /// used to build the service wrapper for an import.
    /// </summary>
    ConnectionConfig _ConnectionConfig;
    /// <summary>
    /// Clones of the entries from the last EditValue assignment. Edits made in the tree are never
    /// written back here; the import only reads it to find devices it has seen before.
    /// </summary>
    GardenaChannelList _GardenaChannelEntryList = new GardenaChannelList();

    /// <summary>
    /// When true, the cancel button asks before discarding changes.
    /// </summary>
    bool _Modified = false;
    /// <summary>
    /// Names the rename validation must avoid. Copied in from the assigned list and copied out
    /// again by the getter.
    /// </summary>
    StringList _UnallowedNames = new StringList();

    /// <summary>
    /// gets and sets the edit value of this editor
    /// </summary>
    public GardenaChannelList EditValue
    {
      get
      {
        // Builds a new list on every read, so callers get a snapshot of the tree at that moment
        // rather than a live object.
        GardenaChannelList ssel = new GardenaChannelList();
        
        ssel.ConnectionConfig = _ConnectionConfig;

        this.TreeListToGardenaChannelList(treeList1.Nodes, ssel);

        // Gets its own StringList, so changes the caller makes to the result do not reach this
        // form's list.
        ssel.UnallowedNames = new StringList();
        if (_UnallowedNames != null)
        {
          ssel.UnallowedNames.AddRange(_UnallowedNames);
        }
                
        return ssel;
      }
      set
      {
        // A null assignment is ignored and the previous contents stay in place.
        if (value != null)
        {
          _ConnectionConfig = value.ConnectionConfig;

          _GardenaChannelEntryList.Clear();
          _GardenaChannelEntryList.ConnectionConfig = value.ConnectionConfig;

          // Every key must be an integer string. Convert.ToInt32 throws on anything else, and that
          // aborts the assignment partway through.
          foreach (string key in value.Keys)
          {
	          // Stores clones rather than the caller's instances.
	          _GardenaChannelEntryList.Add(key, (GardenaChannel) value[key].Clone());

            int newKeyID = Convert.ToInt32(key);
            if (newKeyID > _NextEntryID)
              _NextEntryID = newKeyID;
          }
          // Runs even when the list is empty. A fresh form with no keys therefore hands out 1
          // first.
          _NextEntryID++;

          // Rebuilds the tree from the stored clones. The tree rows, not this list, become the
          // data the getter reads.
          this.GardenaChannelListToTreeList(_GardenaChannelEntryList, treeList1);
          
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GardenaChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcLocation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcLocationId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcAbilities = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemTextEditNetwork = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextEditApplication = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemTextEditGroup = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemComboBoxGroupType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBoxRamp = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemSpinEditNetworkId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEditApplicationId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEditGroupId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNetwork)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditApplication)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGroupType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRamp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNetworkId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditApplicationId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditGroupId)).BeginInit();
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
            this.btnHelp,
            this.barButtonItem1});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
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
			this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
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
            this.tcDeviceType,
            this.tcDeviceId,
            this.tcDescription,
            this.tcLocation,
            this.tcLocationId,
            this.tcAbilities,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEdit3,
            this.repositoryItemTextEditNetwork,
            this.repositoryItemTextEditApplication,
            this.repositoryItemTextEditGroup,
            this.repositoryItemComboBoxGroupType,
            this.repositoryItemComboBoxRamp,
            this.repositoryItemSpinEditNetworkId,
            this.repositoryItemSpinEditApplicationId,
            this.repositoryItemSpinEditGroupId,
            this.repositoryItemTextEdit1});
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcDeviceType
			// 
			resources.ApplyResources(this.tcDeviceType, "tcDeviceType");
			this.tcDeviceType.FieldName = "DeviceType";
			this.tcDeviceType.Name = "tcDeviceType";
			this.tcDeviceType.OptionsColumn.AllowEdit = false;
			this.tcDeviceType.OptionsColumn.AllowMove = false;
			this.tcDeviceType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcDeviceType.OptionsColumn.ReadOnly = true;
			this.tcDeviceType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
			this.tcDeviceId.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcDeviceId.FieldName = "DeviceId";
			this.tcDeviceId.Name = "tcDeviceId";
			this.tcDeviceId.OptionsColumn.AllowEdit = false;
			this.tcDeviceId.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
			this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
			this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// tcDescription
			// 
			resources.ApplyResources(this.tcDescription, "tcDescription");
			this.tcDescription.FieldName = "Description";
			this.tcDescription.Name = "tcDescription";
			this.tcDescription.OptionsColumn.AllowEdit = false;
			this.tcDescription.OptionsColumn.ReadOnly = true;
			// 
			// tcLocation
			// 
			resources.ApplyResources(this.tcLocation, "tcLocation");
			this.tcLocation.FieldName = "Location";
			this.tcLocation.Name = "tcLocation";
			this.tcLocation.OptionsColumn.AllowEdit = false;
			this.tcLocation.OptionsColumn.ReadOnly = true;
			// 
			// tcLocationId
			// 
			resources.ApplyResources(this.tcLocationId, "tcLocationId");
			this.tcLocationId.FieldName = "Location ID";
			this.tcLocationId.Name = "tcLocationId";
			this.tcLocationId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcAbilities
			// 
			resources.ApplyResources(this.tcAbilities, "tcAbilities");
			this.tcAbilities.FieldName = "Abilities";
			this.tcAbilities.Name = "tcAbilities";
			this.tcAbilities.OptionsColumn.AllowEdit = false;
			this.tcAbilities.OptionsColumn.ReadOnly = true;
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
			// repositoryItemTextEditName
			// 
			this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
			this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
			this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.ValidateOnEnterKey = true;
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// repositoryItemSpinEdit1
			// 
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit1.IsFloatValue = false;
			this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
			this.repositoryItemSpinEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType")));
			this.repositoryItemSpinEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.SaveLiteral")));
			this.repositoryItemSpinEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            247,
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
			// repositoryItemSpinEdit2
			// 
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
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			// 
			// repositoryItemSpinEdit3
			// 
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
			// repositoryItemTextEditNetwork
			// 
			this.repositoryItemTextEditNetwork.Name = "repositoryItemTextEditNetwork";
			this.repositoryItemTextEditNetwork.ReadOnly = true;
			// 
			// repositoryItemTextEditApplication
			// 
			this.repositoryItemTextEditApplication.Name = "repositoryItemTextEditApplication";
			this.repositoryItemTextEditApplication.ReadOnly = true;
			// 
			// repositoryItemTextEditGroup
			// 
			this.repositoryItemTextEditGroup.Name = "repositoryItemTextEditGroup";
			this.repositoryItemTextEditGroup.ReadOnly = true;
			// 
			// repositoryItemComboBoxGroupType
			// 
			this.repositoryItemComboBoxGroupType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxGroupType.Buttons"))))});
			this.repositoryItemComboBoxGroupType.Name = "repositoryItemComboBoxGroupType";
			this.repositoryItemComboBoxGroupType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxGroupType_EditValueChanged);
			// 
			// repositoryItemComboBoxRamp
			// 
			this.repositoryItemComboBoxRamp.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxRamp.Buttons"))))});
			this.repositoryItemComboBoxRamp.Name = "repositoryItemComboBoxRamp";
			this.repositoryItemComboBoxRamp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repositoryItemSpinEditNetworkId
			// 
			this.repositoryItemSpinEditNetworkId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditNetworkId.Name = "repositoryItemSpinEditNetworkId";
			this.repositoryItemSpinEditNetworkId.ReadOnly = true;
			// 
			// repositoryItemSpinEditApplicationId
			// 
			this.repositoryItemSpinEditApplicationId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditApplicationId.Name = "repositoryItemSpinEditApplicationId";
			this.repositoryItemSpinEditApplicationId.ReadOnly = true;
			// 
			// repositoryItemSpinEditGroupId
			// 
			this.repositoryItemSpinEditGroupId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditGroupId.Name = "repositoryItemSpinEditGroupId";
			this.repositoryItemSpinEditGroupId.ReadOnly = true;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// GardenaChannelListEditorForm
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
			this.Name = "GardenaChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNetwork)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditApplication)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxGroupType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRamp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNetworkId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditApplicationId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditGroupId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

    }
		#endregion

    private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    /// <summary>
    /// Turns each node in the given collection into a channel, keyed by its ID as a string. Child
    /// nodes are not visited. Each cell is read by its column's AbsoluteIndex, so it matches the
    /// value order used in GardenaChannelListToTreeList.
    /// </summary>
    public void TreeListToGardenaChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, GardenaChannelList ssel)
    {
      foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
      {
        GardenaChannel e = new GardenaChannel();
        try 
        {
          // A null name cell leaves the channel's default name unchanged.
          string sName = (string)node.GetValue(tcName.AbsoluteIndex);
          if (sName != null)
            e.Name = sName;

          e.DeviceId = (string)node.GetValue(tcDeviceId.AbsoluteIndex);
          // The cell holds the display string, so it is mapped back to the enum. Unknown strings
          // become Other.
          e.DeviceType = GetDeviceTypeEnumValue((string)node.GetValue(tcDeviceType.AbsoluteIndex));
          e.Description = (string)node.GetValue(tcDescription.AbsoluteIndex);
          e.LocationName = (string)node.GetValue(tcLocation.AbsoluteIndex);
          e.LocationId = (string)node.GetValue(tcLocationId.AbsoluteIndex);
          // Parses the CSV text that GetAbilitiesAsCsv wrote when the row was built.
          e.Abilities = e.GetAbilitiesListFromCsv((string)node.GetValue(tcAbilities.AbsoluteIndex));

          // These unboxing casts need the cells to still hold the original SharedPropertyID and
          // int values. A null or different type throws, and the row is then logged and left out
          // of the result.
          e.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
          e.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

          // A failure in any row skips only that row; the remaining nodes are still converted.
          ssel.Add(e.ID.ToString(), e);
        }
        catch (Exception ex) 
        {
          SimpleTrace.Error(ex.ToString());
        }
      }
    }

    #region Groups

    /// <summary>
    /// Joins the values with ';'. For example, [3, 12] gives "3;12", and an empty list gives an
    /// empty string.
    /// </summary>
    private string GetPlantsRepresentation(List<Int64> list)
    {
      string sRepr = "";
      foreach (Int64 plant in list)
      {
        if (sRepr != "")
          sRepr += ";";
        sRepr += plant.ToString();
      }
      return sRepr;
    }

    /// <summary>
    /// Inverse of GetPlantsRepresentation. Each piece is parsed as a 32-bit integer and widened,
    /// and pieces that fail to parse are skipped. For example, "3;x;12" gives [3, 12]. An empty
    /// string gives an empty list, but a null representation throws from Split.
    /// </summary>
    private List<Int64> GetPlantList(string representation)
    {
      List<Int64> ret = new List<Int64>();

      string[] single = representation.Split(';');
      foreach (string s in single)
      {
        try 
        {
          Int64 plant = Convert.ToInt32(s);
          ret.Add(plant);
        }
        catch { }
      }
      return ret;
    }

    #endregion

		/// <summary>
		/// Replaces every row of treeList1 with the given channels, sorted with
		/// CompareStringsWithDigits.
		/// </summary>
		public void GardenaChannelListToTreeList(GardenaChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
    {
      // Clears the tree before suspending layout, so the old rows are always dropped even if
      // filling fails later.
      treeList1.Nodes.Clear();

      this.treeList1.SuspendLayout();
      
      ArrayList alGardenaChannelList = new ArrayList();

      foreach(string ssKey in ssel.Keys)
      {
        GardenaChannel cue = ssel[ssKey];
        alGardenaChannelList.Add(cue);
      }     

      IComparer myComparer = new CompareStringsWithDigits();
      alGardenaChannelList.Sort(myComparer);

      for (int i=0; i<alGardenaChannelList.Count; i++)
      {
        GardenaChannel cue = (GardenaChannel)alGardenaChannelList[i];
        // The array order must match the order in which the columns were added to the tree in
        // InitializeComponent, because AppendNode assigns values by position. A parent of -1 makes
        // every row a root node, which is what TreeListToGardenaChannelList expects.
        this.treeList1.AppendNode(new object[]
          { cue.Name, 
            GetDeviceTypeStringValue(cue.DeviceType),
            cue.DeviceId,
            cue.Description,
            cue.LocationName, 
            cue.LocationId,
            cue.GetAbilitiesAsCsv(),
            cue.GetInUse(), 
            cue.SPID,
            cue.ID}, -1);
      } 

      this.treeList1.ResumeLayout();
      this.treeList1.Refresh();
    }

    /// <summary>
    /// Overrides the button's preset Cancel result. With unsaved changes, answering Yes discards
    /// them (Cancel); any other answer returns OK so the edits are kept. Without changes the dialog
    /// simply cancels.
    /// </summary>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      try
      {
        if (_Modified)
        {
          DialogResult dr = DataChanged.CheckYesNo(this);
          if (dr == DialogResult.Yes)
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
        // Any exception here is shown to the user and traced, and the dialog result is left as it
        // was.
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// The name was changed: Generate a unique name
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        // Replaces the typed name with the result of EditorUtils.GenerateChannelName. That call
        // receives the tree, the name column index, a base name, the names to avoid and the "000"
        // format. Validation itself is never cancelled.
        string sNewName = (string)((TextEdit)sender).EditValue;
        ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, 
          tcName.AbsoluteIndex, 
          sNewName, 
          InvisibleRes.CBUS_CHANNEL_NAME_BASE,
          _UnallowedNames,
          "000");
      }
      catch(Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    /// <summary>
    /// Imports devices from the online service and replaces the tree rows with them. If Init fails,
    /// an error box appears. If the location query fails, nothing changes. If one location's device
    /// query fails, only that location is skipped.
    /// </summary>
    private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
    {
      GardenaChannelList gcl = new GardenaChannelList();

      Sydefen.ComponentUtils.Gardena.GardenaWrapper gardenaWrapper = new Sydefen.ComponentUtils.Gardena.GardenaWrapper(_ConnectionConfig);
      string javaScriptResult;
      if (gardenaWrapper.Init(out javaScriptResult))
      {
        Sydefen.ComponentUtils.Gardena.LocationsResponse locrequest = default(Sydefen.ComponentUtils.Gardena.LocationsResponse);
        System.Net.HttpStatusCode httpStatusCode = default(System.Net.HttpStatusCode);
        ComponentUtils.Gardena.DevicesResponse devrequest = default(ComponentUtils.Gardena.DevicesResponse);
        if (gardenaWrapper.GetLocations(out javaScriptResult, out locrequest, out httpStatusCode))
        {
          foreach (ComponentUtils.Gardena.Location loc in locrequest.locations)
          {
            if (gardenaWrapper.GetDevices(loc.id, out javaScriptResult, out devrequest, out httpStatusCode))
            {
              foreach (ComponentUtils.Gardena.Device device in devrequest.devices)
              {
                GardenaChannel gc = new GardenaChannel();

                // Matching on device id lets a re-imported device keep its SPID and ID. Other data
                // that refers to the channel therefore stays valid.
                GardenaChannel oldChannel = FindDeviceChannelInOldList(device);
                if (oldChannel != null)
                {
                  gc.SPID = oldChannel.SPID;
                  gc.ID = oldChannel.ID;
                }
                else
                {
                  gc.SPID = new SharedPropertyID();
                  // Post-increment: the device takes the current value and the counter moves on,
                  // so each new device in one import gets a distinct ID.
                  gc.ID = _NextEntryID++;
                }

                gc.Name = device.name;
                gc.DeviceId = device.id;
                gc.Description = device.description;
                gc.LocationName = loc.name;
                gc.LocationId = loc.id;
                // Maps the service's category text to the enum. Any category not listed here,
                // including null, becomes Other.
                if (device.category == "gateway")
                {
                  gc.DeviceType = DeviceType.Gateway;
                }
                else if (device.category == "mower")
                {
                  gc.DeviceType = DeviceType.MowingMachine;
                }
                else if (device.category == "sensor")
                {
                  gc.DeviceType = DeviceType.Sensor;
                }
                else if (device.category == "watering_computer")
                {
                  gc.DeviceType = DeviceType.WaterControl;
                }
                else if (device.category == "pump")
                {
                  gc.DeviceType = DeviceType.Pump;
                }
                else
                {
                  gc.DeviceType = DeviceType.Other;
                }

                // Devices without an abilities list get no abilities added.
                if (device.abilities != null)
                {
                  foreach (ComponentUtils.Gardena.Ability ability in device.abilities)
                  {
                    if (ability.type == "device_info")
                    {
                      gc.Abilities.Add(Abilities.Device_info);
                    }
                    else if (ability.type == "gateway")
                    {
                      gc.Abilities.Add(Abilities.Gateway);
                    }
                    else if (ability.type == "battery_power")
                    {
                      gc.Abilities.Add(Abilities.Battery_power);
                    }
                    else if (ability.type == "radio_link")
                    {
                      gc.Abilities.Add(Abilities.Radio_link);
                    }
                    else if (ability.type == "ambient_temperature_sensor")
                    {
                      gc.Abilities.Add(Abilities.Ambient_temperature_sensor);
                    }
                    else if (ability.type == "soil_temperature_sensor")
                    {
                      gc.Abilities.Add(Abilities.Soil_temperature_sensor);
                    }
                    else if (ability.type == "soil_humidity_sensor")
                    {
                      gc.Abilities.Add(Abilities.Soil_humidity_sensor);
                    }
                    else if (ability.type == "light_sensor")
                    {
                      gc.Abilities.Add(Abilities.Light_sensor);
                    }
                    else if (ability.type == "identification")
                    {
                      gc.Abilities.Add(Abilities.Identification);
                    }
                    else if (ability.type == "firmware")
                    {
                      gc.Abilities.Add(Abilities.Firmware);
                    }
                    else if (ability.type == "watering_outlet")
                    {
                      gc.Abilities.Add(Abilities.Watering_outlet);
                    }
                    else if (ability.type == "watering_computer")
                    {
                      gc.Abilities.Add(Abilities.Watering_outlet);
                    }
                    else if (ability.type == "watering")
                    {
                      gc.Abilities.Add(Abilities.Watering_outlet);
                    }
                    else if (ability.type == "scheduling")
                    {
                      gc.Abilities.Add(Abilities.Scheduling);
                    }
                    else if (ability.type == "robotic_mower")
                    {
                      gc.Abilities.Add(Abilities.RoboticMower);
                    }
                    else if (ability.type == "internal_temperature_sensor")
                    {
                      gc.Abilities.Add(Abilities.Internal_temperature_sensor);
                    }
                    else
                    {
                      // unknown ability
                      SimpleTrace.Error("Gardena Device import - unknown ability " + ability.type);
                    }
                  }
                }


                // Keyed by the ID as a string, the same key form that TreeListToGardenaChannelList
                // uses.
                gcl.Add(gc.ID.ToString(), gc);
              }
            }
          }
          // Runs only after the location query has succeeded. Devices the service no longer
          // reports, and manual tree changes, are lost once the rows are replaced.
          this.GardenaChannelListToTreeList(gcl, this.treeList1);
        }
      }
      else
      { 
        MsgBoxes.Error("Error connecting to the Gardena Online-Service."); 
      }
    }

    /// <summary>
    /// Linear search over the entries from the last EditValue assignment, not over the current tree
    /// rows. Returns the first channel whose DeviceId equals the device's id, or null if none
    /// matches.
    /// </summary>
    private GardenaChannel FindDeviceChannelInOldList(ComponentUtils.Gardena.Device device)
    {
      foreach (GardenaChannel o in _GardenaChannelEntryList.Values)
      {
        if (o.DeviceId == device.id)
        {
          return o;
        }
      }
      return null;
    }


    /// <summary>
    /// Inverse of GetDeviceTypeStringValue. Compares against the same resource strings, and any
    /// string that matches none of them, including null or empty, yields Other.
    /// </summary>
    private DeviceType GetDeviceTypeEnumValue(string sDeviceType)
    {
      DeviceType deviceType = DeviceType.Other;

      if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_GATEWAY)
      {
        deviceType = DeviceType.Gateway;
      }
      else if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_MOWINGMACHINE)
      {
        deviceType = DeviceType.MowingMachine;
      }
      else if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_OTHER)
      {
        deviceType = DeviceType.Other;
      }
      else if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_PUMP)
      {
        deviceType = DeviceType.Pump;
      }
      else if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_SENSOR)
      {
        deviceType = DeviceType.Sensor;
      }
      else if (sDeviceType == InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_WATERCONTROL)
      {
        deviceType = DeviceType.WaterControl;
      }
      return deviceType;
    }

    /// <summary>
    /// Gives the resource string shown in the type column. An enum value not listed in the switch
    /// yields an empty string, which GetDeviceTypeEnumValue maps back to Other.
    /// </summary>
    private string GetDeviceTypeStringValue(DeviceType deviceType)
    {
      string sDeviceType = string.Empty;
      switch (deviceType)
      {
        case DeviceType.Gateway:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_GATEWAY;
          break;
        case DeviceType.MowingMachine:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_MOWINGMACHINE;
          break;
        case DeviceType.Other:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_OTHER;
          break;
        case DeviceType.Pump:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_PUMP;
          break;
        case DeviceType.Sensor:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_SENSOR;
          break;
        case DeviceType.WaterControl:
          sDeviceType = InvisibleRes.ENUM_GARDENA_DEVICE_TYPE_WATERCONTROL;
          break;
      }
      return sDeviceType;
    }

    private void repositoryItemComboBoxGroupType_EditValueChanged(object sender,EventArgs  e)
    {
     
    }
  }
}
