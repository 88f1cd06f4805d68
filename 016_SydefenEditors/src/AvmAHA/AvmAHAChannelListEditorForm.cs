/*
 * Edits a ChannelList as rows of a DevExpress tree list inside a dialog. The EditValue setter
 * clones the incoming channels and seeds _NextEntryID from their integer keys, then fills the tree
 * through AvmAHAChannelListToTreeList. The getter rebuilds a new list from the rows through
 * TreeListToAvmAHAChannelList. Both directions depend on the cell order of each row matching the
 * column order, because cells are read back by column AbsoluteIndex. XML import and export and a
 * device import through AvmAHAWrapper replace the rows, and the device import merges with existing
 * rows by AVM identifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.AvmAHA;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Color = System.Drawing.Color;
using Functions = Sydefen.Definitions.AvmAHA.Functions;


namespace Sydefen.Editors.AvmAHA
{
    public class AvmAHAChannelListEditorForm : XtraForm
    {
        #region private member

        private global::System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcName;
        private TreeListColumn tcInUse;
        /// <summary>
        /// Names that edited channel names must avoid, handed to EditorUtils.GenerateChannelName;
        /// copied in from and out to EditValue.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private TreeListColumn tcSPID;
        /// <summary>
        /// Holds clones of the channels assigned through EditValue, so edits in the tree do not
        /// touch the caller's Channel objects.
        /// </summary>
        private ChannelList _AvmAHAChannelEntryList = new ChannelList();
        /// <summary>
        /// Next ID handed to a channel created by the device import; raised past every key assigned
        /// through EditValue and every ID loaded by Import.
        /// </summary>
        private int _NextEntryID;
        private TreeListColumn tlcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private TreeListColumn tcAddress;
        private TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromFritzBox;
        /// <summary>
        /// Taken from the list assigned to EditValue and passed to AvmAHAWrapper by the device
        /// import; stays null until a non-null list is assigned.
        /// </summary>
        private ConnectionConfig _Connection;
        /// <summary>
        /// Set when a row is deleted; btnCancel_Click reads it to decide whether to ask before
        /// discarding.
        /// </summary>
        private bool _Modified;
        private TreeListColumn tcAvmId;
        private TreeListColumn tcAvmIdentifier;
        private TreeListColumn tcAvmFunctionMAsk;
        private TreeListColumn tcNumberOfSubitems;

        #endregion

        #region construction and property

        public AvmAHAChannelListEditorForm()
        {
            // Errors while building the controls are logged instead of thrown, so the constructor
            // still returns a form.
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

        public ChannelList EditValue
        {
            // Each read builds a new ChannelList from the current rows, so it reflects every edit
            // made since the setter ran.
            get
            {
                ChannelList editValue = new ChannelList();
                this.TreeListToAvmAHAChannelList(treeList1.Nodes, editValue);

                editValue.UnallowedNames = new StringList();

                if (_UnallowedNames != null)
                {
                    editValue.UnallowedNames.AddRange(_UnallowedNames);
                }

                return editValue;
            }
            set
            {
                // Assigning null leaves the form unchanged.
                if (value != null)
                {
                    _Connection = value._Connection;
                    _AvmAHAChannelEntryList.Clear();

                    foreach (string key in value.Keys)
                    {
                        _AvmAHAChannelEntryList.Add(key, (Channel)value[key].Clone());

                        // Keys must be integer strings, since Convert.ToInt32 throws otherwise.
                        // With keys "3" and "7", _NextEntryID reaches 7 here and 8 after the
                        // increment below. It is not reset, so repeated assignments only raise it.
                        int id = Convert.ToInt32(key);
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }

                    // Moves the counter one past the largest key; with an empty list and a fresh
                    // form it becomes 1.
                    _NextEntryID++;
                    this.AvmAHAChannelListToTreeList(_AvmAHAChannelEntryList, this.treeList1);

                    _UnallowedNames.Clear();

                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #endregion

        #region misc

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order in treeList1.Columns.AddRange fixes each column's AbsoluteIndex, which must
        /// match the order of values appended per row in AvmAHAChannelListToTreeList.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvmAHAChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportFromFritzBox = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcAvmId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcAvmIdentifier = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcAvmFunctionMAsk = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcNumberOfSubitems = new DevExpress.XtraTreeList.Columns.TreeListColumn();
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
            this.btnHelp,
            this.barButtonItem_ImportFromFritzBox});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromFritzBox)});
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
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem_ImportFromFritzBox
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromFritzBox, "barButtonItem_ImportFromFritzBox");
            this.barButtonItem_ImportFromFritzBox.Id = 7;
            this.barButtonItem_ImportFromFritzBox.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFritzBox.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportFromFritzBox.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportFromFritzBox.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportFromFritzBox.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportFromFritzBox.ImageOptions.SvgImage")));
            this.barButtonItem_ImportFromFritzBox.Name = "barButtonItem_ImportFromFritzBox";
            this.barButtonItem_ImportFromFritzBox.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromFritzBox_ItemClick);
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
            this.tcAvmId,
            this.tcAvmIdentifier,
            this.tcAvmFunctionMAsk,
            this.tcNumberOfSubitems,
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
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcAvmId
            // 
            resources.ApplyResources(this.tcAvmId, "tcAvmId");
            this.tcAvmId.FieldName = "AVM-ID";
            this.tcAvmId.Name = "tcAvmId";
            this.tcAvmId.OptionsColumn.AllowEdit = false;
            this.tcAvmId.OptionsColumn.ReadOnly = true;
            // 
            // tcAvmIdentifier
            // 
            resources.ApplyResources(this.tcAvmIdentifier, "tcAvmIdentifier");
            this.tcAvmIdentifier.FieldName = "AVM Identifier";
            this.tcAvmIdentifier.Name = "tcAvmIdentifier";
            this.tcAvmIdentifier.OptionsColumn.AllowEdit = false;
            this.tcAvmIdentifier.OptionsColumn.ReadOnly = true;
            // 
            // tcAvmFunctionMAsk
            // 
            resources.ApplyResources(this.tcAvmFunctionMAsk, "tcAvmFunctionMAsk");
            this.tcAvmFunctionMAsk.FieldName = "AVM Function Mask";
            this.tcAvmFunctionMAsk.Name = "tcAvmFunctionMAsk";
            this.tcAvmFunctionMAsk.OptionsColumn.AllowEdit = false;
            this.tcAvmFunctionMAsk.OptionsColumn.ReadOnly = true;
            // 
            // tcNumberOfSubitems
            // 
            resources.ApplyResources(this.tcNumberOfSubitems, "tcNumberOfSubitems");
            this.tcNumberOfSubitems.FieldName = "Number of Subitems";
            this.tcNumberOfSubitems.Name = "tcNumberOfSubitems";
            this.tcNumberOfSubitems.OptionsColumn.AllowEdit = false;
            this.tcNumberOfSubitems.OptionsColumn.ReadOnly = true;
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
            // AvmAHAChannelListEditorForm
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
            this.Name = "AvmAHAChannelListEditorForm";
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

        #region Channel

        /// <summary>
        /// Removes the focused row, if there is one, and marks the form modified so Cancel asks
        /// before discarding.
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

        #endregion

        #region Common
        /// <summary>
        /// Converts each node of the given collection into a new Channel keyed by its ID string.
        /// Only the nodes passed in are read, not their children. A row whose cells fail to convert
        /// is logged and left out of the result.
        /// </summary>
        public void TreeListToAvmAHAChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, ChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                Channel channel = new Channel();

                try
                {
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    // A null name cell keeps whatever name a new Channel starts with.
                    if (name != null)
                    {
                        channel.Name = name;
                    }
                    channel.AvmId = Convert.ToString(node.GetValue(tcAvmId.AbsoluteIndex));
                    channel.AvmIdentifier = Convert.ToString(node.GetValue(tcAvmIdentifier.AbsoluteIndex));
                    channel.AvmFunctionBitmask = Convert.ToString(node.GetValue(tcAvmFunctionMAsk.AbsoluteIndex));
                    // Convert.ToInt32 turns a null cell into 0.
                    channel.NumberOfSubitems = Convert.ToInt32(node.GetValue(tcNumberOfSubitems.AbsoluteIndex));
                    // These direct casts throw if the cell is null or holds another type, which
                    // drops the whole row through the catch below.
                    channel.SPID = (SharedPropertyID)node.GetValue((tcSPID.AbsoluteIndex));
                    channel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    ssel.Add(channel.ID.ToString(), channel);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public void AvmAHAChannelListToTreeList(ChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            // Existing rows are cleared first, so the list given replaces the tree contents
            // instead of adding to them.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            ArrayList array = new ArrayList();

            foreach (string key in ssel.Keys)
            {
                Channel channel = ssel[key];
                array.Add(channel);
            }
            IComparer sorter = new CompareStringsWithDigits();
            // Channels are ordered with CompareStringsWithDigits before they are appended, so row
            // order follows that comparer and not key order.
            array.Sort(sorter);
            for (int i = 0; i < array.Count; i++)
            {
                Channel channel = (Channel)array[i];
                // Values go in column order (name, AVM id, identifier, function mask, subitem
                // count, in-use, SPID, ID). Parent -1 makes each row a root node, the level
                // TreeListToAvmAHAChannelList reads.
                treeList1.AppendNode(new object[]
                {
                    channel.Name,
                    channel.AvmId,
                    channel.AvmIdentifier,
                    channel.AvmFunctionBitmask,
                    channel.NumberOfSubitems,
                    channel.GetInUse(),
                    channel.SPID,
                    channel.ID,
                }, -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    // With unsaved changes, answering Yes discards them (Cancel). Any other answer
                    // closes with OK, so the caller still receives the edited list.
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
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
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }


        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Replaces the typed name with the result of GenerateChannelName, which receives
                // the tree, the name column, the base name, the unallowed names and the "000"
                // argument. Errors are logged and do not cancel validation.
                string name = (string)((TextEdit)(sender)).EditValue;
                ((TextEdit)(sender)).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, name, InvisibleRes.AVMAHA_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {

        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
        #endregion

        #region Import and Export
        /// <summary>
        /// Runs Import.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Import();
        }

        /// <summary>
        /// Runs Export.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Export();
        }

        private void Export()
        {
            SaveFileDialog sd = new SaveFileDialog();

            sd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sd.DefaultExt = "xml";

            if (sd.ShowDialog() == DialogResult.OK)
            {
                // This local list hides the field of the same name, so exporting leaves the field
                // untouched.
                ChannelList _AvmAHAChannelEntryList = new ChannelList();
                this.TreeListToAvmAHAChannelList(this.treeList1.Nodes, _AvmAHAChannelEntryList);

                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(sd.FileName);
                    XmlSerializer ser = new XmlSerializer(_AvmAHAChannelEntryList.GetType());
                    // Writes only what the rows currently hold, in the XML form XmlSerializer
                    // gives ChannelList.
                    ser.Serialize(writer, _AvmAHAChannelEntryList);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("AvmAHA Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    // The writer is closed whether or not serialization succeeded.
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
            OpenFileDialog od = new OpenFileDialog();

            ChannelList _AvmAHAChannelEntryList = new ChannelList();
            od.Filter = "XML files |*.xml|All files (*.*)|*.*";
            od.DefaultExt = "xml";


            // If the chosen file does not deserialize, the error is only logged and the existing
            // rows stay as they were.
            if (od.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(od.FileName);
                    XmlSerializer ser = new XmlSerializer(_AvmAHAChannelEntryList.GetType());
                    _AvmAHAChannelEntryList = (ChannelList)ser.Deserialize(reader);
                    // A successful import replaces every row in the tree. _NextEntryID is raised
                    // past the imported IDs, so channels added later get an unused ID.
                    foreach (Channel ch in _AvmAHAChannelEntryList.Values)
                    {
                        if (ch.ID >= _NextEntryID)
                        {
                            _NextEntryID = ch.ID + 1;
                        }
                    }
                    this.AvmAHAChannelListToTreeList(_AvmAHAChannelEntryList, this.treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("AvmAHA Channel Editor - Error importing channels: " + ex.Message);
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

        #endregion

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the tree from the device list returned by AvmAHAWrapper. Devices whose
        /// identifier matches an existing row keep that row's ID and name. Rows whose identifier is
        /// not reported are dropped. If Init fails nothing changes, and Close is called only after
        /// a successful Init.
        /// </summary>
        private void barButtonItem_ImportFromFritzBox_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AvmAHAWrapper scpi = new AvmAHAWrapper(_Connection);

            ChannelList list = new ChannelList();
            this.TreeListToAvmAHAChannelList(this.treeList1.Nodes, list);
            Dictionary<string, Channel> devices = new Dictionary<string, Channel>();

            foreach (Channel ch in list.Values)
            {
                // When rows share an identifier, the first one read supplies the ID and name
                // reused below.
                if (!devices.ContainsKey(ch.AvmIdentifier))
                {
                    devices.Add(ch.AvmIdentifier, ch);
                }
            }

            if (scpi.Init())
            {
                Devicelist dev;
                if (scpi.GetDevices(out string faultMessage, out dev))
                {
                    // we have received a valid devicelist
                    ChannelList cl = new ChannelList();
                    foreach (Device device in dev.Device)
                    {
                        Channel ch = new Channel();
                        if (devices.ContainsKey(device.Identifier))
                        {
                            ch.ID = devices[device.Identifier].ID;
                            ch.Name = devices[device.Identifier].Name;
                        }
                        else
                        {
                            // A new device takes the current counter and advances it; with
                            // _NextEntryID at 8 the channel gets ID 8 and the counter becomes 9.
                            ch.ID = _NextEntryID++;
                            // A device named "Sensor #2" becomes "Sensor Nr.2".
                            ch.Name = device.Name.Replace("#", "Nr.");
                        }
                        ch.AvmId = device.Id;
                        ch.AvmIdentifier = device.Identifier;
                        ch.AvmFunctionBitmask = device.Functionbitmask;

                        // The subitem count is set from the device's Button count only for
                        // channels whose function mask includes SWITCH_DEVICE. Other channels keep
                        // the count a new Channel starts with.
                        if (ch.SupportsFunction(Functions.SWITCH_DEVICE))
                        {
                            ch.NumberOfSubitems = device.Button.Count;
                        }
                        cl.Add(ch.ID.ToString(), ch);
                    }
                    this.AvmAHAChannelListToTreeList(cl, this.treeList1);
                }
                scpi.Close();
            }
        }
    }
}
