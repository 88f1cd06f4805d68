/*
 * Edits a tree of SNMP MIB nodes in a DevExpress TreeList dialog and converts between that tree
 * and an SnmpMibNodeList. Setting EditValue copies the incoming nodes into _EntryList, moves
 * _NextEntryID past the highest key and rebuilds the tree through FillList, which appends each
 * node after its parent. The add, delete and editor handlers change the tree directly and keep
 * object ids, sub ids and names consistent. Reading EditValue walks the tree back into a new list
 * and attaches MIB text generated for the current SNMP version. Import and export move the list
 * through XML files, and the MIB export writes the generated text to a chosen file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Snmp;
using Sydefen.Editors.Common;
using Sydefen.Editors.Properties;
using Sydefen.Editors.SnmpCommon;
using Sydefen.Resources;
using Sydefen.Utils;

namespace Sydefen.Editors.SnmpMibAgent
{
    /// <summary>
    /// The edited data lives only in treeList1's cells. Every AppendNode call passes a ten-value
    /// array whose positions must match the column order set in InitializeComponent: name, object
    /// id, sub id, data type, description, parent id, FQN, in-use flag, SPID and ID.
    /// </summary>
    public class SnmpAgentMibNodesEditorForm : XtraForm
    {
        #region Member
        DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Next unique node ID to hand out. The EditValue setter sets it to the highest loaded key
        /// plus one, Import raises it past every imported ID, and each appended node takes the
        /// current value and then increments it.
        /// </summary>
        private int _NextEntryID;
        DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectSubID;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private IContainer components;
        /// <summary>
        /// Selects the MIB dialect. V1 uses the v1 exporter and V1 keywords; V2c and V3 use the v2
        /// exporter. It also decides whether the module-identity data type is offered.
        /// </summary>
        private SnmpVersion _Version;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcObjektID;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditName;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbNodeType;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditObjectId;
        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditObjectSubId;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbDataType;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcFqn;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDescription;
        DevExpress.XtraBars.BarManager barManager1;
        DevExpress.XtraBars.Bar bar1;
        DevExpress.XtraBars.BarButtonItem bbAdd;
        DevExpress.XtraBars.BarButtonItem bbAddSubItem;
        DevExpress.XtraBars.BarButtonItem bbDelete;
        DevExpress.XtraBars.BarButtonItem bbImport;
        DevExpress.XtraBars.BarButtonItem bbExport;
        DevExpress.XtraBars.BarButtonItem bbHelp;
        DevExpress.XtraBars.BarDockControl barDockControlTop;
        DevExpress.XtraBars.BarDockControl barDockControlBottom;
        DevExpress.XtraBars.BarDockControl barDockControlLeft;
        DevExpress.XtraBars.BarDockControl barDockControlRight;
        DevExpress.XtraBars.BarButtonItem barButtonItem1;
        DevExpress.XtraBars.BarButtonItem bbItemDown;
        DevExpress.XtraBars.BarButtonItem bbItemUp;
        DevExpress.XtraBars.BarButtonItem barButtonItem2;
        DevExpress.XtraBars.Bar bar2;
        DevExpress.XtraTreeList.TreeList treeList1;
        DevExpress.XtraEditors.SimpleButton btnOkay;
        DevExpress.XtraEditors.SimpleButton btnCancel;
        DevExpress.XtraBars.BarButtonItem barButtonItem6;
        DevExpress.XtraBars.BarButtonItem barButtonItem7;

        /// <summary>
        /// Names passed in through EditValue and handed back on read. They are also given to
        /// EditorUtils.GenerateChannelName when a root node is named.
        /// </summary>
        StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Set to true only by the delete handler and read only by the cancel handler, so other
        /// edits do not trigger the discard prompt.
        /// </summary>
        private bool _Modified;
        /// <summary>
        /// Snapshot of the nodes last assigned through EditValue. Edits in the tree never update
        /// it. Import compares against it to find in-use nodes and to reuse their SPIDs by name.
        /// </summary>
        SnmpMibNodeList _EntryList = new SnmpMibNodeList();
        /// <summary>
        /// Module identity taken from the assigned value and returned unchanged. Its fields fill
        /// the MODULE-IDENTITY block in the generated MIB text.
        /// </summary>
        MibModuleIdentity _Identity = new MibModuleIdentity();

        #endregion

        public SnmpAgentMibNodesEditorForm()
        {
            InitializeComponent();

            // These resource strings are both what the data-type combo shows and what
            // GetSnmpValueTypeEnum(string) maps back to an enum, so each entry must equal a string
            // that the mapping compares against. The module-identity entry is added later, in the
            // EditValue setter.
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT64);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE);
            repItemCmbDataType.Items.Add(InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL);

        }

        /// <summary>
        /// The caller assigns the node list before showing the form and reads a new list back
        /// afterwards. Reading rebuilds the list from the tree each time and does not use
        /// _EntryList.
        /// </summary>
        public SnmpMibNodeList EditValue
        {
            get
            {
                // A fresh list per read, so repeated reads never add to a list returned earlier.
                SnmpMibNodeList retVal = new SnmpMibNodeList();

                retVal.Identity = _Identity;
                retVal.Version = _Version;

                //We can't use FlattenBreath(), since breath & depth first have different splitter values and
                //we need them to setup the object id. Instead we need to pass down the level
                TreeListToSnmpMibChannelList(treeList1.Nodes, retVal);

                // The generated MIB is stored under the key "internalGenerated" with doNotSave set
                // to true, so no save dialog appears. A version other than V1, V2c or V3 gets no
                // generated MIB entry.
                if (_Version == SnmpVersion.V1)
                {
                    retVal.Mibs.Add(
                        "internalGenerated",
                        ExportMibv1(retVal, true, "internal_mib", true));
                }
                else if (_Version == SnmpVersion.V2c || _Version == SnmpVersion.V3)
                {
                    retVal.Mibs.Add(
                        "internalGenerated",
                        ExportMibv2(retVal, true, "internal_mib", true));
                }


                // The names are placed in a new StringList, so later changes to the returned list
                // do not change _UnallowedNames' list object.
                retVal.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                    retVal.UnallowedNames.AddRange(_UnallowedNames);

                return retVal;
            }
            set
            {
                // A null assignment is ignored, and the form keeps its current tree and settings.
                if (value != null)
                {
                    _Identity = value.Identity;
                    _Version = value.Version;

                    // Only V2c and V3 trees can select the module-identity type. It is appended to
                    // the combo here because the version is known only at assignment.
                    if (_Version != SnmpVersion.V1)
                    {
                        repItemCmbDataType.Items.Add(
                            InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_MODULE_IDENTITY);
                    }

                    _EntryList.Clear();
                    // Every key must parse as an integer. Convert.ToInt32 throws on a non-numeric
                    // key, and the exception leaves the setter with the list partly copied.
                    // Example: keys "3", "7" and "5" raise _NextEntryID to 7, and the following
                    // increment makes it 8.
                    foreach (String key in value.Keys)
                    {
                        _EntryList.Add(key, value[key]);

                        //To recreate we need to know the highest id that was used
                        int iVal = Convert.ToInt32(key);

                        if (iVal > _NextEntryID)
                        {
                            _NextEntryID = iVal;
                        }
                    }

                    //Prepare id, so that we won't use a already given one
                    _NextEntryID++;

                    //Visualize existing value info
                    SnmpNodeToTreeList(_EntryList, treeList1);

                    // Cleared and refilled on each assignment, so names from an earlier value do
                    // not carry over.
                    _UnallowedNames.Clear();

                    if (value.UnallowedNames != null)
                        _UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        #region Window/Control

        /// <summary>
        /// Designer layout code. The order of the columns passed to Columns.AddRange sets the
        /// AbsoluteIndex values that every GetValue/SetValue call and every AppendNode array
        /// depends on. The same method wires the validation and change handlers that enforce the
        /// naming and object-id rules.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpAgentMibNodesEditorForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcObjektID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditObjectId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcObjectSubID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditObjectSubId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemCmbDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditDescription = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemCmbNodeType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFqn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbAddSubItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bbImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbExport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.bbHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemDown = new DevExpress.XtraBars.BarButtonItem();
            this.bbItemUp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditObjectId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectSubId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbNodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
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
            this.tcObjektID,
            this.tcObjectSubID,
            this.tcDataType,
            this.tcDescription,
            this.tcParentId,
            this.tcFqn,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTextEditName,
            this.repItemCmbNodeType,
            this.repItemTextEditObjectId,
            this.repItemSpinEditObjectSubId,
            this.repItemCmbDataType,
            this.repositoryItemTextEditDescription});
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditName
            // 
            resources.ApplyResources(this.repItemTextEditName, "repItemTextEditName");
            this.repItemTextEditName.Name = "repItemTextEditName";
            this.repItemTextEditName.EditValueChanged += new System.EventHandler(this.repItemTextEditName_EditValueChanged);
            this.repItemTextEditName.EditValueChanging += new ChangingEventHandler(repItemTextEditName_EditValueChanging);
            this.repItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
            // 
            // tcObjektID
            // 
            resources.ApplyResources(this.tcObjektID, "tcObjektID");
            this.tcObjektID.ColumnEdit = this.repItemTextEditObjectId;
            this.tcObjektID.FieldName = "ObjectID";
            this.tcObjektID.Name = "tcObjektID";
            // 
            // repItemTextEditObjectId
            // 
            resources.ApplyResources(this.repItemTextEditObjectId, "repItemTextEditObjectId");
            this.repItemTextEditObjectId.Name = "repItemTextEditObjectId";
            this.repItemTextEditObjectId.EditValueChanging += new ChangingEventHandler(this.repItemTextEditObjectId_EditValueChanging);
            // 
            // tcObjectSubID
            // 
            resources.ApplyResources(this.tcObjectSubID, "tcObjectSubID");
            this.tcObjectSubID.ColumnEdit = this.repItemSpinEditObjectSubId;
            this.tcObjectSubID.FieldName = "Object Sub ID";
            this.tcObjectSubID.Name = "tcObjectSubID";
            this.tcObjectSubID.OptionsColumn.AllowMove = false;
            this.tcObjectSubID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcObjectSubID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemSpinEditObjectSubId
            // 
            resources.ApplyResources(this.repItemSpinEditObjectSubId, "repItemSpinEditObjectSubId");
            this.repItemSpinEditObjectSubId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditObjectSubId.Name = "repItemSpinEditObjectSubId";
            this.repItemSpinEditObjectSubId.EditValueChanged += new System.EventHandler(this.repItemSpinEditObjectSubId_EditValueChanged_1);
            this.repItemSpinEditObjectSubId.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditObjectSubId_Validating);
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repItemCmbDataType;
            this.tcDataType.FieldName = "DataType";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemCmbDataType
            // 
            resources.ApplyResources(this.repItemCmbDataType, "repItemCmbDataType");
            this.repItemCmbDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbDataType.Buttons"))))});
            this.repItemCmbDataType.Name = "repItemCmbDataType";
            this.repItemCmbDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemCmbDataType.ValidateOnEnterKey = true;
            // 
            // tcDescription
            // 
            resources.ApplyResources(this.tcDescription, "tcDescription");
            this.tcDescription.ColumnEdit = this.repositoryItemTextEditDescription;
            this.tcDescription.FieldName = "Description";
            this.tcDescription.Name = "tcDescription";
            // 
            // repositoryItemTextEditDescription
            // 
            resources.ApplyResources(this.repositoryItemTextEditDescription, "repositoryItemTextEditDescription");
            this.repositoryItemTextEditDescription.Name = "repositoryItemTextEditDescription";
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.ColumnEdit = this.repItemCmbNodeType;
            this.tcParentId.FieldName = "ChannelType";
            this.tcParentId.Name = "tcParentId";
            this.tcParentId.OptionsColumn.AllowEdit = false;
            this.tcParentId.OptionsColumn.AllowMove = false;
            this.tcParentId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcParentId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemCmbNodeType
            // 
            resources.ApplyResources(this.repItemCmbNodeType, "repItemCmbNodeType");
            this.repItemCmbNodeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbNodeType.Buttons"))))});
            this.repItemCmbNodeType.Name = "repItemCmbNodeType";
            // 
            // tcFqn
            // 
            resources.ApplyResources(this.tcFqn, "tcFqn");
            this.tcFqn.FieldName = "FQN";
            this.tcFqn.Name = "tcFqn";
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
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            this.bbAddSubItem,
            this.bbDelete,
            this.bbAdd,
            this.bbImport,
            this.bbHelp,
            this.bbExport,
            this.barButtonItem1,
            this.bbItemDown,
            this.bbItemUp,
            this.barButtonItem2});
            this.barManager1.MaxItemId = 10;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAddSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbHelp)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bbAdd
            // 
            resources.ApplyResources(this.bbAdd, "bbAdd");
            this.bbAdd.Id = 2;
            this.bbAdd.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbAdd.ImageOptions.Image")));
            this.bbAdd.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbAdd.ImageOptions.ImageIndex")));
            this.bbAdd.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbAdd.ImageOptions.LargeImageIndex")));
            this.bbAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbAdd.ImageOptions.SvgImage")));
            this.bbAdd.Name = "bbAdd";
            this.bbAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAdd_ItemClick_1);
            // 
            // bbAddSubItem
            // 
            resources.ApplyResources(this.bbAddSubItem, "bbAddSubItem");
            this.bbAddSubItem.Id = 0;
            this.bbAddSubItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbAddSubItem.ImageOptions.Image")));
            this.bbAddSubItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbAddSubItem.ImageOptions.ImageIndex")));
            this.bbAddSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbAddSubItem.ImageOptions.LargeImageIndex")));
            this.bbAddSubItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbAddSubItem.ImageOptions.SvgImage")));
            this.bbAddSubItem.Name = "bbAddSubItem";
            this.bbAddSubItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAddSubItem_ItemClick);
            // 
            // bbDelete
            // 
            resources.ApplyResources(this.bbDelete, "bbDelete");
            this.bbDelete.Id = 1;
            this.bbDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbDelete.ImageOptions.Image")));
            this.bbDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbDelete.ImageOptions.ImageIndex")));
            this.bbDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbDelete.ImageOptions.LargeImageIndex")));
            this.bbDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbDelete.ImageOptions.SvgImage")));
            this.bbDelete.Name = "bbDelete";
            this.bbDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbDelete_ItemClick);
            // 
            // bbImport
            // 
            resources.ApplyResources(this.bbImport, "bbImport");
            this.bbImport.Id = 3;
            this.bbImport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbImport.ImageOptions.Image")));
            this.bbImport.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbImport.ImageOptions.ImageIndex")));
            this.bbImport.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbImport.ImageOptions.LargeImageIndex")));
            this.bbImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbImport.ImageOptions.SvgImage")));
            this.bbImport.Name = "bbImport";
            this.bbImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbImport_ItemClick);
            // 
            // bbExport
            // 
            resources.ApplyResources(this.bbExport, "bbExport");
            this.bbExport.Id = 5;
            this.bbExport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbExport.ImageOptions.Image")));
            this.bbExport.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbExport.ImageOptions.ImageIndex")));
            this.bbExport.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbExport.ImageOptions.LargeImageIndex")));
            this.bbExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbExport.ImageOptions.SvgImage")));
            this.bbExport.Name = "bbExport";
            this.bbExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbExport_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 9;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbExportMIB_ItemClick);
            // 
            // bbHelp
            // 
            resources.ApplyResources(this.bbHelp, "bbHelp");
            this.bbHelp.Id = 4;
            this.bbHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbHelp.ImageOptions.Image")));
            this.bbHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbHelp.ImageOptions.ImageIndex")));
            this.bbHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbHelp.ImageOptions.LargeImageIndex")));
            this.bbHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbHelp.ImageOptions.SvgImage")));
            this.bbHelp.Name = "bbHelp";
            this.bbHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // bbItemDown
            // 
            resources.ApplyResources(this.bbItemDown, "bbItemDown");
            this.bbItemDown.Id = 7;
            this.bbItemDown.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbDown_Glyph;
            this.bbItemDown.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbItemDown.ImageOptions.ImageIndex")));
            this.bbItemDown.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbItemDown.ImageOptions.LargeImageIndex")));
            this.bbItemDown.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbItemDown.ImageOptions.SvgImage")));
            this.bbItemDown.Name = "bbItemDown";
            // 
            // bbItemUp
            // 
            resources.ApplyResources(this.bbItemUp, "bbItemUp");
            this.bbItemUp.Id = 8;
            this.bbItemUp.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbUp_Glyph;
            this.bbItemUp.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbItemUp.ImageOptions.ImageIndex")));
            this.bbItemUp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbItemUp.ImageOptions.LargeImageIndex")));
            this.bbItemUp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbItemUp.ImageOptions.SvgImage")));
            this.bbItemUp.Name = "bbItemUp";
            // 
            // barButtonItem6
            // 
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 2;
            this.barButtonItem6.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem6.ImageOptions.Image")));
            this.barButtonItem6.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem6.ImageOptions.ImageIndex")));
            this.barButtonItem6.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem6.ImageOptions.LargeImageIndex")));
            this.barButtonItem6.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem6.ImageOptions.SvgImage")));
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barButtonItem7
            // 
            resources.ApplyResources(this.barButtonItem7, "barButtonItem7");
            this.barButtonItem7.Id = 2;
            this.barButtonItem7.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem7.ImageOptions.Image")));
            this.barButtonItem7.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem7.ImageOptions.ImageIndex")));
            this.barButtonItem7.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem7.ImageOptions.LargeImageIndex")));
            this.barButtonItem7.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem7.ImageOptions.SvgImage")));
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // SnmpAgentMibNodesEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "SnmpAgentMibNodesEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditObjectId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectSubId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbNodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Normalizes a name as it is typed. The text is lowercased, spaces and hyphens become
        /// underscores, and umlauts and ß are spelled out. Any other character outside the allowed
        /// set cancels the keystroke. Example: "Temp Sensor-1" becomes "temp_sensor_1", "Öl"
        /// becomes "oel", and typing "a.b" is rejected because of the dot.
        /// </summary>
        private void repItemTextEditName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            //repository item changed
            DevExpress.XtraEditors.TextEdit repEdit = (DevExpress.XtraEditors.TextEdit)sender;
            string val = (string)e.NewValue;
            val = val.ToLower();
            val = val.Replace(" ", "_");
            val = val.Replace("-", "_");
            val = val.Replace("ü", "ue");
            val = val.Replace("ä", "ae");
            val = val.Replace("ö", "oe");
            val = val.Replace("ß", "ss");

            // The negated class allows digits, lowercase letters, underscores and the caret, which
            // appears inside the brackets and so is treated as an allowed literal.
            Regex regex = new Regex(@"[^0-9a-z^_]");
            MatchCollection m = regex.Matches(val);

            // Rejection happens after the replacements, so only characters that could not be
            // transliterated cause a cancel.
            if (m.Count > 0)
            {
                e.Cancel = true;
            }
            else if (!val.Equals(e.NewValue))
            {
                // NewValue is rewritten only when normalization changed something. The editor then
                // shows the corrected text, and the EditValueChanged handler moves the caret to
                // its end.
                e.NewValue = val;
            }
        }

        /// <summary>
        /// Rejects the edit when two siblings of the focused node share a sub id. It reads the
        /// values already stored in the cells, including the focused node's own cell, and does not
        /// read the editor's pending text.
        /// </summary>
        private void repItemSpinEditObjectSubId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            TreeListNode parent = node.ParentNode;
            int subid = (int)node.GetValue(tcObjectSubID.AbsoluteIndex);

            TreeListNodes nodes;

            // Top-level nodes have no ParentNode, so they are compared against the tree's root
            // collection.
            if (parent == null)
            {
                //Root elements
                nodes = treeList1.Nodes;
            }
            else
            {
                nodes = parent.Nodes;
            }

            List<int> subids = new List<int>();

            foreach (TreeListNode node2 in nodes)
            {
                int subid2 = (int)node2.GetValue(tcObjectSubID.AbsoluteIndex);

                // Example: siblings with sub ids 1, 2 and 2 cancel validation when the second 2 is
                // reached.
                if (!subids.Contains(subid2))
                {
                    subids.Add(subid2);
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Only digits, dots and the caret pass the check. The test reads the editor's current Text
        /// rather than e.NewValue.
        /// </summary>
        private void repItemTextEditObjectId_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            TextEdit erep = (TextEdit)sender;
            Regex regex = new Regex(@"[^0-9^.]");
            MatchCollection m = regex.Matches(erep.Text);

            if (m.Count > 0)
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Object sub id got changed, so we need to recalculate our complete object id
        /// </summary>
        private void ObjectSubIdOfNodedChanged(TreeListNode node, int newSubId)
        {
            // Replaces the last dotted segment of the node's object id, then refreshes all
            // descendants. Example: "1.3.6.1.4.1.5.2" with new sub id 7 becomes "1.3.6.1.4.1.5.7".
            int iObjSub = newSubId;

            string oid = GetObjectId(node);
            string sNewNodeId = oid.Substring(0, oid.LastIndexOf(".")) + "." + iObjSub.ToString();

            node.SetValue(tcObjektID.AbsoluteIndex, sNewNodeId);
            node.SetValue(tcObjectSubID.AbsoluteIndex, newSubId);

            // Children embed their parent's object id as a prefix, so they are stale until they
            // are rewritten.
            UpdateObjectIdsOfSubnodes(node);
        }

        /// <summary>
        /// Recursive depth-first rewrite. Each child's object id becomes its parent's current
        /// object id, a dot and the child's own sub id. Example: parent "1.3.6.1.4.1.5.7" and child
        /// sub id 3 give "1.3.6.1.4.1.5.7.3", and that child's children are then rebuilt from the
        /// new value.
        /// </summary>
        private void UpdateObjectIdsOfSubnodes(TreeListNode baseNode)
        {
            for (int i = 0; i < baseNode.Nodes.Count; i++)
            {
                TreeListNode node = baseNode.Nodes[i];
                int objectSubId = Convert.ToInt32(node.GetValue(tcObjectSubID.AbsoluteIndex));
                string sNewNodeId = GetObjectId(baseNode) + "." + objectSubId.ToString();
                node.SetValue(tcObjektID.AbsoluteIndex, sNewNodeId);
                UpdateObjectIdsOfSubnodes(node);
            }
        }

        /// <summary>
        /// Recursion keeps the tree order, so a node's entry follows its parent's, unlike the
        /// breadth-first flattening used for names.
        /// </summary>
        public void TreeListToSnmpMibChannelList(TreeListNodes nodes, SnmpMibNodeList ssel)
        {
            AddTreenodeToNodeList(nodes, ssel);
        }

        /// <summary>
        /// Pre-order walk: each node is added under the string form of its ID, then its children
        /// are added. An exception for one node, including one thrown by ssel.Add, is only traced.
        /// That node's children are then skipped, but its later siblings are still processed.
        /// </summary>
        private void AddTreenodeToNodeList(TreeListNodes nodes, SnmpMibNodeList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                try
                {
                    SnmpMibNode channel = GetSnmpNodeFromTreeListNode(node);
                    ssel.Add(channel.ID.ToString(), channel);
                    AddTreenodeToNodeList(node.Nodes, ssel);
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                }
            }
        }


        /// <summary>
        /// Builds a node purely from the row's cells. The casts require the parent-id and ID cells
        /// to hold ints and the SPID cell to hold a SharedPropertyID, which the AppendNode arrays
        /// provide. A null name leaves the node's default name in place.
        /// </summary>
        private SnmpMibNode GetSnmpNodeFromTreeListNode(TreeListNode treeListNode)
        {
            SnmpMibNode retval = new SnmpMibNode();

            string name = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
            if (name != null)
            {
                retval.Name = name;
            }

            retval.ObjectId = (string)treeListNode.GetValue(tcObjektID.AbsoluteIndex);
            // Passing through Convert.ToInt32 turns whatever the spin editor stored (for example a
            // decimal 3) into the plain string "3".
            retval.ObjectSubId = Convert.ToInt32(treeListNode.GetValue(tcObjectSubID.AbsoluteIndex)).ToString();

            retval.ParentId = (int)treeListNode.GetValue(tcParentId.AbsoluteIndex);

            object fqnValue = treeListNode.GetValue(tcFqn.AbsoluteIndex);

            // Display text is mapped back to the enum, and any text that is not recognized becomes
            // Container.
            retval.Type = GetSnmpValueTypeEnum((string)treeListNode.GetValue(tcDataType.AbsoluteIndex));
            retval.Description = (string)treeListNode.GetValue(tcDescription.AbsoluteIndex);
            retval.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
            retval.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);

            // Access is always ReadWrite here, whatever the node had before it was loaded.
            retval.AccessType = Access.ReadWrite;

            return retval;
        }


        /// <summary>
        /// Enum-to-display mapping used when filling cells. A type without a case yields an empty
        /// string, which the reverse mapping turns into Container.
        /// </summary>
        private string GetSnmpValueTypeEnum(SnmpValueTypes type)
        {
            string sVal = string.Empty;

            switch (type)
            {
                case SnmpValueTypes.Bool:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL;
                    break;
                case SnmpValueTypes.Container:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER;
                    break;
                case SnmpValueTypes.Double:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE;
                    break;
                case SnmpValueTypes.Int32:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32;
                    break;
                case SnmpValueTypes.String:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING;
                    break;
                case SnmpValueTypes.Uint32:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32;
                    break;
                case SnmpValueTypes.Uint64:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT64;
                    break;
                case SnmpValueTypes.ModuleIdentity:
                    sVal = InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_MODULE_IDENTITY;
                    break;
                default:
                    break;
            }

            return sVal;
        }


        /// <summary>
        /// Reverse of the display mapping, using ordinal string equality. Container is both the
        /// explicit match and the fallback for null, empty or unknown text.
        /// </summary>
        private SnmpValueTypes GetSnmpValueTypeEnum(string sValue)
        {
            SnmpValueTypes retVal = SnmpValueTypes.Container;

            if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL)
            {
                retVal = SnmpValueTypes.Bool;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE)
            {
                retVal = SnmpValueTypes.Double;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32)
            {
                retVal = SnmpValueTypes.Int32;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING)
            {
                retVal = SnmpValueTypes.String;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32)
            {
                retVal = SnmpValueTypes.Uint32;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT64)
            {
                retVal = SnmpValueTypes.Uint64;
            }
            else if (sValue == InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_MODULE_IDENTITY)
            {
                retVal = SnmpValueTypes.ModuleIdentity;
            }

            return retVal;
        }



        /// <summary>
        /// Replaces the whole tree with the given list. The clear and fill run between
        /// BeginUnboundLoad and EndUnboundLoad so the control recalculates once, and every node is
        /// expanded afterwards. An exception is only traced.
        /// </summary>
        public void SnmpNodeToTreeList(SnmpMibNodeList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            try
            {
                TreeListNode treeNode = null;

                #region Optimization
                //http://documentation.devexpress.com/#WindowsForms/DevExpressXtraTreeListTreeList_BeginUnboundLoadtopic
                treeList1.SuspendLayout();
                treeList1.BeginUnboundLoad(); // it prevents unnecessary calculation and data sorting, filtering, and grouping. 
                #endregion
                treeList1.ClearNodes();
                // An empty list leaves the tree cleared.
                if (ssel.Count > 0)
                {
                    FillList(ssel);
                }
                #region Optimization
                treeList1.EndUnboundLoad();
                treeList1.ResumeLayout();
                treeList1.Refresh();
                #endregion
                treeList1.ExpandAll();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        bool thereWasAtLeastOneDoubledName;

        /// <summary>
        /// Despite its name, this holds the object ids of nodes already appended during the current
        /// fill. FillList uses it to skip a node that was appended earlier as some other node's
        /// ancestor.
        /// </summary>
        List<string> UniqueNamesOfAlreadyProcessedNodes = new List<string>();
        /// <summary>
        /// ID-to-node lookup used to find parents while the list is in arbitrary order. With
        /// duplicate IDs, the first node seen wins.
        /// </summary>
        Dictionary<Int32, SnmpMibNode> _NodesIndexKeyed = new Dictionary<Int32, SnmpMibNode>();
        /// <summary>
        /// IDs appended during the current fill, so a parent reached through several children is
        /// appended only once.
        /// </summary>
        List<int> IdsAlreadyAdded = new List<int>();
        List<string> _usedNames = new List<string>();

        /// <summary>
        /// Rebuilds the tree from a flat list whose order need not put parents first. The lookup
        /// tables are reset first so state from an earlier fill cannot suppress nodes.
        /// </summary>
        private void FillList(SnmpMibNodeList ssel)
        {
            _usedNames.Clear();
            thereWasAtLeastOneDoubledName = false;
            UniqueNamesOfAlreadyProcessedNodes = new List<string>();

            _NodesIndexKeyed.Clear();
            IdsAlreadyAdded.Clear();
            // Index every node before appending any, because a child may refer to a parent that
            // appears later in the list.
            foreach (SnmpMibNode node in ssel.Values)
            {
                if (!_NodesIndexKeyed.ContainsKey(node.ID))
                    _NodesIndexKeyed.Add(node.ID, node);
            }


            // A node is skipped when a node with the same object id is already in the tree.
            // Example: with order child (ID 3, parent 2), parent (ID 2, parent 1), root (ID 1),
            // processing the child appends root, parent and child, and the next two iterations
            // find their object ids and skip them.
            foreach (SnmpMibNode snmpNode in ssel.Values)
            {
                if (!UniqueNamesOfAlreadyProcessedNodes.Contains(snmpNode.ObjectId))
                {
                    AddNodeWithParents(snmpNode, ssel);
                }
            }
            if (thereWasAtLeastOneDoubledName)
            {
                MsgBoxes.Error("There was at least one double name - this nodes were not imported/added to the list");
            }
        }

        /// <summary>
        /// Depth-first search of the existing tree for the first row whose object id equals the
        /// given node's object id. Returns null when there is no match. Each visited row is
        /// converted to a node, so one lookup costs time proportional to the tree size.
        /// </summary>
        private TreeListNode GetTreelistNodeFromSnmpNode(SnmpMibNode snmpNode, SnmpMibNodeList ssel, TreeListNodes treeNodes)
        {
            TreeListNode parentNode = null;

            string oid = snmpNode.ObjectId;

            foreach (TreeListNode node in treeNodes)
            {
                SnmpMibNode snmpListNode = GetSnmpNodeFromTreeListNode(node);
                string oidList = snmpListNode.ObjectId;

                if (oidList.Equals(oid))
                {
                    parentNode = node;
                    break;
                }

                // A match anywhere in this node's subtree ends the search before the next sibling
                // is examined.
                parentNode = GetTreelistNodeFromSnmpNode(snmpNode, ssel, node.Nodes);

                if (parentNode != null)
                    break;
            }
            return parentNode;
        }

        /// <summary>
        /// Appends a node after making sure its ancestor chain is in the tree. It first recurses up
        /// through parents not yet added, then finds the parent's row by object id and appends
        /// under it.
        /// </summary>
        private void AddNodeWithParents(SnmpMibNode node, SnmpMibNodeList ssel)
        {
            // The recursion stops at a root (parent id -1), at a parent already appended, or at a
            // parent id missing from the list.
            if (node.ParentId != -1 && !IdsAlreadyAdded.Contains(node.ParentId) && _NodesIndexKeyed.ContainsKey(node.ParentId))
            {
                AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
            }

            TreeListNode existingNode = null;
            // When the parent id is not in the list, the failure is traced and existingNode stays
            // null, so the node is appended at the top level instead.
            if (node.ParentId != -1)
            {
                if (_NodesIndexKeyed.ContainsKey(node.ParentId))
                {
                    existingNode = GetTreelistNodeFromSnmpNode(_NodesIndexKeyed[node.ParentId], ssel, treeList1.Nodes);
                }
                else
                {
                    SimpleTrace.Error("SNMP MIB Agent Editor: Can not find parent with id " + node.ParentId + " of object " + node.Name + " (" + node.ID + " / " + node.ObjectId + ")");
                }
            }

            // Falls back to sub id 1 when the stored sub id is not a valid integer.
            int iObjSub = 1;
            try
            {
                iObjSub = Int32.Parse(node.ObjectSubId);
            }
            catch (Exception) { }




            // The object id is recorded before the append, so the main loop in FillList skips this
            // node later.
            UniqueNamesOfAlreadyProcessedNodes.Add(node.ObjectId);

            // Positional values in column order. The object id fills both the object-id and FQN
            // columns, and the node's in-use state fills the in-use column.
            treeList1.AppendNode(new Object[] {
                    node.Name,
                    node.ObjectId,
                    iObjSub,
                    GetSnmpValueTypeEnum(node.Type),
                    node.Description,
                    node.ParentId,
                    node.ObjectId,
                    node.GetInUse(),
                    node.SPID,
                    node.ID
                }, existingNode);

            IdsAlreadyAdded.Add(node.ID);
        }

        /// <summary>
        /// Closes without saving when nothing was deleted. After a deletion it asks through
        /// DataChanged.CheckYesNo: Yes closes with Cancel, and any other answer closes with OK so
        /// the caller reads the edited tree.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns barManager1, then lets the base form release
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Saves the tree as it is now, not _EntryList, as an XML-serialized SnmpMibNodeList.
        /// Errors are shown and traced, and the writer is closed in finally whether or not
        /// serialization succeeded.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                SnmpMibNodeList channels = new SnmpMibNodeList();
                TreeListToSnmpMibChannelList(treeList1.Nodes, channels);

                TextWriter sReader = null;
                try
                {
                    sReader = new StreamWriter(sfd.FileName);

                    XmlSerializer ser = new XmlSerializer(channels.GetType());
                    ser.Serialize(sReader, channels);
                }
                catch (Exception exc)
                {
                    MsgBoxes.Error(exc.ToString());
                    SimpleTrace.Error("SNMP MIB Node Editor: Error exporting channels/events." + exc.ToString());
                }
                finally
                {
                    if (sReader != null)
                        sReader.Close();
                }
            }
        }


        /// <summary>
        /// Loads an XML node list and replaces the tree with it, unless a node marked in use in
        /// _EntryList would be lost. Failures such as unreadable XML are only traced and leave the
        /// tree unchanged. The reader is closed in finally.
        /// </summary>
        private void Import()
        {
            TextReader stream = null;
            OpenFileDialog ofd = new OpenFileDialog();
            SnmpMibNodeList channels = new SnmpMibNodeList();

            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    stream = new StreamReader(ofd.FileName);
                    XmlSerializer deser = new XmlSerializer(channels.GetType());
                    channels = (SnmpMibNodeList)deser.Deserialize(stream);

                    //check if all channels in use are still in our list
                    bool bError = false;

                    // Example: if _EntryList has an in-use node named "temp" and the file has no
                    // node of that name, an error from the form's resources is shown and nothing
                    // is imported. Nodes that are not in use may disappear freely.
                    foreach (SnmpMibNode nodeInEditor in _EntryList.Values)
                    {
                        if (nodeInEditor.GetInUse())
                        {
                            bool foundIt = false;

                            foreach (SnmpMibNode impNode in channels.Values)
                            {
                                if (impNode.Name == nodeInEditor.Name)
                                {
                                    foundIt = true;
                                    break;
                                }
                            }
                            if (!foundIt)
                            {
                                bError = true;
                                break;
                            }
                        }
                    }

                    if (bError)
                    {
                        ComponentResourceManager resources = new ComponentResourceManager(typeof(SnmpAgentMibNodesEditorForm));
                        MsgBoxes.Error(resources.GetString("sError"));
                    }
                    else
                    {
                        //exchange spids for value, which already are in use
                        foreach (SnmpMibNode node in channels.Values)
                        {
                            // Nodes are matched by name: an imported node with the same name as a
                            // node in _EntryList takes over that node's SPID, and every other node
                            // gets a new SharedPropertyID.
                            SnmpMibNode foundNode = null;

                            foreach (SnmpMibNode nodeInEditor in _EntryList.Values)
                            {
                                if (node.Name == nodeInEditor.Name)
                                {
                                    foundNode = nodeInEditor;
                                    break;
                                }
                            }

                            if (foundNode != null)
                            {
                                node.SetSPID(foundNode.GetSPID());
                            }
                            else
                            {
                                node.SetSPID(new SharedPropertyID());
                            }
                        }

                        // Keeps later additions from reusing imported IDs. Example: with
                        // _NextEntryID 5 and imported IDs 3 and 9, it becomes 10.
                        foreach (SnmpMibNode node in channels.Values)
                        {
                            if (node.ID >= _NextEntryID)
                                _NextEntryID = node.ID + 1;
                        }
                        SnmpNodeToTreeList(channels, treeList1);
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error("SNMP MIB Node Editor - Error importing channels: " + exc.Message);
                }
                finally
                {
                    if (stream != null)
                        stream.Close();
                }
            }
        }

        /// <summary>
        /// Collects the tree into a list and writes it with the exporter for the current version.
        /// Passing doNotSave as false makes the exporter show its save dialog. A version other than
        /// V1, V2c or V3 exports nothing.
        /// </summary>
        private void ExportMib(bool exportFullObjectIds, string mibName)
        {
            SnmpMibNodeList channels = new SnmpMibNodeList();
            TreeListToSnmpMibChannelList(treeList1.Nodes, channels);
            if (_Version == SnmpVersion.V1)
            {
                ExportMibv1(channels, exportFullObjectIds, mibName, false);
            }
            else if (_Version == SnmpVersion.V2c || _Version == SnmpVersion.V3)
            {
                ExportMibv2(channels, exportFullObjectIds, mibName, false);
            }
        }

        /// <summary>
        /// Builds SMIv1 MIB text: a header of imports, the root nodes in ascending sub-id order
        /// with their subtrees, then END. The text is returned whether or not it is saved. The
        /// dialog appears only when doNotSave is false, and cancelling it writes no file.
        /// </summary>
        private string ExportMibv1(SnmpMibNodeList channels, bool exportFullObjectIds, string mibName, bool doNotSave)
        {
            string header = mibName + @" DEFINITIONS ::= BEGIN" + Environment.NewLine +
            "IMPORTS" + Environment.NewLine +
            @"OBJECT-TYPE" + Environment.NewLine +
            @"FROM RFC1155-SMI" + Environment.NewLine +
            @"DisplayString" + Environment.NewLine +
            @"FROM RFC1213-MIB";

            // Relative definitions write root nodes as children of "enterprises", so that name
            // must be imported only when full object ids are not used.
            if (!exportFullObjectIds)
            {
                header += Environment.NewLine +
                @"enterprises" + Environment.NewLine +
                @"FROM RFC1155-SMI";
            }
            header += @";" + Environment.NewLine + Environment.NewLine;

            string footer = @"END";

            string definitions = "";
            string parts = "";
            string parentname = "enterprises";

            Dictionary<int, SnmpMibNode> nodesMap = new Dictionary<int, SnmpMibNode>();
            foreach (SnmpMibNode n in channels.Values)
            {
                // Root nodes are keyed by their parsed sub id. A non-numeric sub id makes
                // int.Parse throw, and two roots with the same sub id make Dictionary.Add throw.
                // Either exception also escapes the EditValue getter.
                if (n.ParentId.Equals(-1))
                {
                    nodesMap.Add(int.Parse(n.ObjectSubId), n);
                }
            }

            List<int> keys = new List<int>(nodesMap.Keys);
            // Orders the roots by sub id, for example 3, 1, 2 becomes 1, 2, 3.
            keys.Sort();
            foreach (int key in keys)
            {
                parts += ExportNodeWithSubnodes(nodesMap[key], parentname, channels, exportFullObjectIds);
            }

            string mib = header + Environment.NewLine + definitions + Environment.NewLine + parts + Environment.NewLine + footer;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Message Information Base|*.mib";
            saveFileDialog1.Title = "Export MIB";
            if (!doNotSave)
            {
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filepath = saveFileDialog1.FileName;

                    File.WriteAllText(filepath, mib);
                }
            }
            return mib;
        }

        /// <summary>
        /// Same assembly as the v1 exporter, but with SNMPv2 imports, which always include
        /// enterprises and the module-identity macro. It applies the same rules on root sub ids and
        /// the same save behaviour.
        /// </summary>
        private string ExportMibv2(SnmpMibNodeList channels, bool exportFullObjectIds, string mibName, bool doNotSave)
        {
            string header = mibName + @" DEFINITIONS ::= BEGIN" + Environment.NewLine +
            "IMPORTS" + Environment.NewLine +
            @"OBJECT-GROUP, MODULE-COMPLIANCE" + Environment.NewLine +
            @"FROM SNMPv2-CONF" + Environment.NewLine +
            @"Integer32, Unsigned32, Counter32, Counter64, Opaque, enterprises, MODULE-IDENTITY, OBJECT-TYPE" + Environment.NewLine +
            @"FROM SNMPv2-SMI" + Environment.NewLine +
            @"DisplayString" + Environment.NewLine +
            @"FROM SNMPv2-TC";
            header += @";" + Environment.NewLine + Environment.NewLine;

            string footer = @"END";

            string parts = "";
            string parentname = "enterprises";

            Dictionary<int, SnmpMibNode> nodesMap = new Dictionary<int, SnmpMibNode>();
            foreach (SnmpMibNode n in channels.Values)
            {
                if (n.ParentId.Equals(-1))
                {
                    nodesMap.Add(int.Parse(n.ObjectSubId), n);
                }
            }

            List<int> keys = new List<int>(nodesMap.Keys);
            keys.Sort();
            foreach (int key in keys)
            {
                parts += ExportNodeWithSubnodes(nodesMap[key], parentname, channels, exportFullObjectIds);
            }

            string mib = header + Environment.NewLine + parts + Environment.NewLine + footer;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Message Information Base|*.mib";
            saveFileDialog1.Title = "Export MIB";
            if (!doNotSave)
            {
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filepath = saveFileDialog1.FileName;

                    File.WriteAllText(filepath, mib);
                }
            }

            return mib;
        }

        /// <summary>
        /// Recursively emits one node and then its children in ascending sub-id order. Containers
        /// become OBJECT IDENTIFIER lines, module identities become a MODULE-IDENTITY block built
        /// from _Identity, and every other type becomes an OBJECT-TYPE with read-only access. A
        /// parent's sub ids go through the same parse-and-add checks as the roots.
        /// </summary>
        private string ExportNodeWithSubnodes(SnmpMibNode node, string parentname, SnmpMibNodeList channels, bool exportFullObjectIds)
        {
            string mib = "";
            //find parent ID
            foreach (SnmpMibNode n in channels.Values)
            {
                // The passed parent name is replaced by the name of the node whose ID equals
                // ParentId. Root nodes have no such node, so they keep "enterprises".
                if (n.ID == node.ParentId)
                {
                    parentname = n.Name;
                    break;
                }
            }

            string valuetype = "";

            switch (node.Type)
            {
                case SnmpValueTypes.ModuleIdentity:
                    {
                        // The module-identity name is lowercased, and the description is written
                        // twice, once for the module and once for the revision.
                        mib +=
                            node.Name.ToLower() + " MODULE-IDENTITY" + Environment.NewLine
                            + "LAST-UPDATED \"" + _Identity.lastUpdated + "\"" + Environment.NewLine
                            + "ORGANIZATION \"" + _Identity.organization + "\"" + Environment.NewLine
                            + "CONTACT-INFO \"" + _Identity.contactInfo + "\"" + Environment.NewLine
                            + "DESCRIPTION \"" + _Identity.description + "\"" + Environment.NewLine
                            + "REVISION \"" + _Identity.revision + "\"" + Environment.NewLine
                            + "DESCRIPTION \"" + _Identity.description + "\"" + Environment.NewLine;

                        if (exportFullObjectIds)
                        {
                            // Full form writes the whole object id with spaces, for example
                            // "1.3.6.1.4.1.5.2" becomes "{1 3 6 1 4 1 5 2}". The relative form is
                            // "{ parent 2}".
                            mib += " ::= {" + node.ObjectId.Replace(".", " ") + "}" + Environment.NewLine + Environment.NewLine;
                        }
                        else
                        {
                            mib += " ::= { " + parentname + " " + node.ObjectSubId + "}" + Environment.NewLine + Environment.NewLine;
                        }
                        break;
                    }
                case SnmpValueTypes.Container:
                    if (exportFullObjectIds)
                    {
                        mib += node.Name + " OBJECT IDENTIFIER ::= {" + node.ObjectId.Replace(".", " ") + "}" + Environment.NewLine + Environment.NewLine;
                    }
                    else
                    {
                        mib += node.Name + " OBJECT IDENTIFIER ::= { " + parentname + " " + node.ObjectSubId + "}" + Environment.NewLine + Environment.NewLine;
                    }

                    break;
                case SnmpValueTypes.Bool:
                    // Bool is written as an INTEGER enumeration with true as 1 and false as 2.
                    valuetype = "INTEGER { true(1), false(2) }";
                    break;
                case SnmpValueTypes.Int32:
                    valuetype = "Integer32";
                    break;
                case SnmpValueTypes.Uint32:
                    valuetype = "Unsigned32";
                    break;
                case SnmpValueTypes.Uint64:
                    valuetype = "Counter64";
                    break;
                default:
                    // String, Double and any other unlisted type are written as DisplayString.
                    valuetype = "DisplayString";
                    break;
            }
            if (node.Type != SnmpValueTypes.Container && node.Type != SnmpValueTypes.ModuleIdentity)
            {
                // V1 output uses the ACCESS and mandatory keywords, and V2c/V3 output uses
                // MAX-ACCESS and current.
                mib +=
                    node.Name + " OBJECT-TYPE" + Environment.NewLine
                    + "SYNTAX  " + valuetype + Environment.NewLine
                    + (_Version == SnmpVersion.V1 ? "ACCESS  read-only" : "MAX-ACCESS  read-only") + Environment.NewLine
                    + (_Version == SnmpVersion.V1 ? "STATUS  mandatory" : "STATUS  current") + Environment.NewLine
                    + "DESCRIPTION" + Environment.NewLine
                    + "\"" + node.Description + "\"" + Environment.NewLine;

                if (exportFullObjectIds)
                {
                    mib += "::= {" + node.ObjectId.Replace(".", " ") + "}" + Environment.NewLine + Environment.NewLine;
                }
                else
                {
                    mib += "::= { " + parentname + " " + node.ObjectSubId + "}" + Environment.NewLine + Environment.NewLine;
                }
            }

            //find kids
            Dictionary<int, SnmpMibNode> nodesMap = new Dictionary<int, SnmpMibNode>();
            foreach (SnmpMibNode n in channels.Values)
            {
                // A child is any node whose ParentId equals this node's ID.
                if (n.ParentId.Equals(node.ID))
                {
                    nodesMap.Add(int.Parse(n.ObjectSubId), n);
                }
            }
            List<int> keys = new List<int>(nodesMap.Keys);
            keys.Sort();
            foreach (int key in keys)
            {
                mib += ExportNodeWithSubnodes(nodesMap[key], node.Name, channels, exportFullObjectIds);
            }

            return mib;
        }

        /// <summary>
        /// Adds a sibling of the focused node. PostEditor runs first so a pending cell edit is
        /// committed before values are read. With no focus, or with a root focused, a new root is
        /// added instead. Exceptions are swallowed, so a failed add does nothing.
        /// </summary>
        private void bbAdd_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            try
            {
                treeList1.PostEditor();
                TreeListNode currentNode = treeList1.FocusedNode;
                TreeListNode parentNode = null;
                int iParentId = -1;

                if (currentNode != null)
                {
                    iParentId = (int)currentNode.GetValue(tcParentId.AbsoluteIndex);
                    string sVal = "";
                    string oid = "";
                    int iObjSub = 0;

                    if (iParentId == -1)
                    {
                        //Root element
                        AddNewRootNode();
                    }
                    else
                    {
                        //normal element
                        parentNode = currentNode.ParentNode;
                        // The sub id is one above the highest sub id under the same parent.
                        // Example: siblings with 1 and 4 give 5, and the object id becomes the
                        // parent's object id followed by ".5".
                        iObjSub = GetHighestSubIdFromNode(parentNode) + 1;
                        oid = GetObjectId(parentNode) + "." + iObjSub;

                        sVal = InvisibleRes.SNMPMIBAGENT_CHANNEL_NAME_BASE + "_" + "0";

                        List<string> usedNames = this.GetAllNodeNames();

                        int i = 1;

                        // Takes the first unused numbered name. Example: if "<base>_0" and
                        // "<base>_1" exist, the result is "<base>_2".
                        while (usedNames.Contains(sVal))
                        {
                            sVal = InvisibleRes.SNMPMIBAGENT_CHANNEL_NAME_BASE + "_" + i;
                            i++;
                        }


                        

                        SnmpValueTypes val = SnmpValueTypes.Container;
                        try
                        {
                            // The new sibling copies the focused node's data type. If that fails
                            // it stays a Container.
                            SnmpMibNode node = GetSnmpNodeFromTreeListNode(treeList1.FocusedNode);
                            val = node.Type;
                        }
                        catch { }


                        bool inUse = false;
                        SharedPropertyID spId = new SharedPropertyID();
                        // iParentId is the focused node's parent id, which is also the new
                        // sibling's parent id.
                        currentNode = treeList1.AppendNode(new Object[] { sVal, oid, iObjSub, GetSnmpValueTypeEnum(val), "", iParentId, oid, inUse, spId, _NextEntryID }, parentNode);
                        _NextEntryID++;
                        currentNode.ImageIndex = 0;
                        treeList1.SetFocusedNode(currentNode);
                    }
                }
                else
                {
                    AddNewRootNode();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Appends a top-level Container. Its sub id is one above the highest root sub id, appended
        /// to the fixed prefix. Example: roots with sub ids 1 and 3 give sub id 4 and object id
        /// "1.3.6.1.4.1.4".
        /// </summary>
        private void AddNewRootNode()
        {
            int objSubId = 0;

            int GeneratedNodeId = GetNextRootObjectSubId();

            string fullObjId = "1.3.6.1.4.1";

            string sVal = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.SNMPMIBAGENT_CHANNEL_NAME_ROOT, _UnallowedNames, "000");

            string oid = fullObjId + "." + GeneratedNodeId;
            objSubId = GeneratedNodeId;

            SnmpValueTypes val = SnmpValueTypes.Container;
            bool inUse = false;
            SharedPropertyID spId = new SharedPropertyID();
            int parentId = -1;
            // Passing -1 as the parent node id appends the row at the top level.
            TreeListNode currentNode = treeList1.AppendNode(new Object[] { sVal, oid, objSubId, GetSnmpValueTypeEnum(val), "", parentId, oid, inUse, spId, _NextEntryID }, -1);
            _NextEntryID++;
            currentNode.ImageIndex = 0;
            treeList1.SetFocusedNode(currentNode);
        }


        /// <summary>
        /// Root sub ids that are not numeric are ignored. An empty tree yields 1.
        /// </summary>
        private int GetNextRootObjectSubId()
        {
            int retVal = 0;

            foreach (TreeListNode node in treeList1.Nodes)
            {
                SnmpMibNode snmpNode = GetSnmpNodeFromTreeListNode(node);

                int subId;

                if ((snmpNode.ParentId == -1)
                    && int.TryParse(snmpNode.ObjectSubId, out subId)
                    && subId > retVal
                    )
                {
                    retVal = subId;
                }
            }

            return retVal + 1;
        }


        private string GetObjectId(TreeListNode node)
        {
            return (string)node.GetValue(tcObjektID.AbsoluteIndex);
        }

        /// <summary>
        /// Returns the highest child sub id, or 0 for a null node or a node without children, so a
        /// first child gets sub id 1. UInt16.Parse throws on values outside 0 to 65535, and the
        /// callers' catch blocks then abandon the add.
        /// </summary>
        private int GetHighestSubIdFromNode(TreeListNode basenode)
        {
            int retVal = 0;
            if (basenode != null)
            {
                foreach (TreeListNode node in basenode.Nodes)
                {
                    object oVal = node.GetValue(tcObjectSubID.AbsoluteIndex);
                    String sVal = Convert.ToString(oVal);
                    int iValue = UInt16.Parse(sVal);
                    if (iValue > retVal)
                    {
                        retVal = iValue;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends a child under the focused node, which must be a Container. The child is a
        /// Container whose parent id is the focused node's ID and whose object id extends the
        /// focused node's object id. A non-container shows an error, and no focus adds a root.
        /// </summary>
        private void bbAddSubItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                treeList1.PostEditor();
                TreeListNode currentNode = treeList1.FocusedNode;
                int iNodeType = -1;
                int iParentId = -1;

                if (currentNode != null)
                {
                    if (GetSnmpValueTypeEnum((string)currentNode.GetValue(tcDataType.AbsoluteIndex)) == SnmpValueTypes.Container)
                    {
                        iParentId = (int)currentNode.GetValue(tlcID.AbsoluteIndex);

                        iNodeType = 1;
                        string sVal = "";
                        string oid = "";
                        int iObjSub = 0;

                        //normal element
                        iObjSub = GetHighestSubIdFromNode(currentNode) + 1;
                        oid = GetObjectId(currentNode) + "." + iObjSub;

                        sVal = InvisibleRes.SNMPMIBAGENT_CHANNEL_NAME_BASE + "_" + "0";

                        List<string> usedNames = this.GetAllNodeNames();

                        int i = 1;

                        while (usedNames.Contains(sVal))
                        {
                            sVal = InvisibleRes.SNMPMIBAGENT_CHANNEL_NAME_BASE + "_" + i;
                            i++;
                        }

                        SnmpValueTypes val = SnmpValueTypes.Container;
                        bool inUse = false;

                        currentNode = treeList1.AppendNode(new Object[] { sVal, oid, iObjSub, GetSnmpValueTypeEnum(val), "", iParentId, oid, inUse, new SharedPropertyID(), _NextEntryID }, currentNode);
                        _NextEntryID++;
                        currentNode.ImageIndex = 0;
                        treeList1.SetFocusedNode(currentNode);
                    }
                    else
                    {
                        MsgBoxes.Error(VisualRes.SNMP_MIB_AGENT_SUBNODE_ONLY_FOR_CONTAINER);
                    }
                }
                else
                {
                    AddNewRootNode();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Deletes every selected node. The selection is copied first so the loop does not run over
        /// the collection the deletions change. The deletes are batched inside BeginUnboundLoad and
        /// EndUnboundLoad. Any failure is shown and traced.
        /// </summary>
        private void bbDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    List<TreeListNode> list = new List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        list.Add(treeList1.Selection[i]);
                    }
                    #region Optimization
                    //http://documentation.devexpress.com/#WindowsForms/DevExpressXtraTreeListTreeList_BeginUnboundLoadtopic
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad(); // it prevents unnecessary calculation and data sorting, filtering, and grouping. 
                    #endregion
                    foreach (TreeListNode node in list)
                    {
                        treeList1.DeleteNode(node);
                    }
                    #region Optimization
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    #endregion
                    // This is the only place that marks the form modified.
                    _Modified = true;
                }
            }
            catch (Exception exc)
            {
                MsgBoxes.Error(exc.Message);
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void bbImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void bbExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Blocks editing in two cases: the data type of a Container that has children, because the
        /// children would be left under a non-container, and the object id of any node that is not
        /// a root, whose object id is derived from its parent.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int i = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;

            SnmpMibNode snmpNode = GetSnmpNodeFromTreeListNode(node);

            if (i == tcDataType.AbsoluteIndex)
            {
                //Container mode changeable - only for containers without kids
                if (GetSnmpValueTypeEnum((string)node.GetValue(tcDataType.AbsoluteIndex)) == SnmpValueTypes.Container)
                {
                    if (node.HasChildren)
                    {
                        e.Cancel = true;
                    }
                }
            }

            if (i == tcObjektID.AbsoluteIndex)
            {
                //Mibnode id only changeable for root nodes
                if (snmpNode.ParentId != -1)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Applies a new sub id as soon as the spin value changes. The decimal is cast to int,
        /// which truncates, so 2.7 becomes 2.
        /// </summary>
        private void repItemSpinEditObjectSubId_EditValueChanged_1(object sender, EventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            DevExpress.XtraEditors.SpinEdit rep = (DevExpress.XtraEditors.SpinEdit)sender;
            ObjectSubIdOfNodedChanged(node, (int)rep.Value);
        }

        /// <summary>
        /// After a cell commit, the last dotted segment of the node's object id becomes the source
        /// of truth. Example: editing a root's object id to "1.3.6.1.4.1.9" sets its sub id to 9
        /// and rewrites its children to "1.3.6.1.4.1.9.x". A non-numeric last segment changes
        /// nothing, and exceptions are only traced.
        /// </summary>
        private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e)
        {
            //handle changes of object sub id here, because Validating 
            //needs a value to work
            try
            {
                TreeListNode node = treeList1.FocusedNode;
                int i = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;

                //get last part from the object id
                string objectId = GetObjectId(node);

                string[] part = objectId.Split('.');
                var obSubIdString = part[part.Length - 1];

                int obSubId = 1;
                if (int.TryParse(obSubIdString, out obSubId))
                {

                    if (i == tcObjektID.AbsoluteIndex)
                    {
                        //Updated the objectsubid from the objectid
                        node.SetValue(tcObjectSubID.AbsoluteIndex, obSubId);

                        UpdateObjectIdsOfSubnodes(node);
                    }
                    if (i == tcObjectSubID.AbsoluteIndex)
                    {
                        // For a sub-id edit the object id was already rewritten by the spin
                        // editor's change handler, so this reapplies the same value and refreshes
                        // the descendants.
                        ObjectSubIdOfNodedChanged(node, obSubId);

                    }
                }

            }
            catch (Exception exc)
            {
                SimpleTrace.Error("SnmpAgentMibNodeEditor - treeList1_CellValueChanged_1() Error: " + exc.Message);
            }
        }

        /// <summary>
        /// The MibExport dialog supplies whether full object ids are written and the module name
        /// used in the header.
        /// </summary>
        private void bbExportMIB_ItemClick(object sender, ItemClickEventArgs e)
        {
            Sydefen.Editors.SnmpCommon.MibExport export = new Sydefen.Editors.SnmpCommon.MibExport();
            if (export.ShowDialog() == DialogResult.OK)
            {
                this.ExportMib(export.ExportWithFullOID, export.MibName);
            }
        }

        /// <summary>
        /// Returns each distinct name in the tree once, in breadth-first order. The auto-naming
        /// loops and the name validation compare against it.
        /// </summary>
        private List<string> GetAllNodeNames()
        {
            List<TreeListNode> nodes = FlattenBreath(treeList1);

            List<string> names = new List<string>();

            foreach (var node in nodes)
            {
                var name = (string)node.GetValue(tcName.AbsoluteIndex);
                if (!names.Contains(name)) names.Add(name);
            }


            return names;
        }

        /// <summary>
        /// The focused node's own name is also in the list, so its current name is exempted from
        /// the duplicate check.
        /// </summary>
        private void repItemTextEditName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Example: renaming "a" to "b" while another node is named "b" cancels validation, but
            // leaving "a" unchanged passes because it is the focused node's own name.
            TextEdit erep = (TextEdit)sender;

            List<string> usedNames = this.GetAllNodeNames();

            string currentName = treeList1.FocusedNode != null ? (string)treeList1.FocusedNode.GetValue(tcName.AbsoluteIndex) : null;

            if (usedNames.Contains(erep.Text) && erep.Text != currentName)
            {
                e.Cancel = true;
            }
        }

        //http://stackoverflow.com/questions/4709170/treeview-linq-to-get-all-children
        public static List<TreeListNode> FlattenBreath(TreeList tree)
        {
            // Breadth-first flattening: all root nodes, then their children level by level.
            // Example: roots A and B, where A has child A1 and B has child B1, give A, B, A1, B1.
            // Null entries are skipped.
            List<TreeListNode> retVal = new List<TreeListNode>();

            Queue<TreeListNode> q = new Queue<TreeListNode>();

            foreach (TreeListNode n in tree.Nodes)
            {
                q.Enqueue(n);
            }


            while (q.Count > 0)
            {
                TreeListNode node = q.Dequeue();

                if (node != null)
                {
                    retVal.Add(node);

                    if (node.Nodes != null && node.Nodes.Count > 0)
                    {
                        foreach (TreeListNode n in node.Nodes)
                        {
                            q.Enqueue(n);
                        }
                    }
                }
            }

            return retVal;
        }

        private void repItemTextEditName_EditValueChanged(object sender, EventArgs e)
        {
            TextEdit nameTb = (TextEdit)sender;
            // Moves the caret to the end so typing continues after text rewritten by the name
            // normalization.
            nameTb.SelectionStart = nameTb.Text.Length;
        }
        #endregion  // Window/Control
    }
}
