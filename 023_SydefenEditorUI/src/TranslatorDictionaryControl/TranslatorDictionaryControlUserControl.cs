/*
 * Shows a tree list of UI text entries with one fixed base column plus one column per language,
 * and a checked combo box in the toolbar that chooses which language columns are visible.
 * InitializeControl builds the combo items and every language column once; later, checking
 * languages or receiving the project's language list only toggles column visibility. Cell edits,
 * added nodes and deleted nodes are passed to subscribers of the view's events, which write the
 * per-language XML files. Column Tag holds a language LCID (0 for the base column) and node Tag
 * holds an integer variable ID; both are used for every lookup.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions.TranslatorDictionary;
using System.Globalization;
using Sydefen.Definitions.Lists;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel.Facade;
using System.IO;
using Sydefen.Utils.Files;
using System.Linq;
using Sydefen.Resources;
using System.Text;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Editor.UI.CustomizedDevExpress;
using Sydefen.UI.Resources;
using Sydefen.Utils;

namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
    public partial class TranslatorDictionaryControlUserControl : NonTransparentXtraUserControl, ITranslatorDictionaryControlView
    {
        /// <summary>
        /// LCIDs of the languages currently checked in the combo box, rebuilt on each edit-value
        /// change and sent to OnUpdateLCIDList.
        /// </summary>
        private IntegerList _SelectedUserLanguageIDs = new IntegerList();
        /// <summary>
        /// LCIDs of every available language, in combo display order; this order fixes the order of
        /// the language columns.
        /// </summary>
        private IntegerList _AllSystemLanguagesIDs = new IntegerList();

        public event UpdateLCIDListDelegate OnUpdateLCIDList;
        public event WriteOrUpdateXmlLanguageFile OnWriteOrUpdateXmlLanguageFile;
        public event AddCustomVariable OnAddCustomVariable;
        public event DeleteCustomVariable OnDeleteCustomVariable;

        /// <summary>
        /// Makes the body of AddNodeViaButtonClick run one call at a time, so two calls cannot read
        /// the same next node ID.
        /// </summary>
        private object lockObject = new object();

        public TranslatorDictionaryControlUserControl()
        {
            InitializeComponent();
            // Hooks the repository item's own EditValueChanged; the designer separately hooks
            // beLanguages_EditValueChanged on the bar item.
            this.repositoryItemCheckedComboBoxEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemCheckedComboBoxEdit1_EditValueChanged);
        }
        /// <summary>
        /// Should be called after loaded because fills the checkedComboBox with system LCIDs
        /// </summary>
        public void InitializeControl()
        {
            // Each available culture name becomes an unchecked item whose value is the CultureInfo
            // and whose text is its display name.
            List<CheckedListBoxItem> cliL = new List<CheckedListBoxItem>();

            foreach (CultureInfo ci in TranslatorDictionaryDef.AvailableLanguagesList.Select(culture =>
            {
                return CultureInfo.GetCultureInfo(culture);
            }))
            {
                cliL.Add(GenerateCheckedListBoxItemForLanguage(ci, false));
            }

            // Sorting by description puts the combo items, and so the language columns built
            // below, in alphabetical order of display name.
            IEnumerable<CheckedListBoxItem> orderedcliL = cliL.OrderBy(culture => culture.Description);

            AddIEnumerableItemsToCheckedListBox(orderedcliL);

            foreach (CheckedListBoxItem cli in orderedcliL)
            {
                ((List<int>)_AllSystemLanguagesIDs).Add(((CultureInfo)cli.Value).LCID);
            }

            // Columns are built from all languages, not just the checked ones; SynchronizeColumns
            // later only shows or hides them.
            InitializeUILanguageTreeList(InitializeColumnsForTreeLists(_AllSystemLanguagesIDs));

            // Attached only here, so base-column name checks begin once InitializeControl has run.
            this.baseColumnEditor.Validating += new System.ComponentModel.CancelEventHandler(this.baseColumnEditor_Validating);
        }

        /// <summary>
        /// Call after language list is loaded
        /// </summary>
        private void InitializeUILanguageTreeList(TreeListColumn[] columns)
        {
            // Replaces every existing column, so calling this again discards earlier columns.
            this.tlUILanguage.Columns.Clear();
            this.tlUILanguage.Columns.AddRange(columns);
        }

        public XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {

        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // The whole control, toolbar included, is disabled while a simulation runs.
            this.Enabled = !bSimulationActive;
        }

        public void UpdateCheckedStateWithProjectLCIDs(IntegerList LCIDs)
        {
            // A null list leaves both the combo and the columns as they are.
            if (LCIDs != null)
            {
                // Collects the culture names of items whose LCID is in the list, in combo order
                // with a trailing comma: a list holding the LCIDs of de-DE and en-US gives
                // "de-DE,en-US,".
                StringBuilder sb = new StringBuilder();
                this.repositoryItemCheckedComboBoxEdit1.Items.BeginUpdate();

                foreach (CheckedListBoxItem cli in this.repositoryItemCheckedComboBoxEdit1.Items)
                {
                    CultureInfo ci = (CultureInfo)cli.Value;
                    if (((List<int>)LCIDs).Contains(ci.LCID))
                    {
                        sb.Append(ci.Name);
                        sb.Append(",");
                    }
                }

                // Column visibility follows the passed list directly rather than the combo's
                // checked state.
                this.AdaptSelectedLCIDsToTreeListColumns(LCIDs);

                this.repositoryItemCheckedComboBoxEdit1.Items.EndUpdate();

                this.beLanguages.BeginUpdate();
                // Bracketed by BeginUpdate/EndUpdate so the bar item is refreshed once for the new
                // text.
                this.beLanguages.EditValue = sb.ToString();
                this.beLanguages.EndUpdate();
            }
        }

        private void beLanguages_EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The selected list is rebuilt from scratch, so unchecking an item removes its
                // LCID.
                this.tlUILanguage.BeginUpdate();
                ((List<int>)this._SelectedUserLanguageIDs).Clear();

                foreach (CheckedListBoxItem cli in this.repositoryItemCheckedComboBoxEdit1.Items)
                {
                    if (cli.CheckState == CheckState.Checked)
                    {
                        ((List<int>)this._SelectedUserLanguageIDs).Add(((CultureInfo)cli.Value).LCID);
                    }
                }

                // Columns are synchronized inside the tree list update, so the layout is redrawn
                // once.
                this.AdaptSelectedLCIDsToTreeListColumns(this._SelectedUserLanguageIDs);
                this.tlUILanguage.EndUpdate();

                if (OnUpdateLCIDList != null)
                {
                    OnUpdateLCIDList(this._SelectedUserLanguageIDs);
                }
                else
                {
                    // Without a subscriber the columns still change, but the new language list is
                    // only logged.
                    SimpleTrace.Warning("Event OnUpdateLCIDList not connected");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void AdaptSelectedLCIDsToTreeListColumns(IntegerList LCIDList)
        {
            SynchronizeColumns(this.tlUILanguage, LCIDList);
        }

        private void SynchronizeColumns(TreeList treeList, IntegerList LCIDList)
        {
            // Starts at index 1 so the base column at index 0 is never hidden; each other column's
            // Tag holds its LCID.
            for (int i = 1; i < treeList.Columns.Count; i++)
            {
                if (!((List<int>)LCIDList).Contains(Convert.ToInt32(treeList.Columns[i].Tag)))
                {
                    treeList.Columns[i].Visible = false;
                }
                else
                {
                    treeList.Columns[i].Visible = true;
                    // Setting VisibleIndex to the column's position keeps shown columns in combo
                    // order no matter which languages were checked first.
                    treeList.Columns[i].VisibleIndex = i;
                }
            }
        }

        public int GetColumnIDForLanguage(string cultureName)
        {
            foreach (TreeListColumn column in this.tlUILanguage.Columns)
            {
                // The culture name is turned into an LCID and matched against column tags; an
                // unknown culture name makes GetCultureInfo throw.
                if (column.Tag != null && (int)column.Tag == CultureInfo.GetCultureInfo(cultureName).LCID)
                {
                    // Returns the position in the full column collection, which counts hidden
                    // columns; -1 means no column has that language.
                    return column.AbsoluteIndex;
                }
            }
            return -1;
        }

        public TreeListNode GetNodeIfExisting(TreeListNodes nodes, int Id)
        {
            // Searches only the given collection, not child nodes, matching the node Tag as an
            // integer ID.
            foreach (TreeListNode node in nodes)
            {
                if (Convert.ToInt32(node.Tag) == Id)
                    return node;
            }
            return null;
        }

        private TreeListColumn[] InitializeColumnsForTreeLists(IntegerList LCIDList)
        {
            // One slot more than the list for the base column, which always sits at index 0 with
            // Tag 0.
            TreeListColumn[] TreeListColumns = new TreeListColumn[((List<int>)LCIDList).Count + 1];
            int columnCounter = 0;
            TreeListColumn tlCustomLanguage = new TreeListColumn();
            tlCustomLanguage.Name = UIElementTitle.TRANSLATORDICTIONARY_BASECOLUMN_TITLE;
            tlCustomLanguage.Caption = tlCustomLanguage.Name;
            tlCustomLanguage.Visible = true;
            tlCustomLanguage.VisibleIndex = columnCounter;
            tlCustomLanguage.Tag = 0; //CustomLanguage at First Position
            tlCustomLanguage.OptionsColumn.AllowMove = false;
            // Only the base column uses the text editor whose Validating handler rejects empty or
            // duplicate names.
            tlCustomLanguage.ColumnEdit = this.baseColumnEditor;
            TreeListColumns[columnCounter] = tlCustomLanguage;
            columnCounter++;

            foreach (int LCID in ((List<int>)LCIDList))
            {

                TreeListColumn tlColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();

                tlColumn.Name = CultureInfo.GetCultureInfo(LCID).DisplayName;
                tlColumn.Tag = LCID;
                tlColumn.Caption = tlColumn.Name;
                tlColumn.Visible = false;
                tlColumn.VisibleIndex = columnCounter;

                TreeListColumns[columnCounter] = tlColumn;
                columnCounter++;
            }

            // Leaves only the Tag-0 base column visible; language columns appear once
            // SynchronizeColumns sees their LCID.
            foreach (TreeListColumn loopColumn in TreeListColumns)
            {
                if ((int)loopColumn.Tag != 0)
                {
                    loopColumn.Visible = false;
                }
            }

            return TreeListColumns;
        }

        private CheckedListBoxItem GenerateCheckedListBoxItemForLanguage(CultureInfo ci, bool checkedStateAsBool)
        {
            if (checkedStateAsBool)
                return new DevExpress.XtraEditors.Controls.CheckedListBoxItem(ci, ci.DisplayName, CheckState.Checked);
            else
                return new DevExpress.XtraEditors.Controls.CheckedListBoxItem(ci, ci.DisplayName, CheckState.Unchecked);
        }

        private void AddIEnumerableItemsToCheckedListBox(IEnumerable<CheckedListBoxItem> items)
        {
            // Clears the previous items and then puts every added item's LCID into the selected
            // list, checked or not.
            this.repositoryItemCheckedComboBoxEdit1.Items.Clear();
            ((List<int>)this._SelectedUserLanguageIDs).Clear();

            foreach (CheckedListBoxItem cbli in items)
            {
                this.repositoryItemCheckedComboBoxEdit1.Items.Add(cbli);
                ((List<int>)this._SelectedUserLanguageIDs).Add(((CultureInfo)cbli.Value).LCID);
            }
        }

        private void WriteOrUpdateLanguageFile(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            if (OnWriteOrUpdateXmlLanguageFile != null)
            {
                // A language column maps to exactly one culture, so only that language's file is
                // updated.
                if (Convert.ToInt32(e.Column.Tag) != 0)
                {
                    CultureInfo ci = CultureInfo.GetCultureInfo(Convert.ToInt32(e.Column.Tag));
                    OnWriteOrUpdateXmlLanguageFile(ci, e);
                }
                else
                {
                    // An edit in the base column changes a key shared by all languages, so every
                    // file in the active project's translation folder is updated.
                    string[] allFiles = Directory.GetFiles(ComponentModelFacade.Singleton.GetTranslationFolderForActiveProject());
                    foreach (string file in allFiles)
                    {
                        try
                        {
                            // The file name without extension is read as a culture name; a file
                            // whose name is not a culture throws, is logged, and the loop goes on
                            // with the next file.
                            CultureInfo ci = CultureInfo.GetCultureInfo(Path.GetFileNameWithoutExtension(file));
                            OnWriteOrUpdateXmlLanguageFile(ci, e);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error("Error updating xml language file: " + ex.ToString());
                        }
                    }
                }
            }
            else
            {
                SimpleTrace.Warning("Event OnWriteOrUpdateXmlLanguageFile not connected");
            }
        }

        private void baseColumnEditor_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // An empty name or one already held by a top-level node cancels validation, so the
                // edit is not accepted.
                if (string.IsNullOrEmpty(((TextEdit)sender).Text) || this.NodeNameAlreadyInUse(((TextEdit)sender).Text))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private bool NodeNameAlreadyInUse(string nodeName)
        {
            foreach (TreeListNode node in this.tlUILanguage.Nodes)
            {
                // Compares the base column (index 0) of top-level nodes only, with an exact
                // case-sensitive string match.
                if (node.GetValue(0).ToString() == nodeName)
                    return true;
            }
            return false;
        }

        private void tlUILanguage_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            try
            {
                WriteOrUpdateLanguageFile(sender, e);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }



        #region ITranslatorDictionaryControlView

        public TreeListNode AppendNode(object[] node, TreeListNode parentNode)
        {
            // Wrapped in BeginUpdate/EndUpdate so the tree list redraws once per appended node.
            this.tlUILanguage.BeginUpdate();
            TreeListNode listNode = this.tlUILanguage.AppendNode(node, parentNode);
            this.tlUILanguage.EndUpdate();
            return listNode;
        }

        public TreeListNodes TlUILanguageNodes
        {
            get { return this.tlUILanguage.Nodes; }
        }

        /// <summary>
        /// Must be paired with EndUpdate; the tree list stays frozen until the matching call.
        /// </summary>
        public void BeginUpdate()
        {
            this.tlUILanguage.BeginUpdate();
        }

        public void EndUpdate()
        {
            this.tlUILanguage.EndUpdate();
        }

        #endregion

        #region Buttonclicks
        public void AddNodeViaButtonClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                lock (lockObject)
                {
                    this.tlUILanguage.BeginUpdate();
                    // The ID is taken before appending, so the new node is not counted in the
                    // maximum.
                    int customVariableId = GetNextNodeID();
                    // Appended as a top-level node with a placeholder name, then renamed from its
                    // ID: with ID 6 and no node called "VARIABLE6", the name becomes "VARIABLE6".
                    TreeListNode tlNode = this.tlUILanguage.AppendNode(new object[] { "VARIABLE" }, null);
                    tlNode.Tag = customVariableId;
                    tlNode.SetValue(0, this.GenerateUniqueName("VARIABLE", Convert.ToInt32(tlNode.Tag)));
                    this.tlUILanguage.EndUpdate();

                    // Raised as a base-column change, so the new variable is written to every
                    // language file in the translation folder.
                    this.WriteOrUpdateLanguageFile(sender, new CellValueChangedEventArgs(this.tlUILanguage.Columns[0], tlNode, tlNode.GetValue(0), false));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbiAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddNodeViaButtonClick(sender, e);
        }

        private void bbiDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Selected nodes are copied first so the selection is not enumerated while nodes
                // are being removed.
                List<int> tlNodeList = new List<int>();
                List<TreeListNode> tlNodesToDelete = new List<TreeListNode>();

                foreach (TreeListNode node in this.tlUILanguage.Selection)
                {
                    tlNodesToDelete.Add(node);
                    tlNodeList.Add(Convert.ToInt32(node.Tag));
                }

                foreach (TreeListNode node in tlNodesToDelete)
                {
                    this.tlUILanguage.Nodes.Remove(node);

                }

                // The removed nodes' integer IDs go to subscribers; if none is attached, nothing
                // is raised and only the tree list changes.
                if (OnDeleteCustomVariable != null)
                    OnDeleteCustomVariable(tlNodeList);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public List<TreeListNode> SortListLambda(List<TreeListNode> myList)
        {
            // Orders by the object-typed Tag using the default comparer, so tags must be
            // comparable with each other.
            return myList.OrderBy(x => x.Tag).ToList();
        }

        public List<TreeListNode> SortListWithComparer(List<TreeListNode> myList)
        {
            TreeListNodeComparer myComparer = new TreeListNodeComparer();
            myList.Sort(myComparer);
            return myList;
        }

        #endregion

        #region Helper Methods
        private string GenerateUniqueName(string currentName, int currentID)
        {
            // Adds 1 to the ID until the name is free: if "VARIABLE6" and "VARIABLE7" exist,
            // starting from 6 returns "VARIABLE8".
            while (this.NodeNameAlreadyInUse(currentName + currentID.ToString()))
            {
                currentID += 1;
            }
            return currentName + currentID.ToString();
        }

        public int GetNextNodeID()
        {
            int nextID = -1;
            try
            {
                // Looks only at top-level nodes: none gives 0, tags 0, 2 and 5 give 6, so gaps are
                // never reused.
                if (this.tlUILanguage.Nodes.Count == 0)
                {
                    nextID = 0;
                }
                else
                {
                    nextID = tlUILanguage.Nodes.Max(x => Convert.ToInt32(x.Tag));
                    nextID += 1;
                }
            }
            catch (Exception ex)
            {
                // If a tag cannot be converted, the error is logged and -1 is returned.
                SimpleTrace.Error(ex.ToString());
            }
            return nextID;

        }

        public void ToggleControlsState(bool ProjectLoaded)
        {
            this.tlUILanguage.BeginUpdate();
            this.beLanguages.BeginUpdate();

            // Unloading a project clears nodes and the language selection and hides all but the
            // base column.
            if (!ProjectLoaded)
            {
                this.tlUILanguage.ClearNodes();
                this.beLanguages.EditValue = null;

                foreach (DevExpress.XtraTreeList.Columns.TreeListColumn tlColumn in this.tlUILanguage.Columns)
                {
                    if (Convert.ToInt32(tlColumn.Tag) != 0)
                        tlColumn.Visible = false;
                }
            }

            this.beLanguages.Enabled = ProjectLoaded;

            this.beLanguages.EndUpdate();
            this.tlUILanguage.EndUpdate();

            // Add and Delete are enabled only when some language text is set; after a load the
            // edit value from earlier is kept, so the buttons follow it.
            if (this.beLanguages.EditValue != null && this.beLanguages.EditValue.ToString() != string.Empty)
            {
                this.bbiAdd.Enabled = true;
                this.bbiDelete.Enabled = true;
            }
            else
            {
                this.bbiAdd.Enabled = false;
                this.bbiDelete.Enabled = false;
            }
        }

        private XmlDocument CreateNewLanguageXmlFile(string fileName, string cultureName)
        {
            XmlDocument xmlLanguageDoc = new XmlDocument();

            try
            {
                string defaultLanguageFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Example Vendor\\EisBär 3.0", "Translation\\DefaultLanguage.xml");
                // Loads and validates the default language template; its root's children become
                // the new file's content.
                xmlLanguageDoc = XmlDocumentHelper.LoadAndValidateXmlDocument(defaultLanguageFilePath);

                XmlElement xmlLanguageRoot = xmlLanguageDoc.CreateElement(cultureName);
                // AppendChild moves each node away from the old root, so index 0 always holds the
                // next child until the old root is empty.
                while (xmlLanguageDoc.DocumentElement.HasChildNodes)
                {
                    xmlLanguageRoot.AppendChild(xmlLanguageDoc.DocumentElement.ChildNodes[0]);
                }
                xmlLanguageDoc.RemoveChild(xmlLanguageDoc.DocumentElement);
                // The new root is named after the culture, so the element name must be a valid XML
                // name.
                xmlLanguageDoc.AppendChild(xmlLanguageRoot);
                xmlLanguageDoc.Save(fileName);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the document is returned as far as it was
                // built, possibly empty and unsaved.
                SimpleTrace.Error(String.Format("Error creating localization file. Filename:{0}, CultureInfo:{1}. Exception:{2} ", fileName, cultureName, ex.ToString()));
            }

            return xmlLanguageDoc;
        }
        #endregion
    }
}
