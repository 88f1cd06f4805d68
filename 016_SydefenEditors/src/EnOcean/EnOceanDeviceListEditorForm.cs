/*
 * A DevExpress dialog that edits a list of EnOcean devices as rows in a tree list. Assigning
 * EditValue stores clones of the devices in _EntryList, files each device's function groups by
 * device id and seeds the counter for new entry IDs, then draws one sorted root row per device.
 * Reading EditValue builds a new list from those rows and reattaches the stored function groups by
 * device id. Import reads the device list and profiles from a Digital Concepts gateway and
 * rebuilds the rows. Rows that match by device id keep their entry ID and shared property ID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Editors.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.EnOcean;
using Sydefen.Definitions.EnOcean.DigitalConcepts;
using Sydefen.Definitions.IDs;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Text.RegularExpressions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Net;

namespace Sydefen.Editors.EnOcean {
    using Driver = Sydefen.Definitions.EnOcean.Driver; // the enum, not the namespace Sydefen.Driver this assembly also holds
    public class EnOceanDeviceListEditorForm : DevExpress.XtraEditors.XtraForm {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem bbImport;
        private DevExpress.XtraBars.BarButtonItem bbHelp;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem bbItemDown;
        private DevExpress.XtraBars.BarButtonItem bbItemUp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcEep;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditEep;

        /// <summary>
        /// Entry ID for the next new device. The EditValue setter raises it to the highest numeric
        /// key and then adds one. Import hands out values from it and advances it after each use.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Connection settings taken from the assigned list. The getter passes them back as they
        /// are, and Import needs them to pick the driver and reach the gateway.
        /// </summary>
        private ConnectionConfig _Connection;
        private bool _Modified;
        /// <summary>
        /// Copied from the assigned list and handed back by the getter in a fresh StringList.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        private Dictionary<string, string> _Mibs = new Dictionary<string, string>();
        /// <summary>
        /// Devices most recently loaded: clones from the setter, or the list Import built. The
        /// getter reads the rows, not this list.
        /// </summary>
        private EnOceanDeviceList _EntryList = new EnOceanDeviceList();
        /// <summary>
        /// Function groups keyed by EnOcean device id rather than by entry ID. Devices that share a
        /// device id therefore share one list.
        /// </summary>
        private Dictionary<string, List<FunctionGroup>> _FunctionGroupsOfDevices = new Dictionary<string, List<FunctionGroup>>();

        public EnOceanDeviceListEditorForm() {
            InitializeComponent();
        }


        //  Der Editor wird geöffnet oder er soll seinen Inhalt zurückgeben
        // ================================================================
        public EnOceanDeviceList EditValue {
            // Starts from an empty list each time. Only root rows that convert cleanly are
            // included, and function groups come from _FunctionGroupsOfDevices because the rows
            // hold no groups.
            get {
                EnOceanDeviceList ssel = new EnOceanDeviceList();
                ssel.Connection = _Connection;
                TreeListToEnOceanDeviceList(this.treeList1.Nodes, ssel);
                foreach (EnOceanDevice dev in ssel.Values) {
                    if (_FunctionGroupsOfDevices.ContainsKey(dev.EnOceanDeviceId)) {
                        foreach (FunctionGroup fg in _FunctionGroupsOfDevices[dev.EnOceanDeviceId]) {
                            dev.FunctionGroups.Add(fg);
                        }
                    }
                }
                // A new StringList is built so the caller never holds the form's own
                // _UnallowedNames instance.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null) {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }
                return ssel;
            }
            set {
                if (value != null) {
                    _Connection = value.Connection;
                    _EntryList.Clear();
                    foreach (string id in value.Keys) {
                        // The form stores what Clone returns, so row edits touch those objects and
                        // not the ones in value.
                        _EntryList.Add(id, (EnOceanDevice)value[id].Clone());
                        int iID = Convert.ToInt32(id);
                        if (iID > _NextEntryID) {
                            _NextEntryID = iID;
                        }
                    }
                    // Groups come from value's own devices, not the clones. Two devices with the
                    // same EnOceanDeviceId pool their groups under one key.
                    foreach (EnOceanDevice dev in value.Values) {
                        if (!_FunctionGroupsOfDevices.ContainsKey(dev.EnOceanDeviceId)) {
                            _FunctionGroupsOfDevices.Add(dev.EnOceanDeviceId, new List<FunctionGroup>());
                        }
                        foreach (FunctionGroup fg in dev.FunctionGroups) {
                            _FunctionGroupsOfDevices[dev.EnOceanDeviceId].Add(fg);
                        }
                    }
                    // Runs once after the loop, so the next new entry gets one more than the
                    // largest existing key. With no keys it just adds one to the current counter.
                    _NextEntryID++;
                    EnOceanDevicesToTreeList(_EntryList, this.treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null) {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Column order here is name, device id, EEP, in-use, SPID, ID. The object array in
        /// EnOceanDevicesToTreeList must follow the same order, because rows are read back by each
        /// column's AbsoluteIndex.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnOceanDeviceListEditorForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcEep = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditEep = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemDown = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemUp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEep)).BeginInit();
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
            this.tcEep,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemTextEditEep});
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Friendly Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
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
            // 
            // repositoryItemSpinEditDeviceId
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
            this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
            // 
            // tcEep
            // 
            resources.ApplyResources(this.tcEep, "tcEep");
            this.tcEep.FieldName = "EEP";
            this.tcEep.Name = "tcEep";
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
            // repositoryItemTextEditEep
            // 
            resources.ApplyResources(this.repositoryItemTextEditEep, "repositoryItemTextEditEep");
            this.repositoryItemTextEditEep.Name = "repositoryItemTextEditEep";
            this.repositoryItemTextEditEep.ReadOnly = true;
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
            this.bbImport,
            this.bbHelp,
            this.barButtonItem1,
            this.bbItemDown,
            this.bbItemUp,
            this.barButtonItem2,
            this.barButtonItem3});
            this.barManager1.MaxItemId = 12;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bbImport
            // 
            resources.ApplyResources(this.bbImport, "bbImport");
            this.bbImport.Id = 3;
            this.bbImport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbImport.ImageOptions.Image")));
            this.bbImport.Name = "bbImport";
            this.bbImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbImport_ItemClick);
            // 
            // bbHelp
            // 
            resources.ApplyResources(this.bbHelp, "bbHelp");
            this.bbHelp.Id = 4;
            this.bbHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbHelp.ImageOptions.Image")));
            this.bbHelp.Name = "bbHelp";
            this.bbHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 11;
            this.barButtonItem3.Name = "barButtonItem3";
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // bbItemDown
            // 
            resources.ApplyResources(this.bbItemDown, "bbItemDown");
            this.bbItemDown.Id = 7;
            this.bbItemDown.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbDown_Glyph;
            this.bbItemDown.Name = "bbItemDown";
            // 
            // bbItemUp
            // 
            resources.ApplyResources(this.bbItemUp, "bbItemUp");
            this.bbItemUp.Id = 8;
            this.bbItemUp.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbUp_Glyph;
            this.bbItemUp.Name = "bbItemUp";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 10;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // EnOceanDeviceListEditorForm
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
            this.Name = "EnOceanDeviceListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Normalises a typed name before it is accepted. It lower-cases the text, turns spaces and
        /// underscores into hyphens and spells German umlauts and ß as two letters. It then rejects
        /// the edit if any character falls outside digits, a-z, '^' and '-'. For example, "Küche
        /// Licht" becomes "kueche-licht", while "Lamp#1" becomes "lamp#1" and is refused because of
        /// '#'.
        /// </summary>
        private void repItemTextEditName_EditValueChanging(object sender, ChangingEventArgs e) {
            TextEdit te = (TextEdit)sender;

            // A null NewValue makes s null, and the ToLower call on the next line then throws.
            string s = (string)e.NewValue;

            // Lower-casing comes first so an upper-case umlaut is also caught. For example, "Ü"
            // becomes "ü" and then "ue".
            s = s.ToLower();
            s = s.Replace(" ", "-");
            s = s.Replace("_", "-");
            s = s.Replace("ü", "ue");
            s = s.Replace("ä", "ae");
            s = s.Replace("ö", "oe");
            s = s.Replace("ß", "ss");

            // Inside the class, the second '^' and the trailing '-' are literal characters, so
            // both are allowed.
            Regex r = new Regex("[^0-9a-z^-]");
            MatchCollection mc = r.Matches(s);
            if (mc.Count > 0) {
                e.Cancel = true;
                return;
            }
                        
            // NewValue is replaced only when normalising changed the text.
            if (!s.Equals(e.NewValue)) {
                e.NewValue = s;
            }
        }

        /// <summary>
        /// Walks only the given nodes and not their children. Text cells go through
        /// Convert.ToString, so a null cell becomes an empty string. SPID and ID are unboxed
        /// directly, so a cell of another type throws; that row is logged and left out. Name is
        /// built as friendly id plus device id, e.g. "lamp" and "12" give "lamp (12)".
        /// </summary>
        public void TreeListToEnOceanDeviceList(TreeListNodes nodes, EnOceanDeviceList ssel) {
            foreach (TreeListNode node in nodes) {
                EnOceanDevice actor = new EnOceanDevice();
                try {
                    actor.EnOceanDeviceFriendlyId = Convert.ToString(node.GetValue(tcName.AbsoluteIndex));
                    actor.EnOceanDeviceId = Convert.ToString(node.GetValue(tcDeviceId.AbsoluteIndex));
                    actor.Eep = Convert.ToString(node.GetValue(tcEep.AbsoluteIndex));
                    actor.Name = actor.EnOceanDeviceFriendlyId + " ("+actor.EnOceanDeviceId+")";
                    actor.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    actor.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    ssel.Add(actor.ID.ToString(), actor);
                } catch (Exception exp) {
                    SimpleTrace.Error(exp.ToString());
                }
            }
        }

        /// <summary>
        /// rekursiv
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="ssel"></param>
        private void AddTreenodeToDeviceList(TreeListNodes nodes, EnOceanDeviceList ssel) {
            // Adds each node and then its children depth-first, in the order they appear. An
            // exception on a node skips that node and its whole subtree.
            foreach (TreeListNode node in nodes) {
                try {
                    EnOceanDevice dev = GetEnOceanDeviceFromTreeListNode(node);
                    ssel.Add(dev.ID.ToString(), dev);
                    AddTreenodeToDeviceList(node.Nodes, ssel);
                } catch (Exception exp) {
                    SimpleTrace.Error(exp.ToString());
                }
            }
        }

        /// <summary>
        /// Unlike TreeListToEnOceanDeviceList, Name here is the bare name cell, and the friendly id
        /// and EEP are not filled. The string cast throws if the name cell holds any other type.
        /// </summary>
        private EnOceanDevice GetEnOceanDeviceFromTreeListNode(TreeListNode treeListNode) {
            Definitions.EnOcean.EnOceanDevice actor = new Definitions.EnOcean.EnOceanDevice();
            string s = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
            if (s != null) {
                actor.Name = s;
            }
            actor.EnOceanDeviceId = Convert.ToString(treeListNode.GetValue(tcDeviceId.AbsoluteIndex));
            actor.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
            actor.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
            return actor;
        }

        /// <summary>
        /// Clears the rows, sorts the devices with CompareStringsWithDigits and appends each one as
        /// a root row (parent -1). The values go in the same order as the designer's columns.
        /// </summary>
        public void EnOceanDevicesToTreeList(EnOceanDeviceList ssel, DevExpress.XtraTreeList.TreeList tl) {
            treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList ar = new ArrayList();
            foreach (string id in ssel.Keys) {
                EnOceanDevice pool = ssel[id];
                ar.Add(pool);
            }

            IComparer myComparer = new CompareStringsWithDigits();
            ar.Sort(myComparer);

            for (int i = 0; i < ar.Count; i++) {
                EnOceanDevice actor = (EnOceanDevice)ar[i];
                treeList1.AppendNode(new object[] {
                    actor.EnOceanDeviceFriendlyId,
                    actor.EnOceanDeviceId,
                    actor.Eep,
                    actor.GetInUse(),
                    actor.SPID,
                    actor.ID
                }, -1);
            }
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();

        }

        //  Der Editor wird geschlossen
        // =============================
        private void btnCancel_Click(object sender, System.EventArgs e) {

            // When _Modified is set, the CheckYesNo answer picks the result: Yes closes with
            // Cancel and any other answer with OK. Any exception is shown to the user and logged.
            try {
                if (_Modified) {
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes) {
                        this.DialogResult = DialogResult.Cancel;
                    } else {
                        this.DialogResult = DialogResult.OK;
                    }
                } else {
                    this.DialogResult = DialogResult.Cancel;
                }
            } catch (Exception exp) {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Liest die Gateway-Konfiguration aus dem Digital Concepts Interface und schreibt die Geräte-Liste in die Liste
        /// </summary>
        private void Import() {

            // The current rows are read before contacting the gateway so their entry IDs and SPIDs
            // can be matched later. _Connection must already be set through EditValue.
            EnOceanDeviceList oldDevices = new Definitions.EnOcean.EnOceanDeviceList();
            EnOceanDeviceList newDevices = new Definitions.EnOcean.EnOceanDeviceList();
            TreeListToEnOceanDeviceList(this.treeList1.Nodes, oldDevices);

            if (_Connection.Driver == Driver.DigitalConcepts) {

                // Für eine existierende Konfigurationsdatei erhält man das Admin-Kennwort möglicherweise aus den 
                // Firmware-Einstellungen oder es steht im Handbuch.
                FormAdminPassword pwd = new FormAdminPassword();
                if (pwd.ShowDialog() == DialogResult.OK) {

                    // User "admin" and the entered password are set on the clone, not on
                    // _Connection itself.
                    ConnectionConfig c = (ConnectionConfig)_Connection.Clone();
                    c.DigitalConceptsUser = "admin";
                    c.DigitalConceptsPassword = pwd.Password;

                    ComponentUtils.EnOcean.DigitalConcepts.DigitalConceptsWrapper w = new ComponentUtils.EnOcean.DigitalConcepts.DigitalConceptsWrapper(c);
                    string s;
                    HttpStatusCode hsc;
                    // Each step runs only if the one before succeeded. s carries the wrapper's
                    // message, which the error boxes below show.
                    if (w.Init(out s, out hsc)) {
                        DigitalConceptsJsonDevices devices = default(DigitalConceptsJsonDevices);
                        if (w.GetDevices(ref devices, ref s, ref hsc)) {
                            if (devices.devices != null) {

                                // die Profile zu den Geräten holen
                                this._FunctionGroupsOfDevices = new Dictionary<string, List<FunctionGroup>>();

                                foreach (Device dev in devices.devices) {
                                    EnOceanDevice ed = new EnOceanDevice();
                                    ed.SetSPID(new SharedPropertyID());
                                    // -1 marks a device that has not yet been matched to an
                                    // existing row.
                                    ed.ID = -1;
                                    ed.Name = dev.friendlyId + " (" + dev.deviceId + ")";
                                    ed.EnOceanDeviceFriendlyId = dev.friendlyId;
                                    ed.EnOceanDeviceId = dev.deviceId;

                                    // Only the first EEP the gateway reports is used. The
                                    // profile's EEP fills in only when Eep is "" and the profile
                                    // gives a non-empty value.
                                    if (dev.eeps.Count > 0) {
                                        ed.Eep = dev.eeps[0].eep;
                                    }

                                    DigitalConceptsJsonProfile devProfile = default(DigitalConceptsJsonProfile);
                                    if (w.GetProfile(dev.deviceId, ref devProfile, ref s, ref hsc)) {
                                        if (ed.Eep == "" && !string.IsNullOrEmpty(devProfile.profile.eep)) {
                                            ed.Eep = devProfile.profile.eep;
                                        }

                                        // A second gateway device with the same device id makes
                                        // Add throw, and neither Import nor its callers catch
                                        // that.
                                        this._FunctionGroupsOfDevices.Add(ed.EnOceanDeviceId, new List<FunctionGroup>());
                                        foreach (FunctionGroup pg in devProfile.profile.functionGroups) {
                                            ed.FunctionGroups.Add(pg);
                                            this._FunctionGroupsOfDevices[ed.EnOceanDeviceId].Add(pg);
                                        }

                                    }

                                    // Gibt es diesen Eintrag schon?
                                    foreach (EnOceanDevice e in oldDevices.Values) {
                                        if (e.EnOceanDeviceId == ed.EnOceanDeviceId) {
                                            ed.ID = e.ID;
                                            ed.SetSPID(e.GetSPID());
                                            break;
                                        }
                                    }

                                    // Neuen Eintrag in die Tabelle heben
                                    if (ed.ID == -1) {
                                        ed.ID = _NextEntryID++;
                                    }
                                    newDevices.AddCandidate(ed);
                                }



                                _EntryList = newDevices;   // die Kandidaten mit neuen ID-Nummern werden eingelesen

                                // neue Daten in einer leere Liste anzeigen
                                this.treeList1.Nodes.Clear();
                                EnOceanDevicesToTreeList(newDevices, this.treeList1);
                            } else {
                                MsgBoxes.Error("No devices returned from gateway: " + s);
                            }
                        } else {
                            MsgBoxes.Error("Error reading devices. Please check connection settings: " + s);
                        }
                    } else {
                        MsgBoxes.Error("Error initializing connection. Please check connection settings: " + s);
                    }
                }
            } else {
                MsgBoxes.Error("No driver selected. Please check connection settings.");
            }
        }

        /// <summary>
        /// PostEditor commits any open cell edit before the focused row is removed.
        /// </summary>
        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                treeList1.PostEditor();
                if (treeList1.FocusedNode != null) {
                    treeList1.DeleteNode(treeList1.FocusedNode);
                }
            } catch (Exception exp) {
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            this.Import();
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e) {
            TreeListNode node = this.treeList1.FocusedNode;
            int focusedColumn = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

        }

        private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e) {

        }

        /// <summary>
        /// Collects each distinct name cell in breadth-first order. A null name appears at most
        /// once.
        /// </summary>
        private List<string> GetAllNodeNames() {
            List<TreeListNode> nodes = FlattenBreath(treeList1);
            List<string> friendlyNames = new List<string>();
            foreach (TreeListNode node in nodes) {
                string actorFriendlyName = (string)node.GetValue(tcName.AbsoluteIndex);
                if (!friendlyNames.Contains(actorFriendlyName)) {
                    friendlyNames.Add(actorFriendlyName);
                }
            }
            return friendlyNames;
        }

        /// <summary>
        /// The check is exact and case-sensitive. It covers the stored value of every row,
        /// including the row being edited.
        /// </summary>
        private void repItemTextEditName_Validating(object sender, CancelEventArgs e) {
            TextEdit te = (TextEdit)sender;
            List<string> friendlyNames = this.GetAllNodeNames();
            if (friendlyNames.Contains(te.Text)) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gibt eine Liste aller Knoten eines Baums sortiert nach der Entfernung zur Stammwurzel zurück.
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        public static List<DevExpress.XtraTreeList.Nodes.TreeListNode> FlattenBreath(TreeList tree) {
            List<TreeListNode> result = new List<TreeListNode>();
            Queue<TreeListNode> queue = new Queue<TreeListNode>();
            foreach (TreeListNode node in tree.Nodes) {
                queue.Enqueue(node);
            }
            while (queue.Count > 0) {
                TreeListNode node = queue.Dequeue();
                if (node != null) {
                    result.Add(node);
                    if (node.Nodes != null && node.Nodes.Count > 0) {
                        foreach (TreeListNode subNode in node.Nodes) {
                            queue.Enqueue(subNode);
                        }
                    }
                }
            }
            return result;
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e) {
            this.Import();
        }

        /// <summary>
        /// Removes all rows and _EntryList, but _FunctionGroupsOfDevices keeps its entries. The
        /// getter then returns an empty device list.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e) {
            this.treeList1.Nodes.Clear();
            _EntryList.Clear();
        }
    }
}
