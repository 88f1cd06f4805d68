/*
 * Lets the user edit a list of main power channels as rows of a DevExpress tree list, then read
 * the edited list back. The EditValue setter copies the incoming channels, works out the next free
 * ID, and fills the tree through MainPowerChannelListToTreeList. The getter builds a fresh list
 * from the rows through TreeListToMainPowerChannelList. Each row holds ten values in the same
 * order as the columns added in InitializeComponent: name, six voltages, in-use flag, SPID and ID.
 * The row arrays and the reads by AbsoluteIndex depend on that order. The New and Delete buttons
 * set _Modified, which the Cancel handler uses to decide whether to ask before closing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.EnergyCounter
{
    public class MainPowerListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Copy of the channels passed to the EditValue setter; it is only used to fill the tree,
        /// and edits are read back from the rows instead.
        /// </summary>
        MainPowerChannelList _MainPowerChannelList = new MainPowerChannelList();
        /// <summary>
        /// ID given to the next row added by New. Starting from 0 in a new form, keys "3" and "12"
        /// raise it to 12, and the setter then makes it 13.
        /// </summary>
        int _NextEntryID;
        /// <summary>
        /// Names handed to GenerateChannelName on every naming call; they are copied in by the
        /// setter and copied out by the getter.
        /// </summary>
        StringList _UnallowedNames = new StringList();

        /// <summary>
        /// Set only by New and Delete, so editing cells alone never triggers the confirmation in
        /// btnCancel_Click.
        /// </summary>
        bool _Modified = false;

        private System.ComponentModel.IContainer components;
        private Bar bar1;
        private Bar bar2;
        private BarManager barManager1;
        private Bar bar3;
        private BarButtonItem btnNew;
        private BarButtonItem btnDelete;
        private BarButtonItem btnHelp;
        private BarButtonItem btnImport;
        private BarButtonItem btnExport;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private TreeList treeList1;
        private TreeListColumn tcName;
        private RepositoryItemTextEdit repositoryItemTextEdit_Name;
        private TreeListColumn tcL1_N;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L1_N;
        private TreeListColumn tcInUse;
        private TreeListColumn tcSPID;
        private TreeListColumn tlcID;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L2_N;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L3_N;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L1_L2;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L2_L3;
        private RepositoryItemCalcEdit repositoryItemCalcEdit_L3_L1;
        private TreeListColumn tcL2_N;
        private TreeListColumn tcL3_N;
        private TreeListColumn tcL1_L2;
        private TreeListColumn tcL2_L3;
        private TreeListColumn tcL3_L1;

        public MainPowerListEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each get builds a new list from the current rows, so repeated reads reflect edits made
        /// in between.
        /// </summary>
        public MainPowerChannelList EditValue
        {
            get
            {
                MainPowerChannelList mpl = new MainPowerChannelList();

                TreeListToMainPowerChannelList(treeList1.Nodes, mpl);

                // the unallowed names don't change during editing
                // therefore there is no need to transfer them from the treelist
                mpl.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    mpl.UnallowedNames.AddRange(_UnallowedNames);
                }

                return mpl;
            }
            set
            {
                // A null value changes nothing, not even the unallowed names.
                if (value != null)
                {
                    _MainPowerChannelList.Clear();

                    foreach (string key in value.Keys)
                    {
                        _MainPowerChannelList.Add(key, value[key]);

                        // determine next ID
                        int id = Convert.ToInt32(key);
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }

                    }
                    _NextEntryID++;

                    MainPowerChannelListToTreeList(_MainPowerChannelList, this.treeList1);

                    _UnallowedNames.Clear();

                    // fill unallowed names from given list
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }

                }

            }
        }

        /// <summary>
        /// Replaces all rows with the given channels, wrapping the appends in SuspendLayout and
        /// ResumeLayout. Channels are sorted with CompareStringsWithDigits, so rows appear in that
        /// comparer's order rather than in key order.
        /// </summary>
        public void MainPowerChannelListToTreeList(MainPowerChannelList ssel, TreeList tl)
        {
            this.treeList1.Nodes.Clear();

            this.treeList1.SuspendLayout();

            System.Collections.ArrayList list = new System.Collections.ArrayList();
            foreach (string key in ssel.Keys)
            {
                MainPowerChannel ss = ssel[key];
                list.Add(ss);
            }
            System.Collections.IComparer compareSolution = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
            list.Sort(compareSolution);

            for (int i = 0; i < list.Count; i++)
            {
                MainPowerChannel ss = (MainPowerChannel)list[i];

                // The value order must match the column order in InitializeComponent, because
                // values are read back by column AbsoluteIndex.
                this.treeList1.AppendNode(new object[]
                        { 
                            ss.Name,
                            ss.Voltage_L1_N,
                            ss.Voltage_L2_N,
                            ss.Voltage_L3_N,
                            ss.Voltage_L1_L2,
                            ss.Voltage_L2_L3,
                            ss.Voltage_L3_L1,
                            ss.GetInUse(),
                            ss.SPID,
                            ss.ID
                        }
                        , -1);
            }
            this.treeList1.ResumeLayout();

            this.treeList1.Refresh();
        }

        /// <summary>
        /// Reads each top-level row into a new channel keyed by its ID as a string; the in-use
        /// column is not read back. A row whose cast, conversion or Add throws is logged and left
        /// out of the result.
        /// </summary>
        public void TreeListToMainPowerChannelList(TreeListNodes nodes, MainPowerChannelList ssel)
        {
            foreach (TreeListNode nd in nodes)
            {
                MainPowerChannel ss = new MainPowerChannel();
                try
                {
                    string name = (string)nd.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        ss.Name = name;
                    }

                    // Convert.ToInt32 turns a null cell into 0 and rounds a double. The voltage
                    // editors store floored doubles, so a cell holding 230.0 becomes 230.
                    ss.Voltage_L1_N = Convert.ToInt32(nd.GetValue(tcL1_N.AbsoluteIndex));
                    ss.Voltage_L2_N = Convert.ToInt32(nd.GetValue(tcL2_N.AbsoluteIndex));
                    ss.Voltage_L3_N = Convert.ToInt32(nd.GetValue(tcL3_N.AbsoluteIndex));
                    ss.Voltage_L1_L2 = Convert.ToInt32(nd.GetValue(tcL1_L2.AbsoluteIndex));
                    ss.Voltage_L2_L3 = Convert.ToInt32(nd.GetValue(tcL2_L3.AbsoluteIndex));
                    ss.Voltage_L3_L1 = Convert.ToInt32(nd.GetValue(tcL3_L1.AbsoluteIndex));

                    ss.SPID = (SharedPropertyID)nd.GetValue(tcSPID.AbsoluteIndex);

                    ss.ID = (int)nd.GetValue(tlcID.AbsoluteIndex);

                    ssel.Add(ss.ID.ToString(), ss);
                }
                catch (Exception Ex)
                {
                    SimpleTrace.Error(Ex.ToString());
                }
            }
        }


        /// <summary>
        /// Replaces the typed name with whatever GenerateChannelName returns for it, given the base
        /// name resource, the unallowed names and the "000" format. e.Cancel is never set, so the
        /// cell always accepts the result.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string name = (string)((TextEdit)sender).EditValue;

                string newName = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, name, InvisibleRes.ENERGYCOUNTER_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                ((TextEdit)sender).EditValue = newName;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void repositoryItemCalcEdit_Voltage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                double value = Convert.ToDouble(((CalcEdit)sender).EditValue);
                if (value < 0) value = 0;
                if (value > 99999) value = 99999;
                ((CalcEdit)sender).EditValue = Math.Floor(value);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first, so name generation sees the current names.
                this.treeList1.PostEditor();
                string newName = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, "", InvisibleRes.ENERGYCOUNTER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                bool inUse = false;
                // New rows default to 230 V line to neutral, 400 V line to line, not in use, the
                // default SPID, and the next free ID.
                TreeListNode newNode = treeList1.AppendNode(new object[]
                        { 
                            newName,
                            (int)230,
                            (int)230,
                            (int)230,
                            (int)400,
                            (int)400,
                            (int)400,
                            inUse,
                            default(SharedPropertyID),
                            _NextEntryID
                        }
                        , null);

                // Advanced after use, so IDs of deleted rows are not handed out again while the
                // form is open.
                _NextEntryID++;

                this.treeList1.FocusedNode = newNode;

                _Modified = true;

            }
            catch (Exception Ex)
            {
                MsgBoxes.Error(Ex.Message);

                SimpleTrace.Error(Ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // With no row focused, nothing is removed and _Modified stays unchanged.
                if (this.treeList1.FocusedNode != null)
                {
                    this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
                    _Modified = true;
                }

            }
            catch (Exception Ex)
            {
                MsgBoxes.Error(Ex.Message);

                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Overrides the button's designer DialogResult of Cancel. When rows were added or deleted,
        /// a Yes answer from CheckYesNo closes with Cancel and any other answer closes with OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult dr = DataChanged.CheckYesNo(this);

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
            catch (Exception Ex)
            {
                MsgBoxes.Error(Ex.Message);

                SimpleTrace.Error(Ex.ToString());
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
        /// The order of the treeList1.Columns.AddRange call fixes each column's AbsoluteIndex,
        /// which the row arrays and TreeListToMainPowerChannelList rely on. The six voltage editors
        /// share one Validating handler, and the name editor validates on the Enter key.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPowerListEditorForm));
            this.bar1 = new Bar();
            this.bar2 = new Bar();
            this.barManager1 = new BarManager(this.components);
            this.bar3 = new Bar();
            this.btnNew = new BarButtonItem();
            this.btnDelete = new BarButtonItem();
            this.btnHelp = new BarButtonItem();
            this.btnImport = new BarButtonItem();
            this.btnExport = new BarButtonItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.treeList1 = new TreeList();
            this.tcName = new TreeListColumn();
            this.repositoryItemTextEdit_Name = new RepositoryItemTextEdit();
            this.tcL1_N = new TreeListColumn();
            this.repositoryItemCalcEdit_L1_N = new RepositoryItemCalcEdit();
            this.tcL2_N = new TreeListColumn();
            this.repositoryItemCalcEdit_L2_N = new RepositoryItemCalcEdit();
            this.tcL3_N = new TreeListColumn();
            this.repositoryItemCalcEdit_L3_N = new RepositoryItemCalcEdit();
            this.tcL1_L2 = new TreeListColumn();
            this.repositoryItemCalcEdit_L1_L2 = new RepositoryItemCalcEdit();
            this.tcL2_L3 = new TreeListColumn();
            this.repositoryItemCalcEdit_L2_L3 = new RepositoryItemCalcEdit();
            this.tcL3_L1 = new TreeListColumn();
            this.repositoryItemCalcEdit_L3_L1 = new RepositoryItemCalcEdit();
            this.tcInUse = new TreeListColumn();
            this.tcSPID = new TreeListColumn();
            this.tlcID = new TreeListColumn();
            this.btnOkay = new SimpleButton();
            this.btnCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L1_N)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L2_N)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L3_N)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L1_L2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L2_L3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L3_L1)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.btnImport,
            this.btnExport});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 7;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.btnNew),
            new LinkPersistInfo(this.btnDelete),
            new LinkPersistInfo(this.btnHelp),
            new LinkPersistInfo(this.btnImport),
            new LinkPersistInfo(this.btnExport)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = BarItemVisibility.Never;
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Id = 5;
            this.btnImport.Name = "btnImport";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Id = 6;
            this.btnExport.Name = "btnExport";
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
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new TreeListColumn[] {
            this.tcName,
            this.tcL1_N,
            this.tcL2_N,
            this.tcL3_N,
            this.tcL1_L2,
            this.tcL2_L3,
            this.tcL3_L1,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit_Name,
            this.repositoryItemCalcEdit_L1_N,
            this.repositoryItemCalcEdit_L2_N,
            this.repositoryItemCalcEdit_L3_N,
            this.repositoryItemCalcEdit_L1_L2,
            this.repositoryItemCalcEdit_L2_L3,
            this.repositoryItemCalcEdit_L3_L1});
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit_Name
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
            this.repositoryItemTextEdit_Name.Mask.EditMask = resources.GetString("repositoryItemTextEdit_Name.Mask.EditMask");
            this.repositoryItemTextEdit_Name.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit_Name.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.SaveLiteral")));
            this.repositoryItemTextEdit_Name.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit_Name.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
            this.repositoryItemTextEdit_Name.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcL1_N
            // 
            resources.ApplyResources(this.tcL1_N, "tcL1_N");
            this.tcL1_N.ColumnEdit = this.repositoryItemCalcEdit_L1_N;
            this.tcL1_N.FieldName = "L1 - N [V]";
            this.tcL1_N.Name = "tcL1_N";
            this.tcL1_N.OptionsColumn.AllowMove = false;
            this.tcL1_N.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcL1_N.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCalcEdit_L1_N
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L1_N, "repositoryItemCalcEdit_L1_N");
            this.repositoryItemCalcEdit_L1_N.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L1_N.Buttons"))))});
            this.repositoryItemCalcEdit_L1_N.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L1_N.Mask.EditMask = resources.GetString("repositoryItemCalcEdit_L1_N.Mask.EditMask");
            this.repositoryItemCalcEdit_L1_N.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemCalcEdit_L1_N.Mask.IgnoreMaskBlank")));
            this.repositoryItemCalcEdit_L1_N.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemCalcEdit_L1_N.Mask.SaveLiteral")));
            this.repositoryItemCalcEdit_L1_N.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemCalcEdit_L1_N.Mask.ShowPlaceHolders")));
            this.repositoryItemCalcEdit_L1_N.Name = "repositoryItemCalcEdit_L1_N";
            this.repositoryItemCalcEdit_L1_N.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
            // 
            // tcL2_N
            // 
            resources.ApplyResources(this.tcL2_N, "tcL2_N");
            this.tcL2_N.ColumnEdit = this.repositoryItemCalcEdit_L2_N;
            this.tcL2_N.FieldName = "L2 - N [V]";
            this.tcL2_N.Name = "tcL2_N";
            // 
            // repositoryItemCalcEdit_L2_N
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L2_N, "repositoryItemCalcEdit_L2_N");
            this.repositoryItemCalcEdit_L2_N.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L2_N.Buttons"))))});
            this.repositoryItemCalcEdit_L2_N.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L2_N.Name = "repositoryItemCalcEdit_L2_N";
            this.repositoryItemCalcEdit_L2_N.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
            // 
            // tcL3_N
            // 
            resources.ApplyResources(this.tcL3_N, "tcL3_N");
            this.tcL3_N.ColumnEdit = this.repositoryItemCalcEdit_L3_N;
            this.tcL3_N.FieldName = "L3 - N [V]";
            this.tcL3_N.Name = "tcL3_N";
            // 
            // repositoryItemCalcEdit_L3_N
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L3_N, "repositoryItemCalcEdit_L3_N");
            this.repositoryItemCalcEdit_L3_N.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L3_N.Buttons"))))});
            this.repositoryItemCalcEdit_L3_N.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L3_N.Name = "repositoryItemCalcEdit_L3_N";
            this.repositoryItemCalcEdit_L3_N.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
            // 
            // tcL1_L2
            // 
            resources.ApplyResources(this.tcL1_L2, "tcL1_L2");
            this.tcL1_L2.ColumnEdit = this.repositoryItemCalcEdit_L1_L2;
            this.tcL1_L2.FieldName = "L1 - L2 [V]";
            this.tcL1_L2.Name = "tcL1_L2";
            // 
            // repositoryItemCalcEdit_L1_L2
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L1_L2, "repositoryItemCalcEdit_L1_L2");
            this.repositoryItemCalcEdit_L1_L2.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L1_L2.Buttons"))))});
            this.repositoryItemCalcEdit_L1_L2.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L1_L2.Name = "repositoryItemCalcEdit_L1_L2";
            this.repositoryItemCalcEdit_L1_L2.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
            // 
            // tcL2_L3
            // 
            resources.ApplyResources(this.tcL2_L3, "tcL2_L3");
            this.tcL2_L3.ColumnEdit = this.repositoryItemCalcEdit_L2_L3;
            this.tcL2_L3.FieldName = "L2 - L3 [V]";
            this.tcL2_L3.Name = "tcL2_L3";
            // 
            // repositoryItemCalcEdit_L2_L3
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L2_L3, "repositoryItemCalcEdit_L2_L3");
            this.repositoryItemCalcEdit_L2_L3.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L2_L3.Buttons"))))});
            this.repositoryItemCalcEdit_L2_L3.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L2_L3.Name = "repositoryItemCalcEdit_L2_L3";
            this.repositoryItemCalcEdit_L2_L3.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
            // 
            // tcL3_L1
            // 
            resources.ApplyResources(this.tcL3_L1, "tcL3_L1");
            this.tcL3_L1.ColumnEdit = this.repositoryItemCalcEdit_L3_L1;
            this.tcL3_L1.FieldName = "L3 - L1 [V]";
            this.tcL3_L1.Name = "tcL3_L1";
            // 
            // repositoryItemCalcEdit_L3_L1
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_L3_L1, "repositoryItemCalcEdit_L3_L1");
            this.repositoryItemCalcEdit_L3_L1.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_L3_L1.Buttons"))))});
            this.repositoryItemCalcEdit_L3_L1.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemCalcEdit_L3_L1.Name = "repositoryItemCalcEdit_L3_L1";
            this.repositoryItemCalcEdit_L3_L1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemCalcEdit_Voltage_Validating);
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
            // MainPowerListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "MainPowerListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L1_N)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L2_N)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L3_N)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L1_L2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L2_L3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_L3_L1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
