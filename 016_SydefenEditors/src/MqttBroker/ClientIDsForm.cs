/*
 * A DevExpress dialog for editing a list of MQTT broker client entries, each holding a name, an
 * allow-any flag and a numeric ID, shown as root rows of a tree list. The caller sets EditValue to
 * fill the tree and seed the ID counter, and the user then adds, deletes, edits, imports or
 * exports rows. Reading EditValue afterwards rebuilds a fresh list from the tree rows and attaches
 * a copy of the disallowed-name list. _NextEntryID is shared by the setter, the add handler and
 * import, and _Modified decides what the Cancel button returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using Sydefen.Utils;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions;
using Sydefen.Editors.MqttBroker;
using Sydefen.Definitions.Common;

using Msg = Sydefen.Utils.MsgBoxes;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// Editorform zur Verwaltung der MQTT Client IDs.
    /// Es wird die Liste der Client eingelesen und angzeigt mit der Möglichkeit zur Manipulation
    /// </summary>
    public class ClientIdsForm : DevExpress.XtraEditors.XtraForm
    {
        #region Klassenvariablen
        /// <summary>
        /// Names that new client IDs must not take; it is filled by the EditValue setter and handed
        /// to the name generator when a row is added.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Next ID to give a new row; it must stay above every ID already in the tree, or new rows
        /// would repeat an existing key.
        /// </summary>
        private int _NextEntryID;

        /// <summary>
        /// Set by adding, deleting and the edit-value handler; only btnCancel_Click reads it.
        /// </summary>
        private bool _Modified = false;
        #endregion

        public ClientIdsForm()
        {
            InitializeComponent();
            treeList1.ShowingEditor += new CancelEventHandler(treeList1_ShowingEditor);
        }

        /// <summary>
        /// Abfangen des Namen im Editmodus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode tn = treeList1.FocusedNode;
            TreeList tlx = (TreeList)sender;
            int colIndex = tlx.FocusedColumn.AbsoluteIndex;
        }

        #region Eigenschaften
        /// <summary>
        /// Editwert dieser Form
        /// Liste der Client IDs (Key = Client-ID)
        /// </summary>
        public MqttBrokerClientList EditValue
        {
            get
            {
                // Builds a new list on every read, so later tree edits never reach a list returned
                // earlier.
                MqttBrokerClientList ull = new MqttBrokerClientList();
                TreeListToUsersList(treeList1.Nodes, ull);
                // A new StringList is always attached, so callers get an empty list rather than
                // null when no names were set.
                ull.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ull.UnallowedNames.AddRange(_UnallowedNames);
                }
                return ull;
            }
            set
            {
                // Import, export, add and delete are shown on every assignment, while the portal
                // import item is always hidden.
                barButton_Import.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButton_Export.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItem_ImportFromPortal.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                // Liste können von einem anderen Editor übergeben werden, wenn dort die Eltern eine gültige ID erhalten haben,
                // aber noch nicht gespeichert sind. Deshalb das Berücksichtigen.
                foreach (MqttBrokerClient _ssv in value.Values)
                {
                    // Only raises the counter: with the field at 0 and incoming IDs 3 and 7, it
                    // ends at 7 and then becomes 8. A second assignment starts from the current
                    // value, so the counter never goes down.
                    if (_ssv.ID > _NextEntryID)
                        _NextEntryID = _ssv.ID;
                }
                ++_NextEntryID; // die nächste freie ID
                // The counter is raised before the rows are built, so a new row added straight
                // afterwards already gets a free ID.
                UsersToTreeList(value, treeList1);

                // Replaces rather than merges the disallowed names of any earlier assignment.
                _UnallowedNames.Clear();
                if (value.UnallowedNames != null)
                {
                    _UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }
        #endregion

        #region Hilfsmethoden
        /// <summary>
        /// Kopieren der Benutzerliste in die Baumdarstellung
        /// </summary>
        /// <param name="ssel">Quelle: Liste</param>
        /// <param name="tl">Ziel: Baum</param>
        public void UsersToTreeList(MqttBrokerClientList ssel, TreeList tl)
        {
            // Clears the rows before layout is suspended, then appends one root node per client
            // (parent -1). The value order Name, AllowAny, ID must match the column order tcName,
            // tcAllowAllUsers, tcID set in InitializeComponent.
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            foreach (MqttBrokerClient _usr in ssel.Values)
            {
                treeList1.AppendNode(new object[] { _usr.Name, _usr.AllowAny, _usr.ID }, -1);
            }
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Kopieren des Baumdarstellung ist die Benutzerliste
        /// </summary>
        /// <param name="nodes">Quelle: Baum</param>
        /// <param name="ssel">Ziel: Liste</param>
        public void TreeListToUsersList(TreeListNodes nodes, MqttBrokerClientList ssel)
        {
            // Walks only the collection passed in, without going into child nodes; the form only
            // ever creates root nodes.
            foreach (TreeListNode tn in nodes)
            {
                try
                {
                    string name = (string)tn.GetValue(tcName.AbsoluteIndex);
                    // Convert.ToInt32 accepts the ID cell as either a boxed int or numeric text,
                    // as long as it holds a number.
                    int id = Convert.ToInt32(tn.GetValue(tcID.AbsoluteIndex));


                    MqttBrokerClient mbcc = new MqttBrokerClient();
                    mbcc.Name = name;
                    mbcc.ID = id;
                    mbcc.AllowAny = Convert.ToBoolean(tn.GetValue(tcAllowAllUsers.AbsoluteIndex));

                    // The list is keyed by the numeric ID as text, for example "8", not by the
                    // client name.
                    ssel.Add(mbcc.ID.ToString(), mbcc);
                }
                catch (Exception err)
                {
                    // A row that fails to convert or add is logged and left out, and the loop goes
                    // on, so the returned list can hold fewer entries than the tree.
                    SimpleTrace.Error(err.ToString());
                }
            }
        }
        #endregion


        #region Ereignishandler
        /// <summary>
        /// Erzeugen eines neuen und selektieren des erzeugten Knoten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits an open cell edit first, so a name still being typed is part of the tree
                // when the new name is generated.
                treeList1.PostEditor();
                // The new row's name comes from this helper, given the name column, the base
                // resource name, the disallowed names and the pattern "000".
                string kn = Sydefen.Editors.EditorUtils.GenerateChannelName(
                  treeList1,
                  tcName.AbsoluteIndex, 
                  "", // Suchstring
                  Sydefen.Resources.InvisibleRes.MQTT_CLIENTID_NAME_BASE, 
                  _UnallowedNames, "000"
                  );
                
                // The new row copies the allow flag of the focused row, or gets false when no row
                // has focus.
                bool defaultAllow = false;
                if(treeList1.FocusedNode != null)
                {
                    defaultAllow = Convert.ToBoolean(treeList1.FocusedNode.GetValue(tcAllowAllUsers.AbsoluteIndex));

                }
                // Post-increment: if the counter is 8, the row gets ID 8 and the counter moves to
                // 9. A null parent makes it a root node.
                TreeListNode hn = treeList1.AppendNode(new object[] { kn, defaultAllow, _NextEntryID++ }, null);

                treeList1.FocusedNode = hn;
                _Modified = true;
            }
            catch (Exception msg)
            {
                Msg.Error(msg.Message);
                SimpleTrace.Error(msg.ToString());
            }

        }

        /// <summary>
        /// Löschen eines selektierten Client
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // The selected nodes are copied first, because deleting a node changes
                    // treeList1.Selection while it is being indexed.
                    List<TreeListNode> lst = new List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; ++i)
                    {
                        lst.Add(treeList1.Selection[i]);
                    }
                    foreach (TreeListNode mms in lst)
                    {
                        treeList1.DeleteNode(mms);
                    }
                    _Modified = true;
                }
            }
            catch (Exception msg)
            {
                Sydefen.Utils.MsgBoxes.Error(msg.Message);
                Sydefen.Definitions.SimpleTrace.Error(msg.ToString());
            }
        }
        /// <summary>
        /// Abbruch des Editierens
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Without changes the dialog closes as Cancel. With changes the user's answer
                // decides: Yes gives Cancel, and any other answer gives OK.
                if (_Modified)
                {
                    DialogResult dlg = Sydefen.Utils.DataChanged.CheckYesNo((IWin32Window)this);
                    if (dlg == DialogResult.Yes)
                    {
                        // weiter, es soll abgebrochen werden
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        // Abbruch, also änderungen übernehmen
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;

                    }
                }
                else
                {
                    // es sind keine änderungen festgestellt worden, also direkt abbrechen
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception msg)
            {
                Sydefen.Utils.MsgBoxes.Error(msg.Message);
                Sydefen.Definitions.SimpleTrace.Error(msg.ToString());
            }
        }

        private void repItemTextEditUnit_EditValueChanged(object sender, EventArgs e)
        {
            _Modified = true;
        }

        /// <summary>
        /// Importiert die Daten aus einer XML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButton_Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The reader is declared outside the try so the finally block can close it even when
            // deserialization throws.
            TextReader textReader = null;
            OpenFileDialog dlg = new OpenFileDialog();
            MqttBrokerClientList br = new MqttBrokerClientList();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textReader = new StreamReader(dlg.FileName);
                    XmlSerializer deserializer = new XmlSerializer(br.GetType());
                    br = (MqttBrokerClientList)deserializer.Deserialize(textReader);

                    // Unlike the EditValue setter, import resets the counter: IDs 2 and 5 give 6,
                    // and an empty file gives 1.
                    _NextEntryID = 1;
                    foreach (MqttBrokerClient _ssv in br.Values)
                    {
                        if (_ssv.ID >= _NextEntryID)
                        {
                            _NextEntryID = _ssv.ID + 1;
                        }
                    }
                    // Import replaces all rows and runs only after deserialization has succeeded,
                    // so a failed import leaves the tree unchanged. It changes neither
                    // _UnallowedNames nor _Modified.
                    UsersToTreeList(br, treeList1);
                }
                catch (Exception e1)
                {
                    // Import errors are only written to the trace, with no message box, unlike
                    // export.
                    SimpleTrace.Error("Pushnotification Users Editor - Error importing Clients: " + e1.Message);
                }
                finally
                {
                    if (textReader != null)
                        textReader.Close();
                }
            }
        }


        /// <summary>
        /// Speichern der aktuellen Daten unter einem frei wählbaren Dateinamen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButton_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlg.DefaultExt = "xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Export serializes what the tree shows now, through the same row conversion used
                // by EditValue, so rows that fail to convert are left out of the file.
                MqttBrokerClientList mbcl = new MqttBrokerClientList();
                TreeListToUsersList(treeList1.Nodes, mbcl);
                TextWriter textWriter = null;
                try
                {
                    // The file is written only after the user confirms the save dialog; the writer
                    // is closed in finally even after a serializer error.
                    textWriter = new StreamWriter(dlg.FileName);
                    XmlSerializer serializer = new XmlSerializer(mbcl.GetType());
                    serializer.Serialize(textWriter, mbcl);
                }
                catch (Exception e1)
                {
                    Msg.Error(e1.ToString());
                    SimpleTrace.Error("Pushnotification Users Editor: Error exporting Clients." + e1.ToString());
                }
                finally
                {
                    if (textWriter != null)
                        textWriter.Close();
                }

            }
        }
        #endregion

        private void repositoryItemCheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            // The new state is read from the check editor itself, because the focused cell's value
            // may not be posted to the node yet.
            DevExpress.XtraEditors.CheckEdit ce = (DevExpress.XtraEditors.CheckEdit)sender;
            bool val = ce.Checked;
            TreeListNode tln = treeList1.FocusedNode;
            if (tln != null)
            {
                // The name of the focused row is the key for spreading the flag.
                string clientname = (string)tln.GetValue(tcName.AbsoluteIndex);

                // wenn einer der Clients gesetzt wird, muss das auch für seine anderen Ausprägungen gelten
                foreach (TreeListNode tc in treeList1.Nodes)
                {
                    string otherClientname = (string)tc.GetValue(tcName.AbsoluteIndex);
                    // Every root row whose name equals the focused one, including that row itself,
                    // gets the same allow flag; the comparison is case-sensitive.
                    if (otherClientname.Equals(clientname))
                    {
                        tc.SetValue(tcAllowAllUsers.AbsoluteIndex, val);
                    }
                }

            }
        }



        /// <summary>
        /// Prüfung auf Eindeutigkeit der ClientID beim Editieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void repItemTextEditKey_Validating(object sender, CancelEventArgs e)
        {
            // The text being typed in the name cell is checked before it is written to the node.
            string editText = Convert.ToString(((DevExpress.XtraEditors.TextEdit)sender).EditValue);
            // A null edit value is let through without any check.
            if (editText == null) return;

            foreach (TreeListNode tn in treeList1.Nodes)
            {
                // The focused row is skipped, so keeping a row's own name unchanged passes.
                if (tn == treeList1.FocusedNode) continue;
                string edt = Convert.ToString(tn.GetValue(tcName.AbsoluteIndex));
                if (editText.Equals(edt))
                {
                    // A match with any other row's name cancels validation, so the duplicate is
                    // not accepted.
                    e.Cancel = true;
                    return;
                }
            }
        }

        #region WindowsFormsDesigner
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container; the controls are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl5;
        private DevExpress.XtraBars.BarDockControl barDockControl6;
        private DevExpress.XtraBars.BarDockControl barDockControl7;
        private DevExpress.XtraBars.BarDockControl barDockControl8;
        private DevExpress.XtraBars.BarDockControl barDockControl9;
        private DevExpress.XtraBars.BarDockControl barDockControl10;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButton_Import;
        private DevExpress.XtraBars.BarButtonItem barButton_Export;
        private DevExpress.XtraBars.BarDockControl barDockControl11;
        private DevExpress.XtraBars.BarDockControl barDockControl12;
        private DevExpress.XtraBars.BarDockControl barDockControl13;
        private DevExpress.XtraBars.BarDockControl barDockControl14;
        /// <summary>
        /// Holds the client rows as flat root nodes with multi-select on; the form reads and writes
        /// them only through the column indexes of tcName, tcAllowAllUsers and tcID.
        /// </summary>
        private TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        /// <summary>
        /// The OK button closes the dialog through its DialogResult alone, with no check of
        /// _Modified.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// The text editor of the name column; its Validating event enforces unique names.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditKey;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromPortal;
        /// <summary>
        /// The ID column uses only the designer's default editor, while the names and the allow
        /// flag have their own repository editors.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAllowAllUsers;
        /// <summary>
        /// The check editor of the allow column; its CheckedChanged event copies the flag to rows
        /// with the same name.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designeruntertstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientIdsForm));
            bar1 = new DevExpress.XtraBars.Bar();
            bar2 = new DevExpress.XtraBars.Bar();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            barDockControl5 = new DevExpress.XtraBars.BarDockControl();
            barDockControl6 = new DevExpress.XtraBars.BarDockControl();
            barDockControl7 = new DevExpress.XtraBars.BarDockControl();
            barDockControl8 = new DevExpress.XtraBars.BarDockControl();
            barDockControl9 = new DevExpress.XtraBars.BarDockControl();
            barDockControl10 = new DevExpress.XtraBars.BarDockControl();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar3 = new DevExpress.XtraBars.Bar();
            barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButton_Import = new DevExpress.XtraBars.BarButtonItem();
            barButton_Export = new DevExpress.XtraBars.BarButtonItem();
            barDockControl11 = new DevExpress.XtraBars.BarDockControl();
            barDockControl12 = new DevExpress.XtraBars.BarDockControl();
            barDockControl13 = new DevExpress.XtraBars.BarDockControl();
            barDockControl14 = new DevExpress.XtraBars.BarDockControl();
            barButtonItem_ImportFromPortal = new DevExpress.XtraBars.BarButtonItem();
            treeList1 = new TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repItemTextEditKey = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcAllowAllUsers = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repItemTextEditKey).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            SuspendLayout();
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;            
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // bar2
            // 
            bar2.BarName = "Custom 1";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnNew) });
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar2, "bar2");
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnNew.ImageOptions.Image");
            btnNew.Name = "btnNew";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = null;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = null;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = null;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = null;
            // 
            // barDockControl1
            // 
            barDockControl1.CausesValidation = false;
            resources.ApplyResources(barDockControl1, "barDockControl1");
            barDockControl1.Manager = null;
            // 
            // barDockControl2
            // 
            barDockControl2.CausesValidation = false;
            resources.ApplyResources(barDockControl2, "barDockControl2");
            barDockControl2.Manager = null;
            // 
            // barDockControl3
            // 
            barDockControl3.CausesValidation = false;
            resources.ApplyResources(barDockControl3, "barDockControl3");
            barDockControl3.Manager = null;
            // 
            // barDockControl4
            // 
            barDockControl4.CausesValidation = false;
            resources.ApplyResources(barDockControl4, "barDockControl4");
            barDockControl4.Manager = null;
            // 
            // barDockControl5
            // 
            barDockControl5.CausesValidation = false;
            resources.ApplyResources(barDockControl5, "barDockControl5");
            barDockControl5.Manager = null;
            // 
            // barDockControl6
            // 
            barDockControl6.CausesValidation = false;
            resources.ApplyResources(barDockControl6, "barDockControl6");
            barDockControl6.Manager = null;
            // 
            // barDockControl7
            // 
            barDockControl7.CausesValidation = false;
            resources.ApplyResources(barDockControl7, "barDockControl7");
            barDockControl7.Manager = null;
            // 
            // barDockControl8
            // 
            barDockControl8.CausesValidation = false;
            resources.ApplyResources(barDockControl8, "barDockControl8");
            barDockControl8.Manager = null;
            // 
            // barDockControl9
            // 
            barDockControl9.CausesValidation = false;
            resources.ApplyResources(barDockControl9, "barDockControl9");
            barDockControl9.Manager = null;
            // 
            // barDockControl10
            // 
            barDockControl10.CausesValidation = false;
            resources.ApplyResources(barDockControl10, "barDockControl10");
            barDockControl10.Manager = null;
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar3 });
            barManager1.DockControls.Add(barDockControl11);
            barManager1.DockControls.Add(barDockControl12);
            barManager1.DockControls.Add(barDockControl13);
            barManager1.DockControls.Add(barDockControl14);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItemAdd, barButtonItemDelete, btnHelp, barButton_Import, barButton_Export, barButtonItem_ImportFromPortal });
            barManager1.MainMenu = bar3;
            barManager1.MaxItemId = 11;
            // 
            // bar3
            // 
            bar3.BarName = "Custom 1";
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemAdd), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemDelete), new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new DevExpress.XtraBars.LinkPersistInfo(barButton_Import), new DevExpress.XtraBars.LinkPersistInfo(barButton_Export) });
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DisableCustomization = true;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.MultiLine = true;
            bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar3, "bar3");
            // 
            // barButtonItemAdd
            // 
            barButtonItemAdd.Id = 0;
            barButtonItemAdd.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("barButtonItemAdd.ImageOptions.Image");
            barButtonItemAdd.Name = "barButtonItemAdd";
            barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem1_ItemClick);
            // 
            // barButtonItemDelete
            // 
            barButtonItemDelete.Id = 1;
            barButtonItemDelete.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("barButtonItemDelete.ImageOptions.Image");
            barButtonItemDelete.Name = "barButtonItemDelete";
            barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("btnHelp.ImageOptions.Image");
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButton_Import
            // 
            resources.ApplyResources(barButton_Import, "barButton_Import");
            barButton_Import.Id = 5;
            barButton_Import.Name = "barButton_Import";
            barButton_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButton_Import_ItemClick);
            // 
            // barButton_Export
            // 
            resources.ApplyResources(barButton_Export, "barButton_Export");
            barButton_Export.Id = 6;
            barButton_Export.Name = "barButton_Export";
            barButton_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButton_Export_ItemClick);
            // 
            // barDockControl11
            // 
            barDockControl11.CausesValidation = false;
            resources.ApplyResources(barDockControl11, "barDockControl11");
            barDockControl11.Manager = barManager1;
            // 
            // barDockControl12
            // 
            barDockControl12.CausesValidation = false;
            resources.ApplyResources(barDockControl12, "barDockControl12");
            barDockControl12.Manager = barManager1;
            // 
            // barDockControl13
            // 
            barDockControl13.CausesValidation = false;
            resources.ApplyResources(barDockControl13, "barDockControl13");
            barDockControl13.Manager = barManager1;
            // 
            // barDockControl14
            // 
            barDockControl14.CausesValidation = false;
            resources.ApplyResources(barDockControl14, "barDockControl14");
            barDockControl14.Manager = barManager1;
            // 
            // barButtonItem_ImportFromPortal
            // 
            resources.ApplyResources(barButtonItem_ImportFromPortal, "barButtonItem_ImportFromPortal");
            barButtonItem_ImportFromPortal.Id = 10;
            barButtonItem_ImportFromPortal.Name = "barButtonItem_ImportFromPortal";
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcAllowAllUsers, tcID });
            treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.OptionsSelection.KeepSelectedOnClick = true;
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repItemTextEditKey, repositoryItemCheckEdit1 });
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repItemTextEditKey;
            tcName.FieldName = "Client ID";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditKey
            // 
            resources.ApplyResources(repItemTextEditKey, "repItemTextEditKey");
            repItemTextEditKey.Name = "repItemTextEditKey";
            repItemTextEditKey.Validating += new CancelEventHandler(repItemTextEditKey_Validating);
            // 
            // tcAllowAllUsers
            // 
            resources.ApplyResources(tcAllowAllUsers, "tcAllowAllUsers");
            tcAllowAllUsers.ColumnEdit = repositoryItemCheckEdit1;
            tcAllowAllUsers.FieldName = "Allow all users";
            tcAllowAllUsers.Name = "tcAllowAllUsers";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            repositoryItemCheckEdit1.CheckedChanged += new EventHandler(repositoryItemCheckEdit1_CheckedChanged);
            // 
            // tcID
            // 
            resources.ApplyResources(tcID, "tcID");
            tcID.FieldName = "treeListColumn1";
            tcID.Name = "tcID";
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // ClientIdsForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnOkay);           
            Controls.Add(btnCancel);
            Controls.Add(treeList1);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Controls.Add(barDockControl13);
            Controls.Add(barDockControl14);
            Controls.Add(barDockControl12);
            Controls.Add(barDockControl11);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "ClientIdsForm";
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repItemTextEditKey).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }


        #endregion


        #endregion
    }
}
