/*
 * Lets the user edit a list of Modbus channels as rows of a DevExpress TreeList, with one
 * root-level row per channel and eleven columns in a fixed order. The EditValue setter clones the
 * incoming ModbusChannelList into _ModbusChannelEntryList, works out the next free entry ID and
 * fills the grid through ModbusChannelListToTreeList. The getter builds a fresh list from the rows
 * through TreeListToModbusChannelList. Combo cells hold InvisibleRes display strings, which paired
 * lookup methods turn into ModbusFunction and ModbusValueTypes values and back. Toolbar actions
 * add and delete rows, export and import XML, and import a semicolon-separated CSV; both imports
 * take IDs and SPIDs from matching channels in _ModbusChannelEntryList. Editor events lock or
 * reset the count, data type and factor cells when the row's function makes them not apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Resources;
using DevExpress.XtraEditors;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.Editors.WagoPfcNew
{
    /// <summary>
    /// Modal editor form: btnOkay closes with DialogResult.OK, while btnCancel may turn into OK
    /// through btnCancel_Click, so whoever reads EditValue afterwards must check the dialog result.
    /// </summary>
    public class WagoPfcNewChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Designer container that owns barManager1 and is disposed in Dispose.
        /// </summary>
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
        /// <summary>
        /// Names that a generated or typed channel name must avoid; passed to
        /// EditorUtils.GenerateChannelName, filled by the EditValue setter and copied back out by
        /// the getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        private BarButtonItem btnHelp;

        /// <summary>
        /// Only btnNew_ItemClick and btnDelete_ItemClick set this flag; btnCancel_Click reads it to
        /// decide whether to ask before discarding.
        /// </summary>
        private bool _Modified = false;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Next entry ID to hand out. The EditValue setter seeds it, Import recomputes it, and
        /// btnNew_ItemClick and the CSV import advance it after each use.
        /// </summary>
        private int _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress16bit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        /// <summary>
        /// Cloned copy of the channels passed in through EditValue. Cell edits never write back to
        /// it; both imports use it as the reference list when carrying over IDs and SPIDs.
        /// </summary>
        private ModbusChannelList _ModbusChannelEntryList = new ModbusChannelList();
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOf;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
        private BarButtonItem btnImportCsv;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;



        /// <summary>
        /// If InitializeComponent throws, the error is only traced and construction continues. The
        /// lines below then fail on null fields, so a designer failure ends up as a
        /// NullReferenceException here.
        /// </summary>
        public WagoPfcNewChannelListEditorForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            // The function combo gets fifteen entries, and their order is the drop-down order. The
            // text for READ_ONLY_SINGLE_HOLDING_BIT is not among them, so it can only appear in a
            // cell through GetModbusFunctionStringValue, for example from a loaded or imported
            // channel.
            repositoryItemComboBox1.Items.Clear();
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS);
            repositoryItemComboBox1.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS);

            // The data type combo gets thirty-three entries, one for each case in
            // GetModbusDataTypeStringValue. The cells store these display strings and not the enum
            // values.
            repositoryItemComboBox2.Items.Clear();
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP);
            repositoryItemComboBox2.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME);

            // Fixed height of the column header row in pixels.
            treeList1.ColumnPanelRowHeight = 20;
        }

        #region EditValue

        /// <summary>
        /// Getter and setter are asymmetric: the setter fills _ModbusChannelEntryList and the grid,
        /// and the getter reads only the grid, so any rows added or deleted in between show up in
        /// what the getter returns.
        /// </summary>
        public ModbusChannelList EditValue
        {
            get
            {
                // A new list is built on every read, so two reads give separate objects. A row
                // that fails conversion is left out and only traced.
                ModbusChannelList ssel = new ModbusChannelList();
                TreeListToModbusChannelList(treeList1.Nodes, ssel);


                // UnallowedNames is given its own StringList, so the caller never holds the form's
                // _UnallowedNames instance.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }


                return ssel;
            }
            set
            {
                // A null value leaves the grid, the reference list and the unallowed names
                // unchanged.
                if (value != null)
                {
                    // _NextEntryID is not reset here, so it can only grow across several
                    // assignments. Starting at 0 with keys "3" and "8" it becomes 8 in the loop
                    // and 9 after the increment.
                    _ModbusChannelEntryList.Clear();

                    foreach (string key in value.Keys)
                    {
                        // Each channel is cloned, so the reference list used by the imports does
                        // not share objects with the caller's list.
                        _ModbusChannelEntryList.Add(key, (ModbusChannel)value[key].Clone());

                        // Keys must be numeric text. A key such as "abc" makes Convert.ToInt32
                        // throw, and because nothing here catches it the exception leaves the
                        // setter.
                        int id = Convert.ToInt32(key);
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }
                    // Adding one after the maximum means that even an empty input list moves the
                    // counter forward, from 0 to 1 on a fresh form.
                    _NextEntryID += 1;

                    // The grid is rebuilt from the clones, sorted; the clone objects themselves
                    // are not bound to the rows.
                    ModbusChannelListToTreeList(_ModbusChannelEntryList, treeList1);

                    // The unallowed names are replaced only when a non-null value was assigned; a
                    // null UnallowedNames on that value leaves the list empty.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }


                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Die benutzten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes barManager1, which the designer created with this
            // container.
            if (disposing &&(components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WagoPfcNewChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.btnImportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAddress16bit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcNumberOf = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).BeginInit();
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
            this.btnImportCsv});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 10;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox3});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImportCsv)});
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
            // btnImportCsv
            // 
            resources.ApplyResources(this.btnImportCsv, "btnImportCsv");
            this.btnImportCsv.Id = 7;
            this.btnImportCsv.Name = "btnImportCsv";
            this.btnImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImportCsv_ItemClick);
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
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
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
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcDeviceID,
            this.tcAddress16bit,
            this.tcDataType,
            this.tcNumberOf,
            this.tcType,
            this.tcFactor,
            this.tcUnit,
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
            // tcDeviceID
            // 
            resources.ApplyResources(this.tcDeviceID, "tcDeviceID");
            this.tcDeviceID.ColumnEdit = this.repositoryItemSpinEditDeviceId;
            this.tcDeviceID.FieldName = "Device ID";
            this.tcDeviceID.Name = "tcDeviceID";
            this.tcDeviceID.OptionsColumn.AllowMove = false;
            this.tcDeviceID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeviceID.OptionsColumn.ShowInCustomizationForm = false;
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
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox2;
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            this.repositoryItemComboBox2.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
            this.repositoryItemComboBox2.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBox2_Validating);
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
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.ColumnEdit = this.repositoryItemComboBox1;
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowMove = false;
            this.tcType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcType.OptionsColumn.ShowInCustomizationForm = false;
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
            // 
            // tcUnit
            // 
            resources.ApplyResources(this.tcUnit, "tcUnit");
            this.tcUnit.ColumnEdit = this.repositoryItemTextEditUnit;
            this.tcUnit.FieldName = "Unit";
            this.tcUnit.Name = "tcUnit";
            // 
            // repositoryItemTextEditUnit
            // 
            resources.ApplyResources(this.repositoryItemTextEditUnit, "repositoryItemTextEditUnit");
            this.repositoryItemTextEditUnit.Name = "repositoryItemTextEditUnit";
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
            // WagoPfcNewChannelListEditorForm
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
            this.Name = "WagoPfcNewChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Button event handlers

        /// <summary>
        /// New rows copy function, data type and device ID from the focused row and take the next
        /// address after it, so a run of registers can be entered by clicking repeatedly.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {

                treeList1.PostEditor();//do this because when a user enters a value but forgets to close the editor, DAS would not enter the value. Post()


                // An empty proposed name asks EditorUtils.GenerateChannelName for a fresh name
                // built from MODBUS_CHANNEL_NAME_BASE. The name column and _UnallowedNames are
                // passed so the result can avoid names already taken.
                string NewChannelName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.MODBUS_CHANNEL_NAME_BASE,  _UnallowedNames, "000");

                // Defaults for the cells that are never copied: count 1, not in use, and a new
                // SharedPropertyID for this row alone.
                ushort NumberOfRegisters = 1;
                bool ReadOnlyUI = false;
                SharedPropertyID SPID = new SharedPropertyID();

                // Fallback values for an empty grid or for a focused row whose cells cannot be
                // converted.
                ModbusFunction function = ModbusFunction.READ_COILS;
                ModbusValueTypes dataType = ModbusValueTypes.BIT;
                byte deviceId = 1;
                ushort address = 0;

                //try to get values from the previous channel

                TreeListNode prev = treeList1.FocusedNode;
                // With no focused node, prev is null and the first GetValue throws; the empty
                // catch keeps the defaults. The fields are copied one by one, so a conversion
                // failure part-way keeps the values copied before it.
                try
                {
                    function = GetModbusFunctionEnumValue(Convert.ToString(prev.GetValue(tcType.AbsoluteIndex)));
                    dataType = GetModbusDataTypeEnumValue(Convert.ToString(prev.GetValue(tcDataType.AbsoluteIndex)));
                    deviceId = Convert.ToByte(prev.GetValue(tcDeviceID.AbsoluteIndex));
                    address = Convert.ToUInt16(prev.GetValue(tcAddress16bit.AbsoluteIndex));

                }
                catch
                {

                }

                // The array must follow the column order of treeList1 exactly (name, device ID,
                // address, data type, count, function, factor, unit, in use, SPID, ID), because
                // every reader uses the columns' AbsoluteIndex. address+1 is an int, so a previous
                // address of 10 gives 11.
                TreeListNode tln = treeList1.AppendNode(new object[] {
                    NewChannelName,
                    deviceId, 
                    address+1,
                    GetModbusDataTypeStringValue(dataType),
                    NumberOfRegisters,
                    GetModbusFunctionStringValue(function),
                    1.0,
                    "",
                    ReadOnlyUI,
                    SPID,
                    _NextEntryID
                    }, null);
                // The ID is used first and then incremented, so rows added in one session get
                // consecutive IDs, for example 9, 10, 11 after an EditValue whose highest key was
                // 8.
                _NextEntryID++;
                // Focusing the new row makes it the source for the next click on btnNew.
                treeList1.FocusedNode = tln;

                _Modified = true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and also traced with its stack.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }

        }

        /// <summary>
        /// Linear comparison against the sixteen InvisibleRes function strings. Text that matches
        /// none of them, including null or empty cell content, falls back to READ_COILS, so a blank
        /// function cell behaves like the first combo entry.
        /// </summary>
        private ModbusFunction GetModbusFunctionEnumValue(string sValue)
        {
            ModbusFunction dataType = ModbusFunction.READ_COILS;

            if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS)
            {
                dataType = ModbusFunction.READ_COILS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS)
            {
                dataType = ModbusFunction.READ_DISCRETE_INPUTS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS)
            {
                dataType = ModbusFunction.READ_HOLDING_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS)
            {
                dataType = ModbusFunction.READ_INPUT_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL)
            {
                dataType = ModbusFunction.WRITE_SINGLE_COIL;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER)
            {
                dataType = ModbusFunction.WRITE_SINGLE_REGISTER;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS)
            {
                dataType = ModbusFunction.WRITE_MULTIPLE_COILS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS)
            {
                dataType = ModbusFunction.WRITE_MULTIPLE_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS)
            {
                dataType = ModbusFunction.READ_WRITE_SINGLE_COIL;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS)
            {
                dataType = ModbusFunction.READ_WRITE_MULTIPLE_COILS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS)
            {
                dataType = ModbusFunction.READ_WRITE_SINGLE_HOLDING_REGISTER;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS)
            {
                dataType = ModbusFunction.READ_WRITE_MULTIPLE_HOLDING_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS)
            {
                dataType = ModbusFunction.READ_WRITE_SINGLE_BIT;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS)
            {
                dataType = ModbusFunction.READ_ONLY_SINGLE_BIT;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS)
            {
                dataType = ModbusFunction.WRITE_ONLY_SINGLE_BIT;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS)
            {
                dataType = ModbusFunction.READ_ONLY_SINGLE_HOLDING_BIT;
            }




            return dataType;
        }
        /// <summary>
        /// Inverse of GetModbusFunctionEnumValue for the sixteen handled functions. Any other enum
        /// value gives an empty string, which would then read back as READ_COILS.
        /// </summary>
        private string GetModbusFunctionStringValue(ModbusFunction function)
        {
            string sValue = string.Empty;
            switch (function)
            {
                case ModbusFunction.READ_COILS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS;
                    break;
                case ModbusFunction.READ_DISCRETE_INPUTS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS;
                    break;
                case ModbusFunction.READ_HOLDING_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS;
                    break;
                case ModbusFunction.READ_INPUT_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS;
                    break;
                case ModbusFunction.WRITE_SINGLE_COIL:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL;
                    break;
                case ModbusFunction.WRITE_SINGLE_REGISTER:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER;
                    break;
                case ModbusFunction.WRITE_MULTIPLE_COILS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS;
                    break;
                case ModbusFunction.WRITE_MULTIPLE_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS;
                    break;
                case ModbusFunction.READ_WRITE_SINGLE_HOLDING_REGISTER:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS;
                    break;
                case ModbusFunction.READ_WRITE_MULTIPLE_HOLDING_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS;
                    break;
                case ModbusFunction.READ_WRITE_SINGLE_COIL:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS;
                    break;
                case ModbusFunction.READ_WRITE_MULTIPLE_COILS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS;
                    break;
                case ModbusFunction.READ_WRITE_SINGLE_BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS;
                    break;
                case ModbusFunction.READ_ONLY_SINGLE_BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS;
                    break;
                case ModbusFunction.WRITE_ONLY_SINGLE_BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS;
                    break;
                case ModbusFunction.READ_ONLY_SINGLE_HOLDING_BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS;
                    break;
                default:
                    break;
            }

            return sValue;
        }

        /// <summary>
        /// Unlike the function lookup, the fallback here is UINT16_AB, not the first combo entry
        /// BIT. Null or unknown text therefore reads as UINT16_AB, the same type the function
        /// handler uses when it resets a cell.
        /// </summary>
        private ModbusValueTypes GetModbusDataTypeEnumValue(string sValue)
        {
            ModbusValueTypes dataType = ModbusValueTypes.UINT16_AB;
            if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT)
            {
                dataType = ModbusValueTypes.BIT;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB)
            {
                dataType = ModbusValueTypes.INT16_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA)
            {
                dataType = ModbusValueTypes.INT16_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB)
            {
                dataType = ModbusValueTypes.UINT16_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA)
            {
                dataType = ModbusValueTypes.UINT16_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD)
            {
                dataType = ModbusValueTypes.INT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB)
            {
                dataType = ModbusValueTypes.INT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC)
            {
                dataType = ModbusValueTypes.INT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA)
            {
                dataType = ModbusValueTypes.INT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD)
            {
                dataType = ModbusValueTypes.UINT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB)
            {
                dataType = ModbusValueTypes.UINT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC)
            {
                dataType = ModbusValueTypes.UINT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA)
            {
                dataType = ModbusValueTypes.UINT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD)
            {
                dataType = ModbusValueTypes.FLOAT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB)
            {
                dataType = ModbusValueTypes.FLOAT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC)
            {
                dataType = ModbusValueTypes.FLOAT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA)
            {
                dataType = ModbusValueTypes.FLOAT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
            {
                dataType = ModbusValueTypes.INT64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
            {
                dataType = ModbusValueTypes.INT64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
            {
                dataType = ModbusValueTypes.INT64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
            {
                dataType = ModbusValueTypes.INT64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
            {
                dataType = ModbusValueTypes.UINT64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
            {
                dataType = ModbusValueTypes.UINT64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
            {
                dataType = ModbusValueTypes.UINT64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
            {
                dataType = ModbusValueTypes.UINT64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
            {
                dataType = ModbusValueTypes.DOUBLE64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
            {
                dataType = ModbusValueTypes.DOUBLE64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
            {
                dataType = ModbusValueTypes.DOUBLE64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
            {
                dataType = ModbusValueTypes.DOUBLE64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING)
            {
                dataType = ModbusValueTypes.STRING;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED)
            {
                dataType = ModbusValueTypes.STRING_BYTE_SWAPPED;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP)
            {
                dataType = ModbusValueTypes.UINT32_UNIX_TIMESTAMP;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME)
            {
                dataType = ModbusValueTypes.UINT64_DATETIME;
            }
            return dataType;

        }
        /// <summary>
        /// Inverse of GetModbusDataTypeEnumValue for all thirty-three types offered in the combo.
        /// An unhandled enum value yields an empty string, which reads back as UINT16_AB.
        /// </summary>
        private string GetModbusDataTypeStringValue(ModbusValueTypes dataType)
        {
            string sValue = string.Empty;
            switch (dataType)
            {
                case ModbusValueTypes.BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT;
                    break;
                case ModbusValueTypes.INT16_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB;
                    break;
                case ModbusValueTypes.INT16_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA;
                    break;
                case ModbusValueTypes.UINT16_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB;
                    break;
                case ModbusValueTypes.UINT16_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA;
                    break;
                case ModbusValueTypes.INT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD;
                    break;
                case ModbusValueTypes.INT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB;
                    break;
                case ModbusValueTypes.INT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC;
                    break;
                case ModbusValueTypes.INT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA;
                    break;
                case ModbusValueTypes.UINT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD;
                    break;
                case ModbusValueTypes.UINT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB;
                    break;
                case ModbusValueTypes.UINT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC;
                    break;
                case ModbusValueTypes.UINT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA;
                    break;
                case ModbusValueTypes.FLOAT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD;
                    break;
                case ModbusValueTypes.FLOAT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB;
                    break;
                case ModbusValueTypes.FLOAT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC;
                    break;
                case ModbusValueTypes.FLOAT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA;
                    break;
                case ModbusValueTypes.INT64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.INT64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.INT64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.INT64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.UINT64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.UINT64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.UINT64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.UINT64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.DOUBLE64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.DOUBLE64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.DOUBLE64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.DOUBLE64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.STRING:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING;
                    break;
                case ModbusValueTypes.STRING_BYTE_SWAPPED:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED;
                    break;
                case ModbusValueTypes.UINT32_UNIX_TIMESTAMP:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP;
                    break;
                case ModbusValueTypes.UINT64_DATETIME:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME;
                    break;
                default:
                    break;
            }

            return sValue;
        }



        /// <summary>
        /// Removes only the focused row; IDs are not compacted, so _NextEntryID keeps counting past
        /// the removed ID.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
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

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel from the designer, and this handler may
        /// overwrite it. With changes pending, Yes from DataChanged.CheckYesNo keeps Cancel and any
        /// other answer closes with OK. Without pending changes the form simply cancels.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult Response = DataChanged.CheckYesNo(this);
                    if (Response == DialogResult.Yes)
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
            catch (Exception err)
            {
                MsgBoxes.Error(err.Message);
                SimpleTrace.Error(err.ToString());
            }
        }

        /// <summary>
        /// Runs when the name editor loses focus, or on Enter because ValidateOnEnterKey is set.
        /// The typed text goes to GenerateChannelName, and its result replaces what was typed, so a
        /// name that is already in use or unallowed is changed rather than rejected.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // A null EditValue casts to a null string; a non-string EditValue makes the cast
                // throw, which is traced and leaves the typed value as it is.
                string val = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, val, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region ChannelListEditor methods

        /// <summary>
        /// Converts each top-level row into a new ModbusChannel and adds it under the key
        /// ID.ToString(). A row that throws during conversion or adding is skipped with only a
        /// trace entry, so the result can hold fewer channels than the grid has rows.
        /// </summary>
        public void TreeListToModbusChannelList(TreeListNodes nodes, ModbusChannelList ssel)
        {

            foreach (TreeListNode tln in nodes)
            {

                ModbusChannel sdce = new ModbusChannel();
                try
                {
                    // A null name cell leaves whatever name the ModbusChannel constructor set.
                    string channelName = (string)tln.GetValue(tcName.AbsoluteIndex);
                    if (channelName != null)
                    {
                        sdce.Name = channelName;
                    }
                    // Convert.ToByte and Convert.ToUInt16 throw on values outside 0..255 and
                    // 0..65535, which sends that row to the catch below.
                    sdce.DeviceID = Convert.ToByte(tln.GetValue(tcDeviceID.AbsoluteIndex));
                    sdce.Address = Convert.ToUInt16(tln.GetValue(tcAddress16bit.AbsoluteIndex));
                    // The direct cast accepts null but throws if the cell holds a non-string,
                    // again skipping the row.
                    sdce.ValueType = GetModbusDataTypeEnumValue((string)tln.GetValue(tcDataType.AbsoluteIndex));
                    sdce.Count = Convert.ToUInt16(tln.GetValue(tcNumberOf.AbsoluteIndex));
                    sdce.Function = GetModbusFunctionEnumValue((string)tln.GetValue(tcType.AbsoluteIndex));
                    // The factor passes through a string first, so both the string and the double
                    // conversion use the current culture; a value such as 1.5 converts back to
                    // 1.5.
                    sdce.Factor = Convert.ToDouble(Convert.ToString(tln.GetValue(tcFactor.AbsoluteIndex)));
                    sdce.Unit = Convert.ToString(tln.GetValue(tcUnit.AbsoluteIndex));
                    // The SPID cell must contain the SharedPropertyID object placed there by
                    // btnNew or ModbusChannelListToTreeList; anything else fails the cast.
                    sdce.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);
                    sdce.ID = Convert.ToInt64(tln.GetValue(tlcID.AbsoluteIndex));

                    // The key is always the ID from the row, so whatever keys the source list had
                    // are replaced by ID strings here.
                    ssel.Add(sdce.ID.ToString(), sdce);
                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }


        /// <summary>
        /// Replaces every row of treeList1 with the channels of ssel in sorted order. The cells
        /// receive display strings for function and data type and the raw values for everything
        /// else.
        /// </summary>
        public void ModbusChannelListToTreeList(ModbusChannelList ssel, TreeList tl)
        {

            // Clearing first means the call replaces the grid content rather than appending to it,
            // which is why both imports discard the rows shown before.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            // The dictionary values are copied into an ArrayList so they can be ordered with the
            // non-generic comparer; the dictionary keys are not used for display or ordering.
            System.Collections.ArrayList sortedLoggingEntries = new System.Collections.ArrayList();
            foreach (string id in ssel.Keys)
            {
                ModbusChannel chEntry = ssel[id];
                sortedLoggingEntries.Add(chEntry);
            }
            // Row order comes entirely from CompareStringsWithDigits applied to the ModbusChannel
            // objects.
            System.Collections.IComparer compareString = new CompareStringsWithDigits();
            sortedLoggingEntries.Sort(compareString);

            for (int i = 0; i < sortedLoggingEntries.Count; i++)
            {
                ModbusChannel sdce = (ModbusChannel)sortedLoggingEntries[i];
                // Same column order as in btnNew_ItemClick. The in-use value from GetInUse is
                // shown only; TreeListToModbusChannelList does not read it back.
                TreeListNode tln = treeList1.AppendNode(new object[] {
                    sdce.Name,
                    sdce.DeviceID,
                    sdce.Address,
                    GetModbusDataTypeStringValue(sdce.ValueType),
                    sdce.Count,
                    GetModbusFunctionStringValue(sdce.Function),
                    sdce.Factor,
                    sdce.Unit,
                    sdce.GetInUse(),
                    sdce.SPID,
                    sdce.ID
                    }, -1);
            }

            // Layout resumes after all rows are appended, and the refresh then redraws the grid
            // once.
            treeList1.ResumeLayout();
            treeList1.Refresh();


        }

        #endregion


        /// <summary>
        /// Wired to ShowingEditor in InitializeComponent; setting e.Cancel keeps the cell read-only
        /// for this attempt. The check uses the row's current function cell, so it changes as soon
        /// as the function is edited.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            // The sender is treeList1 itself, so the focused column is the cell the user is trying
            // to edit.
            int columnindex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            ModbusFunction function = GetModbusFunctionEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));

            // Functions that write a single coil, register or bit lock the count cell, which keeps
            // its value, for example the 1 set by btnNew.
            bool NumberOfReg1 = function == ModbusFunction.WRITE_SINGLE_COIL ||
                                function == ModbusFunction.WRITE_SINGLE_REGISTER ||
                                function == ModbusFunction.WRITE_ONLY_SINGLE_BIT;


            // Bit-oriented functions lock the data type cell;
            // repositoryItemComboBox1_EditValueChanged has already set it to BIT for these
            // functions.
            bool DatatypeBIT = function == ModbusFunction.READ_WRITE_SINGLE_BIT ||
                                function == ModbusFunction.READ_ONLY_SINGLE_BIT ||
                                function == ModbusFunction.READ_DISCRETE_INPUTS ||
                                function == ModbusFunction.READ_COILS ||
                                function == ModbusFunction.WRITE_SINGLE_COIL ||
                                function == ModbusFunction.WRITE_MULTIPLE_COILS ||
                                function == ModbusFunction.READ_WRITE_SINGLE_COIL ||
                                function == ModbusFunction.READ_WRITE_MULTIPLE_COILS ||
                                function == ModbusFunction.WRITE_ONLY_SINGLE_BIT;


            // Only the count, data type and factor columns are checked; all other columns stay
            // editable for every function.
            if (columnindex == tcNumberOf.AbsoluteIndex)
            {
                if (NumberOfReg1)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnindex == tcDataType.AbsoluteIndex)
            {
                if (DatatypeBIT)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (columnindex == tcFactor.AbsoluteIndex)
            {
                // The factor can be edited only when HelperFunctions.ChannelSupportsFactor accepts
                // the row's current data type.
                ModbusValueTypes vt = GetModbusDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
                if (!HelperFunctions.ChannelSupportsFactor(vt))
                {
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// The help button is set to BarItemVisibility.Never in the designer, and this handler does
        /// nothing.
        /// </summary>
        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }


        /// <summary>
        /// Toolbar item for XML import.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Toolbar item for XML export.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Writes the grid content, built the same way as EditValue but without unallowed names, to
        /// an XML file with XmlSerializer. Nothing happens if the save dialog is cancelled.
        /// </summary>
        private void Export()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog.DefaultExt = "xml";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {

                ModbusChannelList list = new ModbusChannelList();
                TreeListToModbusChannelList(treeList1.Nodes, list);
                TextWriter writer = null;
                try
                {
                    // StreamWriter creates or overwrites the chosen file, so a failed
                    // serialization can leave a partly written file behind.
                    writer = new StreamWriter(saveFileDialog.FileName);
                    XmlSerializer serializer = new XmlSerializer(list.GetType());
                    serializer.Serialize(writer, list);
                }
                catch (Exception exception)
                {
                    // Export shows the full exception text to the user and traces it too; the
                    // finally block closes the writer either way.
                    MsgBoxes.Error(exception.ToString());
                    SimpleTrace.Error("Modbus Channel Editor: Error exporting channels/events." + exception.ToString());
                }
                finally 
                { 
                    if (writer != null) 
                        writer.Close(); 
                }

            }

        }

        /// <summary>
        /// Loads channels from an XML file with XmlSerializer and replaces the grid with them.
        /// Channels whose device ID and address match a loaded channel keep that channel's ID and
        /// SPID; all others get a new SPID and a fresh ID. The grid change does not set _Modified.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            ModbusChannelList list = new ModbusChannelList();
            openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "xml";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The reader is created before the try body can fail further, so the finally
                    // block can close it whatever happens after.
                    reader = new StreamReader(openFileDialog.FileName);
                    XmlSerializer serializer = new XmlSerializer(list.GetType());
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A document with a DOCTYPE makes XmlReader throw, and with no resolver no
                    // external resource is fetched; both failures end in the catch below.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    // The cast fails if the root does not match ModbusChannelList, which is also
                    // traced and ends the import with the grid unchanged.
                    list = (ModbusChannelList)serializer.Deserialize(XmlReader.Create(reader, settings));

                    // IDs restart above the highest ID found in the file or among the loaded
                    // channels. For example IDs 3 and 8 give _NextEntryID = 9 before the matching
                    // step starts handing out new IDs.
                    _NextEntryID = 1;
                    foreach (ModbusChannel loaded in _ModbusChannelEntryList.Values)
                    {
                        if (loaded.ID >= _NextEntryID) _NextEntryID = (int)loaded.ID + 1;
                    }
                    foreach (ModbusChannel mbch in list.Values)
                    {
                        if (mbch.ID >= _NextEntryID) _NextEntryID = (int)mbch.ID + 1;
                        // A factor of 0.0 is replaced with 1.0, so every channel read from the
                        // file has a non-zero factor.
                        if (mbch.Factor == 0.0d) mbch.Factor = 1.0d;
                    }

                    // Matching runs after _NextEntryID has been raised above every ID seen, so
                    // fresh IDs cannot collide with existing or imported ones. Example: loaded
                    // channel device 1, address 100, ID 4, plus _NextEntryID 9; an imported device
                    // 1, address 100 becomes ID 4, and the next two unmatched channels get 9 and
                    // 10.
                    foreach (ModbusChannel mbch in list.Values)
                    {
                        // search for existing channels for the config sets
                        ModbusChannel foundCh = null;
                        foreach (ModbusChannel mbch2 in _ModbusChannelEntryList.Values)
                        {
                            // Only device ID and address are compared; the first loaded channel
                            // that matches wins, and names may differ.
                            if (mbch.DeviceID == mbch2.DeviceID && mbch.Address == mbch2.Address)
                            {
                                foundCh = mbch2;
                                break;
                            }
                        }

                        if (foundCh != null)
                        {
                            mbch.SetSPID(foundCh.GetSPID());
                            // The dictionary keys from the file are left as they are; this does
                            // not matter, because the grid is filled from the values and
                            // TreeListToModbusChannelList re-keys by ID.
                            mbch.ID = foundCh.ID;
                        }
                        else
                        {
                            mbch.SetSPID(new SharedPropertyID());
                            mbch.ID = _NextEntryID;_NextEntryID++;
                        }
                        

                    }
                    // Replaces the previous rows, so channels that are shown but absent from the
                    // file disappear from the grid.
                    ModbusChannelListToTreeList(list, treeList1);

                }
                catch (Exception ex)
                {
                    // Import failures are only traced, with the message but no stack, and the user
                    // sees no dialog.
                    SimpleTrace.Error("Modbus Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    // The reader is closed on both success and failure.
                    if (reader != null)
                        reader.Close();
                }

            }

        }

        /// <summary>
        /// Wired to the data type combo but empty; all checking for that combo happens in
        /// repositoryItemComboBox2_Validating.
        /// </summary>
        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires while the function editor is still open, so the sender's EditValue is the newly
        /// chosen text and the row's function cell still holds the previous one. preFunction is
        /// therefore the new function and pstFunction the old one.
        /// </summary>
        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            string text = Convert.ToString(((ComboBoxEdit)sender).EditValue);

            ModbusFunction preFunction = GetModbusFunctionEnumValue(Convert.ToString(text));
            ModbusFunction pstFunction = GetModbusFunctionEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));


            // Same set of bit-oriented functions as in treeList1_ShowingEditor.
            bool DatatypeBIT = preFunction == ModbusFunction.READ_WRITE_SINGLE_BIT ||
                                preFunction == ModbusFunction.READ_ONLY_SINGLE_BIT ||
                                preFunction == ModbusFunction.READ_DISCRETE_INPUTS ||
                                preFunction == ModbusFunction.READ_COILS ||
                                preFunction == ModbusFunction.WRITE_SINGLE_COIL ||
                                preFunction == ModbusFunction.WRITE_MULTIPLE_COILS ||
                                preFunction == ModbusFunction.READ_WRITE_SINGLE_COIL ||
                                preFunction == ModbusFunction.READ_WRITE_MULTIPLE_COILS ||
                                preFunction == ModbusFunction.WRITE_ONLY_SINGLE_BIT;

            bool DatatypeBIT_Old = pstFunction == ModbusFunction.READ_WRITE_SINGLE_BIT ||
                                    pstFunction == ModbusFunction.READ_ONLY_SINGLE_BIT ||
                                    pstFunction == ModbusFunction.READ_DISCRETE_INPUTS ||
                                    pstFunction == ModbusFunction.READ_COILS ||
                                    pstFunction == ModbusFunction.WRITE_SINGLE_COIL ||
                                    pstFunction == ModbusFunction.WRITE_MULTIPLE_COILS ||
                                    pstFunction == ModbusFunction.READ_WRITE_SINGLE_COIL ||
                                    pstFunction == ModbusFunction.READ_WRITE_MULTIPLE_COILS ||
                                    pstFunction == ModbusFunction.WRITE_ONLY_SINGLE_BIT;

            // A new bit function forces BIT. Leaving a bit function for a non-bit one resets the
            // type to UINT16_AB so BIT does not linger. Between two non-bit functions the type is
            // kept. Example: READ_COILS to WRITE_SINGLE_REGISTER sets UINT16_AB.
            if (DatatypeBIT)
                node.SetValue(tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.BIT));
            else if (DatatypeBIT_Old)
                node.SetValue(tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.UINT16_AB));

            // Reads back the data type cell after any reset above, so the check below sees the
            // value just written.
            ModbusValueTypes cDatatype = GetModbusDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));

            // If the kept type is not allowed for the new function, it falls back to UINT16_AB.
            if (!DataTypeAllowed(preFunction, cDatatype))
            {
                node.SetValue(tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.UINT16_AB));
            }
        }

        /// <summary>
        /// Cancelling Validating keeps the data type editor open until the user picks a type that
        /// DataTypeAllowed accepts for the row's current function.
        /// </summary>
        private void repositoryItemComboBox2_Validating(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            ModbusFunction function = GetModbusFunctionEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
            ModbusValueTypes dataType = GetModbusDataTypeEnumValue(Convert.ToString(((ComboBoxEdit)sender).EditValue));

            if (!DataTypeAllowed(function, dataType))
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Only READ_WRITE_SINGLE_HOLDING_REGISTER and WRITE_SINGLE_REGISTER are restricted, to
        /// types whose numeric enum value lies from BIT to UINT16_BA inclusive. The test therefore
        /// depends on the declaration order of ModbusValueTypes. Every other function accepts any
        /// type.
        /// </summary>
        private bool DataTypeAllowed(ModbusFunction function, ModbusValueTypes dataType)
        {
            bool retVal = true;
            if (function == ModbusFunction.READ_WRITE_SINGLE_HOLDING_REGISTER || function == ModbusFunction.WRITE_SINGLE_REGISTER)
            {
                if ((int)dataType >= (int)ModbusValueTypes.BIT && (int)dataType <= (int)ModbusValueTypes.UINT16_BA)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The CSV import runs only when a file is chosen; the separator is fixed to a semicolon.
        /// </summary>
        private void btnImportCsv_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ImportCsvEcockpit(openFileDialog.FileName, ';');
            }

        }


        /// <summary>
        /// Reads a semicolon-separated export line by line and turns each usable line into a
        /// ModbusChannel: name, data type, count, function and address. Lines that cannot be used
        /// are collected in failedLines. The collected channels then get IDs and SPIDs carried over
        /// by PreserveChannels and replace the grid content.
        /// </summary>
        private void ImportCsvEcockpit(string fileName, char seperatorToUse)
        {
            ModbusChannelList ssel = new ModbusChannelList();

            // isError records that at least one line failed and decides whether the user is
            // offered to save the failed lines.
            bool isError = false;
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Holds the combined result of the TryParse calls for the current line.
            bool noErrors = false;
            List<string> failedLines = new List<string>();



            if (File.Exists(fileName))
            {
                // The whole file is read at once; lines are handled in file order, which matters
                // for the duplicate-address rule below.
                string[] allLines = File.ReadAllLines(fileName);
                List<uint> foundAddresses = new List<uint>();
                foreach (string line in allLines)
                {
                    // Empty lines are skipped without counting as failures; a line of spaces is
                    // not empty and becomes a failed line because it has too few fields.
                    if (string.IsNullOrEmpty(line)) continue; // skip empty


                    try
                    {
                        // A line needs at least nine fields; "a;b" splits into two and is recorded
                        // as failed. Extra fields beyond the ninth are ignored.
                        string[] parts = line.Split(seperatorToUse);
                        if (parts.Length >= 9)
                        {
                            // A non-numeric fourth field skips the line silently. The header line
                            // quoted below has "Channel" there and is dropped this way rather than
                            // reported.
                            if (!int.TryParse(parts[3], out _)) continue; // skip non numeric addresses

                            string name = parts[0];
                            string datatype = parts[1];

                            // The third field must parse as a bool, so only true or false in any
                            // letter case passes; its value is discarded.
                            noErrors = bool.TryParse(parts[2], out _); // dont know what this bool means
                            // &= does not short-circuit, so every TryParse runs and sets its out
                            // variable, to 0 on failure. Fields four to nine must be non-negative
                            // integers, so -1 passes the int check above but fails here.
                            noErrors &= uint.TryParse(parts[3], out uint channel);
                            noErrors &= uint.TryParse(parts[4], out uint bit);
                            noErrors &= uint.TryParse(parts[5], out uint address);
                            noErrors &= uint.TryParse(parts[6], out uint address2);
                            noErrors &= uint.TryParse(parts[7], out uint read);
                            noErrors &= uint.TryParse(parts[8], out uint write);

                            //"Name";"Data Type";"Export to HMI";"Channel";"Bit";"Address";"Address part 2";"R";"W";

                            if (!noErrors)
                            {
                                isError = true;
                                failedLines.Add(line);
                                continue;

                            }

                            // Fields of the new channel that are not set below keep the values
                            // from the ModbusChannel constructor; DeviceID is never set by this
                            // import.
                            ModbusChannel ch = new ModbusChannel();

                            ch.Name = name;

                            // Comparisons are exact and case-sensitive. WORD and arrays of WORD
                            // become UINT16_AB, BOOL becomes BIT and REAL becomes FLOAT32_CD_AB;
                            // any other text keeps the default ValueType.
                            if (datatype == "WORD" || (datatype.StartsWith("ARRAY") && datatype.EndsWith("WORD")))
                            {
                                ch.ValueType = ModbusValueTypes.UINT16_AB;
                            }
                            else if (datatype == "BOOL")
                            {
                                ch.ValueType = ModbusValueTypes.BIT;
                            }
                            else if (datatype == "REAL")
                            {
                                ch.ValueType = ModbusValueTypes.FLOAT32_CD_AB;
                            }

                            // The count of an array is its upper bound plus one: "ARRAY [0..9] OF
                            // WORD" gives the range "0..9", the text after the last ".." is "9",
                            // and the count is 10. A missing bracket or a non-numeric bound throws
                            // inside the try, and the count keeps its default.
                            if (datatype.Contains("ARRAY"))
                            {
                                try
                                {
                                    int start = datatype.IndexOf("[");
                                    int end = datatype.IndexOf("]");
                                    string range = datatype.Substring(start + 1,end-start-1);

                                    start = range.LastIndexOf("..");
                                    string val = range.Substring(start+2, range.Length-start-2);

                                    ch.Count = (ushort) ( ushort.Parse(val)+1);
                                }
                                catch
                                { }
                            }
                            else
                            {
                                // Every non-array type counts as a single element.
                                ch.Count = 1;
                            }


                            // The function comes from the pair of fields four and five. Channel 6
                            // or bit 3 enters this first branch, whatever the other value is, and
                            // inside it only the pairs (6,0), (6,3) and (0,3) set a function. A
                            // pair such as (6,2) therefore keeps the default function and never
                            // reaches the later bit checks.
                            if (channel == 0x6 || bit == 0x3)
                            {
                                // The same three pairs map to register functions for non-bit types
                                // and to single-bit functions for BIT.
                                if (ch.ValueType != ModbusValueTypes.BIT)
                                {
                                    if (channel == 0x6 && bit == 0x0)
                                    {
                                        //0x6 0x0                   16 Bit write
                                        ch.Function = ModbusFunction.WRITE_SINGLE_REGISTER;
                                    }
                                    else if (channel == 0x6 && bit == 0x3)
                                    {
                                        //0x6 0x3                   16 Bit write / read
                                        ch.Function = ModbusFunction.READ_WRITE_SINGLE_HOLDING_REGISTER;
                                    }
                                    else if (channel == 0x0 && bit == 0x3)
                                    {
                                        //0x0 0x3                   16 Bit read
                                        ch.Function = ModbusFunction.READ_HOLDING_REGISTERS;
                                    }

                                }
                                else
                                {
                                    // For BIT channels, the pair (0,3) maps to
                                    // READ_ONLY_SINGLE_HOLDING_BIT.
                                    if (channel == 0x6 && bit == 0x0)
                                    {
                                        //0x6 0x0                   1 Bit write
                                        ch.Function = ModbusFunction.WRITE_ONLY_SINGLE_BIT;
                                    }
                                    else if (channel == 0x6 && bit == 0x3)
                                    {
                                        //0x6 0x3                   1 Bit write / read
                                        ch.Function = ModbusFunction.READ_WRITE_SINGLE_BIT;
                                    }
                                    else if (channel == 0x0 && bit == 0x3)
                                    {
                                        //0x0 0x3                   1 Bit read
                                        ch.Function = ModbusFunction.READ_ONLY_SINGLE_HOLDING_BIT;
                                    }
                                }
                            }
                            else if (channel == 0x5 && bit == 0x1)
                            {
                                //0x5 0x1                   1 Bit write / read
                                ch.Function = ModbusFunction.READ_WRITE_SINGLE_COIL;
                            }
                            else if (channel == 0x5 && bit == 0x0)
                            {
                                //0x5 0x0                   1 Bit write
                                ch.Function = ModbusFunction.WRITE_SINGLE_COIL;
                            }
                            else if (channel == 0x0 && bit == 0x1)
                            {
                                //0x0 0x1                   1 Bit read
                                ch.Function = ModbusFunction.READ_COILS;
                            }
                            else if (channel == 0x10 && bit == 0x1)
                            {
                                //0x10 0x1                  1..n Bit write / read
                                ch.Function = ModbusFunction.READ_WRITE_MULTIPLE_COILS;
                            }
                            else if (channel == 0x10 && bit == 0x0)
                            {
                                //0x10 0x0                  1..n Bit write
                                ch.Function = ModbusFunction.WRITE_MULTIPLE_COILS;
                            }
                            else if (bit == 0x2)
                            {
                                //0x2                       Wort readonly
                                ch.Function = ModbusFunction.READ_DISCRETE_INPUTS; 
                            }
                            else if (bit == 0x4)
                            {
                                //0x4                       Bit readonly
                                ch.Function = ModbusFunction.READ_DISCRETE_INPUTS; 
                            }
                            

                            // With a non-zero bit field the address comes from field seven.
                            // Otherwise a non-zero channel field selects field six, and with both
                            // zero the constructor's address stays. The cast keeps only the low 16
                            // bits.
                            if (bit != 0x0)
                            {
                                ch.Address = (ushort)address2;
                            }
                            else if (channel != 0x0)
                            {
                                ch.Address = (ushort)address;
                            }

                            // Duplicates are detected by address alone: a later line with an
                            // address already used is dropped silently and is not listed as
                            // failed.
                            if (foundAddresses.Contains(ch.Address))
                            {
                                continue;
                            }
                            else
                            { 
                                foundAddresses.Add(ch.Address);
                            }

                            if (ch != null)
                            {
                                // Each accepted line takes the next ID; PreserveChannels may
                                // replace it, but the counter has still advanced.
                                ch.ID = _NextEntryID++;
                                ssel.AddCandidate(ch);
                            }
                            else
                            {
                                isError = true;
                                failedLines.Add(line);
                            }
                        }
                        else
                        {
                            // Lines with fewer than nine fields end up here.
                            isError = true;
                            failedLines.Add(line);
                        }

                    }
                    catch
                    { 
                        // Any exception while handling a line, for example in Substring, marks the
                        // line as failed and moves on to the next.
                        isError = true;
                        failedLines.Add(line);
                    }

                }

                // preserve channels
                PreserveChannels(ssel);

                // The grid is replaced even when some lines failed, so the rows shown before are
                // discarded in favour of whatever was parsed.
                ModbusChannelListToTreeList(ssel, treeList1);

                // The failed lines are written verbatim to a file the user picks; cancelling the
                // save dialog discards them.
                if (isError)
                {
                    MsgBoxes.Error("At leat one possible problem during import. Please select logfile after pressing OK.");

                    SaveFileDialog dlg2 = new SaveFileDialog();
                    if (dlg2.ShowDialog() == DialogResult.OK)
                    {
                        File.WriteAllLines(dlg2.FileName, failedLines);
                    }
                }

            }
            else
            {
                // A missing file only shows a message and leaves the grid unchanged.
                MsgBoxes.Error("File not found.");
            }
        }

        /// <summary>
        /// Gives each newly parsed channel the ID and SPID of a loaded channel with the same name
        /// and address; the first match wins. Unlike Import, which matches on device ID and
        /// address, this compares names, since the CSV import sets no device ID. Channels without a
        /// match keep the fresh ID and carry no SPID from the reference list.
        /// </summary>
        private void PreserveChannels(ModbusChannelList newList)
        {
            int count = 0;
            foreach (ModbusChannel newch in newList.Values)
            {
                foreach (ModbusChannel oldch in _ModbusChannelEntryList.Values)
                {
                    // Name comparison is exact and case-sensitive, so a renamed channel at the
                    // same address counts as new.
                    if (newch.Name ==  oldch.Name && newch.Address == oldch.Address) // erkennt besser wenn kanaele verschoben wurden.
                    {
                        // Copying the old ID keeps this channel under the same key when EditValue
                        // later rebuilds the list by ID.
                        newch.ID = oldch.ID;
                        newch.SetSPID(oldch.SPID);
                        break;
                    }
                }
            }
        }
    }
}
