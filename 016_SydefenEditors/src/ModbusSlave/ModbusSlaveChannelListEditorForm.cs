/*
 * Provides a dialog for editing a list of Modbus slave channels, with one tree-list row per
 * channel. The EditValue setter stores clones of the incoming channels as a reference cache. It
 * then moves _NextEntryID past the highest key and fills the rows. The getter rebuilds a fresh
 * list from the rows each time it is read. Editor events limit which cells can be edited and which
 * data and access types are accepted for each register type. Import and export go through XML
 * files, and import matches incoming channels to the cached ones so they keep their SPIDs and IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.Paths;
using Sydefen.Editors;
using Sydefen.Editors.ComponentSelector;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;
using System.ComponentModel;

namespace Sydefen.Editors.ModbusSlave
{
    public partial class ModbusSlaveChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {

        /// <summary>
        /// ID given to the next channel that has no ID yet. The EditValue setter raises it past the
        /// highest incoming key, btnNew uses it and then increments it, and Import resets it and
        /// raises it past every imported and cached ID.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Device number taken from the list passed to the EditValue setter. It is used only by
        /// Export, which stamps it on every channel written to the "_master" file, so it stays 0
        /// until the setter has received a non-null list.
        /// </summary>
        private byte _deviceId;

        public ModbusSlaveChannelListEditorForm()
        {
            // If InitializeComponent fails, the exception is logged and not rethrown, so
            // construction goes on to the combo setup below.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            // The dropdown items come from the same resource strings that the rows store and that
            // the Get...EnumValue and Get...StringValue methods compare against. This keeps a
            // chosen item and its enum mapping in step. The order of the Add calls sets only the
            // order shown in the dropdown.
            this.repositoryItemComboBoxRegisterType.Items.Clear();
            this.repositoryItemComboBoxRegisterType.Items.Add(InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_COIL);
            this.repositoryItemComboBoxRegisterType.Items.Add(InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_DISCRETEINPUTS);
            this.repositoryItemComboBoxRegisterType.Items.Add(InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_INPUTREGISTER);
            this.repositoryItemComboBoxRegisterType.Items.Add(InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_HOLDINGREGISTER);
            this.repositoryItemComboBoxAccessType.Items.Clear();
            this.repositoryItemComboBoxAccessType.Items.Add(InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READ);
            this.repositoryItemComboBoxAccessType.Items.Add(InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_WRITE);
            this.repositoryItemComboBoxAccessType.Items.Add(InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READWRITE);
            // The data type items match the cases handled by GetModbusSlaveDataTypeStringValue, so
            // every type that method can write into a cell can also be picked again from the
            // dropdown.
            this.repositoryItemComboBoxDataType.Items.Clear();
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP);
            this.repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME);
            // Sets the column header height after the designer layout has been applied, so this
            // value replaces whatever the resources set.
            this.treeList1.ColumnPanelRowHeight = 20;
        }

        /// <summary>
        /// Get/set the list of channels.
        /// </summary>
        public ModbusSlaveChannelList EditValue
        {
            get
            {
                // Builds a new list on every read, so edits made after the setter ran are
                // included. The cached _ModbusSlaveChannelEntryList is never what gets returned.
                ModbusSlaveChannelList ssel = new ModbusSlaveChannelList();

                // Rows that fail to convert are logged and left out inside
                // TreeListToModbusSlaveChannelList, so the returned list can have fewer entries
                // than there are rows.
                TreeListToModbusSlaveChannelList(this.treeList1.Nodes, ssel);
                // A new StringList is created so the returned list does not share the form's own
                // _UnallowedNames instance.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                return ssel;
            }
            set
            {
                // A null value leaves the rows, cache, ID counter and unallowed names unchanged.
                if (value != null)
                {
                    _deviceId = value.DeviceId;
                    // clear entry list
                    _ModbusSlaveChannelEntryList.Clear();
                    // sind bereits entrys vorhanden
                    foreach (string key in value.Keys)
                    {
                        // The cache keeps the incoming keys. Import later searches these cached
                        // channels to carry SPIDs and IDs over to imported entries.
                        _ModbusSlaveChannelEntryList.Add(key, (ModbusSlaveChannel)value[key].Clone());

                        // Keys must be integer text, because Convert.ToInt32 throws on anything
                        // else and nothing in the setter catches it. Example: keys "3" and "12"
                        // leave _NextEntryID at 12 before the increment below. The counter is not
                        // reset first, so it only ever grows here.
                        int channelID = Convert.ToInt32(key);
                        if (channelID > _NextEntryID)
                            _NextEntryID = channelID;
                    }
                    // Moves one past the highest key. With keys "3" and "12" the next new row gets
                    // ID 13. A fresh form given an empty list ends at 1.
                    _NextEntryID++;
                    // Replaces every row with the sorted cache contents. The method fills
                    // treeList1 itself, whatever tree is passed as the second argument.
                    ModbusSlaveChannelListToTreeList(_ModbusSlaveChannelEntryList, this.treeList1);
                    // The unallowed names are replaced, not merged, so names from an earlier
                    // EditValue assignment do not carry over.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                        _UnallowedNames.AddRange(value.UnallowedNames);
                }

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose. The base call runs in
            // both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        /// <summary>
        /// Holds one root-level row per channel. Its column order, set in InitializeComponent,
        /// fixes the AbsoluteIndex of each column used by GetValue and by the value arrays passed
        /// to AppendNode.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the in-use flag, filled from ModbusSlaveChannel.GetInUse when rows are loaded and
        /// set to false for new rows. It has no editor and is not read back into channels.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        /// <summary>
        /// Holds the SharedPropertyID object itself, not text. TreeListToModbusSlaveChannelList
        /// casts the cell straight back to SharedPropertyID.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Names passed to EditorUtils.GenerateChannelName whenever a new row is named or a typed
        /// name is validated. A copy is handed out by the EditValue getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// ModbusSlave channels
        /// </summary>
        private ModbusSlaveChannelList _ModbusSlaveChannelEntryList = new ModbusSlaveChannelList();
        /// <summary>
        /// Holds the channel ID. When rows are turned back into channels, its text becomes the
        /// dictionary key, for example ID 7 gives key "7".
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress16bit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        /// <summary>
        /// Import button, wired to barButtonItem1_ItemClick.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        /// <summary>
        /// Export button, wired to barButtonItem2_ItemClick.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOf;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRegisterType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxRegisterType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAccessType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxAccessType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBitAccess;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;

        /// <summary>
        /// modified flag
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Designer-built layout: a toolbar with new, delete, hidden help, import and export items,
        /// plus OK and Cancel buttons and the tree list. The order in treeList1.Columns.AddRange is
        /// name, address, data type, count, register type, access type, bit access, factor, in use,
        /// SPID, ID, and every AppendNode value array in this class follows that order.
        /// Multi-select is enabled, which btnDelete relies on. The address spin edit is limited to
        /// whole numbers up to 65535, and the register count to 1 through 65535. btnOkay closes
        /// with OK directly, while btnCancel also runs btnCancel_Click, which may change the
        /// result.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "u")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusSlaveChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcAddress16bit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcNumberOf = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcRegisterType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxRegisterType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcAccessType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxAccessType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcBitAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditBitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRegisterType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAccessType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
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
            this.tcAddress16bit,
            this.tcDataType,
            this.tcNumberOf,
            this.tcRegisterType,
            this.tcAccessType,
            this.tcBitAccess,
            this.tcFactor,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditRegisterAddress,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemSpinEditNoOfRegisters,
            this.repositoryItemSpinEditFactor,
            this.repositoryItemComboBoxRegisterType,
            this.repositoryItemComboBoxAccessType,
            this.repositoryItemCheckEditBitAccess});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "treeListColumn1";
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
            // tcAddress16bit
            // 
            resources.ApplyResources(this.tcAddress16bit, "tcAddress16bit");
            this.tcAddress16bit.ColumnEdit = this.repositoryItemSpinEditRegisterAddress;
            this.tcAddress16bit.FieldName = "Address";
            this.tcAddress16bit.Name = "tcAddress16bit";
            this.tcAddress16bit.OptionsColumn.AllowMove = false;
            this.tcAddress16bit.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcAddress16bit.OptionsColumn.ShowInCustomizationForm = false;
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
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDataType.Tag = "multiselect";
            // 
            // repositoryItemComboBoxDataType
            // 
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxDataType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
            // 
            // tcNumberOf
            // 
            resources.ApplyResources(this.tcNumberOf, "tcNumberOf");
            this.tcNumberOf.ColumnEdit = this.repositoryItemSpinEditNoOfRegisters;
            this.tcNumberOf.FieldName = "Number";
            this.tcNumberOf.Name = "tcNumberOf";
            this.tcNumberOf.OptionsColumn.AllowMove = false;
            this.tcNumberOf.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNumberOf.OptionsColumn.ShowInCustomizationForm = false;
            this.tcNumberOf.Tag = "multiselect";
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
            this.repositoryItemSpinEditNoOfRegisters.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcRegisterType
            // 
            resources.ApplyResources(this.tcRegisterType, "tcRegisterType");
            this.tcRegisterType.ColumnEdit = this.repositoryItemComboBoxRegisterType;
            this.tcRegisterType.FieldName = "Register Type";
            this.tcRegisterType.Name = "tcRegisterType";
            this.tcRegisterType.Tag = "multiselect";
            // 
            // repositoryItemComboBoxRegisterType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxRegisterType, "repositoryItemComboBoxRegisterType");
            this.repositoryItemComboBoxRegisterType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxRegisterType.Buttons"))))});
            this.repositoryItemComboBoxRegisterType.Name = "repositoryItemComboBoxRegisterType";
            this.repositoryItemComboBoxRegisterType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxRegisterType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAccessType
            // 
            resources.ApplyResources(this.tcAccessType, "tcAccessType");
            this.tcAccessType.ColumnEdit = this.repositoryItemComboBoxAccessType;
            this.tcAccessType.FieldName = "Access Type";
            this.tcAccessType.Name = "tcAccessType";
            this.tcAccessType.Tag = "multiselect";
            // 
            // repositoryItemComboBoxAccessType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxAccessType, "repositoryItemComboBoxAccessType");
            this.repositoryItemComboBoxAccessType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxAccessType.Buttons"))))});
            this.repositoryItemComboBoxAccessType.Name = "repositoryItemComboBoxAccessType";
            this.repositoryItemComboBoxAccessType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxAccessType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            this.repositoryItemComboBoxAccessType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxAccessType_Validating);
            // 
            // tcBitAccess
            // 
            resources.ApplyResources(this.tcBitAccess, "tcBitAccess");
            this.tcBitAccess.ColumnEdit = this.repositoryItemCheckEditBitAccess;
            this.tcBitAccess.FieldName = "Bit-Zugriff";
            this.tcBitAccess.Name = "tcBitAccess";
            this.tcBitAccess.Tag = "multiselect";
            // 
            // repositoryItemCheckEditBitAccess
            // 
            resources.ApplyResources(this.repositoryItemCheckEditBitAccess, "repositoryItemCheckEditBitAccess");
            this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
            this.repositoryItemCheckEditBitAccess.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEditFactor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
            this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            this.repositoryItemSpinEditFactor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // ModbusSlaveChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ModbusSlaveChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ModbusSlaveChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxRegisterType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAccessType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// New event button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Any failure while adding a row is shown to the user and logged. The tree is then
            // left as it was up to the point of failure.
            try
            {
                // force posting of editors first
                treeList1.PostEditor();
                // Chooses a name for the new row, starting from the resource base name and
                // avoiding the existing names in the name column and the unallowed names.
                string candidateName = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "", InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
                // These defaults describe a single coil at address 0, readable and writable, with
                // bit data and no bit access. They are used when no row is focused.
                ushort numberOfElements = 1;
                bool bCandidatUsed = false;
                SharedPropertyID sharedPropertyID = new SharedPropertyID();
                RegisterType registerType = RegisterType.Coil;
                AccessType accessType = AccessType.ReadWrite;
                ModbusValueTypes dataType = ModbusValueTypes.Bit;
                bool bBitAccessValue = false;
                ushort tmpRegisterAddress = 0;


                // Copies register type, access, data type, bit access and address from the focused
                // row, so repeated clicks continue a series. Any failure is swallowed. Fields
                // converted before the failure keep their copied values, and the rest keep the
                // defaults.
                try
                {
                    TreeListNode focussedNode = this.treeList1.FocusedNode;
                    if (focussedNode != null)
                    {
                        registerType = GetModbusRegisterTypeEnumValue(System.Convert.ToString(focussedNode.GetValue(this.tcRegisterType.AbsoluteIndex)));
                        accessType = GetModbusAccessTypeEnumValue(System.Convert.ToString(focussedNode.GetValue(this.tcAccessType.AbsoluteIndex)));
                        dataType = GetModbusSlaveDataTypeEnumValue(System.Convert.ToString(focussedNode.GetValue(this.tcDataType.AbsoluteIndex)));
                        bBitAccessValue = Convert.ToBoolean(focussedNode.GetValue(this.tcBitAccess.AbsoluteIndex));
                        // Reads the focused row's address, which becomes the base for the new
                        // row's address below.
                        tmpRegisterAddress = Convert.ToUInt16(focussedNode.GetValue(this.tcAddress16bit.AbsoluteIndex));
                    }
                }
                catch { }
                
                // The address is the focused row's address plus one, computed as an int. For
                // example, a focused row at 10 gives 11, and no focused row gives 1. The new row
                // gets factor 1.0, in-use false, a new SharedPropertyID and the current
                // _NextEntryID, and it is appended at root level (null parent).
                TreeListNode newNode = treeList1.AppendNode(new object[] { candidateName, tmpRegisterAddress + 1, GetModbusSlaveDataTypeStringValue(dataType), numberOfElements, GetModbusRegisterTypeStringValue(registerType), GetModbusAccessTypeStringValue(accessType), bBitAccessValue, 1.0, bCandidatUsed, sharedPropertyID, _NextEntryID }, (TreeListNode)null);

                // Moves the counter on so the next new row gets a different ID.
                _NextEntryID++;

                // Focusing the new row makes the next click copy from it, which gives consecutive
                // addresses.
                treeList1.FocusedNode = newNode;

                // Makes Cancel ask before discarding the added row.
                _Modified = true;
                

            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        ///  Textstring to Accesstype enum
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private AccessType GetModbusAccessTypeEnumValue(string sValue)
        {
            // Starts from ReadWrite, so text that matches none of the resource strings, including
            // null from an empty cell, is read as ReadWrite. Comparison is by string equality.
            AccessType accessType = AccessType.ReadWrite;
            if (sValue == InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READ)
                accessType = AccessType.Read;
            else if (sValue == InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_WRITE)
                accessType = AccessType.Write;
            else if (sValue == InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READWRITE)
                accessType = AccessType.ReadWrite;
            
            return accessType;
        }

        private string GetModbusAccessTypeStringValue(AccessType type)
        {
            // Values without a case return string.Empty.
            string csType = string.Empty;
            switch (type)
            {
                case AccessType.Read:
                    csType = InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READ;
                    break;
                case AccessType.Write:
                    csType = InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_WRITE;
                    break;
                case AccessType.ReadWrite:
                    csType = InvisibleRes.ENUM_MODBUS_ACCESS_TYPE_READWRITE;
                    break;
                default:
                    break;
            }
            return csType;
        }

        private RegisterType GetModbusRegisterTypeEnumValue(string sValue)
        {
            // Starts from Coil, so unmatched or null text is read as a coil. That also makes
            // ShowingEditor and DataTypeAllowed treat such a row as bit-only.
            RegisterType accessType = RegisterType.Coil;
            if (sValue == InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_COIL)
                accessType = RegisterType.Coil;
            else if (sValue == InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_DISCRETEINPUTS)
                accessType = RegisterType.DiscreteInputs;
            else if (sValue == InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_INPUTREGISTER)
                accessType = RegisterType.InputRegister;
            else if (sValue == InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_HOLDINGREGISTER)
                accessType = RegisterType.HoldingRegister;
            
            return accessType;
        }

        private string GetModbusRegisterTypeStringValue(RegisterType type)
        {
            // There is no default case. A value outside the four listed returns string.Empty,
            // which GetModbusRegisterTypeEnumValue reads back as Coil.
            string csType = string.Empty;
            switch (type)
            {
                case RegisterType.Coil:
                    csType = InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_COIL;
                    break;
                case RegisterType.DiscreteInputs:
                    csType = InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_DISCRETEINPUTS;
                    break;
                case RegisterType.InputRegister:
                    csType = InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_INPUTREGISTER;
                    break;
                case RegisterType.HoldingRegister:
                    csType = InvisibleRes.ENUM_MODBUS_REGISTER_TYPE_HOLDINGREGISTER;
                    break;  
            }
            return csType;
        }

        /// <summary>
        /// Convert Text string into enum
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private ModbusValueTypes GetModbusSlaveDataTypeEnumValue(string sValue)
        {
            // Starts from UInt16AB, not Bit, so unmatched or null text is read as UInt16AB. On
            // that type the bit access cell can be edited, and ShowingEditor locks it for every
            // other type.
            ModbusValueTypes dataType = ModbusValueTypes.UInt16AB;
            if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT)
                dataType = ModbusValueTypes.Bit;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB)
                dataType = ModbusValueTypes.Int16AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA)
                dataType = ModbusValueTypes.Int16BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB)
                dataType = ModbusValueTypes.UInt16AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA)
                dataType = ModbusValueTypes.UInt16BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD)
                dataType = ModbusValueTypes.Int32AB_CD;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB)
                dataType = ModbusValueTypes.Int32CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC)
                dataType = ModbusValueTypes.Int32BA_DC;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA)
                dataType = ModbusValueTypes.Int32DC_BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD)
                dataType = ModbusValueTypes.UInt32AB_CD;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB)
                dataType = ModbusValueTypes.UInt32CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC)
                dataType = ModbusValueTypes.UInt32BA_DC;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA)
                dataType = ModbusValueTypes.UInt32DC_BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD)
                dataType = ModbusValueTypes.Float32AB_CD;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB)
                dataType = ModbusValueTypes.Float32CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC)
                dataType = ModbusValueTypes.Float32BA_DC;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA)
                dataType = ModbusValueTypes.Float32DC_BA;

            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
                dataType = ModbusValueTypes.Int64AB_CD_EF_GH;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
                dataType = ModbusValueTypes.Int64BA_DC_FE_HG;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
                dataType = ModbusValueTypes.Int64GH_EF_CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
                dataType = ModbusValueTypes.Int64HG_FE_DC_BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
                dataType = ModbusValueTypes.UInt64AB_CD_EF_GH;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
                dataType = ModbusValueTypes.UInt64BA_DC_FE_HG;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
                dataType = ModbusValueTypes.UInt64GH_EF_CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
                dataType = ModbusValueTypes.UInt64HG_FE_DC_BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
                dataType = ModbusValueTypes.Double64AB_CD_EF_GH;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
                dataType = ModbusValueTypes.Double64BA_DC_FE_HG;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
                dataType = ModbusValueTypes.Double64GH_EF_CD_AB;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
                dataType = ModbusValueTypes.Double64HG_FE_DC_BA;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING)
                dataType = ModbusValueTypes.String;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED)
                dataType = ModbusValueTypes.StringByte_Swapped;

            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP)
                dataType = ModbusValueTypes.UInt32UnixTimestamp;
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME)
                dataType = ModbusValueTypes.UInt64DateTime;
            

            
            return dataType;
            
        }
        
        /// <summary>
        /// Convert ModbusSlaveValueType enum into text string
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private string GetModbusSlaveDataTypeStringValue(ModbusValueTypes dataType)
        {
            // Values without a case return String.Empty. Converted back by
            // GetModbusSlaveDataTypeEnumValue, that becomes UInt16AB, so such a value does not
            // round-trip.
            string rcType = String.Empty;
            switch (dataType)
            {
                case ModbusValueTypes.Bit:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT;
                    break;
                case ModbusValueTypes.Int16AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB;
                    break;
                case ModbusValueTypes.Int16BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA;
                    break;
                case ModbusValueTypes.UInt16AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB;
                    break;
                case ModbusValueTypes.UInt16BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA;
                    break;
                case ModbusValueTypes.Int32AB_CD:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD;
                    break;
                case ModbusValueTypes.Int32CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB;
                    break;
                case ModbusValueTypes.Int32BA_DC:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC;
                    break;
                case ModbusValueTypes.Int32DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA;
                    break;
                case ModbusValueTypes.UInt32AB_CD:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD;
                    break;
                case ModbusValueTypes.UInt32CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB;
                    break;
                case ModbusValueTypes.UInt32BA_DC:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC;
                    break;
                case ModbusValueTypes.UInt32DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA;
                    break;
                case ModbusValueTypes.Float32AB_CD:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD;
                    break;
                case ModbusValueTypes.Float32CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB;
                    break;
                case ModbusValueTypes.Float32BA_DC:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC;
                    break;
                case ModbusValueTypes.Float32DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA;
                    break;

                case ModbusValueTypes.Int64AB_CD_EF_GH:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.Int64BA_DC_FE_HG:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.Int64GH_EF_CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.Int64HG_FE_DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.UInt64AB_CD_EF_GH:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.UInt64BA_DC_FE_HG:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.UInt64GH_EF_CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.UInt64HG_FE_DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.Double64AB_CD_EF_GH:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.Double64BA_DC_FE_HG:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.Double64GH_EF_CD_AB:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.Double64HG_FE_DC_BA:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.String:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING;
                    break;
                case ModbusValueTypes.StringByte_Swapped:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED;
                    break;
                case ModbusValueTypes.UInt32UnixTimestamp:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP;
                    break;
                case ModbusValueTypes.UInt64DateTime:
                    rcType = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME;
                    break;
                default:
                    break;
            }
            return rcType;
        }

        /// <summary>
        /// Delete button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Errors are shown and logged. Any nodes deleted before the error stay deleted.
            try
            {
                // With nothing selected the click does nothing and the modified flag is not set.
                if (this.treeList1.Selection.Count > 0)
                {
                    // The selection is copied first so the loop does not walk the live Selection
                    // collection while its nodes are being removed.
                    List<TreeListNode> selectedNodes = new List<TreeListNode>();
                    for (int i = 0; i < this.treeList1.Selection.Count; i++)
                        selectedNodes.Add(this.treeList1.Selection[i]);

                    // Layout and unbound loading are suspended so the deletions are applied as one
                    // batch and repainted once by the Refresh below.
                    this.treeList1.SuspendLayout();
                    this.treeList1.BeginUnboundLoad();

                    foreach (TreeListNode node in selectedNodes)
                    {
                        // Only the row is removed. The cached _ModbusSlaveChannelEntryList keeps
                        // the channel, so Import can still match against it.
                        this.treeList1.DeleteNode(node);
                    }
                    this.treeList1.EndUnboundLoad();
                    this.treeList1.ResumeLayout();
                    this.treeList1.Refresh();
                    // Makes Cancel ask before discarding the deletion.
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
        /// Derives a <see cref="ModbusSlaveChannelList"/> from a <b>TreeListNodes</b> object.
        /// </summary>
        public void TreeListToModbusSlaveChannelList(TreeListNodes nodes, ModbusSlaveChannelList ssel)
        {
            // Walks only the nodes passed in, without descending into child nodes. Every row this
            // form creates is appended at root level, so treeList1.Nodes reaches them all.
            foreach (TreeListNode node in nodes)
            {
                ModbusSlaveChannel entry = new ModbusSlaveChannel();
                // Each row has its own try, so a row with a value that cannot be cast or converted
                // is logged and left out while the other rows are still added.
                try
                {
                    // The name cell must hold a string or null. Any other type throws here. A null
                    // name leaves the channel's default Name.
                    string buf = (string)node.GetValue(this.tcName.AbsoluteIndex);
                    if (buf != null)
                        entry.Name = buf;
                    // Convert.ToUInt16 accepts the boxed numbers the spin editor or AppendNode put
                    // in the cell, and throws for values outside 0 to 65535.
                    entry.Address = Convert.ToUInt16(node.GetValue(this.tcAddress16bit.AbsoluteIndex));
                    // Empty or unmatched data type text becomes UInt16AB, following the default in
                    // GetModbusSlaveDataTypeEnumValue.
                    entry.ValueType = GetModbusSlaveDataTypeEnumValue((string)node.GetValue(this.tcDataType.AbsoluteIndex));
                    entry.Count = Convert.ToUInt16(node.GetValue(this.tcNumberOf.AbsoluteIndex));
                    entry.RegisterType = GetModbusRegisterTypeEnumValue((string)node.GetValue(this.tcRegisterType.AbsoluteIndex));
                    entry.AccessType = GetModbusAccessTypeEnumValue((string)node.GetValue(this.tcAccessType.AbsoluteIndex));
                    entry.BitAccess= Convert.ToBoolean(node.GetValue(this.tcBitAccess.AbsoluteIndex));
                    // The factor goes through text before becoming a double. Both conversions use
                    // the current culture, so a value written and read on the same machine
                    // round-trips, for example 1.5 becomes "1.5" and then 1.5.
                    entry.Factor = Convert.ToDouble(System.Convert.ToString(node.GetValue(this.tcFactor.AbsoluteIndex)));
                    // A direct cast, so the SPID cell must hold a SharedPropertyID or null.
                    entry.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                    entry.ID = Convert.ToInt64(node.GetValue(this.tlcID.AbsoluteIndex));
                    // Keyed by the ID's text, for example ID 12 gives key "12". The EditValue
                    // setter parses these keys back with Convert.ToInt32 to restore the ID
                    // counter.
                    ssel.Add(entry.ID.ToString(), entry);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

            }
        }

        /// <summary>
        /// Derive a <b>TreeListNode</b> object from a <see cref="ModbusSlaveChannelList"/>.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void ModbusSlaveChannelListToTreeList(ModbusSlaveChannelList ssel, TreeList tl)
        {
            // clear lists
            this.treeList1.Nodes.Clear();
            // don't draw while synchronize
            this.treeList1.SuspendLayout();
            // Unbound loading together with the suspended layout lets all rows be added before the
            // single refresh at the end.
            this.treeList1.BeginUnboundLoad();
            // Values are copied into an ArrayList so they can be sorted with a non-generic
            // IComparer. Dictionary key order would otherwise decide the row order.
            ArrayList array = new ArrayList();
            
            foreach (string key in ssel.Keys)
            {
                ModbusSlaveChannel entry = ssel[key];

                array.Add(entry);
            }
            // Row order comes entirely from CompareStringsWithDigits applied to the channel
            // objects.
            IComparer myComparer = new CompareStringsWithDigits();
            array.Sort(myComparer);
            for (int i = 0; i < array.Count; i++)
            {
                ModbusSlaveChannel entry = (ModbusSlaveChannel)array[i];

                {
                    // Values follow the column order from InitializeComponent. Enums are turned
                    // into their display strings so the combo editors show them. A parent of -1
                    // adds the row at root level, which TreeListToModbusSlaveChannelList expects.
                    this.treeList1.AppendNode(new object[] { entry.Name, 
                                                                    entry.Address,
                                                                    GetModbusSlaveDataTypeStringValue(entry.ValueType),
                                                                    entry.Count,
                                                                    GetModbusRegisterTypeStringValue(entry.RegisterType),
                                                                    GetModbusAccessTypeStringValue(entry.AccessType),
                                                                    entry.BitAccess,
                                                                    entry.Factor,
                                                                    entry.GetInUse(),
                                                                    entry.SPID,
                                                                    entry.ID}, -1);
                }
            }
            // Ends the batch begun above and repaints once with all rows in place.
            this.treeList1.EndUnboundLoad();
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        /// <summary>
        /// Canceld button clicked.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer already gives btnCancel a Cancel DialogResult. This handler sets
            // DialogResult again, so its choice is the one the form closes with.
            try
            {
                // Only rows added or deleted set _Modified. Without it the form closes with Cancel
                // and no question is asked.
                if (_Modified)
                {
                    // A Yes answer keeps Cancel. Any other answer switches to OK, so the caller
                    // sees the dialog as accepted and can read EditValue.
                    DialogResult dlgResult = DataChanged.CheckYesNo(this);
                    if (dlgResult == DialogResult.Yes)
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
                // If the prompt fails, the error is shown and logged, and DialogResult keeps the
                // value set by the designer.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Validate channel name
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The typed text is passed as the candidate name, and the name GenerateChannelName
                // returns replaces the editor value before it is committed. This is how a typed
                // name is adjusted against existing and unallowed names.
                string buf = (string)(((DevExpress.XtraEditors.TextEdit)sender).EditValue);
                ((DevExpress.XtraEditors.BaseEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, buf, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                // On failure the typed value stays in the editor unchanged and the error is only
                // logged.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Check whether the editor may be shown for the focused cell.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            // All three values are read from the focused row's stored cells, not from an editor
            // that is still open.
            TreeListNode focusedNode = this.treeList1.FocusedNode;
            int columnIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
            bool bBitAcess = Convert.ToBoolean(focusedNode.GetValue(this.tcBitAccess.AbsoluteIndex));
            ModbusValueTypes datatype = GetModbusSlaveDataTypeEnumValue(Convert.ToString(focusedNode.GetValue(this.tcDataType.AbsoluteIndex)));
            RegisterType registerType = GetModbusRegisterTypeEnumValue(System.Convert.ToString(this.treeList1.FocusedNode.GetValue(this.tcRegisterType.AbsoluteIndex)));

            // The count column is always editable. The checks below apply only to the data type,
            // factor and bit access columns, and every other column opens normally.
            if (columnIndex != this.tcNumberOf.AbsoluteIndex)
            {
                if (columnIndex == this.tcDataType.AbsoluteIndex)
                {
                    // The data type is locked when bit access is on or the register type holds
                    // single bits. For example, a DiscreteInputs row cannot open the data type
                    // cell.
                    if (bBitAcess || registerType == RegisterType.DiscreteInputs || registerType == RegisterType.Coil)
                        e.Cancel = true;
                }
                else if (columnIndex == this.tcFactor.AbsoluteIndex)
                {
                    // The factor cell opens only when HelperFunctions.ChannelSupportsFactor
                    // accepts the row's data type.
                    if (!HelperFunctions.ChannelSupportsFactor(datatype))
                        e.Cancel = true;
                }
                else if (columnIndex == this.tcBitAccess.AbsoluteIndex)
                {
                    // Bit access can be edited only for UInt16AB and UInt16BA rows. A Float32AB_CD
                    // row, for example, cannot open the bit access cell.
                    if (datatype != ModbusValueTypes.UInt16BA && datatype != ModbusValueTypes.UInt16AB)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handler for the help item, which the designer hides (Visibility Never). Its body is
        /// empty.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Runs the XML import on the toolbar click.
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Runs the XML export on the toolbar click.
            this.Export();
        }

        private void Export()
        {
            // The dialog opens in the Devices folder under the installation path and defaults to
            // the .xml extension.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = PathDef.InstallalationPath + "Devices";
            saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog.DefaultExt = "xml";
            // A cancelled dialog writes nothing.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Builds the exported list from the current rows, not from the cache, so unsaved
                // edits are included.
                ModbusSlaveChannelList list = new ModbusSlaveChannelList();

                this.TreeListToModbusSlaveChannelList(this.treeList1.Nodes, list);
            
                System.IO.TextWriter fileOut = null;
                try
                {
                    // Writes the slave channel list as XML to the chosen file, overwriting it if
                    // it exists.
                    fileOut = new System.IO.StreamWriter(saveFileDialog.FileName);
                    System.Xml.Serialization.XmlSerializer xmlsOut = new System.Xml.Serialization.XmlSerializer(list.GetType());
                    xmlsOut.Serialize(fileOut, list);
                }
                catch (Exception exc)
                {
                    // A failure here is shown and logged, but the "_master" export below still
                    // runs.
                    MsgBoxes.Error(exc.ToString());
                    SimpleTrace.Error("ModbusSlave Channel Editor: Error exporting channels/events." + exc.ToString());
                }
                finally
                {
                    // Closes the first file in all cases. fileOut is reused for the second file
                    // below.
                    if (fileOut != null)
                        fileOut.Close();
                }
                // Export as ModbusChannelList
                try
                {
                    // Builds a second list in which each slave channel becomes a ModbusChannel.
                    // The function for each is chosen from register type, access type and count.
                    ModbusChannelList newList = new ModbusChannelList();
                    foreach (ModbusSlaveChannel channel in list.Values)
                    {
                        ModbusChannel channelExp = new ModbusChannel();
                        channelExp.ID = channel.ID;
                        channelExp.Name = channel.Name;
                        // Every exported channel gets the device number kept from the EditValue
                        // setter.
                        channelExp.DeviceID = _deviceId;
                        channelExp.Address = channel.Address;
                        channelExp.Count = channel.Count;
                        channelExp.Factor = channel.Factor;
                        channelExp.ValueType = channel.ValueType;

                        // Coil mapping: ReadWrite or Write with a count of 1 use the single-coil
                        // functions, and larger counts use the multiple-coil ones. For example, a
                        // ReadWrite coil with count 8 gives ReadCoils_WriteMultipleCoils, and a
                        // Read coil gives ReadCoils.
                        if (channel.RegisterType == RegisterType.Coil)
                        {
                            if (channel.AccessType == AccessType.ReadWrite)
                            {
                                if (channel.Count == 1)
                                    channelExp.Function = ModbusFunction.ReadCoils_WriteSingleCoil;
                                else
                                    channelExp.Function = ModbusFunction.ReadCoils_WriteMultipleCoils;
                            }
                            else if (channel.AccessType == AccessType.Read)
                                channelExp.Function = ModbusFunction.ReadCoils;
                            else if (channel.AccessType == AccessType.Write)
                            {
                                if (channel.Count == 1)
                                    channelExp.Function = ModbusFunction.WriteSingleCoil;
                                else
                                    channelExp.Function = ModbusFunction.WriteMultipleCoils;
                            }
                        }
                        else if (channel.RegisterType == RegisterType.HoldingRegister)
                        {
                            // Holding register mapping: ReadWrite picks single or multiple
                            // register writes by count. A Write-only holding register gives
                            // WriteMultipleRegister whatever its count.
                            if (channel.AccessType == AccessType.ReadWrite)
                            {
                                if (channel.Count == 1)
                                    channelExp.Function = ModbusFunction.ReadHoldingRegisters_WriteSingleRegister;
                                else
                                    channelExp.Function = ModbusFunction.ReadHoldingRegisters_WriteMultipleRegister;
                            }
                            else if (channel.AccessType == AccessType.Read)
                                channelExp.Function = ModbusFunction.ReadHoldingRegisters;
                            else if (channel.AccessType == AccessType.Write)
                                channelExp.Function = ModbusFunction.WriteMultipleRegister;
                        }
                        else if (channel.RegisterType == RegisterType.DiscreteInputs)
                        {
                            // Discrete inputs and input registers get a read function without
                            // looking at access type or count.
                            channelExp.Function = ModbusFunction.ReadDiscreteInputs;
                        }
                        else if (channel.RegisterType == RegisterType.InputRegister)
                        {
                            channelExp.Function = ModbusFunction.ReadInputRegisters;
                        }
                        // Each converted channel is passed to AddCandidate.
                        newList.AddCandidate(channelExp);
                    }

                    FileInfo fileInfo = new FileInfo(saveFileDialog.FileName);
                    // The second file sits next to the first with "_master" inserted before the
                    // extension. For example, "channels.xml" also produces "channels_master.xml".
                    fileOut = new System.IO.StreamWriter(fileInfo.FullName.Replace(fileInfo.Extension, "_master" + fileInfo.Extension));
                    System.Xml.Serialization.XmlSerializer xmlsOut = new System.Xml.Serialization.XmlSerializer(newList.GetType());
                    xmlsOut.Serialize(fileOut, newList);

                }
                catch (Exception exc)
                {
                    // Errors in the second export are shown and logged in the same way as the
                    // first.
                    MsgBoxes.Error(exc.ToString());
                    SimpleTrace.Error("ModbusSlave Channel Editor: Error exporting channels/events." + exc.ToString());
                }
                finally
                {
                    // Closes the second file, or closes the first again if the second was never
                    // opened.
                    if (fileOut != null)
                        fileOut.Close();
                }
            }
        }

        private void Import()
        {
            System.IO.TextReader fileIn = null;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = PathDef.InstallalationPath + "Devices";
            ModbusSlaveChannelList list = new ModbusSlaveChannelList();

            openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "xml";
            // A cancelled dialog changes nothing.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    fileIn = new System.IO.StreamReader(openFileDialog.FileName);
                    System.Xml.Serialization.XmlSerializer xmlsIn = new System.Xml.Serialization.XmlSerializer(list.GetType());

                    // Deserializes the whole file into a new list. The current rows are not
                    // touched until ModbusSlaveChannelListToTreeList runs at the end.
                    list = (ModbusSlaveChannelList)xmlsIn.Deserialize(fileIn);
                    // Restart the ID counter at 1 and raise it past every imported ID and every
                    // existing channel ID, since matched entries below take existing IDs.
                    _NextEntryID = 1;
                    foreach (var entry in list.Values)
                    {
                        if (entry.ID >= _NextEntryID)
                            _NextEntryID = (int)(entry.ID + 1);
                        // A zero factor is replaced with 1.0.
                        if (entry.Factor == 0)
                            entry.Factor = 1.0;
                    }

                    foreach (var elementOrg in this._ModbusSlaveChannelEntryList.Values)
                    {
                        if (elementOrg.ID >= _NextEntryID)
                            _NextEntryID = (int)(elementOrg.ID + 1);
                    }

                    // Alle importierten SPIDs und IDs prüfen
                    List<ModbusSlaveChannel> usedChannels = new List<ModbusSlaveChannel>();
                   
                    // Each imported channel is matched to the first cached channel with the same
                    // register type and address that has not been claimed yet. A match hands over
                    // its SPID and ID, so the imported channel takes over that channel's identity.
                    // Example: two imported coils at address 5 and one cached coil at 5. The first
                    // takes the cached SPID and ID, and the second gets a new SPID and a fresh ID.
                    foreach (var entry in list.Values)
                    {
                        ModbusSlaveChannel channelToGetSPIDFrom = null;
                        foreach (var elementOrg in this._ModbusSlaveChannelEntryList.Values)
                        {
                            // Matching searches the cache filled by the EditValue setter. Rows
                            // added in this session are not candidates, while rows deleted in this
                            // session still are.
                            if (entry.RegisterType == elementOrg.RegisterType && entry.Address == elementOrg.Address && !usedChannels.Contains(elementOrg)) // only add SPID if same register types
                            {
                                channelToGetSPIDFrom = elementOrg;
                                break;
                            }
                        }

                        if (channelToGetSPIDFrom != null)
                        {
                            // Recording the match stops one cached channel from being handed to
                            // two imported entries.
                            usedChannels.Add(channelToGetSPIDFrom);
                            entry.SetSPID(channelToGetSPIDFrom.GetSPID());
                            entry.ID = channelToGetSPIDFrom.ID;
                        }
                        else
                        {
                            // No match gives the channel a new SharedPropertyID, so it does not
                            // share one with any existing channel.
                            entry.SetSPID(new SharedPropertyID());
                            // Imported entries without a match get fresh IDs from _NextEntryID,
                            // which has already been raised above every imported and existing ID,
                            // so new IDs never collide with an imported or matched one. Example:
                            // imported IDs 3 and 7 give _NextEntryID 8, and the first unmatched
                            // entry gets 8.
                            entry.ID = this._NextEntryID++;
                        }
                    }

                    // Replaces all current rows with the imported channels. Rows that are not in
                    // the file are dropped. The cache and _Modified are left unchanged.
                    this.ModbusSlaveChannelListToTreeList(list, this.treeList1);

                }
                catch (Exception exc)
                {
                    // Import errors are only logged, with no message box. If the failure happens
                    // before the rows are rebuilt, the tree is unchanged, but _NextEntryID may
                    // already have been changed.
                    SimpleTrace.Error("ModbusSlave Channel Editor - Error importing channels: " + exc.Message);
                }
                finally
                {
                    // The reader is closed whether or not the import succeeded.
                    if (fileIn != null)
                        fileIn.Close();
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
        {
            // Checks the chosen data type against the register type stored in the focused row.
            // Setting e.Cancel keeps the editor open until an allowed type is picked.
            TreeListNode focusedNode = this.treeList1.FocusedNode;
            RegisterType registerType = GetModbusRegisterTypeEnumValue((string)focusedNode.GetValue(this.tcRegisterType.AbsoluteIndex));
            // The candidate comes from the open combo editor (sender), because the row cell still
            // holds the old value while validation runs.
            ModbusValueTypes datatype = GetModbusSlaveDataTypeEnumValue(Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));
            if (!this.DataTypeAllowed(registerType, datatype))
                e.Cancel = true;
        }

        /// <summary>
        /// Coil and DiscreteInputs accept only Bit. InputRegister and HoldingRegister accept any
        /// data type, Bit included. For example, Coil with Int16AB is rejected, and HoldingRegister
        /// with Bit is allowed.
        /// </summary>
        private bool DataTypeAllowed(RegisterType registerType, ModbusValueTypes dataType)
        {
            bool allowed = true;
            if (registerType == RegisterType.Coil || registerType == RegisterType.DiscreteInputs)
            {
                if (dataType != ModbusValueTypes.Bit)
                {
                    allowed = false;
                }
            }
            return allowed;
        }

        private void repositoryItemComboBoxRegisterType_EditValueChanged(object sender, EventArgs e)
        {
            // The new register type comes from the open combo, and the previous one from the row
            // cell, which still holds the old value at this point.
            RegisterType registerType = GetModbusRegisterTypeEnumValue(Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));
            RegisterType previousRegisterType= GetModbusRegisterTypeEnumValue(System.Convert.ToString(this.treeList1.FocusedNode.GetValue(this.tcRegisterType.AbsoluteIndex)));

            // Going from a bit type to a register type sets the data type to UInt16AB. For
            // example, Coil to HoldingRegister turns Bit into UInt16AB.
            if (previousRegisterType == RegisterType.Coil || previousRegisterType == RegisterType.DiscreteInputs)
                if (registerType == RegisterType.InputRegister || registerType == RegisterType.HoldingRegister)
                    this.treeList1.FocusedNode.SetValue(this.tcDataType.AbsoluteIndex, this.GetModbusSlaveDataTypeStringValue(ModbusValueTypes.UInt16AB));

            // Going from a register type back to a bit type sets the data type to Bit, which is
            // the only one DataTypeAllowed accepts there.
            if (previousRegisterType == RegisterType.InputRegister || previousRegisterType == RegisterType.HoldingRegister)
                if (registerType == RegisterType.Coil || registerType == RegisterType.DiscreteInputs)
                    this.treeList1.FocusedNode.SetValue(this.tcDataType.AbsoluteIndex, this.GetModbusSlaveDataTypeStringValue(ModbusValueTypes.Bit));
            
            // Going from a writable type (Coil or HoldingRegister) to a read-only one
            // (DiscreteInputs or InputRegister) forces Read. For example, Coil to InputRegister
            // sets both UInt16AB above and Read here.
            if (previousRegisterType == RegisterType.Coil || previousRegisterType == RegisterType.HoldingRegister)
                if (registerType == RegisterType.DiscreteInputs || registerType == RegisterType.InputRegister)
                    this.treeList1.FocusedNode.SetValue(this.tcAccessType.AbsoluteIndex, this.GetModbusAccessTypeStringValue(AccessType.Read));
            
            // Going from a read-only type to a writable one sets ReadWrite. Choosing the same
            // register type again, or moving between two types of the same kind, leaves access
            // unchanged.
            if (previousRegisterType == RegisterType.DiscreteInputs || previousRegisterType == RegisterType.InputRegister)
                if (registerType == RegisterType.Coil || registerType == RegisterType.HoldingRegister)
                    this.treeList1.FocusedNode.SetValue(this.tcAccessType.AbsoluteIndex, this.GetModbusAccessTypeStringValue(AccessType.ReadWrite));
        }

        private void repositoryItemComboBoxAccessType_Validating(object sender, CancelEventArgs e)
        {
            // The register type is read from the focused row's stored cell, and the candidate
            // access type from the open combo editor.
            RegisterType registerType = GetModbusRegisterTypeEnumValue(System.Convert.ToString(this.treeList1.FocusedNode.GetValue(this.tcRegisterType.AbsoluteIndex)));
            AccessType accessType = GetModbusAccessTypeEnumValue(Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));

            // only read for InputRegisters and DiscreteInputs allowed
            if (registerType == RegisterType.DiscreteInputs || registerType == RegisterType.InputRegister)
                if(accessType != AccessType.Read)
                    e.Cancel = true;
       
        }
    }
}
