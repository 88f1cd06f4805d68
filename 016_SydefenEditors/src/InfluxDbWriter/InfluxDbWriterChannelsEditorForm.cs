/*
 * A modal editor for a list of InfluxDB writer channels, each shown as one row of a DevExpress
 * tree list with name, measurement, tags, field, factor, shared property ID, in-use flag and
 * numeric ID. The caller assigns EditValue, whose setter copies the channels, sorts them into the
 * tree and records the highest ID so that rows added later get unused IDs. Reading EditValue
 * rebuilds a new list from the tree rows. The toolbar adds and removes rows and imports or exports
 * the rows as XML through XmlSerializer, and an import replaces every row. The tree is the only
 * store of edits, and _Modified, set by add, delete and import, decides whether Cancel asks before
 * closing.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.Editors.InfluxDbWriter
{
    public partial class InfluxDbWriterChannelsEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// ID for the next new row. The EditValue setter raises it to the highest incoming ID plus
        /// one (IDs 0 and 3 give 4; an empty list from a fresh form gives 1), New takes it and
        /// increments it, and Import raises it past every imported ID.
        /// </summary>
        int _NextEntryID;

        /// <summary>
        /// Set by New, Delete and Import, and read only by the Cancel handler to decide whether to
        /// ask the user before closing.
        /// </summary>
        bool _Modified;

        /// <summary>
        /// Names handed to the channel name generator along with the tree; filled from the incoming
        /// list in the setter and copied into the list the getter returns.
        /// </summary>
        readonly Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        /// <summary>
        /// Copy of the list last assigned through EditValue; the tree is filled from it, but later
        /// edits and imports change only the tree.
        /// </summary>
        Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList _InfluxDbChannelList = new Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList();

        public InfluxDbWriterChannelsEditorForm()
        {
            InitializeComponent();

            treeList1.ColumnPanelRowHeight = 20;
        }

        public Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList EditValue
        {
            // Builds a new list from the current rows on every read, so cell edits are included
            // even though no handler stores them; rows that fail to convert are left out.
            // UnallowedNames gets a fresh list holding a copy of the form's names rather than the
            // field itself.
            get 
            {
                Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList list = new Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList();

                TreeListToInfluxDbWriterChannelList(this.treeList1.Nodes, list);

                list.UnallowedNames = new Sydefen.Definitions.Common.StringList();

                if (this._UnallowedNames != null)
                {
                    list.UnallowedNames.AddRange(this._UnallowedNames);
                }

                return list;
            }

            set
            {
                // A null value is ignored and leaves the tree, the names and the ID counter as
                // they were.
                if(value != null)
                {
                    this._InfluxDbChannelList.Clear();

                    // Entries keep the caller's keys here, while the getter re-keys every channel
                    // by its ID string.
                    foreach(string key in value.Keys)
                    {
                        int id = value[key].ID;

                        if (id > _NextEntryID) _NextEntryID = id;


                        this._InfluxDbChannelList.Add(key, value[key]);
                    }

                    // After the loop the counter holds the largest ID, or its earlier value if
                    // that was larger, so one is added to make it unused.
                    _NextEntryID++;

                    InfluxDbWriterChannelListToTreeList(this._InfluxDbChannelList, this.treeList1);

                    // Cleared first so a second assignment does not keep names from the previous
                    // list.
                    this._UnallowedNames.Clear();
                    if(value.UnallowedNames != null) this._UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer wires the factor cell to this handler; the edited values are taken from the tree
        /// when the form closes.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfluxDbWriterChannelsEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcMeasurement = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditMeasurement = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcTags = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditTags = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcField = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditField = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_Factor = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditMeasurement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditTags)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_Factor)).BeginInit();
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
            this.barButtonItem_Export,
            this.barButtonItem_Import});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 6;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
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
            // barButtonItem_Import
            // 
            resources.ApplyResources(this.barButtonItem_Import, "barButtonItem_Import");
            this.barButtonItem_Import.Id = 5;
            this.barButtonItem_Import.Name = "barButtonItem_Import";
            this.barButtonItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick);
            // 
            // barButtonItem_Export
            // 
            resources.ApplyResources(this.barButtonItem_Export, "barButtonItem_Export");
            this.barButtonItem_Export.Id = 4;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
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
            this.tcMeasurement,
            this.tcTags,
            this.tcField,
            this.tcFactor,
            this.tcSPID,
            this.tcInUse,
            this.tcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCalcEdit_Factor,
            this.repItemTextEditMeasurement,
            this.repItemTextEditTags,
            this.repItemTextEditField});
            this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList1_FocusedNodeChanged);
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
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcMeasurement
            // 
            resources.ApplyResources(this.tcMeasurement, "tcMeasurement");
            this.tcMeasurement.ColumnEdit = this.repItemTextEditMeasurement;
            this.tcMeasurement.FieldName = "treeListColumn1";
            this.tcMeasurement.Name = "tcMeasurement";
            this.tcMeasurement.OptionsColumn.AllowMove = false;
            this.tcMeasurement.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMeasurement.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditMeasurement
            // 
            resources.ApplyResources(this.repItemTextEditMeasurement, "repItemTextEditMeasurement");
            this.repItemTextEditMeasurement.Name = "repItemTextEditMeasurement";
            // 
            // tcTags
            // 
            resources.ApplyResources(this.tcTags, "tcTags");
            this.tcTags.ColumnEdit = this.repItemTextEditTags;
            this.tcTags.FieldName = "Tags";
            this.tcTags.Name = "tcTags";
            this.tcTags.OptionsColumn.AllowMove = false;
            this.tcTags.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcTags.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditTags
            // 
            resources.ApplyResources(this.repItemTextEditTags, "repItemTextEditTags");
            this.repItemTextEditTags.Name = "repItemTextEditTags";
            // 
            // tcField
            // 
            resources.ApplyResources(this.tcField, "tcField");
            this.tcField.ColumnEdit = this.repItemTextEditField;
            this.tcField.FieldName = "Tags";
            this.tcField.Name = "tcField";
            this.tcField.OptionsColumn.AllowMove = false;
            this.tcField.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcField.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditField
            // 
            resources.ApplyResources(this.repItemTextEditField, "repItemTextEditField");
            this.repItemTextEditField.Name = "repItemTextEditField";
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemCalcEdit_Factor;
            this.tcFactor.FieldName = "treeListColumn3";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.OptionsColumn.AllowMove = false;
            this.tcFactor.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFactor.OptionsColumn.ShowInCustomizationForm = false;
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemCalcEdit_Factor
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_Factor, "repositoryItemCalcEdit_Factor");
            this.repositoryItemCalcEdit_Factor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_Factor.Buttons"))))});
            this.repositoryItemCalcEdit_Factor.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemCalcEdit_Factor.Mask.MaskType")));
            this.repositoryItemCalcEdit_Factor.Name = "repositoryItemCalcEdit_Factor";
            this.repositoryItemCalcEdit_Factor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "treeListColumn1";
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "In Use";
            this.tcInUse.Name = "tcInUse";
            // 
            // tcID
            // 
            resources.ApplyResources(this.tcID, "tcID");
            this.tcID.FieldName = "tcID";
            this.tcID.Name = "tcID";
            // 
            // InfluxDbWriterChannelsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("InfluxDbWriterChannelsEditorForm.IconOptions.Icon")));
            this.Name = "InfluxDbWriterChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditMeasurement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditTags)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_Factor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
        /// Columns are added in the order Name, Measurement, Tags, Field, Factor, SPID, InUse, ID.
        /// The object arrays given to AppendNode follow that order, and values are read back by
        /// each column's AbsoluteIndex rather than FieldName, so adding or moving a column means
        /// changing both.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_Factor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Filled from GetInUse when rows are loaded and never read back into a channel.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Import;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMeasurement;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditMeasurement;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTags;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditTags;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcField;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditField;

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any cell still being edited so the name generator sees its final value.
                treeList1.PostEditor();

                // The generator gets the tree and the name column index as well as
                // _UnallowedNames, so the result can be checked against both existing rows and
                // reserved names.
                String name = Editors.EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Resources.InvisibleRes.EC_BASIC_CHANNEL_NAME, _UnallowedNames, "000");

                // Post-increment: the row takes the current counter and the next row gets one
                // more, so two clicks starting at 4 give IDs 4 and 5.
                int id = _NextEntryID++;

                // Default values in column order: the tag list is built from the generated name,
                // factor starts at 1.0, the shared property ID wraps Guid.Empty and in-use is
                // false. The null parent makes the row top-level.
                TreeListNode tn = treeList1.AppendNode(new Object[] { name,
                                                                           "Measurement1",
                                                                           "Channel="+name,
                                                                           "Value",
                                                                           1.0,
                                                                           new Sydefen.Definitions.IDs.SharedPropertyID(Guid.Empty),
                                                                           false,
                                                                           id}, null);

                _Modified = true;
            }

            catch (Exception ex)
            {
                // Errors are shown and traced rather than rethrown, so a failed add leaves the
                // dialog open.
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Removes only the focused row; with no focused row nothing changes and _Modified
                // keeps its value.
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }

            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads each node of the given collection into a new channel and adds it keyed by its ID
        /// as a string, so ID 7 becomes key "7". Child nodes are not visited. A node whose cell
        /// cannot be cast throws before Add and is skipped with only a trace entry. A null name
        /// leaves the channel's own default name. The EditValue getter and Export call this.
        /// </summary>
        public void TreeListToInfluxDbWriterChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel s = new Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel();

                try
                {
                    String name = (String)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null) s.Name = name;
                    // Converted rather than cast, so any numeric type the cell holds is accepted;
                    // the other cells use direct casts, which throw on a different type.
                    s.Factor = Convert.ToDouble(node.GetValue(tcFactor.AbsoluteIndex));
                    s.Measurement = (String)node.GetValue(tcMeasurement.AbsoluteIndex);
                    s.TagList = (String)node.GetValue(tcTags.AbsoluteIndex);
                    s.FieldName = (String)node.GetValue(tcField.AbsoluteIndex);
                    s.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    // A null ID cell makes this unboxing throw, which drops the row.
                    s.ID = (int)node.GetValue(tcID.AbsoluteIndex);

                    ssel.Add(s.ID.ToString(), s);
                }

                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }
        /// <summary>
        /// Clears treeList1 and fills it with the given channels, so the result holds only these
        /// rows.
        /// </summary>
        public void InfluxDbWriterChannelListToTreeList(Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            // Copied into an ArrayList so the non-generic IComparer can sort the channel objects;
            // row order therefore comes from CompareStringsWithDigits, not from the list's key
            // order.
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();

            foreach (String key in ssel.Keys)
            {
                Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel s = ssel[key];
                arrayList.Add(s);
            }

            IComparer comp = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
            arrayList.Sort(comp);

            for (int i = 0; i < arrayList.Count; i++)
            {
                Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel s = (Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel)arrayList[i];
                // Values follow the column order; -1 as parent appends a root row, and InUse is
                // taken from GetInUse at load time.
                treeList1.AppendNode(new Object[] { s.Name, s.Measurement, s.TagList, s.FieldName, s.Factor, s.SPID, s.GetInUse(), s.ID }, -1);
            }

            // Paired with SuspendLayout above so the rows are laid out once after all are
            // appended.
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Overrides the button's own Cancel result. With changes made, a Yes answer from
        /// CheckYesNo returns Cancel and discards them, and any other answer returns OK so the
        /// caller reads EditValue. Without changes the dialog returns Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    DialogResult res = Utils.DataChanged.CheckYesNo(this);

                    if (res == DialogResult.Yes)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch(Exception ex)
            {
                Utils.MsgBoxes.Error(ex.Message);
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs when a name cell is validated: the typed text goes to the same generator as New
        /// along with the tree and _UnallowedNames, and whatever it returns is written back, so the
        /// stored name may differ from what was typed. Errors are traced and validation is not
        /// cancelled.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string text = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, text, Resources.InvisibleRes.EC_BASIC_CHANNEL_NAME, _UnallowedNames, "000");
            }

            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {

        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Returns the lowest ID not used by a top-level row, after sorting the IDs. IDs 0, 1, 3
        /// give 2 at the first gap; IDs 0, 1, 2 have no gap and give the count, 3; IDs 1, 2 give 0
        /// because the smallest is above zero.
        /// </summary>
        private int GetNextFreeId()
        {
            List<int> idList = new List<int>();

            foreach (TreeListNode n in treeList1.Nodes)
            {
                idList.Add((int)n.GetValue(tcID.AbsoluteIndex));
            }

            idList = idList.OrderBy(x => x).ToList();
            for (int i = 0; i < idList.Count - 1; i++)
            {
                if (idList[0] > 0) return 0;
                if (idList[i + 1] - idList[i] > 1) return (idList[i] + 1);
            }

            return idList.Count;
        }

        private void barButtonItem_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }


        /// <summary>
        /// Writes the current rows, built the same way as EditValue but without copying the
        /// unallowed names, to the chosen file. A cancelled dialog does nothing. Failures are shown
        /// and traced, and the writer is closed in finally so the file is released even when
        /// serializing throws.
        /// </summary>
        private void Export()
        {
            SaveFileDialog fd = new SaveFileDialog();

            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";
            if ((fd.ShowDialog() == DialogResult.OK))
            {
                Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList ssel = new Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList();

                this.TreeListToInfluxDbWriterChannelList(this.treeList1.Nodes, ssel);

                TextWriter writer = null;

                try
                {
                    writer = new StreamWriter(fd.FileName);
                    // The serializer is built from the list's runtime type, and Import reads with
                    // the same type, so files written here can be read back there.
                    XmlSerializer serializer = new XmlSerializer(ssel.GetType());
                    serializer.Serialize(writer, ssel);
                }

                catch (Exception exc)
                {
                    Sydefen.Utils.MsgBoxes.Error(exc.ToString());
                    Sydefen.Definitions.SimpleTrace.Error("Plotter Channel Editor: Error exporting channels/events." + exc.ToString());
                }

                finally
                {
                    if (writer != null) writer.Close();
                }
            }
        }


        /// <summary>
        /// Loads a channel list from an XML file and replaces all rows with it instead of merging.
        /// Errors are only traced, with no message box, and leave the tree unchanged when they
        /// happen before the rows are rebuilt.
        /// </summary>
        private void Import()
        {
            TextReader textReader = null;

            OpenFileDialog filedlg = new OpenFileDialog();
            Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList ssel = new Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList();

            filedlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            filedlg.DefaultExt = "xml";
            if ((filedlg.ShowDialog() == DialogResult.OK))
            {
                try
                {
                    textReader = new StreamReader(filedlg.FileName);
                    XmlSerializer deserializer = new XmlSerializer(ssel.GetType());
                    // DTD processing is prohibited and no resolver is set, so the file cannot pull
                    // in DTDs, external entities or other documents.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                    {
                        ssel = (Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannelList)(deserializer.Deserialize(xmlReader));
                    }

                    foreach (Sydefen.Definitions.InfluxDbWriter.InfluxDbWriterChannel s in ssel.Values)
                    {
                        // A factor of 0 becomes 1, the same default New gives a row.
                        if (s.Factor == 0) s.Factor = 1;
                    }

                    foreach (string key in ssel.Keys)
                    {
                        // Keeps new IDs above every imported one: imported IDs 2 and 9 with the
                        // counter at 5 leave it at 10.
                        if (ssel[key].ID >= _NextEntryID) _NextEntryID = ssel[key].ID + 1;
                    }

                    InfluxDbWriterChannelListToTreeList(ssel, this.treeList1);
                    // Marks the form changed so Cancel asks before discarding the import.
                    _Modified = true;
                }

                catch (Exception exc)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Plotter Channel Editor - Error importing channels: " + exc.Message);
                }

                finally
                {
                    // The using block disposes only the XmlReader; closing the TextReader here
                    // also covers a failure in Create or Deserialize.
                    if (textReader != null) textReader.Close();
                }
            }
        }

    }
}
