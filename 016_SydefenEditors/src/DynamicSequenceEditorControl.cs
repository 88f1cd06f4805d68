/*
 * A modal DevExpress dialog for editing a sequence of steps as the rows of a flat tree list. Each
 * row holds one cell per output, edited through the shared valEdit editor, plus a time-factor cell
 * edited with a calculator. The constructor fixes the output count, builds the columns and
 * restores the stored window size and position. CommandList moves rows in and out as
 * DynamicSequenceCommandSimple objects. Toolbar buttons add, delete and reorder rows, first
 * committing any open cell edit, and UpdateButtons keeps the move and delete buttons matched to
 * the focused row. On closing, the column widths, position and size are gathered into a
 * SettingsStruct.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Editors.DataPoint;
using Sydefen.Resources;
using Sydefen.Utils;

namespace Sydefen.Editors
{
    public class DynamicSequenceEditorControl : DevExpress.XtraEditors.XtraForm
    {
        #region Designer generated Code

        /// <summary>
        /// Default caption for the time-factor column; InitStaticStrings may replace it with a
        /// localized text before any instance is built.
        /// </summary>
        private static string ELT_SequenceEditorDynamic_DynamicSequenceEditorControl_511_0_zeitfaktor = "Zeitfaktor";

        private static void InitStaticStrings()
        {
            // The resource lookup is keyed by the same name as the field, so renaming one without
            // the other breaks localization.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.InvisibleRes", ResUtil.GetAssembly());

            // The field is passed by ref so the helper can overwrite the default caption in place.
            ResXHelper.GetString(rm, "ELT_SequenceEditorDynamic_DynamicSequenceEditorControl_511_0_zeitfaktor", ref ELT_SequenceEditorDynamic_DynamicSequenceEditorControl_511_0_zeitfaktor);
        }
        // Static Constructor
        static DynamicSequenceEditorControl()
        {
            // The static constructor runs before the first instance exists, so the caption is
            // ready when InitializeColumns reads it.
            InitStaticStrings();
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem bbAdd;
        private DevExpress.XtraBars.BarButtonItem bbDelete;
        private DevExpress.XtraBars.BarButtonItem bbUp;
        private DevExpress.XtraBars.BarButtonItem bbDown;
        private DevExpress.XtraBars.BarButtonItem bbHelp;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit11;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit11;
        private DevExpress.XtraBars.Bar bar15;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit15;
        /// <summary>
        /// Number of output columns. It also serves as the index of the time-factor column and as
        /// the row array length minus one, so it must be set before InitializeColumns runs.
        /// </summary>
        private int _NumberOfOutputs;
        private DevExpress.XtraEditors.PanelControl panel1;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraBars.BarButtonItem bbResetCol;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// One editor instance shared by every output column.
        /// </summary>
        public RepositoryItemValueEditor valEdit = new RepositoryItemValueEditor();

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicSequenceEditorControl));
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.repositoryItemCheckEdit11 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCalcEdit11 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar15 = new DevExpress.XtraBars.Bar();
            this.bbAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bbUp = new DevExpress.XtraBars.BarButtonItem();
            this.bbDown = new DevExpress.XtraBars.BarButtonItem();
            this.bbHelp = new DevExpress.XtraBars.BarButtonItem();
            this.bbResetCol = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit15 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeList1
            //
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.ImageIndexFieldName = "";
            this.treeList1.KeyFieldName = "";
            this.treeList1.Name = "treeList1";
            this.treeList1.BeginUnboundLoad();
            this.treeList1.AppendNode(new object[] {
            }, -1);
            this.treeList1.EndUnboundLoad();
            this.treeList1.ParentFieldName = "";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit11,
            this.repositoryItemCalcEdit11});
            this.treeList1.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.treeList1_BeforeFocusNode);
            this.treeList1.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList1_AfterFocusNode);
            // 
            // repositoryItemCheckEdit11
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit11, "repositoryItemCheckEdit11");
            this.repositoryItemCheckEdit11.Name = "repositoryItemCheckEdit11";
            // 
            // repositoryItemCalcEdit11
            //
            resources.ApplyResources(this.repositoryItemCalcEdit11, "repositoryItemCalcEdit11");
            this.repositoryItemCalcEdit11.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit11.Buttons"))))});
            this.repositoryItemCalcEdit11.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemCalcEdit11.Mask.MaskType")));
            this.repositoryItemCalcEdit11.Name = "repositoryItemCalcEdit11";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar15});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbAdd,
            this.bbDelete,
            this.bbUp,
            this.bbDown,
            this.bbHelp,
            this.bbResetCol});
            this.barManager1.MaxItemId = 9;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit15});
            this.barManager1.ToolTipController = this.toolTipController1;
            // 
            // bar15
            // 
            this.bar15.BarName = "Main";
            this.bar15.DockCol = 0;
            this.bar15.DockRow = 0;
            this.bar15.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar15.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbUp),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbDown),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbResetCol)});
            this.bar15.OptionsBar.AllowQuickCustomization = false;
            this.bar15.OptionsBar.DisableClose = true;
            this.bar15.OptionsBar.DisableCustomization = true;
            this.bar15.OptionsBar.DrawDragBorder = false;
            this.bar15.OptionsBar.MultiLine = true;
            this.bar15.OptionsBar.RotateWhenVertical = false;
            this.bar15.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar15, "bar15");
            // 
            // bbAdd
            // 
            resources.ApplyResources(this.bbAdd, "bbAdd");
            this.bbAdd.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
            this.bbAdd.Glyph = ((System.Drawing.Image)(resources.GetObject("bbAdd.Glyph")));
            this.bbAdd.Id = 3;
            this.bbAdd.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Oemplus);
            this.bbAdd.Name = "bbAdd";
            this.bbAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAdd_ItemClick);
            // 
            // bbDelete
            // 
            resources.ApplyResources(this.bbDelete, "bbDelete");
            this.bbDelete.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
            this.bbDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("bbDelete.Glyph")));
            this.bbDelete.Id = 4;
            this.bbDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.OemMinus);
            this.bbDelete.Name = "bbDelete";
            this.bbDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbDelete_ItemClick);
            // 
            // bbUp
            // 
            resources.ApplyResources(this.bbUp, "bbUp");
            this.bbUp.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
            this.bbUp.Glyph = ((System.Drawing.Image)(resources.GetObject("bbUp.Glyph")));
            this.bbUp.Id = 5;
            this.bbUp.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.RButton)));
            this.bbUp.Name = "bbUp";
            this.bbUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbUp_ItemClick);
            // 
            // bbDown
            // 
            resources.ApplyResources(this.bbDown, "bbDown");
            this.bbDown.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
            this.bbDown.Glyph = ((System.Drawing.Image)(resources.GetObject("bbDown.Glyph")));
            this.bbDown.Id = 6;
            this.bbDown.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Space
                        | System.Windows.Forms.Keys.Back)));
            this.bbDown.Name = "bbDown";
            this.bbDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbDown_ItemClick);
            // 
            // bbHelp
            // 
            resources.ApplyResources(this.bbHelp, "bbHelp");
            this.bbHelp.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
            this.bbHelp.Glyph = ((System.Drawing.Image)(resources.GetObject("bbHelp.Glyph")));
            this.bbHelp.Id = 7;
            this.bbHelp.Name = "bbHelp";
            this.bbHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbHelp_ItemClick);
            // 
            // bbResetCol
            // 
            resources.ApplyResources(this.bbResetCol, "bbResetCol");
            this.bbResetCol.Id = 8;
            this.bbResetCol.Name = "bbResetCol";
            this.bbResetCol.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbResetCol_ItemClick);
            // 
            // barDockControlTop
            //
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            //
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft  
            //
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            //
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // repositoryItemTextEdit15
            //
            resources.ApplyResources(this.repositoryItemTextEdit15, "repositoryItemTextEdit15");
            this.repositoryItemTextEdit15.Name = "repositoryItemTextEdit15";
            // 
            // panel1
            //
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOk
            //
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // DynamicSequenceEditorControl
            //
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DynamicSequenceEditorControl";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DynamicSequenceEditorControl_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DynamicSequenceEditorControl_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The Validating handler attached in InitializeColumns is removed before the calc
                // editor is disposed.
                this.toolTipController1.Dispose();
                this.repositoryItemCheckEdit11.Dispose();
                this.repositoryItemCalcEdit11.Validating -= new CancelEventHandler(this.RepositoryItemCalcEdit11_Validating);
                this.repositoryItemCalcEdit11.Dispose();
                this.repositoryItemTextEdit15.Dispose();
                this.valEdit.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion  

        /// <summary>
        /// Defaults to a single output; apart from that it follows the same steps as the other
        /// constructor.
        /// </summary>
        public DynamicSequenceEditorControl()
        {
            _NumberOfOutputs = 1;

            InitializeComponent();

            this.valEdit.AutoHeight = false;
            // With one output this creates columns "01" and the time column, giving rows of two
            // values.
            InitializeColumns(1);
            UpdateButtons();

            // ResetColumns runs after this call, so every column width loaded here is replaced by
            // 60 at construction; only size and location keep their stored values.
            GetSettingsFromXML();
            ResetColumns();
        }

        public DynamicSequenceEditorControl(int numberOfOutputs)
        {
            _NumberOfOutputs = numberOfOutputs;

            InitializeComponent();

            this.valEdit.AutoHeight = false;
            InitializeColumns(numberOfOutputs);
            UpdateButtons();

            GetSettingsFromXML();
            ResetColumns();
        }

        /// <summary>
        /// Restores size, location and column widths stored under the form's Name, and does nothing
        /// when no settings exist.
        /// </summary>
        private void GetSettingsFromXML()
        {

            object formObject = WindowSettingsToXMLUserFile.LoadSettingsFromUserFile(this.Name);
            if (formObject != null)
            {
                SettingsStruct settings = (SettingsStruct)formObject;

                this.Size = settings._WSize;
                // Manual start position is required, otherwise WinForms ignores the assigned
                // Location when the form is shown.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = settings._p;
                int index = 0;

                if (settings._Columns != null)
                {
                    foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.treeList1.Columns)
                    {
                        // Widths are matched to columns by their position in the Columns
                        // collection, using the same key scheme as SaveSettingsToUserConfigFile,
                        // e.g. "DynamicSequenceEditorControlCol0" for the first output column.
                        col.Width = Convert.ToInt32(settings._Columns[this.Name + "Col" + (index).ToString()]);
                        index++;
                    }
                }

            }
        }

        /// <summary>
        /// Only top-level nodes are read or written. Each row's values are ordered as the Columns
        /// collection is: outputs first, then the time factor, even though the time column is shown
        /// leftmost.
        /// </summary>
        public DynamicSequenceCommandSimpleList CommandList
        {
            get
            {
                DynamicSequenceCommandSimpleList result = new DynamicSequenceCommandSimpleList(_NumberOfOutputs);

                result.Clear();
                foreach (TreeListNode srcnode in this.treeList1.Nodes)
                {
                    DynamicSequenceCommandSimple targetnode = new DynamicSequenceCommandSimple();

                    // Columns[i] for i below _NumberOfOutputs are the output columns, because
                    // InitializeColumns adds them before the time column.
                    for (int i = 0; i < _NumberOfOutputs; i++)
                    {
                        object val = srcnode.GetValue(treeList1.Columns[i].AbsoluteIndex);
                        // A cell that does not hold a DataPointValue becomes null in the command.
                        targetnode[i] = val as DataPointValue;
                    }

                    object zeitval = srcnode.GetValue(treeList1.Columns[_NumberOfOutputs].AbsoluteIndex);
                    // If conversion fails, 1.0 stays as the fallback; for example the text "abc"
                    // raises a FormatException, which is logged. A null cell converts to 0.0
                    // without an exception.
                    targetnode.TimeFactor = 1.0;
                    try { targetnode.TimeFactor = Convert.ToDouble(zeitval); }
                    catch (Exception e) {
                        SimpleTrace.Error(e.ToString());
                    }

                    result.Add(targetnode);
                }
                return result;
            }
            set
            {
                // Existing rows are dropped first, so assigning replaces the sequence rather than
                // appending to it.
                treeList1.ClearNodes();
                foreach(DynamicSequenceCommandSimple srcnode in value)
                {
                    // With 3 outputs the array is [out0, out1, out2, timeFactor], matching the
                    // column order the getter reads back.
                    object[] objs = new object[_NumberOfOutputs+1];
                    for (int i = 0; i < _NumberOfOutputs; i++)
                    {
                        objs[i] = srcnode[i];
                    }
                    objs[_NumberOfOutputs] = srcnode.TimeFactor;

                    treeList1.AppendNode(objs, null);
                }
            }
        }

        /// <summary>
        /// Adds the output columns and then one time-factor column. Collection order decides how
        /// CommandList maps values, and VisibleIndex decides on-screen order.
        /// </summary>
        protected void InitializeColumns(int numberOfOutputs)
        {
            this.SuspendLayout();
            for (int i = 1; i <= numberOfOutputs; i++)
            {
                DevExpress.XtraTreeList.Columns.TreeListColumn col = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                    col});
                // Captions are two-digit output numbers, e.g. i = 3 gives "03", while the
                // FieldName uses i + 1 and becomes "treeListColumn04".
                col.Caption = i.ToString("00");
                col.ColumnEdit = valEdit;
                col.FieldName = "treeListColumn" + (i + 1).ToString("00");
                col.FieldName = "treeListColumn" + (i + 1).ToString("00");
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowFocus = true;
                col.OptionsColumn.AllowSort = false;

                // Output columns take visible positions 1..n, leaving 0 for the time column.
                col.VisibleIndex = i;
            }

            DevExpress.XtraTreeList.Columns.TreeListColumn colZeit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                    colZeit});
            colZeit.Caption = ELT_SequenceEditorDynamic_DynamicSequenceEditorControl_511_0_zeitfaktor;
            // Each call attaches the handler again; Dispose detaches it once.
            this.repositoryItemCalcEdit11.Validating += new CancelEventHandler(this.RepositoryItemCalcEdit11_Validating);
            colZeit.ColumnEdit = this.repositoryItemCalcEdit11;
            colZeit.FieldName = "treeListColumnZeit";
            colZeit.Name = "treeListColumnZeit";
            colZeit.OptionsColumn.FixedWidth = true;
            colZeit.OptionsColumn.AllowFocus = true;
            colZeit.OptionsColumn.AllowSort = false;
            // Shown first although it is stored last in the Columns collection.
            colZeit.VisibleIndex = 0;

            this.ResumeLayout();
        }

        /// <summary>
        /// Turns a negative time factor into its absolute value, e.g. -2.5 becomes 2.5; validation
        /// is never cancelled.
        /// </summary>
        private void RepositoryItemCalcEdit11_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // If the sender is not a CalcEdit, the cast yields null and the resulting
                // exception is only logged.
                if ((sender as DevExpress.XtraEditors.CalcEdit).Value < 0)
                {
                    (sender as DevExpress.XtraEditors.CalcEdit).Value = Math.Abs((sender as DevExpress.XtraEditors.CalcEdit).Value);
                }
            }
            catch (Exception ex) { SimpleTrace.DebugError(ex.ToString()); }
        }


        /// <summary>
        /// Inserts an empty row right after the focused row and focuses it; if row 2 has focus, the
        /// new row lands at index 3.
        /// </summary>
        private void bbAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits the cell being edited so the pending value isn't lost when the rows
                // change.
                this.treeList1.PostEditor();
                int index = this.treeList1.GetNodeIndex(treeList1.FocusedNode);
                object[] objs = new object[_NumberOfOutputs+1];
                for (int i = 0; i < _NumberOfOutputs; i++)
                {
                    objs[i] = null;
                }
                // Output cells start as null, and the time factor starts at 1.0, the same default
                // the CommandList getter uses.
                objs[_NumberOfOutputs] = 1.0;
                TreeListNode tln = this.treeList1.AppendNode(objs, null);
                // AppendNode always puts the row last, so it is moved to sit after the focused
                // row.
                this.treeList1.SetNodeIndex(tln, index + 1);
                this.treeList1.FocusedNode = tln;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open edit before the focused row is removed.
                this.treeList1.PostEditor();
                if (this.treeList1.FocusedNode != null)
                {
                    this.treeList1.DeleteNode(treeList1.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbUp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The top row (index 0) and rows not at the top level (index -1) are not moved.
                if (treeList1.Nodes.IndexOf(treeList1.FocusedNode) > 0)
                {
                    this.treeList1.PostEditor();
                    this.treeList1.SetNodeIndex(treeList1.FocusedNode, this.treeList1.GetNodeIndex(treeList1.FocusedNode) - 1);
                    // Focus stays on the moved row, so the buttons are refreshed here for its new
                    // position.
                    UpdateButtons();
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Moves only top-level rows that are not last; with 4 rows, the row at index 3 is
                // blocked.
                if ((treeList1.Nodes.IndexOf(treeList1.FocusedNode) >= 0) 
                    && (treeList1.Nodes.IndexOf(treeList1.FocusedNode) < (treeList1.Nodes.Count-1)))
                {
                    this.treeList1.PostEditor();
                    this.treeList1.SetNodeIndex(treeList1.FocusedNode, this.treeList1.GetNodeIndex(treeList1.FocusedNode) + 1);
                    UpdateButtons();
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Uses the same index conditions as the move handlers, so a button is enabled only when
        /// its action would run. With no focused row, IndexOf gives -1 and all three buttons end up
        /// disabled.
        /// </summary>
        public void UpdateButtons()
        {
            bbUp.Enabled = treeList1.Nodes.IndexOf(treeList1.FocusedNode) > 0;
            bbDown.Enabled = (treeList1.Nodes.IndexOf(treeList1.FocusedNode) >= 0) 
                && (treeList1.Nodes.IndexOf(treeList1.FocusedNode) < (treeList1.Nodes.Count - 1));
            bbDelete.Enabled = treeList1.FocusedNode != null;
        }

        private void treeList1_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
        }

        private void treeList1_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            try
            {
                UpdateButtons();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Posting first ensures a value still in an open editor is included when the caller reads
        /// CommandList after the dialog closes.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            treeList1.PostEditor();
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            treeList1.PostEditor();
            this.DialogResult = DialogResult.Cancel;
        }

        private void DynamicSequenceEditorControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking help as handled stops the request from going on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Errors while collecting settings are logged and do not cancel closing.
        /// </summary>
        private void DynamicSequenceEditorControl_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                this.SaveSettingsToUserConfigFile();
            }
            catch (Exception ex) {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Collects column widths keyed by Name plus "Col" plus column position, the scheme
        /// GetSettingsFromXML reads, together with location and size.
        /// </summary>
        private void SaveSettingsToUserConfigFile()
        {
            int index = 0;
            SortedList settings = new SortedList();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.treeList1.Columns)
            {
                settings.Add(this.Name + "Col" + (index).ToString(), col.Width);
                index++;
            }


            SettingsStruct settingsStruct = new SettingsStruct(this.Name, this.Location, this.Size, settings);
        }



        private void bbResetCol_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                ResetColumns();
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every column, the fixed-width time column included, is set to 60 pixels.
        /// </summary>
        private void ResetColumns()
        {
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.treeList1.Columns)
            {
                col.Width = 60;
            }
        }
    }
}
