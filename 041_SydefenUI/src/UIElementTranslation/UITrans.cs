/*
 * Provides a dialog for editing UI text translations. It shows a tree list whose first column
 * holds the base text and whose other columns hold translations, one per available language, and a
 * checked combo box on the bar that picks which language columns are shown. InitializeControl must
 * run first: it fills the combo with every available culture, unchecked and sorted by display
 * name, and builds one hidden column per culture tagged with its LCID, while the base column
 * carries tag 0. Each change to the combo's value rebuilds the selected LCID list, raises
 * OnLanguageCheckedChanged for every culture whose state flipped, syncs column visibility and then
 * raises OnUpdateLCIDList with the newly added LCIDs. Cell edits in non-root rows, imports and
 * exports are passed to event subscribers, and while SuppressCellChanged is true, cell changes are
 * neither passed on nor cancelled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.TranslatorDictionary;
using Sydefen.UI.Resources;
using Sydefen.Resources;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using Sydefen.Utils;
using Sydefen.Definitions.Paths;

namespace Sydefen.UI.UIElementTranslation
{
    public class UITrans : XtraForm, IUITransView
    {
        #region fields
        private const string COMPONENTMAINNODE = "COMPONENTMAINNODE";
        /// <summary>
        /// LCIDs of the languages currently checked in the combo. beLanguages_EditValueChanged
        /// rebuilds this list from the items' check states, and UpdateCheckedState also appends to
        /// it.
        /// </summary>
        private IntegerList _SelectedUserLanguageIDs = new IntegerList();
        /// <summary>
        /// LCIDs of all available languages in display-name order, which is also the order of the
        /// language columns after the base column.
        /// </summary>
        private IntegerList _AllSystemLanguagesIDs = new IntegerList();
        /// <summary>
        /// Snapshot of the selected LCIDs taken just before the last rebuild. It is used to tell
        /// newly checked and unchecked languages apart and to pick the column that gets focus.
        /// </summary>
        private int[] _SelectedUserLanguageIDsBeforeChange = new int[0];

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barMain;
        private DevExpress.XtraBars.BarEditItem beLanguages;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraTab.XtraTabControl tcLocalization;
        private DevExpress.XtraTab.XtraTabPage tpUILanguage;
        private DevExpress.XtraTreeList.TreeList tlUILanguage;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraBars.BarButtonItem bbiImport;
        private DevExpress.XtraBars.BarButtonItem bbiExport;

        #region Events
        /// <summary>
        /// Receives only the LCIDs that became checked in one selection change, not the full
        /// selection.
        /// </summary>
        public event UpdateLCIDListDelegate OnUpdateLCIDList;

        /// <summary>
        /// Called once per chosen file; the returned bool decides whether a success or an error
        /// line is shown for that file.
        /// </summary>
        public event ImportLanguageFile OnImportLanguageFile;

        /// <summary>
        /// Gets the exported text, the column's LCID and the target folder. A true result is
        /// reported to the user as an existing file having been backed up.
        /// </summary>
        public event ExportLanguageFiles OnExportLanguageFiles;

        public event LanguageCheckedChanged OnLanguageCheckedChanged;

        /// <summary>
        /// Raised for edits in non-root rows with the culture of the edited column and the original
        /// event args.
        /// </summary>
        public event WriteOrUpdateXmlLanguageFile OnWriteOrUpdateXmlLanguageFile;
        #endregion
        #endregion


        #region Constructors
        public UITrans()
        {
            InitializeComponent();
        }
        #endregion


        #region IUITransView Members
        /// <summary>
        /// Builds one unchecked item per available culture name and fills the combo, which also
        /// clears the selection list. It records the LCIDs in sorted order and then creates the
        /// matching columns. Each call appends to _AllSystemLanguagesIDs.
        /// </summary>
        public void InitializeControl()
        { 
            List<CheckedListBoxItem> items = new List<CheckedListBoxItem>();

            foreach (var culture in TranslatorDictionaryDef.AvailableLanguagesList.Select(culture => CultureInfo.GetCultureInfo(culture)))
            {
                items.Add(GenerateCheckedListBoxItemForLanguage(culture, false));
            }

            // The ordering is lazy and is enumerated twice below, so the combo items and
            // _AllSystemLanguagesIDs come out in the same display-name order.
            IEnumerable<CheckedListBoxItem> orderedEnumerable = items.OrderBy(culture => culture.Description);

            AddIEnumerableItemsToCheckedListBox(orderedEnumerable);

            foreach (CheckedListBoxItem listBoxItem in orderedEnumerable)
            {
                _AllSystemLanguagesIDs.Add(((CultureInfo)listBoxItem.Value).LCID);
            }

            InitializeUILanguageTreeList(InitializeColumnsForTreeLists(_AllSystemLanguagesIDs));
        }

        private void InitializeUILanguageTreeList(TreeListColumn[] columns)
        {
            tlUILanguage.Columns.Clear();
            tlUILanguage.Columns.AddRange(columns);
        }

        /// <summary>
        /// Marks a culture as selected by appending its name to the combo's comma-separated edit
        /// value and adding its LCID to the selection list. For example, edit value "de-DE" and
        /// cultureName "fr-FR" give "de-DE,fr-FR,". A null edit value appends nothing, so the
        /// result is "fr-FR,".
        /// </summary>
        public void UpdateCheckedState(string cultureName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(beLanguages.EditValue);

            repositoryItemCheckedComboBoxEdit1.Items.BeginUpdate();
            foreach (System.Object item in repositoryItemCheckedComboBoxEdit1.Items)
            {
                CultureInfo culture = (CultureInfo)((CheckedListBoxItem)item).Value;

                // Names are matched without regard to case; without a matching item, nothing is
                // appended, but the LCID is still added below.
                if (cultureName.ToLower() == culture.Name.ToLower())
                {
                    // A comma is inserted only when existing text does not already end with one,
                    // so repeated calls do not produce empty entries.
                    string currentValue = stringBuilder.ToString().TrimEnd();
                    if (currentValue.Length > 0 && !currentValue.EndsWith(","))
                    {
                        stringBuilder.Append(",");
                    }
                    stringBuilder.Append(culture.Name);
                    stringBuilder.Append(",");
                }
            }

            // GetCultureInfo throws for a name it does not know, so cultureName must be a valid
            // culture name.
            _SelectedUserLanguageIDs.Add(CultureInfo.GetCultureInfo(cultureName).LCID);
            repositoryItemCheckedComboBoxEdit1.Items.EndUpdate();

            beLanguages.BeginUpdate();
            // Assigning the new value can raise beLanguages_EditValueChanged, which rebuilds the
            // selection from the items' check states.
            beLanguages.EditValue = stringBuilder.ToString();
            beLanguages.EndUpdate();
        }

        /// <summary>
        /// Works out which languages changed by comparing the items' check states with a snapshot
        /// of the previous selection. It raises OnLanguageCheckedChanged per change, updates the
        /// columns, and raises OnUpdateLCIDList last.
        /// </summary>
        private void beLanguages_EditValueChanged(object sender, EventArgs e)
        {
            tlUILanguage.BeginUpdate();
            // The copy has to be taken before the list is cleared;
            // AdaptSelectedLCIDsToTreeListColumns reads it to find newly shown columns.
            _SelectedUserLanguageIDsBeforeChange = new int[_SelectedUserLanguageIDs.Count];
            _SelectedUserLanguageIDs.CopyTo(_SelectedUserLanguageIDsBeforeChange);

            // the user can select/deselect multiple languages -> we must find out which have been unselected and call the delegate.
            _SelectedUserLanguageIDs.Clear();

            IntegerList newSelectedLCIDs = new IntegerList();
            #region
            foreach (CheckedListBoxItem item in repositoryItemCheckedComboBoxEdit1.Items)
            {
                bool currentLanguageBeforeChange = _SelectedUserLanguageIDsBeforeChange.Contains((item.Value as CultureInfo).LCID);

                if (item.CheckState == CheckState.Checked)
                {
                    _SelectedUserLanguageIDs.Add(((CultureInfo)item.Value).LCID);

                    if (!currentLanguageBeforeChange)
                    {
                        // new language was selected by user. -> add LCID to temporary list for event OnUpdateLCIDList.
                        newSelectedLCIDs.Add((item.Value as CultureInfo).LCID);
                        OnLanguageCheckedChanged?.Invoke(item.Value as CultureInfo, true);
                    }
                }
                else
                {
                    if (currentLanguageBeforeChange)
                    {
                        // language was deselected by user
                        OnLanguageCheckedChanged?.Invoke(item.Value as CultureInfo, false);
                    }
                }
            }
            #endregion

            // Runs while the tree is still in BeginUpdate, so all visibility changes are applied
            // in a single repaint at EndUpdate.
            AdaptSelectedLCIDsToTreeListColumns();
            tlUILanguage.EndUpdate();

            OnUpdateLCIDList?.Invoke(newSelectedLCIDs);  //register for update columns in XML ini file.
        }

        /// <summary>
        /// Shows the columns of selected LCIDs and hides all others, using each column's Tag as its
        /// LCID. It relies on both selection lists being current.
        /// </summary>
        public void AdaptSelectedLCIDsToTreeListColumns()
        {
            tlUILanguage.BeginSort();
            // Starts at 1 to skip the base column, which always stays visible.
            for (int i = 1; i < tlUILanguage.Columns.Count; i++)
            {
                if (!_SelectedUserLanguageIDs.Contains(Convert.ToInt32(tlUILanguage.Columns[i].Tag)))
                {
                    tlUILanguage.Columns[i].Visible = false;
                }
                else
                {
                    tlUILanguage.Columns[i].Visible = true;
                    // Setting VisibleIndex to the collection index keeps shown columns in
                    // display-name order. When several columns become visible at once, the last
                    // one in that order ends up focused.
                    tlUILanguage.Columns[i].VisibleIndex = i;
                    // check if visibility is new:
                    if (!_SelectedUserLanguageIDsBeforeChange.Contains(Convert.ToInt32(tlUILanguage.Columns[i].Tag)))
                    {
                        // it's new: give focus:
                        tlUILanguage.FocusedColumn = tlUILanguage.Columns[i];
                    }
                }
            }
            tlUILanguage.EndSort();
        }

        /// <summary>
        /// Returns the specific index (column) for a culture name (e.g. de-DE).
        /// </summary>
        /// <param name="cultureName">Culture name (e.g. de-DE).</param>
        public int GetColumnIDForLanguage(string cultureName)
        {
            foreach (TreeListColumn column in tlUILanguage.Columns)
            {
                if (column.Tag != null)
                {
                    if ((int)column.Tag == CultureInfo.GetCultureInfo(cultureName).LCID)
                    {
                        return column.AbsoluteIndex;
                    }
                }
            }
            // -1 means no column carries that culture's LCID.
            return -1;
        }

        /// <summary>
        /// Only makes a column visible; it does not change the selection lists or the combo.
        /// </summary>
        public void SetVisibilityOfColumn(string cultureName)
        {
            tlUILanguage.BeginUpdate();
            foreach (TreeListColumn column in tlUILanguage.Columns)
            {
                if (column.Tag != null)
                {
                    if ((int)column.Tag == CultureInfo.GetCultureInfo(cultureName).LCID)
                    {
                        column.Visible = true;
                    }
                }
            }
            tlUILanguage.EndUpdate();
        }

        /// <summary>
        /// Depth-first, pre-order search comparing the string form of each node's first cell with
        /// criteria. It stops at the first match and stores it in retNode. On no match it returns
        /// false and leaves retNode unchanged.
        /// </summary>
        public bool CheckNode(TreeListNodes nodes, string criteria, ref TreeListNode retNode)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node[0] != null)
                {
                    if (node[0].ToString() == criteria)
                    {
                        retNode = node;
                        return true;
                    }
                }

                // Children are searched before the next sibling, so a matching descendant is found
                // ahead of a later matching sibling.
                bool childResult = CheckNode(node.Nodes, criteria, ref retNode);
                if (childResult)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region methods

        /// <summary>
        /// Returns one column more than LCIDList holds. Index 0 is the read-only, fixed base column
        /// with Tag 0, and index k is the hidden column for the k-th LCID. For example, three LCIDs
        /// give columns 0 to 3.
        /// </summary>
        private TreeListColumn[] InitializeColumnsForTreeLists(IntegerList LCIDList)
        {
            TreeListColumn[] columns = new TreeListColumn[LCIDList.Count + 1];
            int columnCount = 0;

            TreeListColumn baseColumn = new TreeListColumn();
            baseColumn.Name = UIElementTitle.TRANSLATORDICTIONARY_BASECOLUMN_TITLE;
            baseColumn.Caption = baseColumn.Name;
            baseColumn.Visible = true;
            baseColumn.VisibleIndex = columnCount;
            baseColumn.SortIndex = columnCount;
            // Tag 0 marks the base column; other code skips tag-0 columns when handling languages.
            baseColumn.Tag = 0;
            baseColumn.OptionsColumn.AllowEdit = false;
            baseColumn.OptionsColumn.AllowMove = false;
            columns[columnCount] = baseColumn;
            columnCount++;

            foreach (int lcids in LCIDList)
            {
                TreeListColumn column = new TreeListColumn();
                column.Name = CultureInfo.GetCultureInfo(lcids).DisplayName;
                column.Tag = lcids;
                column.Caption = column.Name;
                column.Visible = false;
                column.VisibleIndex = columnCount;
                column.SortIndex = columnCount;
                columns[columnCount] = column;
                columnCount++;
            }

            // After this pass, only the tag-0 column is visible.
            foreach (TreeListColumn column in columns)
            {
                if ((int)column.Tag != 0)
                {
                    column.Visible = false;
                }
            }
            return columns;
        }
      

        /// <summary>
        /// Each item's value is the CultureInfo itself, which other methods cast back; its display
        /// name is shown and used for sorting.
        /// </summary>
        private CheckedListBoxItem GenerateCheckedListBoxItemForLanguage(System.Globalization.CultureInfo ci, bool checkedStateAsBool)
        {
            if (checkedStateAsBool)
            {
                return new CheckedListBoxItem(ci, ci.DisplayName, CheckState.Checked);
            }
            else
            {
                return new CheckedListBoxItem(ci, ci.DisplayName, CheckState.Unchecked);
            }
        }

        private void AddIEnumerableItemsToCheckedListBox(IEnumerable<CheckedListBoxItem> items)
        {
            repositoryItemCheckedComboBoxEdit1.Items.Clear();
            // Clearing the selection here keeps it consistent with the fresh, unchecked items.
            _SelectedUserLanguageIDs.Clear();
            foreach (CheckedListBoxItem item in items)
            {
                repositoryItemCheckedComboBoxEdit1.Items.Add(item);
            }
        }

        #region events
        /// <summary>
        /// Passes edits on only for non-root rows and only when not suppressed. The culture is
        /// derived from the edited column's LCID tag.
        /// </summary>
        private void tlUILanguage_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {            
            if (e.Node.ParentNode != null)
            {
                if (SuppressCellChanged) { return; }

                if (OnWriteOrUpdateXmlLanguageFile != null)
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(Convert.ToInt32(e.Column.Tag));
                    OnWriteOrUpdateXmlLanguageFile.Invoke(culture, e);
                }
                else
                {
                    SimpleTrace.Warning("Event " + nameof(OnWriteOrUpdateXmlLanguageFile) + " not connected");
                }
            }
        }

        public TreeListNode AppendNode(object[] node, TreeListNode parentNode)
        {
            TreeListNode retVal = tlUILanguage.AppendNode(node, parentNode);
            return retVal;
        }

        public TreeListNodes TlUILanguageNodes
        {
            get { return tlUILanguage.Nodes; }
        }

        /// <summary>
        /// While true, neither cell handler acts, so no root-level edit is cancelled and no change
        /// reaches OnWriteOrUpdateXmlLanguageFile.
        /// </summary>
        public bool SuppressCellChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Each call must be matched by EndUpdate, or the tree stops repainting.
        /// </summary>
        public void BeginUpdate()
        {
            tlUILanguage.BeginUpdate();
        }

        public void EndUpdate()
        {
            tlUILanguage.EndUpdate();
        }

        /// <summary>
        /// Cancels any edit on a root row, so only child rows can hold translations.
        /// </summary>
        private void tlUILanguage_CellValueChanging(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            if (SuppressCellChanged) { return; }

            if (e.Node.ParentNode == null)
            {
                // do not allow changes at root node level
                ((DevExpress.XtraTreeList.TreeList)sender).CancelCurrentEdit();
            }
        }

        /// <summary>
        /// Blocks until the form is closed.
        /// </summary>
        public void ShowModal()
        {
            ShowDialog();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets the user pick several files and passes each one to OnImportLanguageFile. It then
        /// shows one message listing the outcome per file. When no handler is attached, it only
        /// logs a warning and opens no dialog.
        /// </summary>
        private void bbiImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (OnImportLanguageFile != null)
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Multiselect = true;
                    ofd.Filter = FileFilter.IMPORT_SYDEFEN_LANGUAGE_FILE_FILTER;
                    ofd.InitialDirectory = PathDef.TranslationFolder;

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        if (ofd.FileNames != null)
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            foreach (string fileName in ofd.FileNames)
                            {
                                if (OnImportLanguageFile.Invoke(fileName))
                                {
                                    stringBuilder.AppendLine(string.Format(SydefenUIRes.IMPORT_SUCCESSFUL, fileName));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(string.Format(SydefenUIRes.ERROR_IMPORTING_LANGUAGE, fileName));
                                }
                            }

                            MsgBoxes.Info(stringBuilder.ToString(), null);
                        }
                    }
                }
            }
            else
            {
                SimpleTrace.Warning("Event " + nameof(OnImportLanguageFile) + " not connected");
            }
        }

        /// <summary>
        /// Writes one export per visible language column, skipping the base column. Each export
        /// holds one "key;translation" line per child of a root node, for example "x;Hallo". Root
        /// nodes and deeper levels are not exported. The handler's result chooses the message for
        /// that language's ".csv" file.
        /// </summary>
        private void bbiExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (OnExportLanguageFiles != null)
            {
                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    fbd.SelectedPath = PathDef.TranslationFolder;

                    if (fbd.ShowDialog(this) == DialogResult.OK)
                    {
                        StringBuilder fileOutput = new StringBuilder();
                        StringBuilder infoForUser = new StringBuilder();

                        foreach (TreeListColumn column in tlUILanguage.Columns)
                        {
                            if (column.Visible && Convert.ToInt32(column.Tag) != 0)
                            {
                                foreach (TreeListNode entities in tlUILanguage.Nodes)
                                {
                                    foreach (TreeListNode entity in entities.Nodes)
                                    {
                                        // Column 0 holds the key, and AbsoluteIndex selects this
                                        // language's cell; a null cell yields an empty value after
                                        // the semicolon.
                                        fileOutput.AppendLine(entity[0] + ";" + entity[column.AbsoluteIndex]);
                                    }
                                }
                                if (OnExportLanguageFiles.Invoke(fileOutput, Convert.ToInt32(column.Tag), fbd.SelectedPath))
                                {
                                    infoForUser.AppendLine(string.Format(SydefenUIRes.LANGUAGE_EXPORT_FILE_ALREADY_EXISTS_CREATED_BACKUP, CultureInfo.GetCultureInfo(Convert.ToInt32(column.Tag)).Name + ".csv", CultureInfo.GetCultureInfo(Convert.ToInt32(column.Tag)).Name + ".bak"));
                                }
                                else
                                {
                                    infoForUser.AppendLine(string.Format(SydefenUIRes.LANGUAGE_EXPORT_FILE_SUCCESSFULLY_CREATED, CultureInfo.GetCultureInfo(Convert.ToInt32(column.Tag)).Name + ".csv"));
                                }
                                // Cleared after each language so that one export's lines do not
                                // carry over into the next.
                                fileOutput.Clear();
                            }
                        }

                        // No message appears when no language column was visible.
                        if (infoForUser.Length > 0)
                        {
                            MsgBoxes.Info(infoForUser.ToString(), null);
                        }
                    }
                }
            }
            else
            {
                SimpleTrace.Warning("Event " + nameof(OnExportLanguageFiles) + " not connected");
            }
        }

        /// <summary>
        /// Sets one cell inside an update block. Exceptions are logged and not rethrown, and the
        /// finally block keeps BeginUpdate and EndUpdate balanced even on failure.
        /// </summary>
        public void UpdateTreeListNode(TreeListNode node, int ColumnID, string value)
        {
            try
            {
                tlUILanguage.BeginUpdate();
                node.SetValue(ColumnID, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                tlUILanguage.EndUpdate();
            }
        }

        /// <summary>
        /// Returns false when no column has that culture's LCID.
        /// </summary>
        public bool IsColumnVisible(string cultureName)
        {
            foreach (TreeListColumn column in tlUILanguage.Columns)
            {
                if (column.Tag != null)
                {
                    if ((int)column.Tag == CultureInfo.GetCultureInfo(cultureName).LCID)
                    {
                        return column.Visible;
                    }
                }
            }
            return false;
        }
        #endregion
        #endregion


        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the bar, the combo, the tab with the tree list and the close button, loads their
        /// layout from resources and wires the handlers above. That includes the combo's
        /// EditValueChanged and the tree's CellValueChanging and CellValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UITrans));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barMain = new DevExpress.XtraBars.Bar();
            this.beLanguages = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.bbiImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExport = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.tcLocalization = new DevExpress.XtraTab.XtraTabControl();
            this.tpUILanguage = new DevExpress.XtraTab.XtraTabPage();
            this.tlUILanguage = new DevExpress.XtraTreeList.TreeList();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcLocalization)).BeginInit();
            this.tcLocalization.SuspendLayout();
            this.tpUILanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlUILanguage)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beLanguages,
            this.bbiImport,
            this.bbiExport});
            this.barManager1.MainMenu = this.barMain;
            this.barManager1.MaxItemId = 5;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEdit1});
            // 
            // barMain
            // 
            this.barMain.BarName = "barMain";
            this.barMain.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barMain.DockCol = 0;
            this.barMain.DockRow = 0;
            this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.beLanguages),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExport)});
            this.barMain.OptionsBar.AllowQuickCustomization = false;
            this.barMain.OptionsBar.DrawDragBorder = false;
            this.barMain.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barMain, "barMain");
            // 
            // beLanguages
            // 
            resources.ApplyResources(this.beLanguages, "beLanguages");
            this.beLanguages.Edit = this.repositoryItemCheckedComboBoxEdit1;
            this.beLanguages.Id = 0;
            this.beLanguages.Name = "beLanguages";
            this.beLanguages.EditValueChanged += new System.EventHandler(this.beLanguages_EditValueChanged);
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit1, "repositoryItemCheckedComboBoxEdit1");
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            this.repositoryItemCheckedComboBoxEdit1.SelectAllItemVisible = false;
            // 
            // bbiImport
            // 
            resources.ApplyResources(this.bbiImport, "bbiImport");
            this.bbiImport.Id = 3;
            this.bbiImport.ImageOptions.Image = global::Sydefen.UI.Properties.Resources.Language_Import_16;
            this.bbiImport.Name = "bbiImport";
            this.bbiImport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.bbiImport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.bbiImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiImport_ItemClick);
            // 
            // bbiExport
            // 
            resources.ApplyResources(this.bbiExport, "bbiExport");
            this.bbiExport.Id = 4;
            this.bbiExport.ImageOptions.Image = global::Sydefen.UI.Properties.Resources.Language_Export_16;
            this.bbiExport.Name = "bbiExport";
            this.bbiExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.bbiExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExport_ItemClick);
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
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.CausesValidation = false;
            resources.ApplyResources(this.standaloneBarDockControl1, "standaloneBarDockControl1");
            this.standaloneBarDockControl1.Manager = this.barManager1;
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            // 
            // tcLocalization
            // 
            resources.ApplyResources(this.tcLocalization, "tcLocalization");
            this.tcLocalization.Name = "tcLocalization";
            this.tcLocalization.SelectedTabPage = this.tpUILanguage;
            this.tcLocalization.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpUILanguage});
            // 
            // tpUILanguage
            // 
            this.tpUILanguage.Controls.Add(this.tlUILanguage);
            this.tpUILanguage.Name = "tpUILanguage";
            resources.ApplyResources(this.tpUILanguage, "tpUILanguage");
            // 
            // tlUILanguage
            // 
            resources.ApplyResources(this.tlUILanguage, "tlUILanguage");
            this.tlUILanguage.Name = "tlUILanguage";
            this.tlUILanguage.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tlUILanguage_CellValueChanging);
            this.tlUILanguage.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tlUILanguage_CellValueChanged);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UITrans
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tcLocalization);
            this.Controls.Add(this.standaloneBarDockControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("UITrans.IconOptions.Icon")));
            this.IconOptions.ShowIcon = false;
            this.Name = "UITrans";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcLocalization)).EndInit();
            this.tcLocalization.ResumeLayout(false);
            this.tpUILanguage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlUILanguage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
