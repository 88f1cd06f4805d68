/*
 * Edits the channels of a push notification sender in a grid with one row per channel, and also
 * offers import and export of the channel list as XML. The EditValue setter stores the service
 * type, the recipients and the unallowed names, then turns each channel into a row through
 * PushNotificationSenderChannelListToTreeList. The getter reads the rows back through
 * TreeListToPushNotificationSenderChannelList. Priority and trigger appear as resource strings
 * that the Get*StringValue and Get*EnumValue helpers map to enum values and back, and the set of
 * priorities depends on whether ServiceType is RED_ONE. Recipients appear as "Name (ID)" text that
 * is parsed back into IDs, so EditValue must be set before rows are added or edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.ComponentUtils.PushNotificationSender.redOne;
using Sydefen.Resources;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;
using DevExpress.XtraBars;
using DevExpress.Utils;

namespace Sydefen.Editors.PushNotificationSender
{
    /// <summary>
    /// Editor form for the channels of a push notification sender.
    /// </summary>
    public partial class PushNotificationSenderChannelEditorForm : DevExpress.XtraEditors.XtraForm
    {
        #region members

        /// <summary>
        /// Next ID for a new row. The EditValue setter and Import keep it above every channel ID
        /// they see, and btnNew increments it after each use.
        /// </summary>
        private int _NextEntryID = 0;
        private ServiceType ServiceType;
        /// <summary>
        /// Names that GenerateChannelName must avoid when it makes or corrects a channel name.
        /// EditValue copies them in and out, so they go through the editor unchanged.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Lookup for turning stored recipient IDs into "Name (ID)" grid text. The EditValue getter
        /// returns this same reference.
        /// </summary>
        private RecipientList Recipients = new RecipientList();
        /// <summary>
        /// "Name (ID)" strings that fill the recipient checked combo box.
        /// TreeListToPushNotificationSenderChannelList parses the same format.
        /// </summary>
        private List<string> RecipientNames = new List<string>();
        /// <summary>
        /// Channels as last loaded through the EditValue setter. Import reads this list to match
        /// channels by name and keep their SPIDs.
        /// </summary>
        PushNotificationSenderChannelList _PushNotificationSenderChannelEntryList = new PushNotificationSenderChannelList();
        /// <summary>
        /// Set by btnNew and btnDelete. btnCancel reads it to decide whether to ask before it
        /// closes the form.
        /// </summary>
        private bool _Modified = false;
        private IContainer components;

        #endregion members

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PushNotificationSenderChannelEditorForm()
        {
            InitializeComponent();

            // The trigger list does not depend on the service type, so it is filled once here. The
            // priority list is filled later, in the EditValue setter.
            repositoryItemComboBoxTrigger.Items.Clear();
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY);
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON);
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF);
            treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
        }

        #endregion constuctor

        #region properties

        /// <summary>
        /// get or set edit value
        /// </summary>
        public PushNotificationSenderChannelList EditValue
        {
            get
            {
                // A new list is built on every read, so later grid edits never change a list that
                // was returned earlier.
                PushNotificationSenderChannelList ssel = new PushNotificationSenderChannelList();

                // Fill in service type and recipient list
                ssel.ServiceType = ServiceType;
                ssel.Recipients = Recipients;

                // Fill in channels from the channel grid
                TreeListToPushNotificationSenderChannelList(treeList1.Nodes, ssel);
                // The unallowed names are copied into a fresh StringList, so the caller cannot
                // change _UnallowedNames through the result.
                ssel.UnallowedNames = new StringList();

                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }

            set
            {
                if (value != null)
                {
                    // ServiceType and Recipients must be set before the rows are built.
                    // GetPriorityStringValue reads ServiceType, and the recipient text is resolved
                    // from Recipients.
                    this.ServiceType = value.ServiceType;
                    this.Recipients = value.Recipients;
                    foreach (Recipient recip in Recipients.Values)
                    {
                        RecipientNames.Add(recip.Name + " (" + recip.ID + ")");
                    }

                    // Fill in recipient names in combo box
                    repositoryItemCheckedComboBoxEdit_Recipients.Items.Clear();
                    foreach (string recipName in this.RecipientNames)
                    {
                        repositoryItemCheckedComboBoxEdit_Recipients.Items.Add(recipName);
                    }

                    // Fill in enums for priority to the combo box (depending on service level)
                    repositoryItemComboBoxPriority.Items.Clear();
                    // RED_ONE has its own nine priority levels. All other service types share the
                    // five levels of NotificationPriority. The combo items must match the strings
                    // that GetPriorityStringValue produces.
                    if (ServiceType != ServiceType.RED_ONE)
                    {
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_SYDEFENPRIORITY_LOWEST);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_SYDEFENPRIORITY_LOW);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_SYDEFENPRIORITY_NORMAL);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_SYDEFENPRIORITY_HIGH);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_SYDEFENPRIORITY_EMERGENCY);
                    }
                    else
                    {
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_STANDARD);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_EMERGENCY);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYHIGH);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_VERYHIGH);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_HIGH);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_NORMAL);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_LOW);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_VERYLOW);
                        repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYLOW);
                    }

                    // Fill in channels from the PushNotification sender
                    _PushNotificationSenderChannelEntryList.Clear();
                    // Each key must be a numeric string, because Convert.ToInt32 throws on any
                    // other key. The largest key is kept. For example, keys "3" and "7" with
                    // _NextEntryID at 0 leave 7, and the increment below gives 8. An empty list
                    // gives 1.
                    foreach (string key in value.Keys)
                    {
                        _PushNotificationSenderChannelEntryList.Add(key, value[key]);

                        int id = Convert.ToInt32(key);
                        if (id > _NextEntryID) _NextEntryID = id;
                    }
                    _NextEntryID++;
                    PushNotificationSenderChannelListToTreeList(_PushNotificationSenderChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Appends a row with a generated name, no recipients, NORMAL priority for the service
        /// type, the ANY trigger, empty text, the prefix flag set, not in use, a default SPID and
        /// the next free ID.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {

                // Commits any open cell edit first, so GenerateChannelName sees the current names
                // in the grid.
                treeList1.PostEditor();

                string sPriority = "";
                // A service type outside these four leaves the priority cell empty. PRO, PLUS and
                // ASSISTANT all use NotificationPriority.NORMAL.
                if (ServiceType == ServiceType.PRO) sPriority = GetPriorityStringValue(NotificationPriority.NORMAL);
                else if (ServiceType == ServiceType.PLUS) sPriority = GetPriorityStringValue(NotificationPriority.NORMAL);
                else if (ServiceType == ServiceType.RED_ONE) sPriority = GetPriorityStringValue(redOneNotificationPriority.NORMAL);
                else if (ServiceType == ServiceType.ASSISTANT) sPriority = GetPriorityStringValue(NotificationPriority.NORMAL);

                string sTrigger = GetTriggerStringValue(SendTrigger.ANY);

                // Build a newe entry
                string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.PUSHNOTIFICATIONSENDER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                string recipient = "";
                bool inUse = false;
                // The order must match the column order: name, recipient, priority, trigger,
                // message, add prefix, in use, SPID, ID. AppendNode fills the cells by position.
                object[] values = { name, recipient, sPriority, sTrigger, "", true, inUse, default(SharedPropertyID), _NextEntryID };
                TreeListNode node1 = treeList1.AppendNode(values, null);
                _NextEntryID++;
                treeList1.FocusedNode = node1;
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps a trigger to its resource string. A value outside ANY, ON and OFF gives an empty
        /// string.
        /// </summary>
        private string GetTriggerStringValue(SendTrigger enumValue)
        {
            string sTrigger = String.Empty;
            switch ((SendTrigger)Enum.ToObject(typeof(SendTrigger), enumValue))
            {
                case SendTrigger.ANY: sTrigger = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY; break;
                case SendTrigger.ON: sTrigger = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON; break;
                case SendTrigger.OFF: sTrigger = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF; break;
            }
            return sTrigger;
        }

        /// <summary>
        /// Inverse of GetTriggerStringValue. Any string it does not recognise, including an empty
        /// cell, becomes ANY.
        /// </summary>
        private SendTrigger GetTriggerEnumValue(string sValue)
        {
            SendTrigger enumValue = SendTrigger.ANY;

            if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY)
            {
                enumValue = SendTrigger.ANY;
            }
            else if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON)
            {
                enumValue = SendTrigger.ON;
            }
            else if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF)
            {
                enumValue = SendTrigger.OFF;
            }

            return enumValue;
        }

        /// <summary>
        /// The argument may be an enum member or a stored int, because Enum.ToObject converts both
        /// to the enum of the current ServiceType. A value with no name gives an empty string for
        /// non-RED_ONE types and the NOTSELECTED string for RED_ONE.
        /// </summary>
        private string GetPriorityStringValue(object enumValue)
        {
            string sPriority = String.Empty;

            if (ServiceType != ServiceType.RED_ONE)
            {
                switch ((NotificationPriority)Enum.ToObject(typeof(NotificationPriority), enumValue))
                {
                    case NotificationPriority.LOWEST: sPriority = InvisibleRes.ENUM_SYDEFENPRIORITY_LOWEST; break;
                    case NotificationPriority.LOW: sPriority = InvisibleRes.ENUM_SYDEFENPRIORITY_LOW; break;
                    case NotificationPriority.NORMAL: sPriority = InvisibleRes.ENUM_SYDEFENPRIORITY_NORMAL; break;
                    case NotificationPriority.HIGH: sPriority = InvisibleRes.ENUM_SYDEFENPRIORITY_HIGH; break;
                    case NotificationPriority.EMERGENCY: sPriority = InvisibleRes.ENUM_SYDEFENPRIORITY_EMERGENCY; break;
                }
            }
            else
            {
                switch ((redOneNotificationPriority)Enum.ToObject(typeof(redOneNotificationPriority), enumValue))
                {
                    case redOneNotificationPriority.STANDARD: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_STANDARD; break;
                    case redOneNotificationPriority.EMERGENCY: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_EMERGENCY; break;
                    case redOneNotificationPriority.VERYVERYHIGH: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYHIGH; break;
                    case redOneNotificationPriority.VERYHIGH: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_VERYHIGH; break;
                    case redOneNotificationPriority.HIGH: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_HIGH; break;
                    case redOneNotificationPriority.NORMAL: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_NORMAL; break;
                    case redOneNotificationPriority.LOW: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_LOW; break;
                    case redOneNotificationPriority.VERYLOW: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_VERYLOW; break;
                    case redOneNotificationPriority.VERYVERYLOW: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYLOW; break;
                    default: sPriority = InvisibleRes.ENUM_REDONEPRIORITY_NOTSELECTED; break;
                }
            }

            return sPriority;
        }

        /// <summary>
        /// Inverse of GetPriorityStringValue, returning the numeric value that the channel stores.
        /// A string it does not recognise gives NORMAL for non-RED_ONE types and unknown for
        /// RED_ONE. For example, a RED_ONE cell showing NOTSELECTED is saved as unknown.
        /// </summary>
        private int GetPriorityEnumIntValue(string sValue)
        {
            object enumValue = (ServiceType != ServiceType.RED_ONE) ? (object)NotificationPriority.NORMAL : redOneNotificationPriority.unknown;
            if (ServiceType != ServiceType.RED_ONE)
            {
                if (sValue == InvisibleRes.ENUM_SYDEFENPRIORITY_LOWEST)
                {
                    enumValue = NotificationPriority.LOWEST;
                }
                else if (sValue == InvisibleRes.ENUM_SYDEFENPRIORITY_LOW)
                {
                    enumValue = NotificationPriority.LOW;
                }
                else if (sValue == InvisibleRes.ENUM_SYDEFENPRIORITY_NORMAL)
                {
                    enumValue = NotificationPriority.NORMAL;
                }
                else if (sValue == InvisibleRes.ENUM_SYDEFENPRIORITY_HIGH)
                {
                    enumValue = NotificationPriority.HIGH;
                }
                else if (sValue == InvisibleRes.ENUM_SYDEFENPRIORITY_EMERGENCY)
                {
                    enumValue = NotificationPriority.EMERGENCY;
                }
            }
            else
            {
                // The strings are distinct, so at most one of these independent ifs matches, and
                // the result is the same as an else-if chain.
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_STANDARD)
                {
                    enumValue = redOneNotificationPriority.STANDARD;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_EMERGENCY)
                {
                    enumValue = redOneNotificationPriority.EMERGENCY;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYHIGH)
                {
                    enumValue = redOneNotificationPriority.VERYVERYHIGH;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_VERYHIGH)
                {
                    enumValue = redOneNotificationPriority.VERYHIGH;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_HIGH)
                {
                    enumValue = redOneNotificationPriority.HIGH;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_NORMAL)
                {
                    enumValue = redOneNotificationPriority.NORMAL;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_LOW)
                {
                    enumValue = redOneNotificationPriority.LOW;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_VERYLOW)
                {
                    enumValue = redOneNotificationPriority.VERYLOW;
                }
                if (sValue == InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYLOW)
                {
                    enumValue = redOneNotificationPriority.VERYVERYLOW;
                }
            }

            // Unboxes the chosen enum member to its underlying int.
            return (int)enumValue;
        }

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    // delete APIs behave differently if they are called within multiselection mode
                    // therefor we copy selected nodes into a list

                    List<TreeListNode> nodes = new List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        nodes.Add(treeList1.Selection[i]);
                    }

                    // BeginUnboundLoad and EndUnboundLoad wrap the deletions so the grid refreshes
                    // once after the last node is removed.
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();
                    foreach (TreeListNode node in nodes)
                    {
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();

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
        /// Appends one channel to ssel for each top-level node, keyed by its ID as a string. If
        /// reading any cell throws, that node is logged and skipped. The Add is the last step, so a
        /// half-read channel is never added.
        /// </summary>
        public void TreeListToPushNotificationSenderChannelList(TreeListNodes nodes, PushNotificationSenderChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                PushNotificationSenderChannel sce = new PushNotificationSenderChannel();

                try
                {
                    string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        sce.Name = name;
                    }

                    // Recipient list
                    string recipList = (string)node.GetValue(tcRecipient.AbsoluteIndex);
                    // The cell holds the checked combo text, with entries separated by commas. A
                    // null cell makes Split throw, and that node is skipped through the catch.
                    string[] recipSplit = recipList.Split(new char[] { ',' });
                    sce.RecipientIds.Clear();
                    foreach (string recip in recipSplit)
                    {
                        int recipID = -1;
                        if (recip != "")
                        {
                            int index = recip.LastIndexOf("(");
                            // Takes the text between the last "(" and the final character. For
                            // example, " Desk (12)" gives "12". Using the last parenthesis lets
                            // recipient names contain "(" themselves.
                            string strInsideParens = recip.Substring(index + 1, recip.Length - index - 2);
                            // On failure TryParse leaves recipID at 0, and 0 is what gets stored.
                            if (!int.TryParse(strInsideParens, out recipID))
                            {
                                SimpleTrace.Error("PushNotificationSender Channel Editor - Error parsing internal recipient id");
                            }
                        }
                        // An empty part adds -1. An empty cell therefore stores a single -1, which
                        // PushNotificationSenderChannelListToTreeList shows as empty text again.
                        sce.RecipientIds.Add(recipID);
                    }

                    // Trigger and Priority enumeration
                    sce.Trigger = GetTriggerEnumValue((string)node.GetValue(tcTrigger.AbsoluteIndex));
                    sce.Priority = GetPriorityEnumIntValue((string)node.GetValue(tcPriority.AbsoluteIndex));

                    // Text to send
                    sce.TextToSend = Convert.ToString(node.GetValue(tcMessage.AbsoluteIndex));

                    // AddChannelName
                    sce.AddChannelName = Convert.ToBoolean(node.GetValue(tcAddPrefix.AbsoluteIndex));

                    // SPID
                    sce.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);

                    // ID
                    sce.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    // The key is the ID as a string, which the EditValue setter reads back with
                    // Convert.ToInt32.
                    ssel.Add(sce.ID.ToString(), sce);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Rebuilds treeList1 from the channels in ssel. Rows appear in the order given by
        /// CompareStringsWithDigits, not the dictionary order. The recipient, priority and trigger
        /// cells use the same text formats that TreeListToPushNotificationSenderChannelList parses.
        /// </summary>
        public void PushNotificationSenderChannelListToTreeList(PushNotificationSenderChannelList ssel,
                                                                   TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            // copy list into an arraylist and sort it
            ArrayList sortList = new ArrayList();
            foreach (string sitePort in ssel.Keys)
            {
                PushNotificationSenderChannel sce = ssel[sitePort];
                sortList.Add(sce);
            }

            IComparer cmp = new CompareStringsWithDigits();
            sortList.Sort(cmp);

            string recipientName = "";
            for (int i = 0; i < sortList.Count; i++)
            {
                PushNotificationSenderChannel sce = (PushNotificationSenderChannel)sortList[i];

                // Build recipient list
                string recipListStr = "";
                // Joins the recipients as "Name (ID)" with ", ". An ID with no matching recipient
                // shows as "unknown (ID)" if it is positive, and as empty text otherwise. For
                // example, IDs [3, 99] where only 3 exists as "Desk" give "Desk (3), unknown
                // (99)".
                foreach (int u in sce.RecipientIds)
                {
                    recipientName = "";
                    bool bFound = false;
                    foreach (Recipient recip in Recipients.Values)
                    {
                        if (recip.ID == u)
                        {
                            bFound = true;
                            recipientName = recip.Name + " (" + recip.ID + ")";
                            break;
                        }
                    }
                    if (bFound == false)
                    {
                        if(u > 0) recipientName = "unknown (" + u + ")";
                    }
                    if (recipListStr != "")
                    {
                        recipListStr += ", ";
                    }
                    recipListStr += recipientName;
                }

                string sPriority = GetPriorityStringValue(sce.Priority);
                string sTrigger = GetTriggerStringValue(sce.Trigger);

                // Same cell order as the row that btnNew builds.
                object[] values = { sce.Name, recipListStr, sPriority, sTrigger, sce.TextToSend, sce.AddChannelName, sce.GetInUse(), sce.SPID, sce.ID };
                // A parent of -1 appends the node at the root level.
                treeList1.AppendNode(values, -1);
            }

            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        #endregion methods
        #region events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // check if items get modified - if so, display message
                if (_Modified)
                {
                    // When there are changes, answering Yes closes the form with Cancel and drops
                    // them. Any other answer closes it with OK, so the changes are kept.
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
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
                // Whatever was typed is passed as the preferred name, and the result of
                // GenerateChannelName replaces it. e.Cancel is never set, so this handler never
                // blocks leaving the cell.
                string Name = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, Name, InvisibleRes.PUSHNOTIFICATIONSENDER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int colIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Import();
        }

        private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Export();
        }

        /// <summary>
        /// Loads a channel list from an XML file chosen by the user and shows it in place of the
        /// current rows. Errors are only logged, with no message to the user.
        /// </summary>
        private void Import()
        {
            TextReader sr = null;
            OpenFileDialog fd = new OpenFileDialog();
            PushNotificationSenderChannelList xf = new PushNotificationSenderChannelList();
            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";
            if (fd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    sr = new StreamReader(fd.FileName);
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(xf.GetType());
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are rejected and no external resources are resolved while the file is
                    // read.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader xr = XmlReader.Create(sr, settings))
                    {
                        xf = (Sydefen.Definitions.PushNotificationSender.PushNotificationSenderChannelList)x.Deserialize(xr);
                    }

                    // Keep SPIDs whereever possible
                    foreach (PushNotificationSenderChannel sce in xf.Values)
                    {
                        PushNotificationSenderChannel sceFound = null;
                        foreach (PushNotificationSenderChannel sceHere in this._PushNotificationSenderChannelEntryList.Values)
                        {
                            // The first loaded channel with the same name gives its SPID. An
                            // imported channel with no name match gets a default SPID.
                            if (sce.Name == sceHere.Name)
                            {
                                sceFound = sceHere;
                                break;
                            }
                        }
                        // Keeps new rows from reusing imported IDs. For example, imported IDs 4
                        // and 9 with _NextEntryID at 5 raise it to 10.
                        if (sce.ID >= _NextEntryID) _NextEntryID = sce.ID + 1;
                        if (sceFound != null)
                        {
                            sce.SetSPID(sceFound.GetSPID());
                        }
                        else
                        {
                            sce.SetSPID(default(SharedPropertyID));
                        }
                    }

                    // The grid is rebuilt from the imported list only. The list of loaded channels
                    // keeps the values set by EditValue; _NextEntryID stays above the imported IDs.
                    PushNotificationSenderChannelListToTreeList(xf, treeList1);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("PushNotificationSender Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current rows to an XML file chosen by the user, building the list with
        /// TreeListToPushNotificationSenderChannelList. The writer is closed in the finally block,
        /// so it is closed on both success and failure.
        /// </summary>
        private void Export()
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            fd.DefaultExt = "xml";
            if (fd.ShowDialog() == DialogResult.OK)
            {
                PushNotificationSenderChannelList xf = new PushNotificationSenderChannelList();
                this.TreeListToPushNotificationSenderChannelList(treeList1.Nodes, xf);
                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(fd.FileName);
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(xf.GetType());
                    x.Serialize(tw, xf);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("PushNotificationSender Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (tw != null)
                    {
                        tw.Close();
                    }
                }
            }
        }
        #endregion events

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Vom Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PushNotificationSenderChannelEditorForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcRecipient = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckedComboBoxEdit_Recipients = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxPriority = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcMessage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditMessage = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcAddPrefix = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditAddPrefix = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Recipients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAddPrefix)).BeginInit();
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
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 7;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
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
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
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
            this.tcRecipient,
            this.tcPriority,
            this.tcTrigger,
            this.tcMessage,
            this.tcAddPrefix,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBoxPriority,
            this.repositoryItemComboBoxTrigger,
            this.repositoryItemTextEditMessage,
            this.repositoryItemCheckEditAddPrefix,
            this.repositoryItemCheckedComboBoxEdit_Recipients});
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Channel Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ValidateOnEnterKey = true;
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcRecipient
            // 
            resources.ApplyResources(this.tcRecipient, "tcRecipient");
            this.tcRecipient.ColumnEdit = this.repositoryItemCheckedComboBoxEdit_Recipients;
            this.tcRecipient.FieldName = "Recipient";
            this.tcRecipient.Name = "tcRecipient";
            this.tcRecipient.Tag = "multiselect";
            // 
            // repositoryItemCheckedComboBoxEdit_Recipients
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit_Recipients, "repositoryItemCheckedComboBoxEdit_Recipients");
            this.repositoryItemCheckedComboBoxEdit_Recipients.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit_Recipients.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit_Recipients.Name = "repositoryItemCheckedComboBoxEdit_Recipients";
            this.repositoryItemCheckedComboBoxEdit_Recipients.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPriority
            // 
            resources.ApplyResources(this.tcPriority, "tcPriority");
            this.tcPriority.ColumnEdit = this.repositoryItemComboBoxPriority;
            this.tcPriority.FieldName = "Priority";
            this.tcPriority.Name = "tcPriority";
            this.tcPriority.Tag = "multiselect";
            // 
            // repositoryItemComboBoxPriority
            // 
            resources.ApplyResources(this.repositoryItemComboBoxPriority, "repositoryItemComboBoxPriority");
            this.repositoryItemComboBoxPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxPriority.Buttons"))))});
            this.repositoryItemComboBoxPriority.Name = "repositoryItemComboBoxPriority";
            this.repositoryItemComboBoxPriority.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxPriority.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTrigger
            // 
            resources.ApplyResources(this.tcTrigger, "tcTrigger");
            this.tcTrigger.ColumnEdit = this.repositoryItemComboBoxTrigger;
            this.tcTrigger.FieldName = "Sende - Trigger";
            this.tcTrigger.Name = "tcTrigger";
            this.tcTrigger.Tag = "multiselect";
            // 
            // repositoryItemComboBoxTrigger
            // 
            resources.ApplyResources(this.repositoryItemComboBoxTrigger, "repositoryItemComboBoxTrigger");
            this.repositoryItemComboBoxTrigger.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxTrigger.Buttons"))))});
            this.repositoryItemComboBoxTrigger.Name = "repositoryItemComboBoxTrigger";
            this.repositoryItemComboBoxTrigger.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxTrigger.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMessage
            // 
            resources.ApplyResources(this.tcMessage, "tcMessage");
            this.tcMessage.ColumnEdit = this.repositoryItemTextEditMessage;
            this.tcMessage.FieldName = "Text";
            this.tcMessage.Name = "tcMessage";
            this.tcMessage.Tag = "multiselect";
            // 
            // repositoryItemTextEditMessage
            // 
            resources.ApplyResources(this.repositoryItemTextEditMessage, "repositoryItemTextEditMessage");
            this.repositoryItemTextEditMessage.Name = "repositoryItemTextEditMessage";
            this.repositoryItemTextEditMessage.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAddPrefix
            // 
            resources.ApplyResources(this.tcAddPrefix, "tcAddPrefix");
            this.tcAddPrefix.ColumnEdit = this.repositoryItemCheckEditAddPrefix;
            this.tcAddPrefix.FieldName = "AddPrefix";
            this.tcAddPrefix.Name = "tcAddPrefix";
            this.tcAddPrefix.Tag = "multiselect";
            // 
            // repositoryItemCheckEditAddPrefix
            // 
            resources.ApplyResources(this.repositoryItemCheckEditAddPrefix, "repositoryItemCheckEditAddPrefix");
            this.repositoryItemCheckEditAddPrefix.Name = "repositoryItemCheckEditAddPrefix";
            this.repositoryItemCheckEditAddPrefix.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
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
            // PushNotificationSenderChannelEditorForm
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
            this.Name = "PushNotificationSenderChannelEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Recipients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAddPrefix)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Vom Designer generierter Code

        #region controls

        /// <summary>
        /// bar1 and bar2 are configured in InitializeComponent but are not added to
        /// barManager1.Bars, which holds only bar3.
        /// </summary>
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        /// <summary>
        /// Wired to barButtonImport_ItemClick.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        /// <summary>
        /// Wired to barButtonExport_ItemClick.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Columns are added in the order name, recipient, priority, trigger, message, add prefix,
        /// in use, SPID, ID. The value arrays in btnNew and
        /// PushNotificationSenderChannelListToTreeList depend on this order.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        /// <summary>
        /// Its Validating event runs repositoryItemTextEdit1_Validating, which corrects the typed
        /// name.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        /// <summary>
        /// Holds the SPID of each row, which Import carries over by channel name.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Holds the channel ID, which becomes the dictionary key in
        /// TreeListToPushNotificationSenderChannelList.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        /// <summary>
        /// Closes the form with OK through its DialogResult, with no handler of its own.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRecipient;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPriority;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrigger;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxTrigger;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMessage;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditMessage;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddPrefix;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditAddPrefix;
        /// <summary>
        /// Items are set by the EditValue setter from RecipientNames.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit_Recipients;

        #endregion controls
    }
}
