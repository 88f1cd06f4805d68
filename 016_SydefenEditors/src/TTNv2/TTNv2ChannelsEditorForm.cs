/*
 * Edits a list of TTNv2 channels as flat rows in a tree list. Each row holds a name, a device id,
 * a profile display text, an in-use flag, an SPID and a numeric ID. The EditValue setter builds
 * two lookup maps between profile display text and profile id, fills the profile combo, copies the
 * entries and loads the rows. The getter reads the rows back through TreeListToTTNv2ChannelList,
 * using the same maps to turn display text into profile ids. Toolbar handlers add or remove rows
 * and import or export XML and semicolon-separated CSV through the same two conversion methods,
 * raising _NextEntryID past every ID they see.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.TTNv2;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editors.TTNv2
{
    public class TTNv2ChannelsEditorForm : XtraForm
    {
        /// <summary>
        /// ID handed to the next row created by the New button. It is kept one above the highest ID
        /// seen in EditValue, XML import and CSV import. Example: keys "3" and "7" leave it at 8.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Names passed to GenerateChannelName for new rows and copied unchanged into the getter's
        /// result.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Maps combo text such as "Sensor (12)" to the profile id "12". It is filled by the setter
        /// and by CSV import, and the getter uses it to turn a row's profile cell back into an id.
        /// </summary>
        private Dictionary<string, string> _ProfileIdsByNameId = new Dictionary<string, string>();
        /// <summary>
        /// Reverse of _ProfileIdsByNameId; turns a channel's profile id into the text shown in the
        /// profile column.
        /// </summary>
        private Dictionary<string, string> _NameIdsByProfileId = new Dictionary<string, string>();
        private DeviceProfileList _DeviceProfiles;
        /// <summary>
        /// Copy of the entries from the last EditValue set. XML import matches names against it,
        /// not against the current rows.
        /// </summary>
        private TTNv2ChannelList _TTNv2ChannelEntryList = new TTNv2ChannelList();
        /// <summary>
        /// Set only by the New and Delete buttons. Cell edits and imports leave it unchanged, and
        /// the cancel button reads it.
        /// </summary>
        private bool _Modified;

        private IContainer components;
        private Bar bar1;
        private Bar bar2;
        private BarManager barManager1;
        private Bar bar3;
        private BarButtonItem btnNew;
        private BarButtonItem btnDelete;
        private BarButtonItem btnHelp;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private TreeList treeList1;
        private TreeListColumn tcDeviceName;
        private TreeListColumn tcSPID;
        private TreeListColumn tlcID;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcName;
        private RepositoryItemTextEdit repositoryItemTextEditName;
        private TreeListColumn tcInUse;
        private BarButtonItem barButtonItem3_ExportCsv;
        private BarButtonItem barButtonItem_ImportCsv;
        private TreeListColumn tcProfile;
        private RepositoryItemComboBox repositoryItemComboBox_Profile;

        public TTNv2ChannelsEditorForm()
        {
            InitializeComponent();

            treeList1.ShowingEditor += treeList1_ShowingEditor;
        }

        public TTNv2ChannelList EditValue
        {
            get
            {
                // A fresh list is built on every read, so the result reflects the rows as they are
                // now. _TTNv2ChannelEntryList is not updated by edits.
                TTNv2ChannelList ssel = new TTNv2ChannelList();

                ssel._DeviceProfiles = _DeviceProfiles;

                // Rows whose cells cannot be cast are logged and left out of the result rather
                // than failing the whole read.
                TreeListToTTNv2ChannelList(treeList1.Nodes, ssel);

                // A new StringList is used so the caller does not get the form's own
                // _UnallowedNames object.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }
            set
            {
                // A null value fails this test, and the setter then changes nothing.
                if (value is TTNv2ChannelList)
                {
                    TTNv2ChannelList ssel = (TTNv2ChannelList)value;

                    _DeviceProfiles = ssel._DeviceProfiles;

                    // All three profile collections are cleared so that setting the value again
                    // does not pile up entries from an earlier profile list.
                    repositoryItemComboBox_Profile.Items.Clear();
                    _ProfileIdsByNameId.Clear();
                    _NameIdsByProfileId.Clear();

                    // "n.a." is the first combo item and also the text for rows with no mapped
                    // profile. It is not a key in _ProfileIdsByNameId, so the getter leaves such a
                    // row's ProfileId at its default.
                    this.repositoryItemComboBox_Profile.Items.Add("n.a.");

                    if (_DeviceProfiles != null)
                    {
                        foreach (DeviceProfile prf in _DeviceProfiles.Values)
                        {
                            // Only profiles with ParentId -1 are offered in the combo.
                            if (prf.ParentId == -1)
                            {
                                // Example: Name "Sensor" with ProfileId "12" gives "Sensor (12)".
                                // The ContainsKey checks keep the first entry when names or ids
                                // repeat, so Dictionary.Add never sees a duplicate key.
                                string fullName = prf.Name + " (" + prf.ProfileId + ")";
                                if (!_ProfileIdsByNameId.ContainsKey(fullName))
                                    _ProfileIdsByNameId.Add(fullName, prf.ProfileId);
                                if (!_NameIdsByProfileId.ContainsKey(prf.ProfileId))
                                    _NameIdsByProfileId.Add(prf.ProfileId, fullName);
                                if (!this.repositoryItemComboBox_Profile.Items.Contains(fullName))
                                    this.repositoryItemComboBox_Profile.Items.Add(fullName);
                            }
                        }
                    }

                    foreach (TTNv2Channel prop in ssel.Values)
                    {
                        // A channel may point at a profile id that matched no root profile above.
                        // It gets a "_removed_ (id)" entry so the id can still be shown, chosen
                        // and read back by the getter. Empty ids are skipped.
                        if (prop.ProfileId != "" && !_NameIdsByProfileId.ContainsKey(prop.ProfileId))
                        {
                            string fullName = "_removed_ (" + prop.ProfileId + ")";
                            if (!_ProfileIdsByNameId.ContainsKey(fullName))
                                _ProfileIdsByNameId.Add(fullName, prop.ProfileId);
                            if (!_NameIdsByProfileId.ContainsKey(prop.ProfileId))
                                _NameIdsByProfileId.Add(prop.ProfileId, fullName);
                            if (!this.repositoryItemComboBox_Profile.Items.Contains(fullName))
                                this.repositoryItemComboBox_Profile.Items.Add(fullName);
                        }
                    }


                    _TTNv2ChannelEntryList.Clear();

                    // Keys must be numeric, because Convert.ToInt32 throws on anything else and
                    // the setter stops partway.
                    foreach (string key in ssel.Keys)
                    {
                        _TTNv2ChannelEntryList.Add(key, ssel[key]);

                        int id = Convert.ToInt32(key);
                        // _NextEntryID is never reset here, so across repeated sets it only grows.
                        // Example: starting at 0 with keys "2" and "5", it becomes 5 and then 6
                        // after the increment.
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }

                    _NextEntryID++; //neue ID 

                    TTNv2ChannelListToTreeList(_TTNv2ChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (ssel.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(ssel.UnallowedNames);
                    }
                }
            }
        }

        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Commits a cell that is still being edited, so the name generator sees the
                // current names.
                this.treeList1.PostEditor();

                // Passes the name column index, a base name from resources, _UnallowedNames and a
                // "000" pattern to GenerateChannelName.
                string nodeValue = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, "", InvisibleRes.TTNv2_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                bool inUse = false;
                SharedPropertyID id = default(SharedPropertyID);

                // The array order must match the column order Name, TTN Id, Device Profile,
                // in-use, SPID, ID. A new row starts with the device text "t.b.d.", no profile
                // ("n.a."), not in use and a default SPID.
                TreeListNode newNode = treeList1.AppendNode(new object[] { nodeValue, "t.b.d.", "n.a.", inUse, id, _NextEntryID }, null);
                _NextEntryID++;

                this.treeList1.FocusedNode = newNode;

                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Only the focused node is removed, even when several rows are selected.
                if (treeList1.FocusedNode != null)
                {
                    string s = Convert.ToString(treeList1.FocusedNode.GetValue(tcName.AbsoluteIndex));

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

        public void TreeListToTTNv2ChannelList(TreeListNodes nodes, TTNv2ChannelList ssel)
        {
            // Iterates top-level nodes only; every row is appended without a parent, so all rows
            // are top-level.
            foreach (TreeListNode child in nodes)
            {
                TTNv2Channel prop = new TTNv2Channel();

                try
                {
                    // The SPID and ID cells are cast directly. A null or wrongly typed cell
                    // throws, and that row is skipped by the catch below.
                    string name = (string)child.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        prop.Name = name;
                    }

                    prop.SPID = (SharedPropertyID)child.GetValue(tcSPID.AbsoluteIndex);
                    prop.ID = (Int32)child.GetValue(tlcID.AbsoluteIndex);

                    prop.DeviceId = Convert.ToString(child.GetValue(tcDeviceName.AbsoluteIndex));

                    // Profile text that is not in the map, such as "n.a.", leaves ProfileId
                    // untouched.
                    string profilename = Convert.ToString(child.GetValue(tcProfile.AbsoluteIndex));
                    if (_ProfileIdsByNameId.ContainsKey(profilename))
                        prop.ProfileId = _ProfileIdsByNameId[profilename];

                    // The entry key is the row's ID written as a decimal string, the same form the
                    // setter parses with Convert.ToInt32.
                    ssel.Add(prop.ID.ToString(), prop);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString()); ;
                }
            }
        }

        public void TTNv2ChannelListToTreeList(TTNv2ChannelList ssel, TreeList tl)
        {
            // Clears the tree first, so the given list replaces every row rather than adding to
            // them.
            treeList1.Nodes.Clear();

            this.treeList1.SuspendLayout();

            ArrayList listSort = new ArrayList();

            foreach (string key in ssel.Keys)
            {
                TTNv2Channel prop = ssel[key];

                listSort.Add(prop);
            }

            // Rows are ordered by CompareStringsWithDigits before they are appended.
            IComparer comparer = new CompareStringsWithDigits();

            listSort.Sort(comparer);

            for (int i = 0; i < listSort.Count; i++)
            {
                TTNv2Channel prop = (TTNv2Channel)listSort[i];
                string profilename = "n.a.";
                // A channel with an empty or unmapped profile id shows "n.a.".
                if (_NameIdsByProfileId.ContainsKey(prop.ProfileId))
                    profilename = _NameIdsByProfileId[prop.ProfileId];

                // Values follow the same column order as in btnNew_ItemClick.
                treeList1.AppendNode(new object[] { prop.Name, prop.DeviceId, profilename, prop.GetInUse(), prop.SPID, prop.ID }, -1);
            }
           
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // When rows were added or deleted, DataChanged.CheckYesNo asks the user. A Yes
                // answer closes with Cancel and any other answer closes with OK. With no change,
                // the form closes with Cancel.
                if (_Modified)
                {
                    DialogResult res = DataChanged.CheckYesNo(this);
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
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {

        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode currentNode = treeList1.FocusedNode;
            int currentColumnIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Reads a whole TTNv2ChannelList from an XML file and replaces the rows with it. Errors
        /// are only written to the trace.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader r = null;

            OpenFileDialog file = new OpenFileDialog();
            TTNv2ChannelList newList = new TTNv2ChannelList();

            //Filter festlegen
            file.Filter = "XML files |*.xml|All files (*.*)|*.*";
            file.DefaultExt = "xml";

            //Dateiauswahldialog anzeigen
            if (file.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //Datei zum Lesen öffnen
                    r = new System.IO.StreamReader(file.FileName);
                    //Deserialisierungsobjekt
                    System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(newList.GetType());
                    //Datei deserialisieren
                    newList = (TTNv2ChannelList)s.Deserialize(r);

                    //SPIDs neu setzen, falls ein Kanal nicht neu ist (d.h. gleicher Name vorhanden)
                    foreach (TTNv2Channel prop in newList.Values)
                    {
                        TTNv2Channel oldProp = null;

                        // The first existing entry with an equal name wins. An imported channel
                        // with no match gets a default SPID.
                        foreach (TTNv2Channel xProp in _TTNv2ChannelEntryList.Values)
                        {
                            if (prop.Name == xProp.Name)
                            {
                                oldProp = xProp;
                                break;
                            }
                        }
                        if (oldProp != null)
                            prop.SetSPID(oldProp.GetSPID());
                        else
                            prop.SetSPID(default(SharedPropertyID));
                        // Imported IDs push _NextEntryID past them, so later New rows do not reuse
                        // an imported ID.
                        if (prop.ID >= _NextEntryID)
                            _NextEntryID = prop.ID + 1;
                    }

                    TTNv2ChannelListToTreeList(newList, treeList1);
                }
                catch (System.Exception ex)
                {
                    SimpleTrace.Error("TTNv2 Channel Editor - Error importing channels: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the current rows, not the last set value, as XML. The finally block closes the
        /// writer whether or not serialization failed.
        /// </summary>
        private void Export()
        {
            SaveFileDialog file = new SaveFileDialog();
            file.Filter = "XML files |*.xml|All files (*.*)|*.*";
            file.DefaultExt = "xml";

            if (file.ShowDialog() == DialogResult.OK)
            {
                TTNv2ChannelList ssel = new TTNv2ChannelList();

                TreeListToTTNv2ChannelList(treeList1.Nodes, ssel);

                System.IO.TextWriter w = null;
                try
                {
                    w = new System.IO.StreamWriter(file.FileName);
                    System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    s.Serialize(w, ssel);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("TTNv2 Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    w?.Close();
                }

            }
        }

        private void barButtonItem3_ExportCsv_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog file = new SaveFileDialog();
            file.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            file.DefaultExt = "csv";

            if (file.ShowDialog() == DialogResult.OK)
            {
                List<string> lines = new List<string>();

                TTNv2ChannelList ssel = new TTNv2ChannelList();

                TreeListToTTNv2ChannelList(treeList1.Nodes, ssel);

                // Each line has the form ID;Name;DeviceId;ProfileId, for example
                // "4;Channel001;dev-a;12". A failed write is ignored without a message.
                foreach (TTNv2Channel prop in ssel.Values)
                {
                    string line = prop.ID.ToString();
                    line += ";" + prop.Name;
                    line += ";" + prop.DeviceId.ToString();
                    line += ";" + prop.ProfileId.ToString();

                    lines.Add(line);
                }

                try
                {
                    System.IO.File.WriteAllLines(file.FileName, lines);
                }
                catch { }
            }
        }

        private void barButtonItem_ImportCsv_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passing true keeps the IDs found in the file.
            ImportAndAddCsv(new TTNv2ChannelList(), true);
        }

        /// <summary>
        /// Reads a semicolon-separated file in the export layout and replaces the rows with its
        /// channels. Lines with fewer than two fields are skipped, and any line that throws while
        /// being parsed is dropped silently by the inner catch.
        /// </summary>
        private void ImportAndAddCsv(TTNv2ChannelList newList, bool keepIds)
        {
            OpenFileDialog file = new OpenFileDialog();
            //Filter festlegen
            file.Filter = "CSV files |*.csv|All files (*.*)|*.*";
            file.DefaultExt = "csv";

            //Dateiauswahldialog anzeigen
            if (file.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    List<string> lines = new List<string>();
                    lines = System.IO.File.ReadAllLines(file.FileName).ToList();

                    foreach (string line in lines)
                    {
                        try
                        {
                            TTNv2Channel prop = new TTNv2Channel();

                            string[] values = line.Split(';');
                            if (values.Length >= 2)
                            {
                                if (keepIds)
                                {
                                    // Example: the line "12;A;dev;3" with _NextEntryID at 5 gives
                                    // ID 12 and moves _NextEntryID to 13.
                                    prop.ID = Int32.Parse((string)values[0]);
                                    if (prop.ID >= _NextEntryID)
                                        _NextEntryID = prop.ID + 1;
                                }
                                else
                                {
                                    // Without keepIds, rows are numbered in file order starting
                                    // from _NextEntryID.
                                    prop.ID = _NextEntryID;
                                    _NextEntryID++;
                                }

                                prop.Name = (string)values[1];
                                prop.DeviceId = (string)values[2];
                                if (values.Length >= 4)
                                {
                                    prop.ProfileId = (string)values[3];
                                }
                                // Unknown profile ids get the same "_removed_ (id)" entry as in
                                // the EditValue setter. Without it, the profile would show as
                                // "n.a." and be lost on the next read.
                                if (prop.ProfileId != "" && !_NameIdsByProfileId.ContainsKey(prop.ProfileId))
                                {
                                    string fullName = "_removed_ (" + prop.ProfileId + ")";
                                    if (!_ProfileIdsByNameId.ContainsKey(fullName))
                                        _ProfileIdsByNameId.Add(fullName, prop.ProfileId);
                                    if (!_NameIdsByProfileId.ContainsKey(prop.ProfileId))
                                        _NameIdsByProfileId.Add(prop.ProfileId, fullName);
                                    if (!this.repositoryItemComboBox_Profile.Items.Contains(fullName))
                                        this.repositoryItemComboBox_Profile.Items.Add(fullName);
                                }

                                newList.AddCandidate(prop);
                            }
                        }
                        catch { }
                    }

                    TTNv2ChannelListToTreeList(newList, treeList1);
                }
                catch { }
            }
        }

        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Handler for the name editor. An empty name sets e.Cancel, which keeps the editor open
        /// until a non-empty name is typed. A failed cast is only logged.
        /// </summary>
        private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string teOldValue = (string)((TextEdit)sender).OldEditValue;
                string teNewValue = (string)((TextEdit)sender).EditValue;
                if (teNewValue == "")
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the bar manager.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, tree list and buttons and wires the handlers. The XML import, XML
        /// export and help items have Visibility set to Never, so only New, Delete and the two CSV
        /// items show. The column order set here defines the order of the arrays passed to
        /// AppendNode. btnOkay has DialogResult OK with no handler, so it closes the form directly.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TTNv2ChannelsEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcProfile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Profile = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Profile)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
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
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3_ExportCsv,
            this.barButtonItem_ImportCsv});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 9;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3_ExportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportCsv)});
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
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
            // 
            // barButtonItem3_ExportCsv
            // 
            resources.ApplyResources(this.barButtonItem3_ExportCsv, "barButtonItem3_ExportCsv");
            this.barButtonItem3_ExportCsv.Id = 7;
            this.barButtonItem3_ExportCsv.Name = "barButtonItem3_ExportCsv";
            this.barButtonItem3_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ExportCsv_ItemClick);
            // 
            // barButtonItem_ImportCsv
            // 
            resources.ApplyResources(this.barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
            this.barButtonItem_ImportCsv.Id = 8;
            this.barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
            this.barButtonItem_ImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportCsv_ItemClick);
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
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcDeviceName,
            this.tcProfile,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList1.OptionsSelection.UseIndicatorForSelection = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBox_Profile});
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditTopic_Validating);
            // 
            // tcDeviceName
            // 
            resources.ApplyResources(this.tcDeviceName, "tcDeviceName");
            this.tcDeviceName.FieldName = "TTN Id";
            this.tcDeviceName.Name = "tcDeviceName";
            this.tcDeviceName.OptionsColumn.AllowMove = false;
            this.tcDeviceName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeviceName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcProfile
            // 
            resources.ApplyResources(this.tcProfile, "tcProfile");
            this.tcProfile.ColumnEdit = this.repositoryItemComboBox_Profile;
            this.tcProfile.FieldName = "Device Profile";
            this.tcProfile.Name = "tcProfile";
            // 
            // repositoryItemComboBox_Profile
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Profile, "repositoryItemComboBox_Profile");
            this.repositoryItemComboBox_Profile.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Profile.Buttons"))))});
            this.repositoryItemComboBox_Profile.Name = "repositoryItemComboBox_Profile";
            this.repositoryItemComboBox_Profile.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn2";
            this.tcInUse.Name = "tcInUse";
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
            // TTNv2ChannelsEditorForm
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
            this.Name = "TTNv2ChannelsEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Profile)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
