/*
 * Edits a list of users in a flat DevExpress tree list and converts between that grid and a
 * UserList. The EditValue setter fills the reader and group pickers with names, stores the
 * incoming entries together with their Scanner and Groups dictionaries in _FeigChannelEntryList,
 * and draws the rows through FeigChannelListToTreeList. The getter, the text export and the XML
 * export all rebuild users from the rows through TreeListToFeigChannelList. The grid shows readers
 * and groups as comma-joined names while each User stores comma-joined IDs, and both directions
 * look these up in the dictionaries kept by the setter. Each row is an 11-cell array whose
 * positions must match the column order: name, card id, user id, readers, groups, restriction,
 * color, in use, SPID, ID, Guid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Feig;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System.IO;
using System.Xml.Serialization;

namespace Sydefen.Editors.Feig
{
    /// <summary>
    /// Data editor for users.
    /// </summary>
    public partial class UserEditorForm : XtraForm
    {
        /// <summary>
        /// Copied in from the edit value's UnallowedNames and handed back by the getter; also
        /// passed to every name generation so generated names avoid these entries.
        /// </summary>
        StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Holds the loaded entries and, more importantly, the Scanner and Groups dictionaries that
        /// every name-to-ID and ID-to-name conversion in this form searches.
        /// </summary>
        UserList _FeigChannelEntryList = new UserList();
        /// <summary>
        /// After the setter runs, one more than the largest numeric key seen, or 1 if no key is
        /// above 0; for keys "3" and "7" it becomes 8. New rows and imported users with unknown
        /// names take it and advance it.
        /// </summary>
        int _NextEntryID;
        /// <summary>
        /// Only the new, delete and text-import handlers set this; the cancel button reads it to
        /// decide whether to ask before discarding.
        /// </summary>
        bool _Modified = false;
        #region properties
        /// <summary>
        /// The getter builds a new list from the current rows on each read, so unsaved cell edits
        /// are included only once they are posted; Scanner and Groups are not set on the returned
        /// list here.
        /// </summary>
        public UserList EditValue
        {
            get
            {
                UserList ssel = new UserList();
                TreeListToFeigChannelList(treeList1.Nodes, ssel);
    
                // A new StringList is filled, so the caller does not share the form's own list.
                ssel.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                    ssel.UnallowedNames.AddRange(this._UnallowedNames);

                return ssel;
            }
            set
            {
                // A null value is ignored and the form keeps whatever it showed before.
                if (value != null)
                {

                    // Benötigt
                    if (value.Scanner != null)
                    {
                        foreach (var scanner in value.Scanner.Values)
                        {
                            // The picker shows names; TreeListToFeigChannelList later maps the
                            // chosen names back to scanner IDs.
                            this.repositoryItemCheckedComboBoxEdit1.Items.Add(scanner.Name);
                        }
                    }

                    if (value.Groups!=null)
                    {
                        foreach (var group in value.Groups.Values)
                        {
                            this.repositoryItemCheckedComboBoxEdit2.Items.Add(group.Name);
                        }
                    }
                    
                    // These must be stored before FeigChannelListToTreeList runs below, because it
                    // turns reader and group IDs into names through them.
                    this._FeigChannelEntryList.Scanner = value.Scanner;
                    this._FeigChannelEntryList.Groups = value.Groups;

                    this._FeigChannelEntryList.Clear();
                    foreach (var key in value.Keys)
                    {

                        this._FeigChannelEntryList.Add(key, value[key]);
                        // Every key must be numeric text; Convert.ToInt32 throws on anything else,
                        // and that exception leaves this setter.
                        int tmpID = Convert.ToInt32(key);
                        if (tmpID > this._NextEntryID)
                        {
                            this._NextEntryID = tmpID;
                        }
                    }
                    // Moves one past the largest key so the next assigned ID cannot clash with a
                    // loaded one.
                    this._NextEntryID++;
                    this.FeigChannelListToTreeList(this._FeigChannelEntryList, this.treeList1);

                    // Besonderheit hier
                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                        this._UnallowedNames.AddRange(value.UnallowedNames);

                }

            }
        }
        #endregion
        #region construktors
        public UserEditorForm()
        {
            this.InitializeComponent();
            // The handler only reads the focused node and column and never sets Cancel, so editors
            // open for every cell.
            treeList1.ShowingEditor += treeList1_ShowingEditor;
        }
        #endregion
        #region events
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first so the name generator sees the current names.
                this.treeList1.PostEditor();
                
                // Uses the same base, unallowed list and "000" format as name validation, with an
                // empty starting name.
                string name = EditorUtils.GenerateChannelName(this.treeList1, (int)this.tcName.AbsoluteIndex, "", InvisibleRes.FEIG_USER_NAME_BASE, this._UnallowedNames, "000");
                bool inUse = false;
                SharedPropertyID spid = new SharedPropertyID();
                Random rnd = new Random();
                // Zufallsfarben verg. r,g,b zwischen 0-255
                byte randomR = (byte)rnd.Next(0, 255);
                byte randomG = (byte)rnd.Next(0, 255);
                byte randomB = (byte)rnd.Next(0, 255);
                System.Drawing.Color randomColor = System.Drawing.Color.FromArgb(randomR, randomG, randomB);
                
                // The placeholder card id "t.b.d.", user id -1 (the User ID spin editor's minimum)
                // and empty reader and group lists are meant to be filled in by the user; the ID
                // comes from _NextEntryID and a fresh Guid marks the row.
                var node = this.treeList1.AppendNode(new object[] { name, "t.b.d.", -1, "", "", false, randomColor, inUse, spid, this._NextEntryID,Guid.NewGuid() }, null);
                this._NextEntryID++;
                this.treeList1.FocusedNode = node;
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
                // With no focused row nothing happens and _Modified stays unchanged.
                if (this.treeList1.FocusedNode != null)
                {
                    this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads each row by the columns' AbsoluteIndex and adds one User keyed by its ID as text.
        /// A failing cast or conversion only logs the error and skips that row, so the result can
        /// hold fewer entries than there are rows.
        /// </summary>
        public void TreeListToFeigChannelList(TreeListNodes nodes, UserList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                Sydefen.Definitions.Feig.User entry = new Sydefen.Definitions.Feig.User();
                try
                {
                    var tmpName = (string)node.GetValue((int)this.tcName.AbsoluteIndex);
                    // A null name cell leaves the User's own default name in place.
                    if (tmpName != null)
                        entry.Name = tmpName;
                    entry.CardId = Convert.ToString(node.GetValue((int)this.tcCardId.AbsoluteIndex));
                    entry.UserId = Convert.ToInt32(node.GetValue((int)this.tcUserId.AbsoluteIndex));

                    var readerNames = Convert.ToString(node.GetValue((int)this.tcReader.AbsoluteIndex));
                    List<string> readerIDs = new List<string>();
                    // Each comma-separated name is trimmed and matched to the first scanner with
                    // the same name; unknown names are dropped. Example: "Door A, Door X" with
                    // only scanner 3 named "Door A" gives "3". With no Scanner dictionary the
                    // readers end up empty.
                    if (this._FeigChannelEntryList.Scanner != null)
                    foreach (var scannerID in readerNames.Split(',').ToList())
                    {
                        foreach (var scanner in this._FeigChannelEntryList.Scanner.Values)
                        {
                            if (scanner.Name.Equals(scannerID.Trim()))
                            {
                                readerIDs.Add(scanner.ID.ToString());
                                break;
                            }
                        }
                    }

                    var groupNames = Convert.ToString(node.GetValue((int)this.tcGroups.AbsoluteIndex));
                    List<string> groupIDs = new List<string>();
                    // Same name-to-ID mapping as readers, against the Groups dictionary.
                    if (this._FeigChannelEntryList.Groups != null)
                    foreach (var groupID in groupNames.Split(',').ToList())
                    {
                        foreach (var group in this._FeigChannelEntryList.Groups.Values)
                        {
                            if (group.Name.Equals(groupID.Trim()))
                            {
                                groupIDs.Add(group.ID.ToString());
                                break;
                            }
                        }
                    }

                    entry.Readers = string.Join(",", readerIDs);
                    entry.Groups = string.Join(",", groupIDs);

                    entry.CalenderRestriction = Convert.ToBoolean(node.GetValue((int)this.tcRestrict.AbsoluteIndex));

                    // The cell must hold a System.Drawing.Color or the row is skipped; the WPF
                    // color keeps the same A, R, G and B.
                    var tmpColor = (System.Drawing.Color)node.GetValue((int)this.tcColor.AbsoluteIndex);
                    entry.Color = System.Windows.Media.Color.FromArgb(tmpColor.A,tmpColor.R,tmpColor.G,tmpColor.B);

                    var tmpGuid = node.GetValue((int)this.tcGuid.AbsoluteIndex);
                    // The Guid, SPID and ID cells are unboxed directly, so they must hold exactly
                    // these types; the int ID cell is the one New and the loaders fill.
                    entry.Guid = (Guid)node.GetValue((int)this.tcGuid.AbsoluteIndex);
                    entry.SPID = (SharedPropertyID)node.GetValue((int)this.tcSPID.AbsoluteIndex);
                    entry.ID = (int)node.GetValue((int)this.tlcID.AbsoluteIndex);
                    // The ID becomes the key, so the EditValue setter can parse it back with
                    // Convert.ToInt32.
                    ssel.Add("" + entry.ID, entry);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Clears and redraws treeList1 from the given list, sorted with CompareStringsWithDigits.
        /// Reader and group ID lists are turned back into names through the stored dictionaries,
        /// dropping IDs with no match.
        /// </summary>
        public void FeigChannelListToTreeList(UserList ssel, TreeList tl)
        {
            this.treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList tmpList = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                User tmpEntry = ssel[key];
                tmpList.Add(tmpEntry);
            }
            IComparer myComparerDigit = new CompareStringsWithDigits();
            tmpList.Sort(myComparerDigit);

            for (int i = 0; i < tmpList.Count; i++)
            {
                User tmpEntry = (User)tmpList[i];
                // The stored WPF color is turned into the System.Drawing.Color that
                // TreeListToFeigChannelList casts back.
                System.Drawing.Color tmpColor = System.Drawing.Color.FromArgb(tmpEntry.Color.A, tmpEntry.Color.R, tmpEntry.Color.G, tmpEntry.Color.B);

                var readerNames = tmpEntry.Readers.Split(',').ToList();
                var readerIDs = new List<string>();
                foreach (var readerID in readerNames)
                {
                    if (this._FeigChannelEntryList.Scanner != null)
                    {
                        foreach (var scanner in this._FeigChannelEntryList.Scanner.Values)
                        {
                            if (scanner.ID.ToString().Equals(readerID.Trim()))
                            {
                                readerIDs.Add(scanner.Name);
                                break;
                            }
                        }
                    }
                }

                var groupNames = tmpEntry.Groups.Split(',').ToList();
                var groupIDs = new List<string>();
                foreach (var groupID in groupNames)
                {
                    if (this._FeigChannelEntryList.Groups != null)
                    {
                        foreach (var group in this._FeigChannelEntryList.Groups.Values)
                        {
                            if (group.ID.ToString().Equals(groupID.Trim()))
                            {
                                groupIDs.Add(group.Name);
                                break;
                            }
                        }
                    }
                }

                // Cell order here must match the column order in the designer and the
                // AbsoluteIndex reads in TreeListToFeigChannelList.
                this.treeList1.AppendNode(new object[] { tmpEntry.Name, tmpEntry.CardId,tmpEntry.UserId,string.Join(",", readerIDs), string.Join(",", groupIDs),
                    tmpEntry.CalenderRestriction,tmpColor,tmpEntry.GetInUse(),tmpEntry.SPID,tmpEntry.ID,tmpEntry.Guid}, null);
            }
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Without changes the form closes as Cancel. With changes, a Yes from
                // DataChanged.CheckYesNo closes as Cancel and any other answer closes as OK, which
                // keeps the edits for the caller.
                if (this._Modified)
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
            try
            {
                // The typed name is run through GenerateChannelName with the same base, unallowed
                // list and "000" format as new rows, and the result replaces the entry; on any
                // exception the typed value stays and the error is only logged.
                string name = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, (int)this.tcName.AbsoluteIndex, name, InvisibleRes.FEIG_USER_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {

            var tmpNode = this.treeList1.FocusedNode;
            int tmpColumn = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Replaces all rows with users read from a text file. Current rows are first indexed by
        /// name so a re-imported user keeps its Guid mapping, ID and color; the first row with a
        /// given name wins.
        /// </summary>
        private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                Dictionary<string, string> cardGuidMapping = new Dictionary<string, string>();
                Dictionary<string, System.Windows.Media.Color> cardColorMapping = new Dictionary<string, System.Windows.Media.Color>();
                Dictionary<string, int> cardIdMapping = new Dictionary<string, int>();

                UserList oldData = new UserList();
                UserList newData = new UserList();
                this.TreeListToFeigChannelList(this.treeList1.Nodes, oldData);

                foreach (var t in oldData.Values)
                {
                    if (!cardGuidMapping.ContainsKey(t.Name)) cardGuidMapping.Add(t.Name, t.Guid.ToString());
                    if (!cardColorMapping.ContainsKey(t.Name)) cardColorMapping.Add(t.Name, t.Color);
                    if (!cardIdMapping.ContainsKey(t.Name)) cardIdMapping.Add(t.Name, t.ID);
                }
                

                Random rnd = new Random();

                // The Guid mapping and the Groups dictionary go into HelperFunctions.ImpoprtUser,
                // which also returns the lines it could not read.
                var entries = HelperFunctions.ImpoprtUser(File.ReadAllLines(fileDialog.FileName).ToList(), false, cardGuidMapping, this._FeigChannelEntryList.Groups, out var importedErrorList);

                foreach (var entry in entries.Values)
                {
                    var readerIDs = new List<string>();
                    // Reader entries from the file are matched against scanner names and stored as
                    // scanner IDs, as the grid conversion expects.
                    foreach (var entryAllowedReaderAdresse in entry.AllowedReaderAdresses)
                    {
                        foreach (var scanner in this._FeigChannelEntryList.Scanner.Values)
                        {
                            if (scanner.Name.Equals(entryAllowedReaderAdresse.Trim()))
                            {
                                readerIDs.Add(scanner.ID.ToString());
                                break;
                            }
                        }
                    }

                    var groupIDs = entry.Groups;

                    User user = new User
                    {
                        Name = entry.Name,
                        CalenderRestriction = entry.RestrictAccess,
                        Guid = entry.guid,
                        Readers = string.Join(",", readerIDs),
                        Groups = string.Join(",", groupIDs),
                        UserId = entry.UserId,
                        CardId = entry.UniqueCardId,
                    };

                    if (cardIdMapping.ContainsKey(entry.Name))
                    {
                        user.ID = cardIdMapping[entry.Name];
                    }
                    else
                    {
                        // An unknown name takes a fresh ID; _NextEntryID advances even if the
                        // import is later rejected below.
                        user.ID = this._NextEntryID++;
                    }

                    if (cardColorMapping.ContainsKey(entry.Name))
                    {
                        user.Color = cardColorMapping[entry.Name];
                    }
                    else
                    {

                        // Zufallsfarben verg. r,g,b zwischen 0-255
                        byte randomR = (byte)rnd.Next(0, 255);
                        byte randomG = (byte)rnd.Next(0, 255);
                        byte randomB = (byte)rnd.Next(0, 255);

                        // Alpha is fixed at 255 so imported users get opaque colors like new rows.
                        user.Color = System.Windows.Media.Color.FromArgb(255, randomR, randomG, randomB);
                    }
                    newData.AddCandidate(user);

                }

                // Any failed line rejects the whole import: the warning lists the lines and the
                // grid is left unchanged.
                if (importedErrorList.Count > 0)
                {
                    MsgBoxes.Warning("Error importing lines: " + string.Join("\r\n", importedErrorList));

                    return;
                }

                // Rows absent from the file are gone after this, since the tree list is cleared
                // and redrawn from the imported users alone.
                this.FeigChannelListToTreeList(newData, this.treeList1);
                _Modified = true;


            }
        }
        
        /// <summary>
        /// Writes the current rows as text lines. Each User is turned into UserData with the stored
        /// Scanner and Groups; users sharing a UniqueCardId after the first are left out. Only the
        /// write is guarded, and its failure is shown to the user.
        /// </summary>
        private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                UserList ssel = new UserList();
                this.TreeListToFeigChannelList(this.treeList1.Nodes, ssel);

                Dictionary<string, UserData> entries = new Dictionary<string, UserData>();

                foreach (var entry in ssel.Values)
                {
                    UserData user = entry.GetUserData(this._FeigChannelEntryList.Scanner, this._FeigChannelEntryList.Groups);
                    if (!entries.ContainsKey(user.UniqueCardId))
                    {
                        entries.Add(user.UniqueCardId, user);
                    }
                }

                try
                {
                    File.WriteAllLines(fileDialog.FileName, HelperFunctions.ExportUsers(entries, true, false));
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error($"Error writing file: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Reads a UserList from XML and redraws the grid from it. Each imported entry takes the
        /// SPID of the loaded entry with the same name, or a new SPID; matching uses the entries
        /// loaded through EditValue, not the current rows. Errors are only traced, and the reader
        /// is closed in every case.
        /// </summary>
        private void Import()
        {
            TextReader textReader = null;
            OpenFileDialog fileDialog = new OpenFileDialog();
            UserList ssel = new UserList();
            fileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fileDialog.DefaultExt = "xml";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textReader = new StreamReader(fileDialog.FileName);
                    XmlSerializer deserializer = new XmlSerializer(ssel.GetType());
                    ssel = (UserList)deserializer.Deserialize(textReader);

                    foreach (var entry in ssel.Values)
                    {
                        User tmpEntry = null;
                        foreach (var tmp in this._FeigChannelEntryList.Values)
                        {
                            if (entry.Name == tmp.Name)
                            {
                                tmpEntry = tmp;
                                break;
                            }
                        }
                        if (tmpEntry != null)
                        {
                            entry.SetSPID(tmpEntry.GetSPID());
                        }
                        else
                        {
                            entry.SetSPID(new SharedPropertyID());
                        }
                    }

                    this.FeigChannelListToTreeList(ssel, this.treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Feig Channel Editor - Error importing channels: " + ex.Message);
                    return;
                }
                finally
                {
                    if (textReader != null) textReader.Close();
                }
            }

        }
        /// <summary>
        /// Serializes the current rows as a UserList to XML; errors are shown and traced, and the
        /// writer is closed in every case.
        /// </summary>
        private void Export()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            UserList ssel = new UserList();
            fileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fileDialog.DefaultExt = "xml";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                this.TreeListToFeigChannelList(this.treeList1.Nodes, ssel);
                TextWriter textWriter = null;
                try
                {
                    textWriter = new StreamWriter(fileDialog.FileName);
                    XmlSerializer serializer = new XmlSerializer(ssel.GetType());
                    serializer.Serialize(textWriter, ssel);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Feig Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (textWriter != null) textWriter.Close();
                }
            }

        }
        #endregion

        /// <summary>
        /// Cancels validation when the new value equals the card id of another row. Example: the
        /// focused row holds 5 and 7 is typed while another row holds 7, so the edit is refused;
        /// typing 5 again passes because it equals the old value. Card ids are compared as
        /// integers, so a non-numeric card id cell makes Convert.ToInt32 throw.
        /// </summary>
        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
             var focusedNode = this.treeList1.FocusedNode;
            var preValue = Convert.ToInt32(focusedNode.GetValue((int)this.tcCardId.AbsoluteIndex));
            int cardId = Convert.ToInt32(((SpinEdit)sender).EditValue);
            foreach (TreeListNode node in this.treeList1.Nodes)
            {
                var cardRowId = Convert.ToInt32(node.GetValue((int)this.tcCardId.AbsoluteIndex));
                if (cardId!=preValue && cardId==cardRowId)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void repositoryItemTextEdit_CardId_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Card ids are stored upper-cased; a null value throws on ToUpper, which is logged
                // and leaves the entry as typed.
                string name = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = name.ToUpper();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
    }
}
