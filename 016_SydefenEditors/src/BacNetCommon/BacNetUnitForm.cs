/*
 * Edits a list of BACnet unit name/id pairs in a dialog built on a tree list, with toolbar buttons
 * to add, delete, import and export rows. Pairs enter through the EditValue setter, which calls
 * BacNetUnitsToTreeList, and leave through the getter, which calls TreeListToBacNetUnitList; CSV
 * import and export go through the same two methods. Two fields are shared by the handlers:
 * _NextEntryID proposes the id for each added row, and _Modified makes the cancel button ask
 * before discarding edits. The separator menu holds display strings that GetSeparatorString and
 * GetSeperatorFromString map to and from EDESeperator values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Sydefen.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Utils;
using Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.Editors.BacNetCommon
{
    public partial class BacNetUnitForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Id given to the next row added by barButtonItem1; it is kept above every id loaded so
        /// far.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Set by edits, additions and deletions; btnCancel_Click reads it to decide whether to ask
        /// the user.
        /// </summary>
        private bool _Modified;

        public BacNetUnitForm()
        {
            InitializeComponent();

            // Menu order is Auto, Semicolon, Comma, Tabulator. GetSeperatorFromString compares
            // against these same resource strings, so the labels and the lookup stay in step.
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Auto));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Semicolon));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Comma));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.Tabulator));

            // Index 0 makes Auto the default separator for import; export writes ';' for Auto.
            barListItem_Seperator.ItemIndex = 0;
        }

        public SerializableStringLongKeyValuePairList EditValue
        {
            get
            {
                // Each read builds a new list from the current root nodes, so the caller gets a
                // snapshot of the tree.
                SerializableStringLongKeyValuePairList ssel = new SerializableStringLongKeyValuePairList();
                TreeListToBacNetUnitList(treeList1.Nodes, ssel);

                return ssel;
            }

            set
            {
                // Raises _NextEntryID to the largest incoming id, then adds one. For example, ids
                // 3 and 7 give 8; BacNetUnitsToTreeList then leaves it at 8, because 7 is not >=
                // 8.
                foreach (SerializableStringLongKeyValuePair pair in value)
                {
                    if (pair.Value > _NextEntryID)
                        _NextEntryID = (int)pair.Value;
                }

                _NextEntryID++;

                BacNetUnitsToTreeList(value, treeList1);
            }
        }

        public void BacNetUnitsToTreeList(SerializableStringLongKeyValuePairList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            // The tree is cleared first, so loading replaces rows and never merges them.
            treeList1.Nodes.Clear();

            treeList1.SuspendLayout();

            // An empty list is filled with every BacnetUnitsId enum value, so the dialog never
            // opens blank. _NextEntryID is raised past every id loaded here.
            if (ssel.Count == 0)
            {
                foreach (BacnetUnitsId unitId in Enum.GetValues(typeof(BacnetUnitsId)))
                {
                    string labelName = unitId.ToString();
                    int unitIdValue = (int)unitId;

                    // Parent -1 appends each row at root level; TreeListToBacNetUnitList reads
                    // only root nodes, so the structure stays flat.
                    treeList1.AppendNode(new object[] { labelName, unitIdValue }, -1);
                    if (unitIdValue >= _NextEntryID)
                        _NextEntryID = unitIdValue + 1;
                }
            }
            else
            {
                foreach (SerializableStringLongKeyValuePair pair in ssel)
                {
                    treeList1.AppendNode(new object[] { pair.Key, pair.Value }, -1);
                    if (pair.Value >= _NextEntryID)
                        _NextEntryID = (int)pair.Value + 1;
                }
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        public void TreeListToBacNetUnitList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, SerializableStringLongKeyValuePairList ssel)
        {
            // Walks only the nodes passed in, not their children.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                try
                {
                    // A node whose name is not a string throws here. The catch logs it and skips
                    // only that node, so the remaining rows are still collected.
                    string tcValueName = (string)node.GetValue(tcName.AbsoluteIndex);
                    // Convert.ToInt32 turns a null id cell into 0 rather than throwing.
                    int tcValueUnitId = Convert.ToInt32(node.GetValue(tcId.AbsoluteIndex));

                    ssel.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(tcValueName, tcValueUnitId)));
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        
        private void barButton_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

            dialog.Filter = "CSV files |*.csv";
            dialog.DefaultExt = "csv";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SerializableStringLongKeyValuePairList ssel = new SerializableStringLongKeyValuePairList();
                TreeListToBacNetUnitList(treeList1.Nodes, ssel);

                // Stays Semicolon if the menu lookup below throws, for example when no item is
                // selected.
                EDESeperator type = EDESeperator.Semicolon;

                try
                {
                    string s = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                    type = GetSeperatorFromString(s);
                }
                catch {}

                char seperator = ';';
                switch (type)
                {
                    case EDESeperator.Comma: seperator = ','; break;
                    case EDESeperator.Semicolon: seperator = ';'; break;
                    case EDESeperator.Tabulator: seperator = '\t'; break;
                    // Auto has no meaning when writing, so it falls back to ';'.
                    case EDESeperator.Auto: seperator = ';'; break; //Default
                }

                BacNetExportHelper.ExportUnitIds(ssel, dialog.FileName, seperator);
            }
        }

        private void barButton_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool err = false;

            try
            {
                EDESeperator type = EDESeperator.Semicolon;

                try
                {
                    // With no menu item selected, the import stops before a file dialog opens. The
                    // return leaves the method, and the empty catch below does not stop it.
                    if (barListItem_Seperator.ItemIndex > -1)
                    {
                        string s = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                        type = GetSeperatorFromString(s);
                    }
                    else
                    {
                        MsgBoxes.Error("No file separator selected. Please select separator from menu");
                        return;
                    }
                }
                catch {}

                char seperator = ';';
                switch (type)
                {
                    case EDESeperator.Comma: seperator = ','; break;
                    case EDESeperator.Semicolon: seperator = ';'; break;
                    case EDESeperator.Tabulator: seperator = '\t'; break;
                    // '?' marks "not yet known"; the loop below replaces it with the separator
                    // found in the first data line.
                    case EDESeperator.Auto: seperator = '?'; break;
                }

                SerializableStringLongKeyValuePairList ssel = new SerializableStringLongKeyValuePairList();

                OpenFileDialog dialog = new OpenFileDialog();

                bool autoSeperatorDetected = false;
                char currentSeparator = '?';

                dialog.Filter = "CSV files |*.csv";
                dialog.DefaultExt = "csv";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string[] lines = System.IO.File.ReadAllLines(dialog.FileName);

                    foreach (string line in lines)
                    {
                        try
                        {
                            // Lines whose trimmed text starts with '#' are comments and are
                            // skipped without counting as errors.
                            if (!line.Trim().StartsWith("#"))
                            {
                                //Autodetect seperator only for first file-entry
                                if (type == EDESeperator.Auto && autoSeperatorDetected == false)
                                {
                                    // Only the first non-comment line is examined. A blank first
                                    // line has no separator, so it ends the import with the error
                                    // below, and nothing is loaded.
                                    currentSeparator = GetAutoSeparator(line);
                                    if (!currentSeparator.Equals('?'))
                                    {
                                        seperator = currentSeparator;
                                        autoSeperatorDetected = true;
                                    }
                                    else
                                    {
                                        MsgBoxes.Error("Could not autodetect separator or ambiguous separators in file. Please select separator manually from menu.");
                                        return;
                                    }
                                }

                                // Column 0 is the id and column 1 the name; extra columns are
                                // ignored. For example, 12;"Meters" gives name Meters and id 12
                                // once the quotes are removed.
                                string[] strArray = line.Split(new char[] { seperator });

                                if (strArray.Length >= 2)
                                {
                                    string name = strArray[1].Replace("\"", "");
                                    string sID = strArray[0].Replace("\"", "");
                                    int id = -1;
                                    bool converted = Int32.TryParse(sID, out id);

                                    if (converted)
                                    {
                                        ssel.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(name, id)));
                                    }
                                    else
                                    {
                                        // A bad line sets err but does not stop the loop; later
                                        // lines are still imported and one message is shown at the
                                        // end.
                                        err = true;
                                    }
                                }
                                else
                                {
                                    err = true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            err = true;
                        }
                    }

                    // The imported pairs replace the whole tree. If no line parsed, the list is
                    // empty and the tree is refilled with the default enum values instead.
                    BacNetUnitsToTreeList(ssel, treeList1);
                }
            }
            catch (Exception)
            {
                MsgBoxes.Error("Error imporing file");
            }

            if (err)
            {
                MsgBoxes.Error("At leat one error during import");
            }
        }

        /// <summary>
        /// Returns the single separator kind present in the line. It returns '?' when none is
        /// present or when more than one kind is present. For example, "12\tMeters" gives '\t',
        /// while "12;Meters, long" gives '?'.
        /// </summary>
        private char GetAutoSeparator(string line)
        {
            bool ambiguousSeparators = false;
            char separator = '?';

            if (line.Contains('\t'))
            {
                separator = '\t';
            }

            if (line.Contains(';'))
            {
                if (separator.Equals('?')) separator = ';';
                else ambiguousSeparators = true;
            }
            if (line.Contains(','))
            {
                if (separator.Equals('?')) separator = ',';
                else ambiguousSeparators = true;
            }

            if (ambiguousSeparators)
            {
                return '?';
            }

            return separator;
        }

        /// <summary>
        /// Cancels the edit when another row with a different name already uses the new id. With
        /// rows (A,5) and (B,6), changing A to 6 is refused because B holds 6. The focused row
        /// matches its own name, so it never blocks itself.
        /// </summary>
        private void repItemSpinEditObjectId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode selNode = treeList1.FocusedNode;

                int value = Convert.ToInt32(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);
                // With no focused node this throws, and the catch cancels the edit.
                string curValueName = (string)selNode.GetValue(tcName.AbsoluteIndex);

                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
                {
                    int otherValue = Convert.ToInt32(node.GetValue(tcId.AbsoluteIndex));
                    string otherValueName = (string)node.GetValue(tcName.AbsoluteIndex);

                    if ((otherValueName != curValueName) && otherValue == value)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
            }

            // Runs even when the edit was cancelled.
            _Modified = true;
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commit any currently edited data
                treeList1.PostEditor();

                // Add new node
                DevExpress.XtraTreeList.Nodes.TreeListNode newNode = treeList1.AppendNode(new object[] { "t.b.d.", _NextEntryID++ }, null);
                treeList1.FocusedNode = newNode;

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
                if (treeList1.FocusedNode != null)
                {
                    // Removes only the focused row, and only when there is one, so a click with
                    // nothing focused changes nothing.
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

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The designer already gives this button DialogResult.Cancel; setting DialogResult
                // here overrides it. When unmodified, the dialog always closes with Cancel.
                if (_Modified)
                {
                    // A Yes answer closes with Cancel. Any other answer closes with OK, so the
                    // caller reads EditValue and keeps the edits.
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
                    {
                        // Discard any temporary data
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        // Force parent window to update actual data
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void repItemTextEditUnit_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }

        private EDESeperator GetSeperatorFromString(string sValue)
        {
            // Any string that matches none of the four labels falls back to Semicolon.
            EDESeperator seperator = EDESeperator.Semicolon;

            if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA)
            {
                seperator = EDESeperator.Comma;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON)
            {
                seperator = EDESeperator.Semicolon;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR)
            {
                seperator = EDESeperator.Tabulator;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO)
            {
                seperator = EDESeperator.Auto;
            }

            return seperator;
        }

        private string GetSeparatorString(EDESeperator type)
        {
            // Mirrors GetSeperatorFromString, so a value converted to a label and back comes out
            // unchanged.
            string seperator = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;

            switch (type)
            {
                case EDESeperator.Comma: seperator = InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA; break;
                case EDESeperator.Semicolon: seperator = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON; break;
                case EDESeperator.Tabulator: seperator = InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR; break;
                case EDESeperator.Auto: seperator = InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO; break;
            }

            return seperator;
        }
    }
}
