using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Editors.FaultManager.CustomEditors;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Utils.WpfUtils;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Linq;
using DevExpress.XtraTreeList;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.FaultManager;
using Sydefen.Editors.FaultManager.EnumWrappers;
using Sydefen.Resources;
using System.Collections.Generic;

namespace Sydefen.Editors.FaultManager
{
    public partial class FaultManagerMessageEditorForm : DevExpress.XtraEditors.XtraForm
    {
        public PopupContainerEdit OwnerEdit;
        SolidBrush BlackBrush = new SolidBrush(Color.Black);
        StringList _UnallowedNames = new StringList();
        List<string> _UserNameList = new List<string>();    // Liste die in der Session gesetzt wurde.
        RepositoryItemMailEditor mailEdit;
        private int _NextEntryID = 0;
        private readonly FaultManagerMessageDefinitionList _EditValue = new FaultManagerMessageDefinitionList();
        IComparer _SorterCSWD = new CompareStringsWithDigits();

        public FaultManagerMessageEditorForm(List<string> UserNameList)
        {
            InitializeComponent();

            this.UserNameList = UserNameList;
            this.InitEditors();

            this.tlMalfunctionMessages.CustomDrawNodeCell -= tlMalfunctionMessages_CustomDrawNodeCell;
            this.tlMalfunctionMessages.CustomDrawNodeCell += tlMalfunctionMessages_CustomDrawNodeCell;

            tlMalfunctionMessages.Columns["tcMalfunctionMessage"].SortOrder = SortOrder.None;
            tlMalfunctionMessages.Columns["ID"].SortOrder = SortOrder.Ascending;

        }
        private void btnAddMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                FaultManagerMessageDefinition fmd = new FaultManagerMessageDefinition();
                InitMessageDefinition(fmd);

                AddMessageEntryToGrid(fmd, true);
                _EditValue.Add(fmd);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FaultManagerDisplayViewModel: Add message " + ex.ToString());
            }
        }
        private TreeListNode AddMessageEntryToGrid(FaultManagerMessageDefinition fmd, bool bSelectNode)
        {
            tlMalfunctionMessages.PostEditor();
            CheckSelectedUserList(fmd);

            DeSelectAllNodes();

            TreeListNode nodeAdded = tlMalfunctionMessages.Nodes.Add(
                fmd.Name,
                new PriorityEnumWrapper(Convert.ToInt32(fmd.MessagePriority)),
                new FaultManagerMessageRangeEditorContainerDefinition(fmd.AllowedIntervalValueFrom, fmd.AllowedIntervalValueTo,fmd.CyclicalMonitoring,fmd.MinimumTriggerDuration, fmd.AllowedValueBool, fmd.AllowedValueType),
                fmd.MinimumTriggerDuration,
                new FaultManagerDetailedInfoContainerDefinition(fmd.MalfunctionDetailedInfo),
                fmd.EMailSettings,
                new FaultManagerMessageConfirmationEditorContainerDefinition(fmd.MessageConfirmation, fmd.UserToLogOnConfirmation),
                fmd.SelectedUsers.GetSelectedUserAsCsvString(),
                fmd.ID,
                fmd.GetInUse(),
                fmd.PrintSettings,
                fmd.LastValueReceivedTimeStamp,
                fmd.LastValueState
                );

            nodeAdded.Selected = bSelectNode;
            return nodeAdded;
        }

        private void DeSelectAllNodes()
        {
            foreach (TreeListNode node in tlMalfunctionMessages.Nodes)
            {
                node.Selected = false;
            }
        }

        private void CheckSelectedUserList(FaultManagerMessageDefinition fmd)
        {
            // Check UserList
            if (fmd.SelectedUsers.Count == 0)
            {
                // Neu erstellte FMD -> Alle User sind aktiv zu setzen
                foreach (var uName in UserNameList)
                {
                    fmd.SelectedUsers.Add(new SelectedUser() { UserName = uName, Selected = true });
                }
            }
            else
            {
                // FMD existiert bereits -> Userliste eventuell erweitert
                List<SelectedUser> deleteUserList = new List<SelectedUser>();
                List<SelectedUser> addUserList = new List<SelectedUser>();

                foreach (SelectedUser item in fmd.SelectedUsers)
                {
                    string notAvailableUser = UserNameList.FirstOrDefault(c => c.Equals(item.UserName));
                    if (notAvailableUser == null)
                    {
                        deleteUserList.Add(item);
                    }
                }
                foreach (string item in UserNameList)
                {
                    SelectedUser contactUser = fmd.SelectedUsers.FirstOrDefault(d => d.UserName == item);
                    if (contactUser == null)
                    {
                        addUserList.Add(new SelectedUser() { UserName = item, Selected = false });
                    }
                }

                foreach (var item in deleteUserList)
                {
                    fmd.SelectedUsers.Remove(item);
                }

                foreach (var item in addUserList)
                {
                    fmd.SelectedUsers.Add(item);
                }

            }
        }

        private void btnDeleteMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (tlMalfunctionMessages.Selection.Count > 0)
            {
                List<TreeListNode> nodesToDelete = new List<TreeListNode>();
                for (int i = 0; i < tlMalfunctionMessages.Selection.Count; i++)
                {
                    nodesToDelete.Add(tlMalfunctionMessages.Selection[i]);
                }

                this.tlMalfunctionMessages.SuspendLayout();
                tlMalfunctionMessages.BeginUnboundLoad();
                foreach (TreeListNode node in nodesToDelete)
                {
                    _EditValue.RemoveEntry(node.GetValue("ID").ToString());
                    tlMalfunctionMessages.DeleteNode(node);
                }
                tlMalfunctionMessages.EndUnboundLoad();
                tlMalfunctionMessages.ResumeLayout();
                tlMalfunctionMessages.Refresh();
            }
        }
        private void InitEditors()
        {
            //Combobox für Wichtigkeit konfigurieren
            riPriorityEdit.Items.Add(new PriorityEnumWrapper(Convert.ToInt32(MalfunctionMessagePriority.Error)));
            riPriorityEdit.Items.Add(new PriorityEnumWrapper(Convert.ToInt32(MalfunctionMessagePriority.Warning)));
            riPriorityEdit.Items.Add(new PriorityEnumWrapper(Convert.ToInt32(MalfunctionMessagePriority.Info)));
            riPriorityEdit.Items.Add(new PriorityEnumWrapper(Convert.ToInt32(MalfunctionMessagePriority.Quiet)));

            this.riPriorityEdit.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            this.riPriorityEdit.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

            foreach (var item in UserNameList)
            {
                this.repItemChkComboBoxUser.Items.Add(item);
            }

            this.repItemChkComboBoxUser.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            this.repItemChkComboBoxUser.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

            //RTF Editor konfigurieren
            RepositoryItemRTFEditor riRTFEdit = new RepositoryItemRTFEditor();

            riRTFEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.tlMalfunctionMessages.RepositoryItems.Add(riRTFEdit);

            //Column Detailed
            tlMalfunctionMessages.Columns["tcDetailedInfo"].ColumnEdit = riRTFEdit;
            riRTFEdit.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            riRTFEdit.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

            ////Range Editor konfigurieren
            RepositoryItemRangeEditor riRangeEdit = new RepositoryItemRangeEditor();

            riRangeEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            this.tlMalfunctionMessages.RepositoryItems.Add(riRangeEdit);

            //// Column von Range
            tlMalfunctionMessages.Columns["tcValues"].ColumnEdit = riRangeEdit;
            riRangeEdit.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            riRangeEdit.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

            //Mail Editor konfigurieren
            mailEdit = new RepositoryItemMailEditor();

            mailEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            this.tlMalfunctionMessages.RepositoryItems.Add(mailEdit);

            //Column für Mail
            tlMalfunctionMessages.Columns["tcMailSettings"].ColumnEdit = mailEdit;

            // Mail konfigurieren
            this.mailEdit.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            this.mailEdit.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

            //Confirm Editor konfigurieren
            RepositoryItemConfirmationEditor confirmationEditor = new RepositoryItemConfirmationEditor();

            confirmationEditor.TextEditStyle = TextEditStyles.DisableTextEditor;

            this.tlMalfunctionMessages.RepositoryItems.Add(confirmationEditor);

            //Column für Confirmation
            tlMalfunctionMessages.Columns["tcConfirmation"].ColumnEdit = confirmationEditor;

            //Confirmation konfigurieren
            confirmationEditor.EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
            confirmationEditor.EditValueChanged += new EventHandler(RepositoryItem_EditValueChanged);

        }
        private void DisposeRepItems()
        {
            try
            {           
                for (int i = 0; i < tlMalfunctionMessages.RepositoryItems.Count; i++)
                {
                    string typeName = tlMalfunctionMessages.RepositoryItems[i].GetType().Name;
                    
                    try
                    {
                        if (tlMalfunctionMessages.RepositoryItems[i] is RepositoryItemRTFEditor)
                        {
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemRTFEditor).EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemRTFEditor).Dispose();
                        }
                        else if (tlMalfunctionMessages.RepositoryItems[i] is RepositoryItemMailEditor)
                        {
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemMailEditor).EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemMailEditor).Dispose();
                        }
                        else if (tlMalfunctionMessages.RepositoryItems[i] is RepositoryItemConfirmationEditor)
                        {
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemConfirmationEditor).EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemConfirmationEditor).Dispose();
                        }
                        else if (tlMalfunctionMessages.RepositoryItems[i] is RepositoryItemComboBox)
                        {
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemComboBox).EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemComboBox).Dispose();
                        }
                        else if (tlMalfunctionMessages.RepositoryItems[i] is RepositoryItemCheckedComboBoxEdit)
                        {
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemCheckedComboBoxEdit).EditValueChanged -= new EventHandler(RepositoryItem_EditValueChanged);
                            (tlMalfunctionMessages.RepositoryItems[i] as RepositoryItemCheckedComboBoxEdit).Dispose();
                        }

                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void tlMalfunctionMessages_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            try
            {
                if (e.Column.Name == "tcPriority")
                {
                    int prioInt = ((PriorityEnumWrapper)e.CellValue).Prio;
                    MalfunctionMessagePriority prio;
                    Enum.TryParse(prioInt.ToString(), out prio);

                    e.Graphics.FillRectangle(GetBrushBasedOnSelectedPrio(prio), e.Bounds);
                    e.Graphics.DrawString(e.CellText, e.Appearance.Font, BlackBrush, e.Bounds, e.Appearance.GetStringFormat());
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                
            }
        }

        private static Brush RedBrush = new SolidBrush(Color.Red);
        private static Brush YellowBrush = new SolidBrush(Color.Yellow);
        private static Brush BlueBrush = new SolidBrush(Color.Blue);
        private static Brush WhiteBrush = new SolidBrush(Color.White);
        private Brush GetBrushBasedOnSelectedPrio(MalfunctionMessagePriority prio)
        {
            switch (prio)
            {
                case MalfunctionMessagePriority.Error:
                    return RedBrush;
                case MalfunctionMessagePriority.Warning:
                    return YellowBrush;
                case MalfunctionMessagePriority.Info:
                    return BlueBrush;
                case MalfunctionMessagePriority.Quiet:
                    return WhiteBrush;
                default:
                    return WhiteBrush;
            }
        }

        public FaultManagerMessageEditorForm(FaultManagerMessageDefinitionList messageDefinitionList)
        {
            InitializeComponent();
            this.InitEditors();
            this.tlMalfunctionMessages.CustomDrawNodeCell += tlMalfunctionMessages_CustomDrawNodeCell;
            this.EditValue = messageDefinitionList;
        }

        public List<string> UserNameList
        {
            get { return _UserNameList; }
            set { _UserNameList = value; }
        }

        public FaultManagerMessageDefinitionList EditValue
        {
            get
            {
                FaultManagerMessageDefinitionList returnValue = new FaultManagerMessageDefinitionList();
                TreeListToFaultManagerMessageDefinitionList(tlMalfunctionMessages.Nodes, returnValue);
                returnValue.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    returnValue.UnallowedNames.AddRange(_UnallowedNames);
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    _EditValue.Clear();
                    foreach (string s in value.Keys)
                    {
                        int id = value[s].ID;
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                        FaultManagerMessageDefinition fmTemp = value[s].Clone() as FaultManagerMessageDefinition;
                        if (IsRtf(fmTemp.MalfunctionDetailedInfo) == false)
                        {
                            fmTemp.MalfunctionDetailedInfo = RtfConverter.HtmlToRichText(fmTemp.MalfunctionDetailedInfo);
                        }
                        _EditValue.Add(fmTemp);
                    }
                    _NextEntryID++;
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
                FaultManagerMessageDefinitionListToTreeList(_EditValue, this.tlMalfunctionMessages);
            }
        }

        private void InitMessageDefinition(FaultManagerMessageDefinition fmd)
        {
            try
            {
                int nextid = _NextEntryID++;


                fmd.Name = EnumLocalization.DEFAULT_MESSAGEDEFINITION_NAME + nextid.ToString("000");
                fmd.MessagePriority = MalfunctionMessagePriority.Error;
                fmd.CyclicalMonitoring = 0;
                fmd.AllowedIntervalValueFrom = 0;
                fmd.AllowedIntervalValueTo = 0;
                fmd.AllowedValueBool = false;
                fmd.AllowedValueType = AllowedValueType.DoubleRange;
                fmd.MalfunctionDetailedInfo = string.Empty;
                fmd.MessageConfirmation = MalfunctionMessageState.CanBeSignaled;
                fmd.EMailSettings = new FaultManagerMessageMailSettings();
                fmd.PrintSettings = new FaultManagerMessagePrintSettings();
                fmd.ID = nextid;
                fmd.SetInUse(false);
                fmd.SelectedUsers = new SelectedUserList();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private int GetNextFreeId()
        {
            List<int> idList = new List<int>();
            foreach (TreeListNode node in tlMalfunctionMessages.Nodes)
            {
                idList.Add((int)node.GetValue(ID));
            }
            idList = idList.OrderBy(x => x).ToList();
            for (int f = 0; f < idList.Count - 1; f++)
            {
                if (idList[0] > 0) { return 0; }
                if ((idList[f + 1] - idList[f]) > 1) { return idList[f] + 1; }
            }
            return idList.Count;
        }

        private int GetNextFreeIdV1(FaultManagerMessageDefinitionList fmdl)
        {
            List<FaultManagerMessageDefinition> idList = new List<FaultManagerMessageDefinition>();
            foreach (FaultManagerMessageDefinition fac in fmdl.Values)
            {
                idList.Add(fac);
            }
            idList = idList.OrderBy(x => x.ID).ToList();
            for (int f = 0; f < idList.Count - 1; f++)
            {
                if (idList[0].ID > 0) { return 0; }
                if ((idList[f + 1].ID - idList[f].ID) > 1) { return idList[f].ID + 1; }
            }
            return idList.Count;
        }


        /// <summary>
        /// Füllt die Treelist sortiert nach ID.
        /// </summary>
        private void FaultManagerMessageDefinitionListToTreeList(FaultManagerMessageDefinitionList fmdl, TreeList tl)
        {
            tl.Nodes.Clear();
            tl.SuspendLayout();
            tl.BeginUnboundLoad();

            List<FaultManagerMessageDefinition> idList = new List<FaultManagerMessageDefinition>();
            foreach (FaultManagerMessageDefinition fac in fmdl.Keys.Cast<string>().Select(sKey => fmdl[sKey]))
            {
                idList.Add(fac);
            }

            foreach (var item in idList)
            {
                FaultManagerMessageDefinition fac = item as FaultManagerMessageDefinition;
                if (IsRtf(fac.MalfunctionDetailedInfo) == false)
                {
                    fac.MalfunctionDetailedInfo = RtfConverter.HtmlToRichText(fac.MalfunctionDetailedInfo);
                }
                AddMessageEntryToGrid(fac, false);
            }
            tl.EndUnboundLoad();
            tl.ResumeLayout();
            tl.Refresh();
            
            
        }

        private void TreeListToFaultManagerMessageDefinitionList(TreeListNodes nodes, FaultManagerMessageDefinitionList retVal, bool IsExport = false)
        {
            foreach (TreeListNode node in nodes)
            {
                try
                {
                    FaultManagerMessageDefinition fmd = new FaultManagerMessageDefinition();

                    fmd.Name = (string)node.GetValue("tcMalfunctionMessage");
                    int prio = ((PriorityEnumWrapper)node.GetValue("tcPriority")).Prio;
                    MalfunctionMessagePriority prioEnum;

                    Enum.TryParse(prio.ToString(CultureInfo.InvariantCulture), out prioEnum);
                    fmd.MessagePriority = prioEnum;

                    fmd.MalfunctionDetailedInfo = ((FaultManagerDetailedInfoContainerDefinition)node.GetValue("tcDetailedInfo")).RTFText;

                    // wenn es nicht exportiert wird, wird der text in das HTML Format konvertiert.
                    if (IsExport == false)
                    {
                        fmd.MalfunctionDetailedInfo = RtfConverter.RtfToHtml(fmd.MalfunctionDetailedInfo);
                    }

                    fmd.ID = (int)node.GetValue("ID");

                    FaultManagerMessageRangeEditorContainerDefinition rangeContainerDef = (FaultManagerMessageRangeEditorContainerDefinition)node.GetValue("tcValues");

                    fmd.CyclicalMonitoring = rangeContainerDef.CyclicalMonitoring;
                    fmd.AllowedIntervalValueFrom = rangeContainerDef.AllowedIntervalValueFrom;
                    fmd.AllowedIntervalValueTo = rangeContainerDef.AllowedIntervalValueTo;
                    fmd.AllowedValueBool = rangeContainerDef.AllowedValueBool;
                    fmd.AllowedValueType = rangeContainerDef.AllowedValueType;
                    fmd.MinimumTriggerDuration = rangeContainerDef.MinimumTriggerDuration;

                    fmd.EMailSettings = (FaultManagerMessageMailSettings)node.GetValue("tcMailSettings");

                    FaultManagerMessageConfirmationEditorContainerDefinition messageConfirmation = (FaultManagerMessageConfirmationEditorContainerDefinition)node.GetValue("tcConfirmation");
                    fmd.MessageConfirmation = messageConfirmation.MessageConfirmation;
                    fmd.UserToLogOnConfirmation = messageConfirmation.MalfunctionMessageLogUser;

                    fmd.PrintSettings = (FaultManagerMessagePrintSettings)node.GetValue("tcPrintSettings");
                    fmd.LastValueReceivedTimeStamp = (DateTime)node.GetValue("tcLastReceived");

                    fmd.LastValueState = (MalfunctionMessageValueStates)node.GetValue("tcMalfunctionMessageValueStates");

                    SetSelectedUser(node, fmd);
                    
                    retVal.Add(fmd);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        private void SetSelectedUser(TreeListNode node, FaultManagerMessageDefinition fmd)
        {
            try
            {
                string usersFromTlString = (node.GetValue(tcUsers.AbsoluteIndex)) as string;
                foreach (var uName in UserNameList)
                {
                    bool uExisting = fmd.SelectedUsers.Any(c => c.UserName.Equals(uName));
                    if (!uExisting) { fmd.SelectedUsers.Add(new SelectedUser() { UserName = uName, Selected = false }); }
                }
                if (!string.IsNullOrEmpty(usersFromTlString))
                {
                    string[] users = usersFromTlString.Split(',');

                    for (int i = 0; i < users.Length; i++)
                    {
                        foreach (var uItem in fmd.SelectedUsers)
                        {
                            string username = users[i].Trim();
                            if (uItem.UserName.Equals(username))
                            {
                                uItem.Selected = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private bool IsNameAlreadyUsed(string sName)
        {
            bool bSuchOK = false;
            foreach (TreeListNode item in tlMalfunctionMessages.Nodes)
            {
                if (tlMalfunctionMessages.FocusedNode != item)
                {
                    string s = (string)item.GetValue("tcMalfunctionMessage");

                    if (s.ToLower() == sName.ToLower())
                    {
                        bSuchOK = true;
                        break;
                    }
                }
            }
            return bSuchOK;
        }

        private void riTextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string nameToCheck = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(tlMalfunctionMessages, tcMalfunctionMessage.AbsoluteIndex, nameToCheck,EnumLocalization.DEFAULT_MESSAGEDEFINITION_NAME, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportMessageDefinitions();
        }

        private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportMessageDefinitions();
        }

        private void ImportMessageDefinitions()
        {

            TextReader reader = null;
            OpenFileDialog openFile = new OpenFileDialog();
            FaultManagerMessageDefinitionList fmList = new FaultManagerMessageDefinitionList();
            DialogResult dlgResult = openFile.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(openFile.FileName);
                    XmlSerializer deser = new XmlSerializer(fmList.GetType());
                    fmList = (FaultManagerMessageDefinitionList)deser.Deserialize(reader);


                    bool bInUsedItemNotExisting = false;
                    foreach (FaultManagerMessageDefinition item in _EditValue.Values)
                    {
                        if (item.GetInUse())
                        {
                            bool bContainsInUsedItem = false;
                            foreach (FaultManagerMessageDefinition imItem in fmList.Values)
                            {
                                if (imItem.Name == item.Name)
                                {
                                    bContainsInUsedItem = true;
                                    break;
                                }
                            }
                            if (!bContainsInUsedItem)
                            {
                                bInUsedItemNotExisting = true;
                                break;
                            }
                        }
                    }
                    if (bInUsedItemNotExisting)
                    {
                        return;
                    }

                    foreach (FaultManagerMessageDefinition item in fmList.Values)
                    {
                        FaultManagerMessageDefinition fmExisting = null;
                        foreach (FaultManagerMessageDefinition fmItem in _EditValue.Values)
                        {
                            if (item.Name == fmItem.Name)
                            {
                                fmExisting = fmItem;
                                break;
                            }
                        }
                        if (fmExisting != null)
                        {
                            item.SetSPID(fmExisting.GetSPID());
                        }
                        else
                        {
                            item.SetSPID(new Definitions.IDs.SharedPropertyID());
                        }
                    }
                    FaultManagerMessageDefinitionListToTreeList(fmList, this.tlMalfunctionMessages);
                    foreach (FaultManagerMessageDefinition item in fmList.Values)
                    {
                        if (item.ID >= _NextEntryID)
                        {
                            _NextEntryID = item.ID + 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.Message);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
        }

        private void ExportMessageDefinitions()
        {
           
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "XML (*.xml)|*.xml| (*.*)|*.*";
            DialogResult dlgResult = saveFile.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                FaultManagerMessageDefinitionList eex = new FaultManagerMessageDefinitionList();
                TreeListToFaultManagerMessageDefinitionList(tlMalfunctionMessages.Nodes, eex,true);

                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(saveFile.FileName);
                    XmlSerializer ser = new XmlSerializer(eex.GetType());
                    ser.Serialize(writer, eex);
                    return;
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error(ex.ToString());
                    return;
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }
        private void tlMalfunctionMessages_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            if ((e.Column == tcMalfunctionMessage) && (e.NodeValue1 != null && e.NodeValue2 != null))
            {
                e.Result = _SorterCSWD.Compare(e.NodeValue1.ToString(), e.NodeValue2.ToString());
            }
        }
        private bool IsRtf(string s)
        {
            return (s.StartsWith(@"{\rtf"));
        }
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    this.tlMalfunctionMessages.CustomDrawNodeCell -= tlMalfunctionMessages_CustomDrawNodeCell;
                    components.Dispose();
                    if (mailEdit != null)
                    {
                        mailEdit.Dispose();
                    }
                    DisposeRepItems();
                }
            }
            
            
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaultManagerMessageEditorForm));
            this.riPopupContainerRTF = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.repositoryItemRichTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.btnAddMessage = new DevExpress.XtraBars.BarButtonItem();
            this.btnDeleteMessage = new DevExpress.XtraBars.BarButtonItem();
            this.btnImport = new DevExpress.XtraBars.BarButtonItem();
            this.btnExport = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tlMalfunctionMessages = new DevExpress.XtraTreeList.TreeList();
            this.tcMalfunctionMessage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riPriorityEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcValues = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcOutOfRangeMinTimeBeforeError = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDetailedInfo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcMailSettings = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcConfirmation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcUsers = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemChkComboBoxUser = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.ID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcPrintSettings = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcLastReceived = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcMalfunctionMessageValueStates = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.riPopupContainerRTF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMalfunctionMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riPriorityEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkComboBoxUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // riPopupContainerRTF
            // 
            resources.ApplyResources(this.riPopupContainerRTF, "riPopupContainerRTF");
            this.riPopupContainerRTF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riPopupContainerRTF.Buttons"))))});
            this.riPopupContainerRTF.Name = "riPopupContainerRTF";
            // 
            // repositoryItemRichTextEdit1
            // 
            this.repositoryItemRichTextEdit1.Name = "repositoryItemRichTextEdit1";
            this.repositoryItemRichTextEdit1.ShowCaretInReadOnly = false;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddMessage,
            this.btnDeleteMessage,
            this.btnImport,
            this.btnExport});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 5;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddMessage),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteMessage),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExport)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // btnAddMessage
            // 
            resources.ApplyResources(this.btnAddMessage, "btnAddMessage");
            this.btnAddMessage.Id = 0;
            this.btnAddMessage.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.AddFile_16;
            this.btnAddMessage.Name = "btnAddMessage";
            this.btnAddMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddMessage_ItemClick);
            // 
            // btnDeleteMessage
            // 
            resources.ApplyResources(this.btnDeleteMessage, "btnDeleteMessage");
            this.btnDeleteMessage.Id = 1;
            this.btnDeleteMessage.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.btnDelete_Glyph;
            this.btnDeleteMessage.Name = "btnDeleteMessage";
            this.btnDeleteMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteMessage_ItemClick);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Id = 3;
            this.btnImport.Name = "btnImport";
            this.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImport_ItemClick);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Id = 4;
            this.btnExport.Name = "btnExport";
            this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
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
            // tlMalfunctionMessages
            // 
            resources.ApplyResources(this.tlMalfunctionMessages, "tlMalfunctionMessages");
            this.tlMalfunctionMessages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcMalfunctionMessage,
            this.tcPriority,
            this.tcValues,
            this.tcOutOfRangeMinTimeBeforeError,
            this.tcDetailedInfo,
            this.tcMailSettings,
            this.tcConfirmation,
            this.tcUsers,
            this.ID,
            this.tcInUse,
            this.tcPrintSettings,
            this.tcLastReceived,
            this.tcMalfunctionMessageValueStates});
            this.tlMalfunctionMessages.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlMalfunctionMessages.Name = "tlMalfunctionMessages";
            this.tlMalfunctionMessages.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlMalfunctionMessages.OptionsSelection.KeepSelectedOnClick = true;
            this.tlMalfunctionMessages.OptionsSelection.MultiSelect = true;
            this.tlMalfunctionMessages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riTextEdit,
            this.riPriorityEdit,
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError,
            this.repItemChkComboBoxUser});
            this.tlMalfunctionMessages.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(this.tlMalfunctionMessages_CompareNodeValues);
            // 
            // tcMalfunctionMessage
            // 
            resources.ApplyResources(this.tcMalfunctionMessage, "tcMalfunctionMessage");
            this.tcMalfunctionMessage.ColumnEdit = this.riTextEdit;
            this.tcMalfunctionMessage.FieldName = "tcMalfunctionMessage";
            this.tcMalfunctionMessage.Name = "tcMalfunctionMessage";
            this.tcMalfunctionMessage.OptionsColumn.AllowMove = false;
            this.tcMalfunctionMessage.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMalfunctionMessage.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riTextEdit
            // 
            resources.ApplyResources(this.riTextEdit, "riTextEdit");
            this.riTextEdit.Name = "riTextEdit";
            this.riTextEdit.Validating += new System.ComponentModel.CancelEventHandler(this.riTextEdit_Validating);
            // 
            // tcPriority
            // 
            resources.ApplyResources(this.tcPriority, "tcPriority");
            this.tcPriority.ColumnEdit = this.riPriorityEdit;
            this.tcPriority.FieldName = "tcPriority";
            this.tcPriority.Name = "tcPriority";
            this.tcPriority.OptionsColumn.AllowMove = false;
            this.tcPriority.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcPriority.OptionsColumn.ShowInCustomizationForm = false;
            this.tcPriority.Tag = "multiselect";
            // 
            // riPriorityEdit
            // 
            resources.ApplyResources(this.riPriorityEdit, "riPriorityEdit");
            this.riPriorityEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riPriorityEdit.Buttons"))))});
            this.riPriorityEdit.HotTrackItems = false;
            this.riPriorityEdit.Name = "riPriorityEdit";
            this.riPriorityEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcValues
            // 
            resources.ApplyResources(this.tcValues, "tcValues");
            this.tcValues.FieldName = "tcValues";
            this.tcValues.Name = "tcValues";
            this.tcValues.OptionsColumn.AllowMove = false;
            this.tcValues.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcValues.OptionsColumn.ShowInCustomizationForm = false;
            this.tcValues.Tag = "multiselect";
            // 
            // tcOutOfRangeMinTimeBeforeError
            // 
            resources.ApplyResources(this.tcOutOfRangeMinTimeBeforeError, "tcOutOfRangeMinTimeBeforeError");
            this.tcOutOfRangeMinTimeBeforeError.ColumnEdit = this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError;
            this.tcOutOfRangeMinTimeBeforeError.FieldName = "Min Time before Failure";
            this.tcOutOfRangeMinTimeBeforeError.Name = "tcOutOfRangeMinTimeBeforeError";
            // 
            // repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError
            // 
            resources.ApplyResources(this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError, "repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError");
            this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError.Buttons"))))});
            this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError.Name = "repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError";
            // 
            // tcDetailedInfo
            // 
            resources.ApplyResources(this.tcDetailedInfo, "tcDetailedInfo");
            this.tcDetailedInfo.FieldName = "tcDetailedInfo";
            this.tcDetailedInfo.Name = "tcDetailedInfo";
            this.tcDetailedInfo.OptionsColumn.AllowMove = false;
            this.tcDetailedInfo.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDetailedInfo.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDetailedInfo.Tag = "multiselect";
            // 
            // tcMailSettings
            // 
            resources.ApplyResources(this.tcMailSettings, "tcMailSettings");
            this.tcMailSettings.FieldName = "tcMailSettings";
            this.tcMailSettings.Name = "tcMailSettings";
            this.tcMailSettings.OptionsColumn.AllowMove = false;
            this.tcMailSettings.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMailSettings.OptionsColumn.ShowInCustomizationForm = false;
            this.tcMailSettings.Tag = "multiselect";
            // 
            // tcConfirmation
            // 
            resources.ApplyResources(this.tcConfirmation, "tcConfirmation");
            this.tcConfirmation.FieldName = "tcConfirmation";
            this.tcConfirmation.Name = "tcConfirmation";
            this.tcConfirmation.OptionsColumn.AllowMove = false;
            this.tcConfirmation.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcConfirmation.OptionsColumn.ShowInCustomizationForm = false;
            this.tcConfirmation.Tag = "multiselect";
            // 
            // tcUsers
            // 
            resources.ApplyResources(this.tcUsers, "tcUsers");
            this.tcUsers.ColumnEdit = this.repItemChkComboBoxUser;
            this.tcUsers.FieldName = "Users";
            this.tcUsers.Name = "tcUsers";
            this.tcUsers.Tag = "multiselect";
            // 
            // repItemChkComboBoxUser
            // 
            resources.ApplyResources(this.repItemChkComboBoxUser, "repItemChkComboBoxUser");
            this.repItemChkComboBoxUser.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemChkComboBoxUser.Buttons"))))});
            this.repItemChkComboBoxUser.Name = "repItemChkComboBoxUser";
            // 
            // ID
            // 
            resources.ApplyResources(this.ID, "ID");
            this.ID.ColumnEdit = this.repositoryItemTextEdit1;
            this.ID.FieldName = "ID";
            this.ID.Name = "ID";
            this.ID.OptionsColumn.AllowMove = false;
            this.ID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "tcInUse";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcPrintSettings
            // 
            resources.ApplyResources(this.tcPrintSettings, "tcPrintSettings");
            this.tcPrintSettings.FieldName = "tcPrintSettings";
            this.tcPrintSettings.Name = "tcPrintSettings";
            this.tcPrintSettings.OptionsColumn.AllowMove = false;
            this.tcPrintSettings.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcPrintSettings.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcLastReceived
            // 
            resources.ApplyResources(this.tcLastReceived, "tcLastReceived");
            this.tcLastReceived.FieldName = "tcLastReceived";
            this.tcLastReceived.Name = "tcLastReceived";
            this.tcLastReceived.OptionsColumn.AllowMove = false;
            this.tcLastReceived.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcLastReceived.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcMalfunctionMessageValueStates
            // 
            resources.ApplyResources(this.tcMalfunctionMessageValueStates, "tcMalfunctionMessageValueStates");
            this.tcMalfunctionMessageValueStates.FieldName = "tcMalfunctionMessageValueStates";
            this.tcMalfunctionMessageValueStates.Name = "tcMalfunctionMessageValueStates";
            this.tcMalfunctionMessageValueStates.OptionsColumn.AllowMove = false;
            this.tcMalfunctionMessageValueStates.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMalfunctionMessageValueStates.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // FaultManagerMessageEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tlMalfunctionMessages);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("FaultManagerMessageEditorForm.IconOptions.Icon")));
            this.Name = "FaultManagerMessageEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.riPopupContainerRTF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMalfunctionMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riPriorityEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkComboBoxUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private BarButtonItem btnAddMessage;
        private BarButtonItem btnDeleteMessage;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private TreeList tlMalfunctionMessages;
        private TreeListColumn tcMalfunctionMessage;
        private TreeListColumn tcPriority;
        private TreeListColumn tcValues;
        private TreeListColumn tcDetailedInfo;
        private TreeListColumn tcMailSettings;
        private TreeListColumn tcConfirmation;
        private RepositoryItemTextEdit riTextEdit;
        private RepositoryItemComboBox riPriorityEdit;
        private RepositoryItemRichTextEdit repositoryItemRichTextEdit1;
        private RepositoryItemPopupContainerEdit riPopupContainerRTF;
        private TreeListColumn ID;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private TreeListColumn tcInUse;
        private TreeListColumn tcPrintSettings;
        private TreeListColumn tcLastReceived;
        private TreeListColumn tcMalfunctionMessageValueStates;
        private BarButtonItem btnImport;
        private BarButtonItem btnExport;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private TreeListColumn tcOutOfRangeMinTimeBeforeError;
        private RepositoryItemSpinEdit repositoryItemSpinEditOutOfRangeValueMinTimeBeforeError;
        private TreeListColumn tcUsers;
        private RepositoryItemCheckedComboBoxEdit repItemChkComboBoxUser;
    }
}
