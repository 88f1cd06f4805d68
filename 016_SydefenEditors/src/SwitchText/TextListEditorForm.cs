/*
 * Edits a TextChannelList as a flat tree list inside a dialog. The EditValue setter records every
 * used number and sets _NextEntryID one past the highest key. It then fills the tree in sorted
 * order. The getter builds a fresh list from the rows and adds a copy of the unallowed names. New,
 * Delete and the Number validation keep NumbersUsed in step with the row numbers, and _Modified
 * decides what Cancel returns. Every row holds its values in column order Number, Text, InUse,
 * SPID, ID, and both the AppendNode calls and the AbsoluteIndex reads depend on that order.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Definitions.SwitchText;
using Sydefen.Editors.DataPoint;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;

namespace Sydefen.Editors.SwitchText
{
    public partial class TextListEditorForm : XtraForm
    {
        private bool _Modified;
        public ComboboxRepositoryItem valEdit1 = new ComboboxRepositoryItem();
        /// <summary>
        /// Copied in by the setter and copied out by the getter; nothing in the form edits it.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Filled by the setter only to build the rows; the getter reads the tree, not this list.
        /// </summary>
        private TextChannelList _TextEntryList = new TextChannelList();
        /// <summary>
        /// Numbers already held by rows, used by btnNew to find a free one; a number is added only
        /// once, even if several entries carry it.
        /// </summary>
        private List<int> NumbersUsed = new List<int>();

        public TextListEditorForm()
        {
            InitializeComponent();

            treeList1.ColumnPanelRowHeight = 20;

        }

        public TextChannelList EditValue
        {

            get
            {
                // A new list is built on each get, so it reflects the rows as they stand,
                // including unsaved edits.
                TextChannelList ssel = new TextChannelList();

                TreeListToTextEntryList(treeList1.Nodes, ssel);
                // The result always has a non-null UnallowedNames, which is empty when none were
                // set.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames is not null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }

            set
            {
                // A null value is ignored, so the form keeps whatever it showed before.
                if (value is not null)
                {
                    _TextEntryList.Clear();
                    foreach (string ID in value.Keys)
                    {
                        int Number = value[ID].Number;
                        if (!NumbersUsed.Contains(Number))
                        {
                            NumbersUsed.Add(Number);
                        }

                        _TextEntryList.Add(ID, value[ID]);

                        // Keys must be numeric strings, since a non-numeric key throws out of the
                        // setter. _NextEntryID is not reset here, so a second assignment can only
                        // raise it.
                        int EntryNumber = Convert.ToInt32(ID);
                        if (EntryNumber > _NextEntryID)
                        {
                            _NextEntryID = EntryNumber;
                        }
                    }
                    // Example: keys "3" and "7" with the field still at 0 leave the maximum at 7,
                    // so the next new row gets ID 8.
                    _NextEntryID += 1;

                    TextEntryListToTreeList(_TextEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames is not null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }


        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Committing any open cell edit first makes the focused row's Number current
                // before it is read.
                treeList1.PostEditor();
                SharedPropertyID SPID = new SharedPropertyID();
                TreeListNode ActNode = treeList1.FocusedNode;
                // The search starts at the focused row's number, or at 0 with no focus, and counts
                // up to the first free value. Example: focus on 4 with {4,5,7} used gives 6.
                int Number = 0; 
                if (ActNode is not null)
                {
                    Number = Convert.ToInt32(ActNode.GetValue(tcNumber.AbsoluteIndex));
                }
                bool found = !NumbersUsed.Contains(Number);
                while (!found)
                {
                    found = !NumbersUsed.Contains(Number += 1);
                }

                NumbersUsed.Add(Number);

                // The new row gets an empty text, InUse false, a fresh SPID and the next ID, and a
                // null parent appends it at root level.
                TreeListNode newNode = treeList1.AppendNode( new object[] {Number, "", false, SPID, _NextEntryID++ }, null);
                treeList1.FocusedNode = newNode;
                _Modified = true;
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode is not null)
                {
                    TreeListNode TN = treeList1.FocusedNode; 
                    // The number is read before the node is removed, because the node's values are
                    // needed to free it in NumbersUsed.
                    int Number = Convert.ToInt32(TN.GetValue(tcNumber.AbsoluteIndex));
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    if (NumbersUsed.Contains(Number))
                    {
                        NumbersUsed.Remove(Number);
                    }
                    _Modified = true;
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        public void TreeListToTextEntryList(TreeListNodes nodes, TextChannelList ssel)
        {
            // Only root nodes are walked, which covers every row because rows are always appended
            // at root level.
            foreach (TreeListNode tln in nodes)
            {
                TextChannel TextEntry = new TextChannel();
                // The try is per row, so a row whose cells fail to convert or cast is traced and
                // left out while the rest are still collected.
                try
                {
                    TextEntry.Number = Convert.ToInt32(tln.GetValue(tcNumber.AbsoluteIndex));
                    TextEntry.Text = Convert.ToString(tln.GetValue(tcText.AbsoluteIndex));
                    TextEntry.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);
                    TextEntry.ID = (int)tln.GetValue(tlcID.AbsoluteIndex);

                    ssel.Add(TextEntry.ID.ToString(), TextEntry);
                }
                catch (Exception exp)
                {
                    SimpleTrace.Error(exp.ToString());
                }
            }
        }

        public void TextEntryListToTreeList(TextChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            ArrayList chsContainer = new ArrayList();

            foreach( String key in ssel.Keys )
            {
                TextChannel TextElement = ssel[key];
                chsContainer.Add(TextElement);
            }
            // Rows appear in the order CompareStringsWithDigits gives the entries, not in key
            // order.
            IComparer chsSort = new CompareStringsWithDigits();
            chsContainer.Sort(chsSort);

            for (int i = 0; i < chsContainer.Count; i++) {
                TextChannel TextElement = (TextChannel)chsContainer[i];
                // InUse is worked out from the entry when loading, and the parent -1 puts the row
                // at root level.
                treeList1.AppendNode(new object[] { TextElement.Number, TextElement.Text, TextElement.GetInUse(), TextElement.SPID, TextElement.ID }, -1);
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
                    // With changes pending, a Yes answer closes with Cancel and any other answer
                    // closes with OK, so the caller takes the edits.
                    DialogResult ChangeResult =  DataChanged.CheckYesNo(this);
						
                    if (ChangeResult == DialogResult.Yes)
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
                    // Without changes the dialog always closes with Cancel.
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception exp)
            {
                MsgBoxes.Error(exp.Message);
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode TLN = treeList1.FocusedNode;
            int index = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
            // InUse only shows a value worked out from each entry, so its editor is never opened.
            if (index == tcInUse.AbsoluteIndex)
            {
                e.Cancel = true;
            }
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Rejects a number already held by another row, so numbers stay unique; the focused row is
        /// skipped so keeping its own value passes. An accepted number replaces the row's old one
        /// in NumbersUsed.
        /// </summary>
        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
            {
                TreeListNode TLN =  treeList1.FocusedNode;
                SpinEdit SE = (SpinEdit)sender;
                int NewNumber = Convert.ToInt32(SE.Value);
                // With no focused row, the previous number equals the new one, so the step that
                // swaps NumbersUsed entries has nothing to remove.
                int PreviousNumber = TLN is not null ? Convert.ToInt32(TLN.GetValue(tcNumber.AbsoluteIndex)) : NewNumber;
                bool PreviousShared = false;

                foreach (TreeListNode tln in treeList1.Nodes)
                {
                    if (tln == TLN)
                    {
                        continue;
                    }
                    int OldNumber = Convert.ToInt32(tln.GetValue(tcNumber.AbsoluteIndex));
                    if (NewNumber == OldNumber)
                    {
                        // Cancelling keeps the duplicate from being accepted, and NumbersUsed is
                        // left untouched.
                        e.Cancel = true;
                        return;
                    }
                    if (OldNumber == PreviousNumber)
                    {
                        PreviousShared = true;
                    }
                }
                // Example: rows 1 and 2, with row 2 changed to 5. No other row holds 2, so 2 is
                // freed and 5 is added. If another row also held 2, it would stay.
                if (!PreviousShared)
                {
                    NumbersUsed.Remove(PreviousNumber);
                }
                if (!NumbersUsed.Contains(NewNumber))
                {
                    NumbersUsed.Add(NewNumber);
                }
            }
        }

    }
}
