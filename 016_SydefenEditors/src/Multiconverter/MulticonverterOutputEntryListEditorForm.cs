/*
 * Modal dialog that edits a MulticonverterOutputEntryList as a flat tree list with name, ID and
 * in-use columns. The EditValue setter copies the entries, tracks the highest ID, fills the tree
 * in sorted order and copies the unallowed names. The getter builds a new list from whatever nodes
 * are present, keyed by each ID's string. New rows get a generated name and the next ID. Names
 * typed into a cell are replaced on validation by the generated form. The ID column cannot be
 * edited. Cancel asks for confirmation only after a row has been added or deleted.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraVerticalGrid;

using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Multiconverter;

#endregion

namespace Sydefen.Editors.Multiconverter
{
    public class MulticonverterOutputEntryListEditorForm : XtraForm
    {
        private IContainer components;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private BarButtonItem btnNew;
        private BarButtonItem btnDelete;
        private Bar bar2;
        private TreeList treeList1;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcName;
        private TreeListColumn tcID;
        private TreeListColumn tcInUse;
        /// <summary>
        /// Only grows, so IDs of deleted rows are not reused while the form lives. For example,
        /// entries with IDs 3 and 7 make the next new row 8.
        /// </summary>
        private long _MaxID = 0;
        /// <summary>
        /// Set only by adding or deleting rows, not by renaming cells.
        /// </summary>
        private bool _Modified = false;
        private MulticonverterOutputEntryList _MulticonverterOutputEntryList = new MulticonverterOutputEntryList();
        /// <summary>
        /// Passed to every name generation alongside the names already in the tree.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        public MulticonverterOutputEntryListEditorForm()
        {
            InitializeComponent();
            treeList1.ColumnPanelRowHeight = 20;
        }

        public MulticonverterOutputEntryList EditValue
        {
            get
            {
                // Rebuilt on each read, so the caller gets a list detached from the form's state.
                var v = new MulticonverterOutputEntryList();
                TreeListToMulticonverterOutputEntryList(treeList1.Nodes, v);
                v.UnallowedNames = new StringList();

                if(_UnallowedNames != null)
                {
                    v.UnallowedNames.AddRange(_UnallowedNames);
                }

                return v;
            }
            set
            {
                // A null value leaves the form's current contents untouched.
                if (value != null)
                {
                    // _MaxID is not reset here, so it can only rise across repeated assignments.
                    _MulticonverterOutputEntryList.Clear();

                    foreach (string s in value.Keys)
                    {
                        _MulticonverterOutputEntryList.Add(s, value[s]);

                        if (value[s].ID > _MaxID)
                        {
                            _MaxID = value[s].ID;
                        }
                    }
                    MulticonverterOutputEntryListToTreeList(_MulticonverterOutputEntryList, treeList1);

                    _UnallowedNames.Clear();

                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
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

        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MulticonverterOutputEntryListEditorForm));
            barManager1 = new BarManager(components);
            bar1 = new Bar();
            btnNew = new BarButtonItem();
            btnDelete = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            btnOkay = new SimpleButton();
            btnCancel = new SimpleButton();
            bar2 = new Bar();
            treeList1 = new TreeList();
            tcName = new TreeListColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            tcID = new TreeListColumn();
            tcInUse = new TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { btnNew, btnDelete });
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 4;
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(btnNew), new LinkPersistInfo(btnDelete) });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableClose = true;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.RotateWhenVertical = false;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnNew.ImageOptions.Image");
            btnNew.ImageOptions.ImageIndex = (int)resources.GetObject("btnNew.ImageOptions.ImageIndex");
            btnNew.ImageOptions.LargeImageIndex = (int)resources.GetObject("btnNew.ImageOptions.LargeImageIndex");
            btnNew.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnNew.ImageOptions.SvgImage");
            btnNew.Name = "btnNew";
            btnNew.ItemClick += new ItemClickEventHandler(btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Id = 1;
            btnDelete.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnDelete.ImageOptions.Image");
            btnDelete.ImageOptions.ImageIndex = (int)resources.GetObject("btnDelete.ImageOptions.ImageIndex");
            btnDelete.ImageOptions.LargeImageIndex = (int)resources.GetObject("btnDelete.ImageOptions.LargeImageIndex");
            btnDelete.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnDelete.ImageOptions.SvgImage");
            btnDelete.Name = "btnDelete";
            btnDelete.ItemClick += new ItemClickEventHandler(btnDelete_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Manager = barManager1;
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // bar2
            // 
            bar2.BarName = "Custom 2";
            bar2.DockCol = 0;
            bar2.DockRow = 1;
            bar2.DockStyle = BarDockStyle.Top;
            bar2.FloatLocation = new Point(40, 184);
            resources.ApplyResources(bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new TreeListColumn[] { tcName, tcID, tcInUse });
            treeList1.Name = "treeList1";
            treeList1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1 });
            treeList1.ShowingEditor += new CancelEventHandler(treeList1_ShowingEditor);
            treeList1.EditorKeyDown += new KeyEventHandler(treeList1_EditorKeyDown);
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repositoryItemTextEdit1;
            tcName.FieldName = "treeListColumn1";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.Validating += new CancelEventHandler(repositoryItemTextEdit1_Validating);
            // 
            // tcID
            // 
            resources.ApplyResources(tcID, "tcID");
            tcID.FieldName = "ID";
            tcID.Name = "tcID";
            tcID.OptionsColumn.AllowMove = false;
            tcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcInUse
            // 
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "InUse";
            tcInUse.Name = "tcInUse";
            tcInUse.OptionsColumn.AllowMove = false;
            tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // MulticonverterOutputEntryListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(btnOkay);
            Controls.Add(treeList1);
            Controls.Add(btnCancel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "MulticonverterOutputEntryListEditorForm";
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // An empty current name asks GenerateChannelName for a fresh name based on the
                // basic output name resource.
                string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.EC_BASIC_OUTPUT_NAME, _UnallowedNames, "000");
                _MaxID += 1;
                // Value order matches the columns name, ID, InUse. The new entry starts not in use
                // and is added at root level.
                TreeListNode node = treeList1.AppendNode(new object[]{name, _MaxID, false}, null);
                treeList1.FocusedNode = node;
                _Modified = true;
            }
            catch(Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if(treeList1.FocusedNode != null)
                {
                    // Only root nodes exist in this tree, so removing from the root collection
                    // covers every row.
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

        public void TreeListToMulticonverterOutputEntryList(TreeListNodes nodes, MulticonverterOutputEntryList ssel)
        {
            // The InUse column is not read back; only name and ID are carried into the result.
            foreach (TreeListNode node in nodes)
            {
                MulticonverterOutputEntry e = new MulticonverterOutputEntry();

                try
                {
                    string val = (string)node.GetValue(tcName.AbsoluteIndex);

                    // A null cell keeps the default Name of the new entry.
                    if (val != null)
                    {
                        e.Name = val;
                    }

                    // The unboxing cast requires the cell to hold a long. Any failure in this
                    // block is logged, and that node is left out of the result.
                    e.ID = (long)node.GetValue(tcID.AbsoluteIndex);

                    ssel.Add(e.ID.ToString(), e);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public void MulticonverterOutputEntryListToTreeList(MulticonverterOutputEntryList ssel, TreeList tl)
        {
            // Fills treeList1. Existing rows are cleared first so repeated assignments don't
            // accumulate.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            System.Collections.ArrayList sortlist = new System.Collections.ArrayList();

            foreach (string id in ssel.Keys)
            {
                MulticonverterOutputEntry c = ssel[id];
                sortlist.Add(c);
            }
            // Display order comes from CompareStringsWithDigits rather than from the dictionary's
            // key order.
            System.Collections.IComparer comp = new CompareStringsWithDigits();
            sortlist.Sort(comp);

            for (int i = 0; i < sortlist.Count; ++i)
            {
                MulticonverterOutputEntry e = (MulticonverterOutputEntry)sortlist[i];
                // Parent ID -1 appends each node at root level.
                TreeListNode node = treeList1.AppendNode(new object[] { e.Name, e.ID, e.GetInUse() }, -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler overrides the button's own Cancel result. When rows changed, a Yes
                // answer closes with Cancel and any other answer closes with OK, so the edits are
                // kept.
                if(_Modified)
                {
                    DialogResult d = DataChanged.CheckYesNo(this);

                    if (d == DialogResult.Yes)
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
            catch(Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The typed text is replaced by whatever GenerateChannelName returns for it, so
                // the stored name is always the generated one.
                string s = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, s, InvisibleRes.EC_BASIC_OUTPUT_NAME, _UnallowedNames, "000");
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private bool IsNameAlreadyUsed(string sName)
        {
            bool r = false;

            foreach (TreeListNode node in treeList1.Nodes)
            {
                if (treeList1.FocusedNode != node)
                {
                    string val = (string)node.GetValue(tcName.AbsoluteIndex);

                    if (val.ToLower() == sName.ToLower())
                    {
                        r = true;
                        break;
                    }
                }
            }
            return r;
        }

        private void SuspendSorting()
        {
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn c in treeList1.Columns)
            {
                // SortIndex -1 removes the sort from every column.
                c.SortIndex = -1;
            }
        }

        private void treeList1_EditorKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Every key press in an in-place editor clears sorting, so the row being edited
                // keeps its position instead of being re-sorted.
                SuspendSorting();
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Cancelling the editor here makes IDs read-only, keeping them consistent with _MaxID.
            if (treeList1.FocusedColumn == tcID)
            {
                e.Cancel = true;
            }
        }
    }
}
