/*
 * A DevExpress dialog for editing a list of Home Connect appliance channels as rows of a tree
 * list. Setting EditValue clones the incoming channels, loads them as root rows and moves
 * _NextEntryID past the highest key. Reading EditValue builds a fresh list from whatever rows the
 * grid then holds. Rows change through New/Delete, XML import, or a fetch from the remote service
 * after a token refresh. Per-device program dictionaries are kept in _programms, keyed by device
 * id, because the grid has no column for them. Authorize runs a device authorization flow and
 * stores the resulting tokens on _connection, which the getter hands back with the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml.Serialization;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraBars;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;


using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Data;
using Sydefen.Definitions.UPnP;
using Sydefen.Utils;
using Sydefen.Editors;
using Sydefen.UI;
using Sydefen.WpfControls.TimeExpressions;
using Sydefen.ComponentUtils.HomeConnect;

namespace Sydefen.Editors.HomeConnect
{
    public class HomeConnectChannelListEditorForm : DevExpress.XtraEditors.XtraForm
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
        /// Next channel ID to give out. It only ever grows: the EditValue setter, btnNew_ItemClick,
        /// Import and GetId all raise or consume it, so new rows do not reuse an ID loaded earlier.
        /// </summary>
        private int _NextEntryID;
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
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBrand;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcVib;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcEnum;
        /// <summary>
        /// Connection settings taken from the last EditValue set. The service import and Authorize
        /// build their wrapper from it, Authorize writes tokens into it, and the getter returns it
        /// unchanged.
        /// </summary>
        private Sydefen.Definitions.HomeConnect.ConnectionConfig _connection;
        /// <summary>
        /// Set by New, Delete and file Import; btnCancel_Click reads it to decide whether to ask
        /// before closing.
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Wait form that is shown only while the service import queries appliances and programs.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager spm;

        /// <summary>
        /// Names that GenerateChannelName must avoid besides those already in the grid; filled by
        /// the EditValue setter and copied out again by the getter.
        /// </summary>
        Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

        #region Constructor

        /// <summary>
        /// Failures inside InitializeComponent are traced instead of thrown, so the caller still
        /// gets a form instance.
        /// </summary>
        public HomeConnectChannelListEditorForm()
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

        #endregion

        #region Channel list

        /// <summary>
        /// The getter and setter do not share one object: each get builds a new list from the grid,
        /// and set copies the given list into the form.
        /// </summary>
        public Sydefen.Definitions.HomeConnect.HomeConnectChannelList EditValue
        {
            get
            {
                // Rows are read in grid order, so a deleted row is absent and a row added with New
                // appears with its assigned ID as key.
                Sydefen.Definitions.HomeConnect.HomeConnectChannelList ssel = new Sydefen.Definitions.HomeConnect.HomeConnectChannelList();

                TreeListToHomeConnectChannelList(treeList1.Nodes, ssel);

                ssel.ConnectionConfig = _connection;
                // A new StringList is filled rather than handing out the form's own, so a caller
                // changing the returned names does not alter what the form checks against.
                ssel.UnallowedNames = new Sydefen.Definitions.Common.StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }

            set
            {
                // A null value is ignored and leaves the rows, connection and names from any
                // earlier set in place.
                if (value != null)
                {
                    _connection = value.ConnectionConfig;

                    _HomeConnectChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        // Channels are cloned before storing, so GetId and later edits work on
                        // copies and not on the caller's objects.
                        _HomeConnectChannelEntryList.Add(key, (Sydefen.Definitions.HomeConnect.HomeConnectChannel)value[key].Clone());

                        // Keys must be numeric strings (the getter writes chan.ID.ToString()); a
                        // non-numeric key makes Convert.ToInt32 throw out of the setter. Example:
                        // keys "3" and "7" leave the maximum at 7.
                        int iNew = Convert.ToInt32(key);
                        if (iNew > _NextEntryID)
                            _NextEntryID = iNew;
                    }
                    // Step past the largest key, so with keys "3" and "7" the next new row gets 8.
                    // An empty list still bumps the counter by one, e.g. 0 becomes 1.
                    _NextEntryID++;

                    // Replaces all grid rows and rebuilds _programms from the cloned channels.
                    HomeConnectChannelListToTreeList(_HomeConnectChannelEntryList, treeList1);

                    // Cleared before copying, so names from an earlier set do not pile up; a null
                    // UnallowedNames leaves the list empty.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Channels as last given to the EditValue setter. GetId searches it to keep an appliance's
        /// existing ID when it is fetched again from the service; it is not updated by grid edits
        /// or file import.
        /// </summary>
        private Sydefen.Definitions.HomeConnect.HomeConnectChannelList _HomeConnectChannelEntryList = new Sydefen.Definitions.HomeConnect.HomeConnectChannelList();
        #endregion

        #region Form clean up

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Form designer
        /// <summary>
        /// The order of treeList1.Columns set here (Name, DeviceName, Type, Brand, DeviceId, Vib,
        /// eNumber, InUse, SPID, ID) fixes the positions of the object arrays passed to AppendNode
        /// in btnNew_ItemClick and HomeConnectChannelListToTreeList; both must change together with
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.spm = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Sydefen.Editors.WaitForm1), true, true);
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeConnectChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportFromService = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcDeviceName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcBrand = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcVib = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcEnum = new DevExpress.XtraTreeList.Columns.TreeListColumn();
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
            this.barButtonItem1});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromService)});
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 8;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Authorize);
            // 
            // barButtonItem_ImportFromService
            // 
            resources.ApplyResources(this.barButtonItem_ImportFromService, "barButtonItem_ImportFromService");
            this.barButtonItem_ImportFromService.Id = 7;
            this.barButtonItem_ImportFromService.Name = "barButtonItem_ImportFromService";
            this.barButtonItem_ImportFromService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportFromService_ItemClick);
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
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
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
            this.tcDeviceName,
            this.tcType,
            this.tcBrand,
            this.tcDeviceId,
            this.tcVib,
            this.tcEnum,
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
            // tcDeviceName
            // 
            resources.ApplyResources(this.tcDeviceName, "tcDeviceName");
            this.tcDeviceName.FieldName = "Device Name";
            this.tcDeviceName.Name = "tcDeviceName";
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            // 
            // tcBrand
            // 
            resources.ApplyResources(this.tcBrand, "tcBrand");
            this.tcBrand.FieldName = "Brand";
            this.tcBrand.Name = "tcBrand";
            // 
            // tcDeviceId
            // 
            resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
            this.tcDeviceId.FieldName = "Id";
            this.tcDeviceId.Name = "tcDeviceId";
            // 
            // tcVib
            // 
            resources.ApplyResources(this.tcVib, "tcVib");
            this.tcVib.FieldName = "VIB";
            this.tcVib.Name = "tcVib";
            // 
            // tcEnum
            // 
            resources.ApplyResources(this.tcEnum, "tcEnum");
            this.tcEnum.FieldName = "eNumber";
            this.tcEnum.Name = "tcEnum";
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
            this.Name = "HomeConnectChannelListEditorForm";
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

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commit any cell still being edited, so the name generator sees the current names
                // in the grid.
                this.treeList1.PostEditor();

                // Builds a name from the channel name base that clashes neither with the tcName
                // column nor with _UnallowedNames.
                string name = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.HOMECONNECT_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
                ushort iFunction = 1;
                bool bInUse = false;

                Sydefen.Definitions.IDs.SharedPropertyID spid = new Sydefen.Definitions.IDs.SharedPropertyID();

                // Values follow the column order: empty device fields, not in use, a new
                // SharedPropertyID and the current _NextEntryID as ID; null parent makes it a root
                // row.
                TreeListNode node = this.treeList1.AppendNode(new object[] { name, "", "", "", "", "", "", bInUse, spid, _NextEntryID }, null);
                // Advance after use, so two clicks in a row give, e.g., IDs 8 and 9.
                _NextEntryID++;

                treeList1.FocusedNode = node;
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Without a focused row the click does nothing. Program entries in _programms for
                // the removed device stay, but they are only read for devices still in the grid.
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

        #endregion
        #region conversions

        /// <summary>
        /// Only the given nodes are read, not their children; every row this form creates is a root
        /// row.
        /// </summary>
        public void TreeListToHomeConnectChannelList(TreeListNodes nodes, Sydefen.Definitions.HomeConnect.HomeConnectChannelList ssel)
        {
            foreach (TreeListNode tn in nodes)
            {
                Sydefen.Definitions.HomeConnect.HomeConnectChannel chan = new Sydefen.Definitions.HomeConnect.HomeConnectChannel();

                try
                {
                    string name = (string)tn.GetValue(this.tcName.AbsoluteIndex);
                    // A null name leaves the channel's default name in place.
                    if (name != null)
                    {
                        chan.Name = name;
                    }


                    // Convert.ToString turns a null cell into an empty string, so rows created by
                    // New end up with empty device fields rather than null.
                    chan.DeviceId = Convert.ToString(tn.GetValue(this.tcDeviceId.AbsoluteIndex));
                    chan.DeviceName = Convert.ToString(tn.GetValue(this.tcDeviceName.AbsoluteIndex));
                    chan.DeviceType = Convert.ToString(tn.GetValue(this.tcType.AbsoluteIndex));
                    chan.Brand = Convert.ToString(tn.GetValue(this.tcBrand.AbsoluteIndex));
                    chan.Vib = Convert.ToString(tn.GetValue(this.tcVib.AbsoluteIndex));
                    chan.ENumber = Convert.ToString(tn.GetValue(this.tcEnum.AbsoluteIndex));

                    // Programs are not shown in the grid; they come back from the dictionary
                    // filled when rows were loaded, matched by device id.
                    if (_programms.ContainsKey(chan.DeviceId))
                    {
                        chan.Programms = _programms[chan.DeviceId];
                    }

                    // The hard casts expect the SPID and ID cells to hold the types AppendNode put
                    // there; any exception for a row is traced and only that row is left out of
                    // the result.
                    chan.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)tn.GetValue(this.tcSPID.AbsoluteIndex);

                    chan.ID = (int)tn.GetValue(this.tlcID.AbsoluteIndex);

                    ssel.Add(chan.ID.ToString(), chan);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
				}
            }
        }

        /// <summary>
        /// Always fills treeList1 and clears it first, so each load, file import and service import
        /// replaces all rows.
        /// </summary>
        public void HomeConnectChannelListToTreeList(Sydefen.Definitions.HomeConnect.HomeConnectChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            this.treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();
            ArrayList sortedEntries;

            sortedEntries = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                Sydefen.Definitions.HomeConnect.HomeConnectChannel channel = ssel[key];
                sortedEntries.Add(channel);
            }
            // Rows appear in the order set by this comparer, not in key order.
            IComparer sortComparer = new Utils.Sorting.CompareStringsWithDigits();
            sortedEntries.Sort(sortComparer);

            // Rebuilt alongside the rows; when two channels share a device id, the programs of the
            // first one in sorted order are kept.
            _programms.Clear();
            for (int i = 0; i < sortedEntries.Count; i++)
            {
                Sydefen.Definitions.HomeConnect.HomeConnectChannel chan = (Sydefen.Definitions.HomeConnect.HomeConnectChannel)sortedEntries[i];

                this.treeList1.AppendNode(new object[] { chan.Name, chan.DeviceName, chan.DeviceType, chan.Brand, chan.DeviceId, chan.Vib, chan.ENumber, chan.GetInUse(), chan.SPID, chan.ID }, -1);

                if (!_programms.ContainsKey(chan.DeviceId))
                {
                    _programms.Add(chan.DeviceId, chan.Programms);
                }
            }
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();

        }

        #endregion

        #region Main

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    // Yes from the prompt discards changes with Cancel; any other answer closes
                    // with OK, so the caller reads EditValue and keeps the edits.
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
                        this.DialogResult = DialogResult.Cancel;
                    else
                        this.DialogResult = DialogResult.OK;
                }
                else
                    this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The typed text is passed as the wanted name and replaced by whatever the
                // generator returns, so a clashing name is changed rather than rejected; e.Cancel
                // is never set, so validation never blocks leaving the cell.
                string val = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, val, Sydefen.Resources.InvisibleRes.HOMECONNECT_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {

        }

        #region ImportExport
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        private void Export()
        {
            Sydefen.Definitions.HomeConnect.HomeConnectChannelList edi = new Sydefen.Definitions.HomeConnect.HomeConnectChannelList();

            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";

            if (fd.ShowDialog() == DialogResult.OK)
            {
                // The list is read from the grid only after the user confirms a file, and gets no
                // ConnectionConfig or UnallowedNames here, so the file holds the channel entries
                // only.
                TreeListToHomeConnectChannelList(treeList1.Nodes, edi);

                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(fd.FileName);
                    XmlSerializer x = new XmlSerializer(edi.GetType());
                    // XmlSerializer is built for the runtime type of the list; errors are shown
                    // with full detail and traced, and the writer is closed in finally either way.
                    x.Serialize(tw, edi);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("HomeConnect Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (tw != null)
                    {
                        tw.Close();
                    }
                }
            }
        }

        private void Import()
        {
            TextReader tr = null;
            OpenFileDialog fd = new OpenFileDialog();
            Sydefen.Definitions.HomeConnect.HomeConnectChannelList edi = new Sydefen.Definitions.HomeConnect.HomeConnectChannelList();

            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";

            if (fd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    tr = new StreamReader(fd.FileName);
                    XmlSerializer x = new XmlSerializer(edi.GetType());
                    edi = (Sydefen.Definitions.HomeConnect.HomeConnectChannelList)x.Deserialize(tr);
                
                    foreach (string key in edi.Keys)
                    {
                        // Lifts the counter above every imported ID. Example: counter 5 and
                        // imported IDs 2 and 9 give 10.
                        if (edi[key].ID >= _NextEntryID) _NextEntryID = edi[key].ID + 1;
                    }

                    // The imported channels replace all current rows; on any failure nothing is
                    // loaded and the error is only traced, with no message box.
                    HomeConnectChannelListToTreeList(edi, this.treeList1);
                    _Modified = true;
                }
				catch (Exception ex)
				{
                    SimpleTrace.Error("HomeConnect Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                    }
                }
            }
        }

        #endregion

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void barButtonItem_ImportFromService_ItemClick(object sender, ItemClickEventArgs e)
        {
            Sydefen.Definitions.HomeConnect.HomeConnectChannelList ssel = new Sydefen.Definitions.HomeConnect.HomeConnectChannelList();
            Sydefen.ComponentUtils.HomeConnect.HomeConnectWrapper hc;

            // The wrapper is created from _connection, so the tokens stored there by Authorize are
            // the ones refreshed here.
            hc = new Sydefen.ComponentUtils.HomeConnect.HomeConnectWrapper(_connection, 0);

            string token;
            Sydefen.ComponentUtils.HomeConnect.GetTokenResponse.GetTokenResponse go;
            Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse.TokenErrorResponse tre;
            HttpStatusCode hs;
            string content;
            // A token refresh must succeed before any appliance query; otherwise the else branch
            // reports the failure and nothing changes.
            if (hc.RefreshToken(out token, out go, out tre, out hs, out content))
            {
                // Shown only after the refresh succeeds, and closed below whether the queries
                // succeed or throw.
                spm.ShowWaitForm();
                try
                {
                    
                    Sydefen.ComponentUtils.HomeConnect.GetAppliancesResult.GetAppliancesResult gar;
                    Sydefen.ComponentUtils.HomeConnect.ErrorResponse.ErrorResponse er;

                    // The wrapper hands back the raw reply in this variable (out); the same variable is
                    // reused for every program query below.
                    if (hc.GetAplliances(out token, out gar, out er, out hs, out content))
                    {
                        // Each appliance becomes one channel whose name is its appliance name. An
                        // exception for one appliance is traced and only that appliance is
                        // skipped.
                        foreach (var app in gar.Data.Homeappliances)
                        {
                            try
                            {
                                Sydefen.Definitions.HomeConnect.HomeConnectChannel chan = new Sydefen.Definitions.HomeConnect.HomeConnectChannel();

                                // An appliance already known from the loaded list keeps its ID; an
                                // unknown one takes the next free ID.
                                chan.ID = GetId(app.HaId);
                                chan.Name = app.Name;

                                chan.DeviceName = app.Name;
                                chan.DeviceId = app.HaId;
                                chan.Brand = app.Brand;
                                chan.Vib = app.Vib;
                                chan.DeviceType = app.Type;
								chan.ENumber = app.Enumber;


                                Sydefen.ComponentUtils.HomeConnect.ProgramsResponse.ProgramsResponse pr;
                                // If the program query fails, the channel is still added, with no
                                // programs.
                                if (hc.GetPrograms(app.HaId, out token, out pr, out er, out hs, out content))
                                {
                                    foreach (var prog in pr.Data.Programs)
                                    {
                                        Sydefen.Definitions.HomeConnect.HomeConnectProgram newProgram = new Sydefen.Definitions.HomeConnect.HomeConnectProgram();
                                        newProgram.ProgramName = prog.Key;
                                        // Execution strings other than these four leave Execution
                                        // at whatever HomeConnectProgram sets by default.
                                        if (prog.Constraints.Execution.Equals("none"))
                                        {
                                            newProgram.Execution = Sydefen.Definitions.HomeConnect.ExecutionTypes.EXECUTION_NONE;
                                        }
                                        else if (prog.Constraints.Execution.Equals("selectonly"))
                                        {
                                            newProgram.Execution = Sydefen.Definitions.HomeConnect.ExecutionTypes.EXECUTION_SELECTONLY;
                                        }
                                        else if (prog.Constraints.Execution.Equals("startonly"))
                                        {
                                            newProgram.Execution = Sydefen.Definitions.HomeConnect.ExecutionTypes.EXECUTION_STARTONLY;
                                        }
                                        else if (prog.Constraints.Execution.Equals("selectandstart"))
                                        {
                                            newProgram.Execution = Sydefen.Definitions.HomeConnect.ExecutionTypes.EXECUTION_SELECTANDSTART;
                                        }
                                        

                                        // Keyed by program key; a duplicate key throws and the
                                        // whole appliance is skipped by the catch below.
                                        chan.Programms.Add(newProgram.ProgramName, newProgram);
                                    }
                                }

                                ssel.AddCandidate(chan);
                            }
                            catch (Exception hconne)
                            {
                                SimpleTrace.Error("Exception during import of home appliance " + app.Name + ": " + hconne.Message);
                            }

                        }

                        // The grid is replaced with only the appliances just fetched; rows that
                        // existed before but were not returned are dropped.
                        HomeConnectChannelListToTreeList(ssel, this.treeList1);
                    }

                }
                catch
                {

                }

                // Reached both after success and after the silent catch above, so the wait form
                // does not stay open when an exception occurs.
                if (spm.IsSplashFormVisible)
                {
                    spm.CloseWaitForm();
                }
            }
            else
            {
                // Falls back to the token and raw content returned by the refresh when the error
                // response has no description.
                string specErr = token + " (" + content + ")";
                if (tre != null && !String.IsNullOrEmpty(tre.ErrorDescription))
                {
                    specErr = tre.ErrorDescription;
                }
                MsgBoxes.Error("Error on token request/refresh. Please perform authorization: " + specErr);
            }
            
        }

        /// <summary>
        /// Programs per device id, filled when rows are loaded and read back when rows are turned
        /// into channels.
        /// </summary>
        Dictionary<string, Dictionary<string, Sydefen.Definitions.HomeConnect.HomeConnectProgram>> _programms = new Dictionary<string, Dictionary<string, Sydefen.Definitions.HomeConnect.HomeConnectProgram>>();


        /// <summary>
        /// Only the channels from the last EditValue set are searched, not rows added since.
        /// Example: an unknown device with the counter at 8 returns 8 and leaves 9.
        /// </summary>
        private int GetId(string deviceId)
        {
            foreach (var entry in _HomeConnectChannelEntryList.Values)
            {
                if (entry.DeviceId.Equals(deviceId))
                {
                    return entry.ID;
                }
            }

            return _NextEntryID++;
        }

        private void Authorize(object sender, ItemClickEventArgs e)
        {
            string deviceCode;
            Sydefen.ComponentUtils.HomeConnect.DeviceAuthorizationResponse.DeviceAuthorizationResponse dar;
            Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse.TokenErrorResponse tre;
            HttpStatusCode hs;
            string content;
            string state = Guid.NewGuid().ToString();
            string redirectUrl = _connection.RedirectUrl;
            Sydefen.ComponentUtils.HomeConnect.HomeConnectWrapper hc;

            hc = new Sydefen.ComponentUtils.HomeConnect.HomeConnectWrapper(_connection, 0);

            // Starts the device authorization flow; on failure the else branch shows the error
            // description if there is one, or an empty one if not.
            if (hc.Authorisation_DeviceAuthorisationFlow(out deviceCode, out dar, out tre, out hs, out content))
            {
                // The clipboard gets the complete verification link, while the message shows the
                // plain link and the user code to type.
                System.Windows.Forms.Clipboard.SetText(dar.VerificationUriComplete.ToString());
                if (System.Windows.Forms.MessageBox.Show($"Open a webbrowser, go to the url {dar.VerificationUri} (already copied into clipboard) and enter (check) the code {dar.UserCode}. click OK when done.", "Verify Device", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    Sydefen.ComponentUtils.HomeConnect.GetTokenResponse.GetTokenResponse resp;
                    // Cancel in the first message skips the token request entirely.
                    if (CheckToken(hc, dar.DeviceCode.ToString(), dar.VerificationUri, dar.UserCode, out resp))
                    {
                        // Tokens are written into _connection, so a later service import and the
                        // value returned by EditValue both carry them.
                        _connection.SessionToken = resp.AccessToken;
                        _connection.RefreshToken = resp.RefreshToken;


                        Sydefen.Utils.MsgBoxes.Info("Sucessfully authenticated.");
                    }
                    else
                    {
                        Sydefen.Utils.MsgBoxes.Error("Authentication failed.");
                    }
                }
            }
            else
            {
                string specErr = "";
                if (tre != null)
                {
                    specErr = tre.ErrorDescription;
                }
                System.Windows.Forms.MessageBox.Show("Error sending device authentication request: " + specErr, "Authentication Error");
            }


            
        }

        /// <summary>
        /// Polls for the token only as often as the user confirms: each loop makes one GetToken
        /// call, and the loop ends on success, on a non-pending error, or when the user cancels.
        /// resp holds the last response, null until a call sets it.
        /// </summary>
        private bool CheckToken(Sydefen.ComponentUtils.HomeConnect.HomeConnectWrapper hc, string deviceCode, Uri url, string verificationCode, out Sydefen.ComponentUtils.HomeConnect.GetTokenResponse.GetTokenResponse resp)
        {
            bool bSuccess = false;

            bool bCheck = true;
            resp = null;

            string tokenOutput;
            Sydefen.ComponentUtils.HomeConnect.TokenErrorResponse.TokenErrorResponse tokenErrorResponse;
            HttpStatusCode hs;
            string content;

            while (bCheck)
            {
                if (hc.GetToken(deviceCode, out tokenOutput, out resp, out tokenErrorResponse, out hs, out content))
                {
                    bSuccess = true;
                    bCheck = false;
                }
                else
                {
                    string tokenerror = "";
                    string tokenErrorDescription = "";
                    // With no error response, tokenerror stays empty and the default branch ends
                    // the loop.
                    if (tokenErrorResponse != null)
                    {
                        tokenerror = tokenErrorResponse.Error;
                        tokenErrorDescription = tokenErrorResponse.ErrorDescription;

                    }

                    switch (tokenerror)
                    {
                        // Pending means the user has not finished verification yet; OK tries
                        // again, Cancel ends with false.
                        case "authorization_pending":
                            {
                                if (System.Windows.Forms.MessageBox.Show($"Device not authenticated yet. Open a webbrowser, go to the url {url} and enter the code {verificationCode}. click OK when done.", "Verify Device", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                                {
                                    bCheck = false;
                                }
                                break;
                            }
                        // Any other error code is shown and ends polling with false.
                        default:
                            System.Windows.Forms.MessageBox.Show($"Error requesting token: {tokenErrorDescription}", "Authentication Error");
                            bCheck = false;
                            break;
                    }
                }
            }

            return bSuccess;
        }

    }
}
