/*
 * Edits a list of devices in a tree list inside a modal dialog. Setting EditValue clones each
 * incoming device into _EntryList, seeds _NextEntryID from the highest numeric key and fills the
 * tree. Reading EditValue rebuilds a fresh list from the tree rows, because the tree, not
 * _EntryList, holds the edited state. Import reads a semicolon-separated file and keeps Name and
 * ID for rows whose MAC address already appears in the tree. Every tree value is read and written
 * by column AbsoluteIndex, so the column order set in InitializeComponent and the array order in
 * FrogBlueDevicesToTreeList must stay in step.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using Dart.Snmp;

namespace Sydefen.Editors.FrogBlue
{
    public class FrogBlueDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// ID handed to the next imported device whose MAC address is not already in the tree; the
        /// EditValue setter raises it to one above the highest key, and Import post-increments it.
        /// </summary>
        private int _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private SnmpVersion _Version;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private Definitions.FrogBlue.ConnectionConfig _Connection;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRoom;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumber;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInternalName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNetworkAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMAC;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsShutter;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

        private string _StructureJson;

        /// <summary>
        /// Decides whether btnCancel_Click asks a question before closing or cancels straight away.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Names passed through unchanged: copied in by the setter and copied into a new list by
        /// the getter.
        /// </summary>
        private Definitions.Common.StringList _UnallowedNames = new Definitions.Common.StringList();
        private Dictionary<string, string> _Mibs = new Dictionary<string, string>();
        /// <summary>
        /// Holds clones of the incoming devices; the getter does not read it and builds its result
        /// from the tree instead.
        /// </summary>
        private Definitions.FrogBlue.FrogBlueDeviceList _EntryList = new Definitions.FrogBlue.FrogBlueDeviceList();

        public FrogBlueDeviceListEditorForm()
        {
            InitializeComponent();
        }

        // Construct a new object from the list and return it back.
        public Definitions.FrogBlue.FrogBlueDeviceList EditValue
        {
            // Builds a new list on every call, so later changes to the returned list do not reach
            // the tree.
            get
            {
                Definitions.FrogBlue.FrogBlueDeviceList list = new Definitions.FrogBlue.FrogBlueDeviceList();
                list.Connection = _Connection;
                TreeListToFrogBlueDeviceList(treeList1.Nodes, list);
                list.UnallowedNames = new Definitions.Common.StringList();
                if (_UnallowedNames != null)
                {
                    list.UnallowedNames.AddRange(_UnallowedNames);
                }

                return list;
            }
            set
            {
                // A null value leaves the tree, the connection and the names exactly as they were.
                if (value != null)
                {
                    _Connection = value.Connection;

                    _EntryList.Clear();
                    _EntryList.Connection = value.Connection;

                    foreach (string key in value.Keys)
                    {
                        // Cloning keeps edits made in the form from reaching the caller's device
                        // objects.
                        _EntryList.Add(key, (Definitions.FrogBlue.FrogBlueDevice)value[key].Clone());

                        // Keys must be integer strings, or Convert.ToInt32 throws; _NextEntryID is
                        // not reset first, so it only grows across repeated sets.
                        int number = System.Convert.ToInt32(key);
                        if (number > _NextEntryID)
                        {
                            _NextEntryID = number;
                        }
                    }

                    // With keys "3" and "7" and a starting value of 0, the loop leaves 7 and this
                    // makes it 8; with no keys it becomes 1.
                    _NextEntryID++;
                    FrogBlueDevicesToTreeList(_EntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        /// <summary>
        /// Columns are added in the order tcName, tcNumber, tcInternalName, tcRoom, tcType,
        /// tcIsShutter, tcNetworkAddress, tcMAC, tcInUse, tcSPID, tlcID, and that order gives each
        /// column the AbsoluteIndex used by GetValue and AppendNode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrogBlueDeviceListEditorForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInternalName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcRoom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcNetworkAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcMAC = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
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
            this.tcIsShutter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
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
            this.tcNumber,
            this.tcInternalName,
            this.tcRoom,
            this.tcType,
            this.tcIsShutter,
            this.tcNetworkAddress,
            this.tcMAC,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemCheckEdit1});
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
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
            // 
            // tcNumber
            // 
            resources.ApplyResources(this.tcNumber, "tcNumber");
            this.tcNumber.FieldName = "Number";
            this.tcNumber.Name = "tcNumber";
            this.tcNumber.OptionsColumn.AllowEdit = false;
            this.tcNumber.OptionsColumn.ReadOnly = true;
            // 
            // tcInternalName
            // 
            resources.ApplyResources(this.tcInternalName, "tcInternalName");
            this.tcInternalName.FieldName = "Internal name";
            this.tcInternalName.Name = "tcInternalName";
            this.tcInternalName.OptionsColumn.AllowEdit = false;
            this.tcInternalName.OptionsColumn.ReadOnly = true;
            // 
            // tcRoom
            // 
            resources.ApplyResources(this.tcRoom, "tcRoom");
            this.tcRoom.FieldName = "Room";
            this.tcRoom.Name = "tcRoom";
            this.tcRoom.OptionsColumn.AllowEdit = false;
            this.tcRoom.OptionsColumn.ReadOnly = true;
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowEdit = false;
            this.tcType.OptionsColumn.ReadOnly = true;
            // 
            // tcNetworkAddress
            // 
            resources.ApplyResources(this.tcNetworkAddress, "tcNetworkAddress");
            this.tcNetworkAddress.FieldName = "Address";
            this.tcNetworkAddress.Name = "tcNetworkAddress";
            this.tcNetworkAddress.OptionsColumn.AllowEdit = false;
            this.tcNetworkAddress.OptionsColumn.ReadOnly = true;
            // 
            // tcMAC
            // 
            resources.ApplyResources(this.tcMAC, "tcMAC");
            this.tcMAC.FieldName = "MAC";
            this.tcMAC.Name = "tcMAC";
            this.tcMAC.OptionsColumn.AllowEdit = false;
            this.tcMAC.OptionsColumn.ReadOnly = true;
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
            this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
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
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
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
            // tcIsShutter
            // 
            resources.ApplyResources(this.tcIsShutter, "tcIsShutter");
            this.tcIsShutter.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcIsShutter.FieldName = "Is Shutter";
            this.tcIsShutter.Name = "tcIsShutter";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // FrogBlueDeviceListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrogBlueDeviceListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Normalizes a typed name before it is accepted. For example "Küche 1" becomes "kueche-1"
        /// and is kept, while "a.b" still holds '.', so the change is cancelled and the old text
        /// stays.
        /// </summary>
        private void repItemTextEditName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = (DevExpress.XtraEditors.TextEdit)sender;
            string tempValue = (string)e.NewValue;

            // Leerzeichen ersetzen
            tempValue = tempValue.ToLower();
            // Lowercasing runs first, so "Ü" becomes "ü" and is then caught by the umlaut
            // replacements.
            tempValue = tempValue.Replace(" ", "-");
            tempValue = tempValue.Replace("_", "-");

            // Umlaute ersetzen (für die Regexp)
            tempValue = tempValue.Replace("ü", "ue");
            tempValue = tempValue.Replace("ä", "ae");
            tempValue = tempValue.Replace("ö", "oe");
            tempValue = tempValue.Replace("ß", "ss");

            // Unerlaubte Zeichen filtern
            Regex objAlphaPattern = new Regex("[^0-9a-z^-]");
            // The character class lets through digits, lowercase letters, '-' and '^'; any other
            // character left after the replacements is a match.
            MatchCollection matches = objAlphaPattern.Matches(tempValue);
            if (matches.Count > 0)
            {
                e.Cancel = true;
                return;
            }

            // The new value is written back only when normalization changed it.
            if (!tempValue.Equals(e.NewValue))
            {
                e.NewValue = tempValue;
            }
        }

        // nodeEntry und ssel ohne Referenzen auf die Objekte im DataSource übergeben.
        public void TreeListToFrogBlueDeviceList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Definitions.FrogBlue.FrogBlueDeviceList ssel)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nodeEntry in nodes)
            {
                Definitions.FrogBlue.FrogBlueDevice sse = new Definitions.FrogBlue.FrogBlueDevice();
                try
                {
                    string name = (string)nodeEntry.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        sse.Name = name;
                    }
                    // Direct casts need a stored SharedPropertyID and a boxed int; unlike the
                    // Convert calls, they do not tolerate a null cell.
                    sse.SPID = (Definitions.IDs.SharedPropertyID)nodeEntry.GetValue(tcSPID.AbsoluteIndex);
                    sse.ID = (int)nodeEntry.GetValue(tlcID.AbsoluteIndex);
                    // Overwrites the name set above; Convert.ToString turns a null cell into an
                    // empty string.
                    sse.Name = System.Convert.ToString(nodeEntry.GetValue(tcName.AbsoluteIndex));
                    // Convert.ToInt32 and Convert.ToBoolean turn a null cell into 0 and false.
                    sse.Number = Convert.ToInt32(nodeEntry.GetValue(tcNumber.AbsoluteIndex));
                    sse.InternalName = System.Convert.ToString(nodeEntry.GetValue(tcInternalName.AbsoluteIndex));
                    sse.Room = System.Convert.ToString(nodeEntry.GetValue(tcRoom.AbsoluteIndex));
                    sse.Type = System.Convert.ToString(nodeEntry.GetValue(tcType.AbsoluteIndex));
                    sse.NetworkAddress = System.Convert.ToString(nodeEntry.GetValue(tcNetworkAddress.AbsoluteIndex));
                    sse.MacAddress = System.Convert.ToString(nodeEntry.GetValue(tcMAC.AbsoluteIndex));
                    sse.IsShutter = System.Convert.ToBoolean(nodeEntry.GetValue(tcIsShutter.AbsoluteIndex));

                    // Keyed by the ID as a string, which matches the integer keys the EditValue
                    // setter parses.
                    ssel.Add(sse.ID.ToString(), sse);
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Always rebuilds treeList1, whatever tree list is passed in. Devices are copied into an
        /// ArrayList, sorted with CompareStringsWithDigits and appended as root rows (parent -1).
        /// </summary>
        public void FrogBlueDevicesToTreeList(Sydefen.Definitions.FrogBlue.FrogBlueDeviceList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            this.treeList1.Nodes.Clear();

            this.treeList1.SuspendLayout();

            ArrayList list = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                Definitions.FrogBlue.FrogBlueDevice element = (Definitions.FrogBlue.FrogBlueDevice)ssel[key];
                list.Add(element);
            }

            IComparer compare = new Utils.Sorting.CompareStringsWithDigits();
            list.Sort(compare);

            for (int i = 0; i < list.Count; i++)
            {
                Definitions.FrogBlue.FrogBlueDevice sse = (Definitions.FrogBlue.FrogBlueDevice)list[i];
                // The array order must match the column order, because each value lands in the
                // column with the same index.
                this.treeList1.AppendNode(new object[] { sse.Name, sse.Number, sse.InternalName, sse.Room, sse.Type, sse.IsShutter, sse.NetworkAddress, sse.MacAddress,
                    sse.GetInUse(), sse.SPID, sse.ID}, -1);
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Without changes the dialog cancels. With changes, Yes cancels and any other answer
        /// closes with OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult dr = Utils.DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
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
                Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Replaces the tree with the devices read from the chosen file. Any error while reading
        /// the file is swallowed, and the tree stays as it was.
        /// </summary>
        private void Import()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    List<string> allLines = new List<string>(System.IO.File.ReadAllLines(ofd.FileName));
                    Definitions.FrogBlue.FrogBlueDeviceList importList = new Definitions.FrogBlue.FrogBlueDeviceList();

                    Definitions.FrogBlue.FrogBlueDeviceList oldList = new Definitions.FrogBlue.FrogBlueDeviceList();
                    // Snapshot of the current rows, used only to look up existing names and IDs by
                    // MAC address.
                    TreeListToFrogBlueDeviceList(treeList1.Nodes, oldList);

                    Dictionary<string, Definitions.FrogBlue.FrogBlueDevice> foundDict = new Dictionary<string, Definitions.FrogBlue.FrogBlueDevice>();
                    foreach (Definitions.FrogBlue.FrogBlueDevice item in oldList.Values)
                    {
                        // If several rows share a MAC address, the first one wins; an empty MAC is
                        // a valid key here because Convert.ToString never returns null.
                        if (!foundDict.ContainsKey(item.MacAddress))
                        {
                            foundDict.Add(item.MacAddress, item);
                        }
                    }

                    bool first = true;
                    foreach (string line in allLines)
                    {
                        // The first line of the file is skipped as a header.
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            try
                            {
                                string[] parts = line.Split(';');
                                // Lines with fewer than eight fields are ignored, although only
                                // the first six are read; a line that throws is skipped silently.
                                if (parts.Length >= 8)
                                {
                                    Definitions.FrogBlue.FrogBlueDevice dev = new Definitions.FrogBlue.FrogBlueDevice();
                                    int number = 0;
                                    // A non-numeric first field leaves Number at its default.
                                    if (int.TryParse(parts[0], out number))
                                    {
                                        dev.Number = number;
                                    }
                                    dev.Type = parts[1];
                                    dev.InternalName = parts[2];
                                    dev.Room = parts[3];
                                    dev.NetworkAddress = parts[4];
                                    dev.MacAddress = parts[5];

                                    // A known MAC address keeps the name and ID it had in the
                                    // tree, so a re-import does not renumber existing devices.
                                    if (foundDict.ContainsKey(dev.MacAddress))
                                    {
                                        dev.Name = foundDict[dev.MacAddress].Name;
                                        dev.ID = foundDict[dev.MacAddress].ID;
                                    }
                                    else
                                    {
                                        // A new device is named after its internal name, or after
                                        // its MAC address when the internal name is empty.
                                        if (dev.InternalName != "")
                                        {
                                            dev.Name = dev.InternalName;
                                        }
                                        else
                                        {
                                            dev.Name = dev.MacAddress;

                                        }
                                        // Post-increment: with _NextEntryID at 8 the device gets
                                        // ID 8 and the field becomes 9.
                                        dev.ID = _NextEntryID++;
                                    }

                                    importList.AddCandidate(dev);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                    // Only the imported devices are shown afterwards; tree rows whose MAC address
                    // is not in the file are dropped.
                    FrogBlueDevicesToTreeList(importList, treeList1);
                }
                catch
                {

                }
            }
        }

        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit before the focused row is removed.
                treeList1.PostEditor();
                if (treeList1.FocusedNode != null)
                {
                    treeList1.DeleteNode(treeList1.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Leaves e.Cancel untouched, so each column that allows editing opens its editor.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            int index = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        /// <summary>
        /// Collects distinct names from every level of the tree in breadth-first order, keeping the
        /// first occurrence of each.
        /// </summary>
        private List<string> GetAllNodeNames()
        {
            List<DevExpress.XtraTreeList.Nodes.TreeListNode> flatList = FlattenBreath(this.treeList1);
            List<string> names = new List<string>();
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in flatList)
            {
                string name = (string)node.GetValue(tcName.AbsoluteIndex);
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// Never sets e.Cancel, so every name passes validation.
        /// </summary>
        private void repItemTextEditName_Validating(object sender, CancelEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = (DevExpress.XtraEditors.TextEdit)sender;
        }

        /// <summary>
        /// Breadth-first walk: all roots first, then their children level by level. Roots A and B,
        /// where A has child A1, give A, B, A1.
        /// </summary>
        public static List<DevExpress.XtraTreeList.Nodes.TreeListNode> FlattenBreath(DevExpress.XtraTreeList.TreeList tree)
        {
            List<DevExpress.XtraTreeList.Nodes.TreeListNode> result = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
            Queue<DevExpress.XtraTreeList.Nodes.TreeListNode> queue = new Queue<DevExpress.XtraTreeList.Nodes.TreeListNode>();

            //добавляем изначальные единицы в очередь
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode root in tree.Nodes)
            {
                queue.Enqueue(root);
            }

            //начинаем обработку и постепенно смещаемся вниз по иерархии
            while (queue.Count > 0)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode current_item = queue.Dequeue();
                if (current_item != null)
                {
                    result.Add(current_item);

                    if ((current_item.Nodes != null) && current_item.Nodes.Count > 0)
                    {
                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode item in current_item.Nodes)
                        {
                            queue.Enqueue(item);
                        }
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// Toolbar entry that runs Import.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Empties both the tree and _EntryList; _NextEntryID is kept, so later imports continue
        /// numbering above the old IDs.
        /// </summary>
        private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.treeList1.Nodes.Clear();
            this._EntryList.Clear();
        }
    }
}
