/*
 * Edits a list of OPC UA client channels in a dialog, each row binding one server Variable node
 * (by expanded node id) to a channel name, deadband, data change trigger, sampling interval, data
 * type, direction and bit-access flag. The EditValue setter loads a list into the tree and sets up
 * an isolated EasyUAClient with the endpoint and credentials. The getter, Export and Rename
 * rebuild a list from the tree rows. Rows come from a single-node browse dialog or from a
 * recursive import that reads each node's DataType and AccessLevel attributes. The tree,
 * _AlreadyImportedNames, _SpIdByNodeId and _NextEntryID are shared state that add, delete, clear
 * and import keep in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Editor;
using Sydefen.Component;
using Sydefen.Viewer;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Sorting;
using Sydefen.Controls;
using DevExpress.XtraEditors;

using DE = DevExpress.XtraEditors;
using DDC = DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.UA.AddressSpace.Standard;
using OpcLabs.EasyOpc.UA.Forms.Browsing;
using UADeadbandType = Sydefen.Definitions.OpcUaClient.UADeadbandType;
using UADataChangeTrigger = Sydefen.Definitions.OpcUaClient.UADataChangeTrigger;
using OpcLabs.EasyOpc.UA.Navigation;

using Sydefen.Editors.Common;

namespace Sydefen.Editors.OpcUaClient
{
    public partial class OpcUaClientChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBitAccess;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_BitAccess;
        /// <summary>
        /// Starts the recursive import through SelectNodeAndImportSubnodes.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearAll;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl_SkippedCount;
        private DevExpress.XtraEditors.LabelControl labelControl_ImportedCount;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl_Progress;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Rename;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Export;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Import;
        /// <summary>
        /// Editor of the deadband value column; the designer limits it to a maximum of 100.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        /// <summary>
        /// Client used for every attribute read and recursive browse in this form, and handed to
        /// the custom browser. The constructor makes it isolated, so the session settings written
        /// to IsolatedParameters belong to this instance alone.
        /// </summary>
        private OpcLabs.EasyOpc.UA.EasyUAClient _EasyUAClient;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DE.SimpleButton btnOkay;
        private DE.SimpleButton btnCancel;
        /// <summary>
        /// Shows GetInUse() for loaded rows and false for new ones; treeList1_ShowingEditor vetoes
        /// any editor in this column.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;

        /// <summary>
        /// Names copied from the incoming list. They are passed to EditorUtils.GenerateChannelName
        /// whenever a name cell is validated, and are copied back out by the EditValue getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Replaced by the EditValue setter. Supplies the endpoint URL for _epDesc and the
        /// anonymous, user-name and Kerberos credentials applied to both the client and the browse
        /// dialog.
        /// </summary>
        private ServerConnection _ServerConnection = new ServerConnection();

        private DevExpress.XtraBars.BarButtonItem btnHelp;
        /// <summary>
        /// Holds a SharedPropertyID per row; new rows get a fresh instance, and the value is
        /// unboxed back into the channel when the tree is converted to a list.
        /// </summary>
        private TreeListColumn tcSPID;

        /// <summary>
        /// Channel names currently present in the tree. AddNodeToChannelList consults it to detect
        /// a name clash before appending a row; delete, rebind, clear and import update it so that
        /// a removed name can be used again.
        /// </summary>
        private List<string> _AlreadyImportedNames = new List<string>();

        /// <summary>
        /// Shows the wait form while SelectNodeAndImportSubnodes walks the server.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager spm;

        /// <summary>
        /// ID given to the next new row. The setter raises it to the highest numeric key plus one,
        /// Import to the highest imported ID plus one, and AddNodeToChannelList advances it by one
        /// per new row. Clearing or deleting rows does not lower it, so IDs keep climbing while the
        /// form is open.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Holds the row ID, which TreeListToOpcUaClientChannelList unboxes as int and uses as the
        /// list key.
        /// </summary>
        private TreeListColumn tlcID;
        private TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private TreeListColumn tcNodeID;
        private TreeListColumn tcDeadbandType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DeadbandType;
        private TreeListColumn tcDeadBandValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit_DeadbandValue;
        private TreeListColumn tcDataChangeTrigger;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DatachangeTrigger;
        private TreeListColumn tcMaxSamplingInterval;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_SamplingInterval;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        /// <summary>
        /// Holds the direction as its display string; the designer makes the column non-editable,
        /// so only code sets it.
        /// </summary>
        private TreeListColumn tcDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        /// <summary>
        /// Holds the data type as its display string from GetDataTypeStringValue; the designer
        /// makes the column non-editable.
        /// </summary>
        private TreeListColumn tcDataType;

        /// <summary>
        /// Descriptor built from the connection's endpoint URL in the setter. If that construction
        /// throws, the earlier value stays (null on first use), and later reads and browses receive
        /// it.
        /// </summary>
        private OpcLabs.EasyOpc.UA.UAEndpointDescriptor _epDesc;
        /// <summary>
        /// Holds what Clone returns for each incoming node. It is used only to fill the tree; all
        /// later edits live in the tree rows.
        /// </summary>
        private OpcUaClientNodeList _OpcUaClientChannelEntryList = new OpcUaClientNodeList();
        
        /// <summary>
        /// Set when rows are added or deleted and when a cell editor changes. btnCancel_Click reads
        /// it to decide whether to ask before closing.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Set by the Cancel button. The recursive import tests it on entry and before every child,
        /// and because that walk calls Application.DoEvents, the click can be handled in the middle
        /// of an import.
        /// </summary>
        private bool _CancelRequested = false;

        /// <summary>
        /// Created on first use with the connection, client and descriptor current at that moment,
        /// then reused for every later import.
        /// </summary>
        private OpcUaNodeBrowserForm CustomBrowser;

        /// <summary>
        /// Maps each row's expanded node id text to the row ID. AddNodeToChannelList refuses any
        /// node already present here, which keeps overlapping imports from creating duplicate rows.
        /// When loaded data has duplicate ids, the first ID seen is kept.
        /// </summary>
        private Dictionary<string, int> _SpIdByNodeId = new Dictionary<string, int>();

        /// <summary>
        /// Counters shown in labelControl_ImportedCount and labelControl_SkippedCount; they are
        /// reset to zero at the start of each import and incremented only by the recursive walk.
        /// </summary>
        private int importedObjects;
        private int skippedObjects;
        private int totalCountOnServer;

        private int cnt3 = 0;

        /// <summary>
        /// Fills the combo editors with resource strings. These are the same values that the
        /// Get...EnumValue converters emit and compare against, so a combo item and its converter
        /// must use the same resource, or a chosen value converts to the fallback.
        /// </summary>
        public OpcUaClientChannelListEditorForm()
        {
            InitializeComponent();

            // On validation, the typed name is replaced by the generated one.
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(repositoryItemTextEdit1_Validating);

            // deadband type
            this.repositoryItemComboBox_DeadbandType.Items.Clear();
            this.repositoryItemComboBox_DeadbandType.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE);
            this.repositoryItemComboBox_DeadbandType.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT);
            this.repositoryItemComboBox_DeadbandType.Items.Add(InvisibleRes.ENUM_OPC_DEADBANDTYPE_ABSOLUTE);

            // datachange trigger
            this.repositoryItemComboBox_DatachangeTrigger.Items.Clear();
            this.repositoryItemComboBox_DatachangeTrigger.Items.Add(InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUS);
            this.repositoryItemComboBox_DatachangeTrigger.Items.Add(InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE);
            this.repositoryItemComboBox_DatachangeTrigger.Items.Add(InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP);

            // io direction
            this.repositoryItemComboBox3.Items.Clear();
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READ);
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_WRITE);
            this.repositoryItemComboBox3.Items.Add(InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE);

            // data type
            this.repositoryItemComboBox_DataType.Items.Clear();
            // The data type column is read-only, so its cell text is set by code through
            // GetDataTypeStringValue rather than picked from this list.
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_BOOL);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_BYTE);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_SBYTE);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_UINT16);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_UINT32);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_UINT64);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_INT16);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_INT32);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_INT64);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_FLOAT);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_DOUBLE);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_STRING);
            this.repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_OPC_DATATYPE_OTHER);

            this._CancelRequested = false;

            this.treeList1.ColumnPanelRowHeight = 20;

            // Isolated makes the client use its own IsolatedParameters, so the endpoint policy
            // below and the credentials set by EditValue apply to this client only.
            _EasyUAClient = new OpcLabs.EasyOpc.UA.EasyUAClient();
            _EasyUAClient.Isolated = true;

            OpcLabs.EasyOpc.UA.Engine.UAEndpointSelectionPolicy ep = new OpcLabs.EasyOpc.UA.Engine.UAEndpointSelectionPolicy();
            // Accepts unsecured, signed, and signed-and-encrypted endpoints.
            // AllowZeroSecurityLevel keeps an endpoint reporting security level 0 selectable.
            ep.AllowedMessageSecurityModes = OpcLabs.EasyOpc.UA.Engine.UAMessageSecurityModes.None | OpcLabs.EasyOpc.UA.Engine.UAMessageSecurityModes.Sign | OpcLabs.EasyOpc.UA.Engine.UAMessageSecurityModes.SignAndEncrypt;
            ep.AllowZeroSecurityLevel = true;

            // The policy is set once here; the setter later adds the user identity to the same
            // IsolatedParameters.SessionParameters.
            _EasyUAClient.IsolatedParameters.SessionParameters.EndpointSelectionPolicy = ep;
            
        }

        /// <summary>
        /// Gets and sets the property value.
        /// </summary>
        public OpcUaClientNodeList EditValue
        {
            get 
            {
                // Builds a new list on each read from the current tree rows, so grid edits are
                // included. Rows whose direction converts to Unknown are left out by
                // TreeListToOpcUaClientChannelList.
                OpcUaClientNodeList selections = new OpcUaClientNodeList();
                TreeListToOpcUaClientChannelList(treeList1.Nodes, selections);

                // setting the host data
                selections.ServerEndpoint = _ServerConnection;
                // A new StringList is filled on each read, so the caller never receives the form's
                // own _UnallowedNames instance.
                selections.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    selections.UnallowedNames.AddRange(_UnallowedNames);
                }
                
                return selections;
            }

            set 
            {
                // A null value returns at once and leaves the tree, connection and client
                // untouched.
                if (value == null) { return; }
                if (value != null) 
                {
                    // Replaces the working list with what Clone returns for each entry, keyed as
                    // in the source list.
                    this._OpcUaClientChannelEntryList.Clear();
                    foreach (string sKey in value.Keys)
                    {
                        _OpcUaClientChannelEntryList.Add(sKey, (OpcUaClientNode)value[sKey].Clone());

                        // get the next free index for new channels OPC UA Channel Name
                        int i = Convert.ToInt32(sKey);
                        // Keys must parse as Int32, or Convert.ToInt32 throws out of the setter.
                        // Example: keys "2", "5" and "9" with _NextEntryID at 0 leave it at 9, and
                        // the increment below makes the next new row's ID 10. On a fresh form an
                        // empty list yields 1.
                        if (i > _NextEntryID) { _NextEntryID = i; }
                    }
                    _NextEntryID++;
                    // Clears any rows already shown and refills the tree in sorted order.
                    OpcUaClientChannelListToTreeList(_OpcUaClientChannelEntryList, treeList1);
                    
                    // save the unallowed names
                    _UnallowedNames.Clear(); 
                    // The value's UnallowedNames may be null; the local list then stays empty
                    // after the Clear above.
                    if (value.UnallowedNames != null) { _UnallowedNames.AddRange(value.UnallowedNames); }
                }

                // setting the host data
                _ServerConnection = value.ServerEndpoint;
                // A bad URL only shows an error. The rest of the setter still runs, and the
                // previous _epDesc stays in place.
                try
                {
                    _epDesc = new UAEndpointDescriptor(_ServerConnection.EndpointUrl);
                }
                catch(Exception ex)
                {
                    MsgBoxes.Error("Error setting endpoint url: " + ex.Message);
                }
              
                // Adds each loaded channel's name and node id to the lookup indexes, so imports
                // skip nodes that are already rows. The entries are appended to whatever the
                // indexes already hold.
                foreach (OpcUaClientNode c in _OpcUaClientChannelEntryList.Values)
                {
                    this._AlreadyImportedNames.Add(c.Name);

                    string id = c.ExpandedNodeIdString;
                    if (!_SpIdByNodeId.ContainsKey(id))
                    {
                        _SpIdByNodeId.Add(id, c.ID);
                    }
                }

                // set the authentication to the easyuaclient instance
                _EasyUAClient.IsolatedParameters.SessionParameters.UserIdentity.AnonymousTokenInfo = new OpcLabs.BaseLib.IdentityModel.User.AnonymousTokenInfo(_ServerConnection.AllowAnonymos);

                // An empty user name leaves the client's user-name token as it was. The Kerberos
                // credential below follows the same rule for an empty Kerberos user.
                if (_ServerConnection.UserName != "")
                {
                    _EasyUAClient.IsolatedParameters.SessionParameters.UserIdentity.UserNameTokenInfo.UserName = _ServerConnection.UserName;
                    _EasyUAClient.IsolatedParameters.SessionParameters.UserIdentity.UserNameTokenInfo.Password = _ServerConnection.Password;
                }

                if (_ServerConnection.KerberosUser != "")
                {
                    _EasyUAClient.IsolatedParameters.SessionParameters.UserIdentity.
                    KerberosTokenInfo.NetworkSecurity.NetworkCredential =
                    new OpcLabs.BaseLib.Net.NetworkCredential2(_ServerConnection.KerberosUser, _ServerConnection.KerberosPassword, _ServerConnection.KerberosDomain);
                }
                
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components owns the designer-created bar manager and its items; disposing it
            // releases them with the form.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose( disposing );
        }

        #endregion Dispose

        #region Windows Forms Designer generated code

        /// <summary>
        /// Columns are added in this order: name, node id, deadband type, deadband value, trigger,
        /// max sampling interval, data type, direction, bit access, in use, SPID, ID. Every value
        /// array passed to AppendNode in this form follows that order. Data type and direction are
        /// not editable. The node id editor is read-only and starts a rebind on double-click. Most
        /// cell editors commit through RepositoryItem_EditValueChanged; the sampling-interval
        /// editor does so on Leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUaClientChannelListEditorForm));
            this.spm = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Sydefen.Editors.OpcUaClient.WaitForm1), true, true);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ClearAll = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Rename = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNodeID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeadbandType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DeadbandType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDeadBandValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataChangeTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DatachangeTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcMaxSamplingInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_SamplingInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcBitAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_BitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCalcEdit_DeadbandValue = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_ImportedCount = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_SkippedCount = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_Progress = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DeadbandType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DatachangeTrigger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SamplingInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_BitAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_DeadbandValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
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
            this.barButtonItem_ClearAll,
            this.barButtonItem_Rename,
            this.barButtonItem_Import,
            this.barButtonItem_Export});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 10;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Rename),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Export),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Import)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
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
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem_ClearAll
            // 
            resources.ApplyResources(this.barButtonItem_ClearAll, "barButtonItem_ClearAll");
            this.barButtonItem_ClearAll.Id = 6;
            this.barButtonItem_ClearAll.Name = "barButtonItem_ClearAll";
            this.barButtonItem_ClearAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearAll_ItemClick);
            // 
            // barButtonItem_Rename
            // 
            resources.ApplyResources(this.barButtonItem_Rename, "barButtonItem_Rename");
            this.barButtonItem_Rename.Id = 7;
            this.barButtonItem_Rename.Name = "barButtonItem_Rename";
            this.barButtonItem_Rename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Rename_ItemClick);
            // 
            // barButtonItem_Export
            // 
            resources.ApplyResources(this.barButtonItem_Export, "barButtonItem_Export");
            this.barButtonItem_Export.Id = 9;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
            // 
            // barButtonItem_Import
            // 
            resources.ApplyResources(this.barButtonItem_Import, "barButtonItem_Import");
            this.barButtonItem_Import.Id = 8;
            this.barButtonItem_Import.Name = "barButtonItem_Import";
            this.barButtonItem_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Import_ItemClick);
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
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcNodeID,
            this.tcDeadbandType,
            this.tcDeadBandValue,
            this.tcDataChangeTrigger,
            this.tcMaxSamplingInterval,
            this.tcDataType,
            this.tcDirection,
            this.tcBitAccess,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox_DeadbandType,
            this.repositoryItemCalcEdit_DeadbandValue,
            this.repositoryItemComboBox_DatachangeTrigger,
            this.repositoryItemSpinEdit_SamplingInterval,
            this.repositoryItemTextEdit2,
            this.repositoryItemComboBox3,
            this.repositoryItemCheckEdit_BitAccess,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEdit1});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // tcNodeID
            // 
            resources.ApplyResources(this.tcNodeID, "tcNodeID");
            this.tcNodeID.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcNodeID.FieldName = "Node ID";
            this.tcNodeID.Name = "tcNodeID";
            this.tcNodeID.OptionsColumn.AllowMove = false;
            this.tcNodeID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNodeID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            this.repositoryItemTextEdit2.DoubleClick += new System.EventHandler(this.repositoryItemTextEdit2_DoubleClick);
            // 
            // tcDeadbandType
            // 
            resources.ApplyResources(this.tcDeadbandType, "tcDeadbandType");
            this.tcDeadbandType.ColumnEdit = this.repositoryItemComboBox_DeadbandType;
            this.tcDeadbandType.FieldName = "Deadband Type";
            this.tcDeadbandType.Name = "tcDeadbandType";
            this.tcDeadbandType.OptionsColumn.AllowMove = false;
            this.tcDeadbandType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeadbandType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDeadbandType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DeadbandType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DeadbandType, "repositoryItemComboBox_DeadbandType");
            this.repositoryItemComboBox_DeadbandType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DeadbandType.Buttons"))))});
            this.repositoryItemComboBox_DeadbandType.Name = "repositoryItemComboBox_DeadbandType";
            this.repositoryItemComboBox_DeadbandType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_DeadbandType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDeadBandValue
            // 
            resources.ApplyResources(this.tcDeadBandValue, "tcDeadBandValue");
            this.tcDeadBandValue.ColumnEdit = this.repositoryItemSpinEdit1;
            this.tcDeadBandValue.FieldName = "Deadband Value";
            this.tcDeadBandValue.Name = "tcDeadBandValue";
            this.tcDeadBandValue.OptionsColumn.AllowMove = false;
            this.tcDeadBandValue.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeadBandValue.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDeadBandValue.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDataChangeTrigger
            // 
            resources.ApplyResources(this.tcDataChangeTrigger, "tcDataChangeTrigger");
            this.tcDataChangeTrigger.ColumnEdit = this.repositoryItemComboBox_DatachangeTrigger;
            this.tcDataChangeTrigger.FieldName = "Datachange Trigger";
            this.tcDataChangeTrigger.Name = "tcDataChangeTrigger";
            this.tcDataChangeTrigger.OptionsColumn.AllowMove = false;
            this.tcDataChangeTrigger.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataChangeTrigger.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDataChangeTrigger.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DatachangeTrigger
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DatachangeTrigger, "repositoryItemComboBox_DatachangeTrigger");
            this.repositoryItemComboBox_DatachangeTrigger.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DatachangeTrigger.Buttons"))))});
            this.repositoryItemComboBox_DatachangeTrigger.Name = "repositoryItemComboBox_DatachangeTrigger";
            this.repositoryItemComboBox_DatachangeTrigger.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_DatachangeTrigger.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMaxSamplingInterval
            // 
            resources.ApplyResources(this.tcMaxSamplingInterval, "tcMaxSamplingInterval");
            this.tcMaxSamplingInterval.ColumnEdit = this.repositoryItemSpinEdit_SamplingInterval;
            this.tcMaxSamplingInterval.FieldName = "Max Sampling-Interval";
            this.tcMaxSamplingInterval.Name = "tcMaxSamplingInterval";
            this.tcMaxSamplingInterval.OptionsColumn.AllowMove = false;
            this.tcMaxSamplingInterval.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcMaxSamplingInterval.OptionsColumn.ShowInCustomizationForm = false;
            this.tcMaxSamplingInterval.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_SamplingInterval
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_SamplingInterval, "repositoryItemSpinEdit_SamplingInterval");
            this.repositoryItemSpinEdit_SamplingInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit_SamplingInterval.Name = "repositoryItemSpinEdit_SamplingInterval";
            this.repositoryItemSpinEdit_SamplingInterval.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox_DataType;
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowEdit = false;
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ReadOnly = true;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            this.repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcDirection
            // 
            resources.ApplyResources(this.tcDirection, "tcDirection");
            this.tcDirection.ColumnEdit = this.repositoryItemComboBox3;
            this.tcDirection.FieldName = "Direction";
            this.tcDirection.Name = "tcDirection";
            this.tcDirection.OptionsColumn.AllowEdit = false;
            this.tcDirection.OptionsColumn.AllowMove = false;
            this.tcDirection.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDirection.OptionsColumn.ReadOnly = true;
            this.tcDirection.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            this.repositoryItemComboBox3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcBitAccess
            // 
            resources.ApplyResources(this.tcBitAccess, "tcBitAccess");
            this.tcBitAccess.ColumnEdit = this.repositoryItemCheckEdit_BitAccess;
            this.tcBitAccess.FieldName = "Bit Access";
            this.tcBitAccess.Name = "tcBitAccess";
            this.tcBitAccess.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_BitAccess
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_BitAccess, "repositoryItemCheckEdit_BitAccess");
            this.repositoryItemCheckEdit_BitAccess.Name = "repositoryItemCheckEdit_BitAccess";
            this.repositoryItemCheckEdit_BitAccess.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // repositoryItemCalcEdit_DeadbandValue
            // 
            resources.ApplyResources(this.repositoryItemCalcEdit_DeadbandValue, "repositoryItemCalcEdit_DeadbandValue");
            this.repositoryItemCalcEdit_DeadbandValue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit_DeadbandValue.Buttons"))))});
            this.repositoryItemCalcEdit_DeadbandValue.Name = "repositoryItemCalcEdit_DeadbandValue";
            this.repositoryItemCalcEdit_DeadbandValue.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl_ImportedCount
            // 
            resources.ApplyResources(this.labelControl_ImportedCount, "labelControl_ImportedCount");
            this.labelControl_ImportedCount.Name = "labelControl_ImportedCount";
            // 
            // labelControl_SkippedCount
            // 
            resources.ApplyResources(this.labelControl_SkippedCount, "labelControl_SkippedCount");
            this.labelControl_SkippedCount.Name = "labelControl_SkippedCount";
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.MenuManager = this.barManager1;
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl_Progress
            // 
            resources.ApplyResources(this.labelControl_Progress, "labelControl_Progress");
            this.labelControl_Progress.Name = "labelControl_Progress";
            // 
            // OpcUaClientChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelControl_Progress);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.progressBarControl1);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl_SkippedCount);
            this.Controls.Add(this.labelControl_ImportedCount);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("OpcUaClientChannelListEditorForm.IconOptions.Icon")));
            this.Name = "OpcUaClientChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DeadbandType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DatachangeTrigger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SamplingInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_BitAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit_DeadbandValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Forms Designer generated code

        #region Event handler
        /// <summary>
        /// Adds one channel. The browse dialog in ReadNodeData picks a Variable and checks its type
        /// and direction. AddNodeToChannelList then reads them again and appends the row with
        /// default settings and showErrors true, so read failures raise message boxes.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // insert a new uaChannel with default values
            try
            {
                string s_id = "";
                string s_name = "n.a.";
                string s_deadbandType = GetOpcNodeDeadbandTypeEnumValue(UADeadbandType.None);
                double f_deadbandValue = 0.0;
                string s_dataChangeTrigger = GetOpcNodeDataChangeTriggerTypeEnumValue(UADataChangeTrigger.StatusValue);
                string s_dataDirection = GetOpcNodeDataDirectionEnumValue(OpcNodeDataDirection.Unknown);
                bool b_bitCoded = false;
                UANodeElement n;
                OpcUaNodeDataTypes t;
                int i_maxSamplingInterval = 1000;

                // ReadNodeData returns false when the dialog is cancelled, or when the node is not
                // a Variable or has an unsupported type or direction; nothing is added then.
                if (ReadNodeData(ref s_id, out s_name, out s_dataDirection, out t, out n))
                {
                    bool dum;
                    // If the node's id is already in _SpIdByNodeId, AddNodeToChannelList returns
                    // false without a message, so picking an existing node again adds nothing.
                    AddNodeToChannelList(n, out dum, true);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes every selected row (the designer enables multi-select) and drops its name and
        /// node id from the lookup indexes, so the same server node can be imported again.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try 
            {
                if (treeList1.Selection.Count > 0)
                {
                    // The selection is copied first because deleting nodes changes
                    // treeList1.Selection, and indexing into it during deletion would skip or
                    // misread rows.
                    List<TreeListNode> tlns = new List<TreeListNode>();

                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        tlns.Add(treeList1.Selection[i]);
                    }

                    treeList1.SuspendLayout();
                    // The unbound-load brackets batch the deletions, so the tree updates once at
                    // EndUnboundLoad instead of once per node.
                    treeList1.BeginUnboundLoad();
                    foreach (TreeListNode node in tlns)
                    {
                        string s = (string)node.GetValue(tcName.AbsoluteIndex);
                        string idString = (string)node.GetValue(this.tcNodeID.AbsoluteIndex);
                        // The Contains guards make a name or id that is missing from the indexes
                        // harmless. List.Remove drops only the first matching name.
                        if (this._AlreadyImportedNames.Contains(s))
                        {
                            this._AlreadyImportedNames.Remove(s);
                        }
                        if (this._SpIdByNodeId.ContainsKey(idString))
                        {
                            this._SpIdByNodeId.Remove(idString);
                        }
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();

                    this._Modified = true;
                }
            }
            catch (Exception ex) 
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Event handler


        #region Methods
        /// <summary>
        /// Convert the treelist-selection to a dictionary of OpcUaClient channel.
        /// </summary>
        /// <param name="nodes">A treelist nodes collection.</param>
        /// <param name="ssel">A dictionary of opc channels.</param>
        public void TreeListToOpcUaClientChannelList(TreeListNodes nodes, OpcUaClientNodeList ssel)
        {
            // Walks only the given collection's nodes and not their children. That covers this
            // form because every row is appended at root level.
            foreach (TreeListNode node in nodes)
            {
                OpcUaClientNode newChannel = new OpcUaClientNode();

                try
                {
                    // A null name keeps whatever default Name a new OpcUaClientNode has.
                    string nodeName = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (nodeName != null) { newChannel.Name = nodeName; }

                    // Conversion failures in this block are only traced. Fields after the failing
                    // one keep their OpcUaClientNode defaults, and the row still goes on to the
                    // SPID and ID reads below.
                    try
                    {
                        newChannel.ExpandedNodeIdString = (string)node.GetValue(tcNodeID.AbsoluteIndex);
                        newChannel.DeadbandType = GetOpcNodeDeadbandTypeEnumValue((string)node.GetValue(tcDeadbandType.AbsoluteIndex));
                        newChannel.DeadbandValue = Convert.ToDouble(node.GetValue(tcDeadBandValue.AbsoluteIndex));
                        newChannel.DataChangeTrigger = GetOpcNodeDataChangeTriggerTypeEnumValue((string)node.GetValue(tcDataChangeTrigger.AbsoluteIndex));
                        newChannel.MaxSamplingInterval = Convert.ToInt32(node.GetValue(tcMaxSamplingInterval.AbsoluteIndex));
                        newChannel.DataDirection = GetOpcNodeDataDirectionEnumValue((string)node.GetValue(tcDirection.AbsoluteIndex));
                        newChannel.DataType = GetDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
                        // The unboxing cast needs a bool cell; a null or any other type throws
                        // into the inner catch.
                        newChannel.BitCoding = (bool)node.GetValue(tcBitAccess.AbsoluteIndex);
                    }
                    catch (Exception ex2)
                    {
                        SimpleTrace.Error("Opc UA Client Node Editor - TreeListToOpcUaClientChannelList() Exception processing node " + newChannel.Name + " (" + newChannel.ExpandedNodeIdString + "): " + ex2.Message);
                    }

                    // These casts are outside the inner try, so a wrong SPID or ID cell type sends
                    // the row to the outer catch, and the row is left out of ssel.
                    newChannel.SPID =  (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    newChannel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    
                    // Only rows with a Read, Write or ReadWrite direction are kept, keyed by the
                    // ID as text; for example, a row with ID 12 is stored under "12". A row whose
                    // direction cell holds the unknown-direction string, or any unmatched text,
                    // converts to Unknown and is dropped.
                    if (newChannel.DataDirection != OpcNodeDataDirection.Unknown)
                    {
                        ssel.Add(newChannel.ID.ToString(), newChannel);
                    }
                    
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Convert the spid's with there settings to the treelist.
        /// </summary>
        /// <param name="ssel">A list of opc spids</param>
        /// <param name="tl">A initialized treelist.</param>
        public void OpcUaClientChannelListToTreeList(OpcUaClientNodeList ssel, TreeList tl)
        {
            // clear any existing selection from the tree
            treeList1.Nodes.Clear();
            // Rows are replaced, not merged: the node collection is cleared just before, and
            // layout is suspended while rows are appended.
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();
            
            // first fill an array list with the selection
            ArrayList spidArr = new ArrayList();
            // Entries are copied into an ArrayList so they can be sorted with the non-generic
            // comparer before being shown.
            foreach (string s in ssel.Keys)
            {
                OpcUaClientNode spid = ssel[s];
                spidArr.Add(spid);
            }

            // now sort the array list
            IComparer csc = new CompareStringsWithDigits();
            // Row order comes from CompareStringsWithDigits applied to the OpcUaClientNode
            // objects, not from the dictionary's key order.
            spidArr.Sort(csc);

            for (int i = 0; i < spidArr.Count; i++)
            {
                OpcUaClientNode spid = (OpcUaClientNode)spidArr[i];

                string s_deadbandType = GetOpcNodeDeadbandTypeEnumValue(spid.DeadbandType);
                string s_dataChangeTrigger = GetOpcNodeDataChangeTriggerTypeEnumValue(spid.DataChangeTrigger);
                string s_direction = GetOpcNodeDataDirectionEnumValue(spid.DataDirection);

                // Values follow the column order set in InitializeComponent. Enum settings are
                // stored as their resource strings, which TreeListToOpcUaClientChannelList
                // converts back. The parent argument -1 places the row at root level.
                treeList1.AppendNode(new object[] {
                                            spid.Name, 
                                            spid.ExpandedNodeIdString, 
                                            s_deadbandType, 
                                            spid.DeadbandValue, 
                                            s_dataChangeTrigger,
                                            spid.MaxSamplingInterval,
                                            GetDataTypeStringValue(spid.DataType),
                                            s_direction,
                                            spid.BitCoding,
                                            spid.GetInUse(),
                                            spid.SPID,
                                            spid.ID                                                 },
                    -1);

            }
            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Convert enum to string values
        /// </summary>
        /// <param name="deadbandType"></param>
        /// <returns></returns>
        private string GetOpcNodeDeadbandTypeEnumValue(UADeadbandType deadbandType)
        {
            // Maps a deadband enum to its combo resource string. A value outside the three cases
            // gives an empty string, which the reverse converter turns into None.
            string enumValueString = string.Empty;

            switch (deadbandType)
            {
                case UADeadbandType.None:
                    enumValueString = InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE;
                    break;

                case UADeadbandType.Percent:
                    enumValueString = InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT;
                    break;

                case UADeadbandType.Absolute:
                    enumValueString = InvisibleRes.ENUM_OPC_DEADBANDTYPE_ABSOLUTE;
                    break;
            }
            return enumValueString;
        }
        /// <summary>
        /// Convert string to enum values
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private UADeadbandType GetOpcNodeDeadbandTypeEnumValue(string sValue)
        {
            // Any text other than the three resource strings, including null or empty, falls back
            // to None.
            UADeadbandType enumValue = UADeadbandType.None;

            if (sValue == InvisibleRes.ENUM_OPC_DEADBANDTYPE_NONE)
            {
                enumValue = UADeadbandType.None;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DEADBANDTYPE_PERCENT)
            {
                enumValue = UADeadbandType.Percent;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DEADBANDTYPE_ABSOLUTE)
            {
                enumValue = UADeadbandType.Absolute;
            }
            
            return enumValue;
        }

        /// <summary>
        /// Convert enum to string values
        /// </summary>
        /// <param name="triggerType"></param>
        /// <returns></returns>
        private string GetOpcNodeDataChangeTriggerTypeEnumValue(UADataChangeTrigger triggerType)
        {
            // Maps a trigger enum to its combo resource string; an unlisted value yields an empty
            // string.
            string enumValueString = string.Empty;

            switch (triggerType)
            {
                case UADataChangeTrigger.Status:
                    enumValueString = InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUS;
                    break;

                case UADataChangeTrigger.StatusValue:
                    enumValueString = InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE;
                    break;

                case UADataChangeTrigger.StatusValueTimestamp:
                    enumValueString = InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP;
                    break;
            }
            return enumValueString;
        }

        /// <summary>
        /// Convert string to enum values
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private UADataChangeTrigger GetOpcNodeDataChangeTriggerTypeEnumValue(string sValue)
        {
            // Unmatched text, including null, falls back to StatusValue, the same default a new
            // row gets.
            UADataChangeTrigger enumValue = UADataChangeTrigger.StatusValue;

            if (sValue == InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUS)
            {
                enumValue = UADataChangeTrigger.Status;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUE)
            {
                enumValue = UADataChangeTrigger.StatusValue;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATACHANGETRIGGER_STATUSVALUETIMESTAMP)
            {
                enumValue = UADataChangeTrigger.StatusValueTimestamp;
            }

            return enumValue;
        }

        /// <summary>
        /// Convert enum to string values
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataTypeStringValue(OpcUaNodeDataTypes type)
        {
            // DataValue has no case of its own and, like any other unlisted value, is shown with
            // the "other" resource string.
            string enumValueString = string.Empty;

            switch (type)
            {
                case OpcUaNodeDataTypes.Bool :
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_BOOL;
                    break;
                case OpcUaNodeDataTypes.Byte :
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_BYTE;
                    break;
                case OpcUaNodeDataTypes.Double :
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_DOUBLE;
                    break;
                case OpcUaNodeDataTypes.Float:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_FLOAT;
                    break;
                case OpcUaNodeDataTypes.Int16:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_INT16;
                    break;
                case OpcUaNodeDataTypes.Int32:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_INT32;
                    break;
                case OpcUaNodeDataTypes.Int64:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_INT64;
                    break;
                case OpcUaNodeDataTypes.SByte:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_SBYTE;
                    break;
                case OpcUaNodeDataTypes.String:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_STRING;
                    break;
                case OpcUaNodeDataTypes.UInt16:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_UINT16;
                    break;
                case OpcUaNodeDataTypes.UInt32:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_UINT32;
                    break;
                case OpcUaNodeDataTypes.UInt64:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_UINT64;
                    break;
                case OpcUaNodeDataTypes.DateTime:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_DATETIME;
                    break;
                case OpcUaNodeDataTypes.Decimal:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_DECIMAL;
                    break;
                case OpcUaNodeDataTypes.Other:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_OTHER;
                    break;
                default:
                    enumValueString = InvisibleRes.ENUM_OPC_DATATYPE_OTHER;
                    break;
            }
            return enumValueString;
        }


        /// <summary>
        /// Convert string to enum values
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private OpcUaNodeDataTypes GetDataTypeEnumValue(string sValue)
        {
            // Text that matches no resource string becomes Other. Combined with the mapping above,
            // a DataValue type shown with the "other" text comes back as Other.
            OpcUaNodeDataTypes enumValue = OpcUaNodeDataTypes.Other;

            if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_BOOL)
            {
                enumValue = OpcUaNodeDataTypes.Bool;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_BYTE)
            {
                enumValue = OpcUaNodeDataTypes.Byte;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_DOUBLE)
            {
                enumValue = OpcUaNodeDataTypes.Double;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_FLOAT)
            {
                enumValue = OpcUaNodeDataTypes.Float;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_INT16)
            {
                enumValue = OpcUaNodeDataTypes.Int16;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_INT32)
            {
                enumValue = OpcUaNodeDataTypes.Int32;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_INT64)
            {
                enumValue = OpcUaNodeDataTypes.Int64;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_SBYTE)
            {
                enumValue = OpcUaNodeDataTypes.SByte;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_STRING)
            {
                enumValue = OpcUaNodeDataTypes.String;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_UINT16)
            {
                enumValue = OpcUaNodeDataTypes.UInt16;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_UINT32)
            {
                enumValue = OpcUaNodeDataTypes.UInt32;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_UINT64)
            {
                enumValue = OpcUaNodeDataTypes.UInt64;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_DATETIME)
            {
                enumValue = OpcUaNodeDataTypes.DateTime;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_DECIMAL)
            {
                enumValue = OpcUaNodeDataTypes.Decimal;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_DATATYPE_OTHER)
            {
                enumValue = OpcUaNodeDataTypes.Other;
            }
            
            return enumValue;
        }

        /// <summary>
        /// Convert enum to string values
        /// </summary>
        /// <param name="dataDirection"></param>
        /// <returns></returns>
        private string GetOpcNodeDataDirectionEnumValue(OpcNodeDataDirection dataDirection)
        {
            // Unknown, and any unlisted value, map to the unknown-direction resource string.
            string enumValueString = string.Empty;

            switch (dataDirection)
            {
                case OpcNodeDataDirection.Read:
                    enumValueString = InvisibleRes.ENUM_OPC_IODIRECTION_READ;
                    break;

                case OpcNodeDataDirection.Write:
                    enumValueString = InvisibleRes.ENUM_OPC_IODIRECTION_WRITE;
                    break;

                case OpcNodeDataDirection.ReadWrite:
                    enumValueString = InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE;
                    break;

                default :
                    enumValueString = InvisibleRes.ENUM_OPC_IODIRECTION_UNKNOWN;
                    break;
            }

            return enumValueString;
        }
        /// <summary>
        /// Convert string to enum values
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private OpcNodeDataDirection GetOpcNodeDataDirectionEnumValue(string sValue)
        {
            // The unknown-direction string has no branch and, like any unmatched text, yields
            // Unknown, which makes TreeListToOpcUaClientChannelList drop that row.
            OpcNodeDataDirection enumValue = OpcNodeDataDirection.Unknown;

            if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_READ)
            {
                enumValue = OpcNodeDataDirection.Read;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_WRITE)
            {
                enumValue = OpcNodeDataDirection.Write;
            }
            else if (sValue == InvisibleRes.ENUM_OPC_IODIRECTION_READWRITE)
            {
                enumValue = OpcNodeDataDirection.ReadWrite;
            }

            return enumValue;
        }

        /// <summary>
        /// Closes the form through DialogResult. It also sets _CancelRequested, which stops a
        /// recursive import in progress.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                _CancelRequested = true;
                if (_Modified)
                {
                    // Asked only when something changed: a Yes answer closes with Cancel, and any
                    // other answer closes with OK.
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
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
                    // Nothing changed, so the form closes with Cancel without asking.
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// The typed text in the name cell is replaced with what EditorUtils.GenerateChannelName
        /// returns for it. The call also receives the tree's name column, the channel-name base
        /// resource, the disallowed names and the "000" argument.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string newName = (string)((global::DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((global::DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, InvisibleRes.OPC_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                // Exceptions are only traced; the typed value then stays in the editor, and
                // validation is not cancelled.
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Reports whether any row other than the focused one has the name sName, compared
        /// case-insensitively through ToLower; for example, "Temp" matches a row named "TEMP".
        /// </summary>
        private bool IsNameAlreadyUsed(string sName)
        {
            bool bIsUsed = false;
            foreach (TreeListNode node in treeList1.Nodes)
            {
                if (!Object.ReferenceEquals(treeList1.FocusedNode, node))
                {
                    string checkString = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (checkString.ToLower() == sName.ToLower())
                    {
                        bIsUsed = true;
                        break;
                    }
                }
            }
            return bIsUsed;
        }

        /// <summary>
        /// Vetoes editing in the in-use column, and in the bit-access column when the row's data
        /// type is one of the listed types.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            try 
            {
                TreeListNode node = treeList1.FocusedNode;
                int i_columnAbsoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

                if (i_columnAbsoluteIndex == this.tcInUse.AbsoluteIndex)
                {
                    e.Cancel = true;
                }
                if (i_columnAbsoluteIndex == this.tcBitAccess.AbsoluteIndex)
                {

                    // The cell value is unboxed as OpcUaNodeDataTypes. Any exception goes to the
                    // catch below, which only traces it and leaves e.Cancel as already set.
                    OpcUaNodeDataTypes dc = (OpcUaNodeDataTypes)node.GetValue(tcDataType.AbsoluteIndex);
                    // Values not listed, such as Other and DataValue, leave the bit-access editor
                    // open.
                    switch (dc)
                    {
                        case OpcUaNodeDataTypes.Bool:
                        case OpcUaNodeDataTypes.Byte:
                        case OpcUaNodeDataTypes.SByte:
                        case OpcUaNodeDataTypes.UInt16:
                        case OpcUaNodeDataTypes.UInt32:
                        case OpcUaNodeDataTypes.UInt64:
                        case OpcUaNodeDataTypes.Int16:
                        case OpcUaNodeDataTypes.Int32:
                        case OpcUaNodeDataTypes.Int64:
                        case OpcUaNodeDataTypes.Float:
                        case OpcUaNodeDataTypes.Double:
                        case OpcUaNodeDataTypes.String:
                        case OpcUaNodeDataTypes.DateTime:
                        case OpcUaNodeDataTypes.Decimal:
                            e.Cancel = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        
        
        #endregion Methods

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Builds the raw name by joining the ToString text of each browse path element, with no
        /// separator added here. PatchName later turns this into a dotted name.
        /// </summary>
        private string GenerateChannelNameByBrowsePath(UABrowsePath path)
        {
            string browsePath = "";
            foreach (UABrowsePathElement pe in path.Elements)
            {
                browsePath += pe.ToString();
            }
            
            return browsePath;
        }

        /// <summary>
        /// Turns a path-like string into a dotted channel name. Example: "/Objects/Dev&amp;/A/Temp"
        /// loses its leading slash, the escaped "&amp;/" is parked as a marker, the other slashes
        /// become dots, and the marker returns as a plain slash, giving "Objects.Dev/A.Temp".
        /// </summary>
        private string PatchName(string name)
        {
            name = name.TrimStart("/".ToCharArray());

            // The order matters: "&/" must be parked before the slash replacement, or its slash
            // would become a dot as well.
            name = name.Replace("&/", "#PRESERVE#");
            name = name.Replace("/", ".");
            name = name.Replace("#PRESERVE#", "/");

            // "&#" is unescaped to "#" last, after the slash handling.
            name = name.Replace("&#", "#");

            return name;
        }
        /// <summary>
        /// Applies the same slash-to-dot and "&amp;#" rules but keeps no escaped slashes; for
        /// example, "/a&amp;/b" becomes "a&amp;.b".
        /// </summary>
        private string GenerateChannelNameByItemId(string id)
        {
            id = id.TrimStart("/".ToCharArray());
            id = id.Replace("/", ".");
            id = id.Replace("&#", "#");
            return id;
        }

        // reading direction & datatype ob node
        private bool ReadNodeData(ref string id, out string name, out string direction, out OpcUaNodeDataTypes dataType, out UANodeElement nodeElement)
        {
            // Returns true only when the user confirms the dialog on a Variable node whose data
            // type maps to a supported type and whose access level gives a known direction. Every
            // out value starts as an empty or default value, so callers see those on failure.
            bool success = false;
            nodeElement = new OpcLabs.EasyOpc.UA.AddressSpace.UANodeElement();
            

            direction = "";
            name = "";
            dataType = OpcUaNodeDataTypes.Other;

            try
            {
                // The dialog is given the form's _epDesc, and the credentials below are written to
                // the descriptor the dialog then holds.
                UADataDialog nodeBrowser = new UADataDialog();

                // set the basic settings
                nodeBrowser.EndpointDescriptor = _epDesc;

                // set the authentication settings
                nodeBrowser.EndpointDescriptor.UserIdentity.AnonymousTokenInfo = new OpcLabs.BaseLib.IdentityModel.User.AnonymousTokenInfo(_ServerConnection.AllowAnonymos);

                if (_ServerConnection.UserName != "")
                {
                    nodeBrowser.EndpointDescriptor.UserIdentity.UserNameTokenInfo.UserName = _ServerConnection.UserName;
                    nodeBrowser.EndpointDescriptor.UserIdentity.UserNameTokenInfo.Password = _ServerConnection.Password;
                }

                if (_ServerConnection.KerberosUser != "")
                {
                    nodeBrowser.EndpointDescriptor.UserIdentity.
                        KerberosTokenInfo.NetworkSecurity.NetworkCredential =
                        new OpcLabs.BaseLib.Net.NetworkCredential2(_ServerConnection.KerberosUser, _ServerConnection.KerberosPassword, _ServerConnection.KerberosDomain);
                }

                // Only an OK result is examined; cancelling leaves success false and the out
                // values at their defaults.
                if (nodeBrowser.ShowDialog() == DialogResult.OK)
                {
                    if (nodeBrowser.NodeElement.NodeClass == OpcLabs.EasyOpc.UA.AddressSpace.UANodeClass.Variable)
                    {
                        nodeElement = nodeBrowser.NodeElement;
                        // id and name are set as soon as a Variable is chosen, before the type and
                        // direction checks, so a caller receives them even when the method returns
                        // false.
                        id = nodeBrowser.NodeDescriptor.NodeId.ExpandedText;
                        name = GenerateChannelNameByBrowsePath(nodeBrowser.NodeDescriptor.BrowsePath);

                        long dataTypeAsLong;
                        bool isError;
                        // Passing true lets GetDataType show its own message box on a read
                        // failure, on top of the trace below.
                        dataType = GetDataType(nodeBrowser.NodeElement, out dataTypeAsLong, out isError, true);

                        // A structured DataValue type passes these checks. Such nodes are refused
                        // in AddNodeToChannelList, which btnNew_ItemClick calls next.
                        if (isError)
                        {
                            SimpleTrace.Error(string.Format("Error reading datatype of object {0} ({1})", nodeBrowser.NodeElement.BrowseName, nodeBrowser.NodeElement.NodeId.ExpandedText));
                        }
                        else if (dataType == OpcUaNodeDataTypes.Other)
                        {
                            SimpleTrace.Error(string.Format("Ignoring object {0} ({1}) of unsuported data type {2}", nodeBrowser.NodeElement.BrowseName, nodeBrowser.NodeElement.NodeId.ExpandedText, dataTypeAsLong));
                        }
                        else
                        {
                            // The direction is read only for a supported type, so an unsupported
                            // node costs one server read instead of two.
                            OpcNodeDataDirection opcAccessmode = GetDirection(nodeBrowser.NodeElement, out isError, true);

                            if (isError)
                            {
                                SimpleTrace.Error(string.Format("Error reading direction (access mode) of object {0} ({1})", nodeBrowser.NodeElement.BrowseName, nodeBrowser.NodeElement.NodeId.ExpandedText));
                            }
                            else if (opcAccessmode == OpcNodeDataDirection.Unknown)
                            {
                                SimpleTrace.Error(string.Format("Ignoring object {0} ({1}) of unsuported direction.", nodeBrowser.NodeElement.BrowseName, nodeBrowser.NodeElement.NodeId.ExpandedText));
                            }
                            else
                            {
                                // The direction is returned as its display string, in the same
                                // form the tree stores it.
                                direction = GetOpcNodeDataDirectionEnumValue(opcAccessmode);
                                success = true;
                            }
                            
                        }
                    }
                    else
                    {
                        // Objects, methods and other node classes are refused with a plain message
                        // box.
                        MessageBox.Show("Selected node is not an <Variable> class. (" + nodeBrowser.NodeElement.NodeClass.ToString() + ")");
                    }
                }
            }
            catch (Exception ex) 
            {
                // Any exception, including a failure to open the dialog or reach the server, is
                // traced and reported with the generic SDK message.
                SimpleTrace.Error("OPC UA ChannelListEditor ReadNodeData() Exception: " + ex.Message);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }

            return success;
        }

        /// <summary>
        /// Reads the node's AccessLevel attribute through _EasyUAClient and turns its two low bits
        /// into a direction. An absent or null value returns Unknown with wasError false; an
        /// exception sets wasError and, if showErrors is true, shows a message box.
        /// </summary>
        private OpcNodeDataDirection GetDirection(UANodeElement node, out bool wasError, bool showErrors = true)
        {
            wasError = false;
            OpcNodeDataDirection access = OpcNodeDataDirection.Unknown;

            try
            {
                OpcLabs.EasyOpc.UA.OperationModel.UANodeArguments nodeArgs = new OpcLabs.EasyOpc.UA.OperationModel.UANodeArguments(_epDesc, node.NodeId);

                UAAttributeData data = _EasyUAClient.Read(nodeArgs, UAAttributeId.AccessLevel);
                if (data.HasValue && data.Value != null)
                {
                    // In the OPC UA AccessLevel mask, bit 0 is CurrentRead and bit 1 is
                    // CurrentWrite. Example: 1 gives Read, 2 gives Write and 3 gives ReadWrite; 0,
                    // or a value such as 4 with neither bit set, gives Unknown. Higher bits are
                    // ignored.
                    ushort accessMode = Convert.ToUInt16(data.Value);
                    bool currentValueIsReadable = CheckBitSet(accessMode, 0);
                    bool setValueIsWritable = CheckBitSet(accessMode, 1);

                    if (currentValueIsReadable && !setValueIsWritable)
                    { access = OpcNodeDataDirection.Read; }
                    else if (!currentValueIsReadable & setValueIsWritable)
                    { access = OpcNodeDataDirection.Write; }
                    else if (currentValueIsReadable & setValueIsWritable)
                    { access = OpcNodeDataDirection.ReadWrite; }
                    else
                    { access = OpcNodeDataDirection.Unknown; }
                }
            }
            catch (Exception ex) 
            {
                wasError = true;
                SimpleTrace.Error("UPC UA Channel Editor GetDirection() Exception: " + ex.Message);
                if (showErrors)
                {
                    MsgBoxes.Error("OPC Exception: " + ExceptionHelper.GetaAllMessages(ex));
                }
            }
            return access;
        }

        /// <summary>
        /// Tests one bit of a 16-bit value. Example: ui16 = 5 (binary 101) with bitPosition 0 uses
        /// mask 1 and returns true; with bitPosition 1 it uses mask 2 and returns false.
        /// </summary>
        private bool CheckBitSet(ushort ui16, byte bitPosition)
        {
            uint bitMask = (uint)(1 << bitPosition);
            return (ui16 & bitMask) != 0;
        }

        /// <summary>
        /// Reads the node's DataType attribute, which holds the NodeId of the data type, and maps
        /// its numeric identifier and namespace index through the static overload. When no value
        /// comes back, the identifier stays -1 and the type stays Other.
        /// </summary>
        private OpcUaNodeDataTypes GetDataType(UANodeElement node, out long numericIdentifierOfDataType, out bool wasError, bool showErrors = true)
        {
            wasError = false;
            numericIdentifierOfDataType = -1;
            OpcUaNodeDataTypes dataType = OpcUaNodeDataTypes.Other;
            try
            {
                OpcLabs.EasyOpc.UA.OperationModel.UANodeArguments nodeArgs = new OpcLabs.EasyOpc.UA.OperationModel.UANodeArguments(_epDesc, node.NodeId);
                UAAttributeData data = _EasyUAClient.Read(nodeArgs, UAAttributeId.DataType);
                
                if (data.HasValue && data.Value != null)
                {
                    // The attribute value is cast to UANodeId; a value of another type throws and
                    // is reported as an error, like any failed read.
                    UANodeId nodeId = (UANodeId)data.Value;

                    numericIdentifierOfDataType = (long)nodeId.NumericIdentifier;
                    dataType = GetDataType(numericIdentifierOfDataType, (long)nodeId.NamespaceIndex);
                }
            }
            catch (Exception ex)
            {
                wasError = true;
                SimpleTrace.Error("UPC UA Channel Editor GetDataType() Exception: " + ExceptionHelper.GetaAllMessages(ex));
                if (showErrors)
                {
                    MsgBoxes.Error("OPC Exception: " + ExceptionHelper.GetaAllMessages(ex));
                }
            }
            return dataType;
        }

        /// <summary>
        /// Maps a data type NodeId, given as numeric identifier and namespace index, to the
        /// editor's coarser types. Abstract types are widened: Integer and Enumeration become
        /// Int64, Number becomes Double, and UInteger becomes UInt64. Text-like and id types become
        /// String. Structure and the listed structured types become DataValue.
        /// </summary>
        public static OpcUaNodeDataTypes GetDataType(long numericIdentifierOfDataType, long nameSpaceIndex)
        {
            OpcUaNodeDataTypes dataType = OpcUaNodeDataTypes.Other;
            // The first matching branch wins. Standard identifiers from UADataTypeIds are compared
            // without checking the namespace index, so a type in any namespace with the same
            // numeric identifier maps the same way.
            if (numericIdentifierOfDataType == UADataTypeIds.Boolean.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Bool; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Byte.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Byte; }
            else if (numericIdentifierOfDataType == UADataTypeIds.SByte.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.SByte; }
            else if (numericIdentifierOfDataType == UADataTypeIds.UInt16.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.UInt16; }
            else if (numericIdentifierOfDataType == UADataTypeIds.UInt32.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.UInt32; }
            else if (numericIdentifierOfDataType == UADataTypeIds.UInt64.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.UInt64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Int16.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int16; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Int32.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int32; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Int64.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Float.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Float; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Double.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Double; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Integer.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Number.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Double; }
            else if (numericIdentifierOfDataType == UADataTypeIds.String.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Structure.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.DataValue; }
            else if (numericIdentifierOfDataType == UADataTypeIds.DateTime.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.DateTime; }
            else if (numericIdentifierOfDataType == UADataTypeIds.DateString.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.TimeString.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Guid.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.ByteString.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.XmlElement.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.NodeId.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.ExpandedNodeId.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.StatusCode.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.QualifiedName.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.LocalizedText.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.UInteger.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.UInt64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Integer.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Enumeration.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }
            else if (numericIdentifierOfDataType == UADataTypeIds.Decimal.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Decimal; }
            else if (numericIdentifierOfDataType == UADataTypeIds.DecimalString.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == UADataTypeIds.ServerStatusDataType.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.DataValue; }
            else if (numericIdentifierOfDataType == UADataTypeIds.BuildInfo.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.DataValue; }
            else if (numericIdentifierOfDataType == UADataTypeIds.UtcTime.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.DateTime; }
            else if (numericIdentifierOfDataType == UADataTypeIds.ServerState.NumericIdentifier)
            { dataType = OpcUaNodeDataTypes.Int64; }

            else if (nameSpaceIndex == 3 && numericIdentifierOfDataType == 3014)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == 3001)
            { dataType = OpcUaNodeDataTypes.Byte; }
            else if (numericIdentifierOfDataType == 3011)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == 3012)
            { dataType = OpcUaNodeDataTypes.String; }
            else if (numericIdentifierOfDataType == 0)
            { dataType = OpcUaNodeDataTypes.DataValue; }

            // Of the literal identifiers after the standard ones, only 3014 also requires
            // namespace index 3; 3001, 3011 and 3012 match in any namespace, and 0 maps to
            // DataValue. Anything unmatched stays Other, which callers treat as unsupported.
            return dataType;
        }

        /// <summary>
        /// Rebinds the focused row to another server node chosen in the browse dialog. The row
        /// keeps its ID and settings; its node id, name, direction and data type are replaced, and
        /// the lookup indexes move to the new name and id.
        /// </summary>
        private void repositoryItemTextEdit2_DoubleClick(object sender, EventArgs e)
        {
            string id = (string)treeList1.FocusedNode.GetValue(this.tcNodeID.AbsoluteIndex);
            string direction = "";
            string name = "";
            UANodeElement n;
            OpcUaNodeDataTypes t = OpcUaNodeDataTypes.Other;
            
            // The old name and id are saved before ReadNodeData overwrites id, so their index
            // entries can be removed afterwards.
            string oldId = id;
            string oldName = (string)treeList1.FocusedNode.GetValue(this.tcName.AbsoluteIndex);
            if (ReadNodeData(ref id, out name, out direction, out t, out n))
            {
                // The new name comes from the browse path through PatchName, the same rule the
                // import uses.
                name = PatchName(name);
                this._AlreadyImportedNames.Remove(oldName);
                this._SpIdByNodeId.Remove(oldId);
                this._AlreadyImportedNames.Add(name);
                // The indexer assigns rather than adds, so if the new node id was already mapped,
                // that entry now points to this row's ID.
                this._SpIdByNodeId[id] = (int)treeList1.FocusedNode.GetValue(this.tlcID.AbsoluteIndex);
                treeList1.FocusedNode.SetValue(this.tcNodeID.AbsoluteIndex, id);
                treeList1.FocusedNode.SetValue(this.tcName.AbsoluteIndex, name);
                treeList1.FocusedNode.SetValue(this.tcDirection.AbsoluteIndex, direction);
                treeList1.FocusedNode.SetValue(this.tcDataType.AbsoluteIndex, GetDataTypeStringValue(t));
            }
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectNodeAndImportSubnodes();
        }

        /// <summary>
        /// Lets the user pick a start node in the custom browser, then imports every supported
        /// Variable below it. A wait form is shown, and the imported and skipped counts update as
        /// the walk goes.
        /// </summary>
        private void SelectNodeAndImportSubnodes()
        {
            UANodeElement node = new UANodeElement();

            if (this.CustomBrowser == null)
            {
                // The browser is created only once; later imports reuse it with the connection,
                // client and descriptor it was built with.
                this.CustomBrowser = new OpcUaNodeBrowserForm(this._ServerConnection, node, true, this._EasyUAClient, this._epDesc);
            }

            if (this.CustomBrowser.ShowDialog() == DialogResult.OK)
            {
                // Shown before the walk starts and closed below only if still visible. The empty
                // catch means an exception inside the try block still reaches that close.
                this.spm.ShowWaitForm();
                
                this.totalCountOnServer = this.CustomBrowser.ObjectCount;

                try
                {
                    // The counters restart for each import, but rows from earlier imports stay;
                    // _SpIdByNodeId makes those nodes silent skips.
                    this.importedObjects = 0;
                    this.skippedObjects = 0;

                    // BeginInvoke queues the label updates on this form's message loop. Because
                    // the walk runs on the UI thread, they run when messages are pumped, for
                    // example by Application.DoEvents inside the walk.
                    this.BeginInvoke(new Action(() =>
                    {
                        this.labelControl_ImportedCount.Text = this.importedObjects.ToString();
                        this.labelControl_SkippedCount.Text = this.skippedObjects.ToString();
                    }));

                    // _SelectedNodeInfo is null when the browser returned OK without a chosen
                    // node; only an error is shown then.
                    if (CustomBrowser._SelectedNodeInfo != null)
                    {
                        // Starts at the chosen element; a null element would make the walk browse
                        // from the server's root.
                        GetAllChildsForNodeRecursive(CustomBrowser._SelectedNodeInfo.uaElement);
                    }
                    else
                    {
                        MsgBoxes.Error("No Node selected.");
                    }
                }
                catch
                {
                }

                if (this.spm.IsSplashFormVisible)
                {
                    this.spm.CloseWaitForm();
                }
            }
        }



        /// <summary>
        /// Imports depth-first below baseNode, or from the root when baseNode is null. A Variable
        /// baseNode is first tried as a row: success or an error ends that branch. A silent refusal
        /// (already present, or an unsupported or structured type) falls through, so the node's own
        /// children are browsed. Child Variables are handled before child Objects. Each child's
        /// browse path is extended from the parent's path, so names carry the full path.
        /// _CancelRequested stops the walk at each node and at each child.
        /// </summary>
        private void GetAllChildsForNodeRecursive(UANodeElement baseNode)
        {
            if (this._CancelRequested) { return; }
            UABrowsePath path = new UABrowsePath();
            if (baseNode != null)
            {
                // Captures the parent's full path. Children carry only a path relative to this
                // node, and the loops below prepend it.
                path = baseNode.BrowsePath;
                if (baseNode.NodeClass == UANodeClass.Variable)
                {
                    bool success, wasError;
                    success = AddNodeToChannelList(baseNode, out wasError, false);

                    if (success)
                    {
                        this.importedObjects++;
                        this.BeginInvoke(new Action(() =>
                        {
                            this.labelControl_ImportedCount.Text = this.importedObjects.ToString();
                        }));

                        // Once a Variable becomes a row, its children are not browsed.
                        return;
                    }
                    else if (wasError)
                    {
                        this.skippedObjects++;

                        this.BeginInvoke(new Action(() =>
                        {
                            this.labelControl_SkippedCount.Text = this.skippedObjects.ToString();
                        }));

                        return;
                    }
                }
            
            }
            UANodeElementCollection organizedDataValues = new UANodeElementCollection();
            UANodeElementCollection subDataValues = new UANodeElementCollection();
            UANodeElementCollection organizedDataNodes = new UANodeElementCollection();
            try
            {
                if (baseNode == null)
                {
                    // Without a base node, the browse starts at the server's default root.
                    organizedDataNodes = _EasyUAClient.BrowseDataNodes(_epDesc);
                }
                else 
                {
                    
                    organizedDataNodes = _EasyUAClient.BrowseDataNodes(_epDesc, baseNode.NodeId);
                }
                // Only Variable and Object children are kept; other node classes are ignored.
                foreach (UANodeElement dn in organizedDataNodes)
                {
                    if (dn.NodeClass == UANodeClass.Variable)
                    {
                        organizedDataValues.Add(dn);
                    }
                    else if (dn.NodeClass == OpcLabs.EasyOpc.UA.AddressSpace.UANodeClass.Object)
                    {
                        subDataValues.Add(dn);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed browse is only traced; any children gathered before the failure are
                // still processed below.
                if (baseNode == null)
                {
                    SimpleTrace.Error("OPC UA GetAllChildsForNodeRecursive BrowseDataNodes Exception processing root: " + ex.Message);
                }
                else
                {
                    SimpleTrace.Error(string.Format("OPC UA GetAllChildsForNodeRecursive BrowseDataNodes Exception processing object {0} ({1}) : ", baseNode.BrowseName, baseNode.NodeId.ExpandedText) + ex.Message);
               
                }
            }
            try 
            {
                bool knownProblems = false;
                foreach(UANodeElement dataValue in organizedDataValues)
                {
                    if (this._CancelRequested) { return; }
                    try
                    {
                        // Example: a parent path with elements A and B and a child path with
                        // element C give a path with elements A, B and C, from which the row name
                        // is built.
                        UABrowsePath subPath = new UABrowsePath(path);
                        subPath.AppendRelative(dataValue.BrowsePath.Elements);
                        dataValue.BrowsePath = subPath;

                        bool success, wasError;

                        // A false result without an error means the node was skipped silently, so
                        // it is recursed into below and its children get their own chance.
                        success = AddNodeToChannelList(dataValue, out wasError, false);

                        if (success)
                        {
                            this.importedObjects++;
                            this.BeginInvoke(new Action(() =>
                            {
                                this.labelControl_ImportedCount.Text = importedObjects.ToString();
                            }));
                        }
                        else if (wasError)
                        {
                            this.skippedObjects++;
                            this.BeginInvoke(new Action(() =>
                            {
                                this.labelControl_SkippedCount.Text = skippedObjects.ToString();
                            }));
                        }
                        else
                        {
                            GetAllChildsForNodeRecursive(dataValue);
                        }
                        // The progress label shows the sum of imported and skipped nodes so far.
                        this.BeginInvoke(new Action(() =>
                        {
                            int temp = this.skippedObjects + this.importedObjects;
                            this.labelControl_Progress.Text = temp.ToString();
                        }));

                        // Pumps pending messages so the queued label updates paint, and so a
                        // Cancel click can set _CancelRequested during a long walk.
                        Application.DoEvents();

                        // A skipped child is traced here and remembered, so one summary line is
                        // written for this parent after the loop.
                        if (wasError)
                        {
                            SimpleTrace.Error( string.Format("OPC UA GetAllChildsForNodeRecursive dataVariables-loop Error adding object {0} ({1}).", dataValue.BrowseName, dataValue.NodeId.ExpandedText) );
                            knownProblems = true;
                        }
                    }
                    catch (Exception ex) 
                    {
                        SimpleTrace.Error(string.Format("OPC UA GetAllChildsForNodeRecursive dataVariables-loop Exception processing object {0} ({1}) : ", dataValue.BrowseName, dataValue.NodeId.ExpandedText) + ex.Message);
                    }
                }
                if (knownProblems)
                {
                    SimpleTrace.Error( string.Format("There was at least one problem importing the sub-objects of node {0} ({1})", baseNode.BrowseName, baseNode.NodeId.ExpandedText) );
                }
            }
            catch (Exception ex) 
            {
                // An unexpected failure of the whole loop becomes a trace and a message box about
                // the OPC SDK.
                SimpleTrace.Error("OPC UA GetAllChildsForNodeRecursive BrowseDataVariables() Exception: " + ex.Message);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }


            try
            {
                // Object children are walked only after all Variable children of this node have
                // been handled.
                foreach(UANodeElement dataValue in subDataValues)
                {
                    if (this._CancelRequested) { return; }
                    try
                    {
                        UABrowsePath subPath = new UABrowsePath(path);
                        subPath.AppendRelative(dataValue.BrowsePath.Elements);
                        dataValue.BrowsePath = subPath;

                        GetAllChildsForNodeRecursive(dataValue);
                    }
                    catch (Exception ex) 
                    {
                        SimpleTrace.Error(string.Format("OPC UA GetAllChildsForNodeRecursive objects-loop Exception processing object {0} ({1}) : ", dataValue.NodeId.ExpandedText, dataValue.BrowseName) + ex.Message);
                    }
                }
            }
            catch (Exception ex) 
            {
                SimpleTrace.Error("OPC UA GetAllChildsForNodeRecursive BrowseObjects() Exception: " + ex.Message);
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }
        }


        /// <summary>
        /// Appends one row for a Variable node. The node is refused if it is already present, if
        /// its data type cannot be read or is Other or structured, or if its direction cannot be
        /// read or is Unknown. Returns true only when a row was added. wasError is true for read
        /// failures, an exception or a name clash, and false for silent refusals.
        /// </summary>
        private bool AddNodeToChannelList(UANodeElement element, out bool wasError, bool showErrors = true)
        {
            bool added = false;
            wasError = false;
            // The lookup by expanded node id text makes re-imports skip existing rows without any
            // server reads.
            if (this._SpIdByNodeId.ContainsKey(element.NodeId.ExpandedText))
            {
                // Already added before.
                return false;
            }
            try
            {
                OpcUaNodeDataTypes dataType;
                long dataTypeAsLong;
                // showErrors controls message boxes only for the data type read; the direction
                // read below always passes true.
                dataType = this.GetDataType(element, out dataTypeAsLong, out wasError, showErrors);
                if (wasError)
                {
                    SimpleTrace.Error(string.Format("Error reading datatype of object {0} ({1}). Ignoring object.", element.BrowseName, element.NodeId.ExpandedText));
                }
                else if (dataType == OpcUaNodeDataTypes.Other)
                {
                    SimpleTrace.Error(string.Format("Unsupported data type for object {0} ({1}) (data type number is {2}). Ignoring object.", element.BrowseName, element.NodeId.ExpandedText, dataTypeAsLong));
                }
                else if (dataType == OpcUaNodeDataTypes.DataValue)
                {
                    SimpleTrace.Error(string.Format("Do not directly add structured object {0} ({1}) (data type number is {2}). Ignoring object.", element.BrowseName, element.NodeId.ExpandedText, dataTypeAsLong));
                }
                else
                {
                    OpcNodeDataDirection opcAccessmode = GetDirection(element, out wasError, true);
                    if (wasError)
                    {
                        SimpleTrace.Error(string.Format("Error reading direction (access mode) of object {0} ({1}). Ignoring object.", element.BrowseName, element.NodeId.ExpandedText));
                    }
                    else if (opcAccessmode == OpcNodeDataDirection.Unknown)
                    {
                        SimpleTrace.Error(string.Format("Unknown direction (access mode) for object {0} ({1}). Ignoring object.", element.BrowseName, element.NodeId.ExpandedText));
                    }
                    else
                    {
                        string name = this.GenerateChannelNameByBrowsePath(element.BrowsePath);
                        name = PatchName(name);
                        // A name already present gets the node identifier appended in parentheses;
                        // if that name is also taken, the node is refused below with wasError set.
                        if (this._AlreadyImportedNames.Contains(name))
                        {
                            name = string.Format("{0} ({1})", name, element.NodeId.Identifier);
                            // Example: if "Plant.Temp" is taken and the identifier is
                            // "Line1/Temp", the format gives "Plant.Temp (Line1/Temp)". Every '/'
                            // is escaped to "&/", and PatchName restores them, so these slashes
                            // survive instead of becoming dots.
                            name = name.Replace("/", "&/"); // preserve the '/'
                            name = PatchName(name);
                        }

                        string id = element.NodeId.ExpandedText;

                        string deadbandType = GetOpcNodeDeadbandTypeEnumValue(UADeadbandType.None);
                        double deadbandValue = 0.0;
                        string dataChangeTrigger = GetOpcNodeDataChangeTriggerTypeEnumValue(UADataChangeTrigger.StatusValue);
                        string opcAccessmodeString = GetOpcNodeDataDirectionEnumValue(opcAccessmode);
                        string dataTypeString = GetDataTypeStringValue(dataType);
                        bool bitCoded = false;
                        int maxSamplingInterval = 1000;
                        // The node id is already known to be absent from _SpIdByNodeId, so the ID
                        // comes from _NextEntryID. The counter advances even when the name check
                        // below then refuses the row, so IDs can have gaps.
                        int idx = _NextEntryID;

                        if (this._SpIdByNodeId.ContainsKey(id))
                        {
                            idx = this._SpIdByNodeId[id];
                        }
                        else
                        {
                            this._NextEntryID += 1;
                        }

                        if (!this._AlreadyImportedNames.Contains(name))
                        {
                            this._AlreadyImportedNames.Add(name);
                            this._SpIdByNodeId.Add(element.NodeId.ExpandedText, idx);

                            // Values follow the column order and are added at root level. A new
                            // row starts with deadband None and 0.0, trigger StatusValue, max
                            // sampling interval 1000, bit access off, in-use false, a new
                            // SharedPropertyID and the chosen ID.
                            TreeListNode newNode = treeList1.AppendNode(new object[] { 
                                        name, 
                                        id,
                                        deadbandType,
                                        deadbandValue, 
                                        dataChangeTrigger,
                                        maxSamplingInterval,
                                        dataTypeString,
                                        opcAccessmodeString,
                                        bitCoded,
                                        false,
                                        new SharedPropertyID(),
                                       idx}, null);

                            treeList1.FocusedNode = newNode;
                            this._Modified = true;
                            added = true;
                        }
                        else
                        {
                            // The patched name is still taken, so the node is refused, and the
                            // recursive caller counts it as skipped.
                            wasError = true;
                            SimpleTrace.Error(string.Format("There is already an object with the exact name {0}. Object is {1} ({2}). Ignoring object.", name, element.BrowseName, element.NodeId.ExpandedText));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as a skip for the caller; the trace records only the node's
                // names, not the exception message.
                wasError = true;
                SimpleTrace.Error(string.Format("Exception importing object {0} ({1})", element.BrowseName, element.NodeId.ExpandedText));
            }
            return added;
        }

        /// <summary>
        /// Removes every row and empties both lookup indexes. _NextEntryID is kept, so rows added
        /// afterwards continue numbering after the earlier highest ID.
        /// </summary>
        private void barButtonItem_ClearAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            treeList1.ClearNodes();
            this._AlreadyImportedNames.Clear();
            this._SpIdByNodeId.Clear();
        }

        /// <summary>
        /// Applies a text replacement from RenameForm to each channel's name, node id text, or
        /// both. It converts the tree to a list, edits the list and reloads the tree.
        /// </summary>
        private void barButtonItem_Rename_ItemClick(object sender, ItemClickEventArgs e)
        {
            RenameForm rf = new RenameForm();
            if (rf.ShowDialog() == DialogResult.OK)
            {
                OpcUaClientNodeList sel = new OpcUaClientNodeList();
                // The round trip drops rows whose direction is Unknown and re-sorts the remaining
                // rows with CompareStringsWithDigits.
                TreeListToOpcUaClientChannelList(this.treeList1.Nodes, sel);
                foreach (OpcUaClientNode ouc in sel.Values)
                {
                    if (rf.IncludeName)
                    {
                        // string.Replace is ordinal and case-sensitive and changes every
                        // occurrence; for example, Old "PLC1" and New "PLC2" turn "PLC1.Temp.PLC1"
                        // into "PLC2.Temp.PLC2".
                        ouc.Name = ouc.Name.Replace(rf.Old, rf.New);
                    }
                    if (rf.IncludeId)
                    {
                        ouc.ExpandedNodeIdString = ouc.ExpandedNodeIdString.Replace(rf.Old, rf.New);
                    }
                }
                OpcUaClientChannelListToTreeList(sel, this.treeList1);
            }
        }

        private void barButtonItem_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        private void barButtonItem_Import_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Writes the tree's channels to an XML file chosen by the user, using XmlSerializer for
        /// the list's runtime type.
        /// </summary>
        private void Export()
        {
            SaveFileDialog exportDialog = new SaveFileDialog();

            exportDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            exportDialog.DefaultExt = "xml";

            if (exportDialog.ShowDialog() == DialogResult.OK)
            {
                // The list is built straight from the tree, so rows with an Unknown direction are
                // left out. ServerEndpoint and UnallowedNames are not set here, as they are in the
                // EditValue getter.
                OpcUaClientNodeList selections = new OpcUaClientNodeList();
                TreeListToOpcUaClientChannelList(this.treeList1.Nodes, selections);

                System.IO.TextWriter textWriter = null;
                try
                {
                    textWriter = new System.IO.StreamWriter(exportDialog.FileName);
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(selections.GetType());
                    serializer.Serialize(textWriter, selections);
                }
                catch (Exception e)
                {
                    // Serialization errors are shown in full and traced; the finally block closes
                    // the writer either way.
                    MsgBoxes.Error(e.ToString());
                    SimpleTrace.Error("OPC UA Channel Editor: Error exporting channels/events."+e.ToString());
                }
                finally
                {
                    if (textWriter != null)
                    {
                        textWriter.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads a list from an XML file of the kind Export writes and replaces the tree and both
        /// lookup indexes with it.
        /// </summary>
        private void Import()
        {
            System.IO.TextReader textReader = null;

            OpenFileDialog OpenDialog = new OpenFileDialog();

            OpcUaClientNodeList selections = new OpcUaClientNodeList();

            OpenDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            OpenDialog.DefaultExt = "xml";

            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textReader = new System.IO.StreamReader(OpenDialog.FileName);
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(selections.GetType());
                    System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
                    // DTD processing is prohibited and XmlResolver is null, so the reader rejects
                    // a DOCTYPE and resolves no external resources.
                    readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(textReader, readerSettings))
                    {
                        selections = (OpcUaClientNodeList)serializer.Deserialize(xmlReader);
                    }
                    // Only the file's channels reach the tree; its ServerEndpoint and
                    // UnallowedNames are not applied.
                    this.OpcUaClientChannelListToTreeList(selections, this.treeList1);
                    // The indexes are rebuilt from the file's channels, so later imports and
                    // deletes match the new rows; a duplicate node id keeps the first ID.
                    this._AlreadyImportedNames.Clear();
                    this._SpIdByNodeId.Clear();
                    foreach (OpcUaClientNode c in selections.Values)
                    {
                        this._AlreadyImportedNames.Add(c.Name);
                        if (!this._SpIdByNodeId.ContainsKey(c.ExpandedNodeIdString))
                        {
                            this._SpIdByNodeId.Add(c.ExpandedNodeIdString, c.ID);
                        }
                        // _NextEntryID only rises. Example: with the counter at 5, file IDs 2 and
                        // 9 make it 10, while file IDs 1 and 3 leave it at 5.
                        if (c.ID >= this._NextEntryID) { this._NextEntryID = c.ID + 1; }
                    }
                }
                catch (Exception e)
                {
                    // Errors are traced only, with no message box. A failure while reading or
                    // parsing the file happens before the tree is refilled, so the current rows
                    // stay as they were.
                    SimpleTrace.Error("OPC UA Channel Editor - Error importing channels: " + e.Message);
                }
                finally
                {
                    if (textReader != null)
                    {
                        textReader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// An edit in one of the grid's cell editors commits the cell and marks the list changed.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            // PostEditor writes the editor's value into the cell at once, so EditValue, Export and
            // Rename see the new value even while the cell still has focus.
            treeList1.PostEditor();
            _Modified = true;
        }
    }
} // eof namespace
