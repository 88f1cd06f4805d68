/*
 * A dialog for editing a list of Homematic system variables, shown as a flat DevExpress tree list
 * with one root row per variable. Setting EditValue clones the incoming entries, works out the
 * next free numeric ID and fills the grid. Reading EditValue builds a new list from the grid rows,
 * so what the grid shows is what the caller gets back. Entries and rows are converted in both
 * directions by paired helpers for data type and trigger condition text. The import button fetches
 * variables through HomematicWrapper, keeping the ID and trigger condition of any row with the
 * same ise id and numbering the new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Homematic;
using Dart.Snmp;
using Sydefen.Utils;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Sorting;
using Sydefen.ComponentUtils.Homematic;
using Sydefen.Definitions;

namespace Sydefen.Editors.Homematic
{
    public class HomematicSystemVariableListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Names taken from the edited list; they are copied in by the EditValue setter and handed
        /// back unchanged by its getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        private Dictionary<string,string> _Mibs = new Dictionary<string,string>();
        /// <summary>
        /// Working copy of the entries. It is replaced on import and cleared by the clear button,
        /// but the EditValue getter reads the grid rows, not this list.
        /// </summary>
        private Sydefen.Definitions.Homematic.HomematicSystemVariableList _EntryList = new HomematicSystemVariableList();
        /// <summary>
        /// Next ID given to a newly imported variable. The EditValue setter sets it to one above
        /// the largest existing key, and Import increments it for each variable it numbers.
        /// </summary>
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

        private SnmpVersion _Version;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Connection settings taken from the edited list; Import uses them to reach the server,
        /// and the getter passes them back.
        /// </summary>
        private ConnectionConfig _Connection;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditUpdate;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPollingDelay;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTriggerCondition;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditTriggerCondition;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxEdit_TriggerCondition;
        /// <summary>
        /// Passed through from the incoming list to the result; nothing in this form edits it.
        /// </summary>
        private int GlobalUpdateIntervall;
        /// <summary>
        /// When set, cancelling asks the user before choosing the dialog result.
        /// </summary>
        private bool _Modified;
        public HomematicSystemVariableListEditorForm()
        {
            InitializeComponent();

            // The combo texts must be the same resource strings that GetTriggerConditionEnum
            // compares against, because the chosen text is stored in the cell and converted back
            // on save. The order is Change, Falling, Rising.
            this.comboBoxEdit_TriggerCondition.Items.Clear();
            this.comboBoxEdit_TriggerCondition.Items.Add(GetTriggerConditionString(TriggerCondition.Change));
            this.comboBoxEdit_TriggerCondition.Items.Add(GetTriggerConditionString(TriggerCondition.Falling));
            this.comboBoxEdit_TriggerCondition.Items.Add(GetTriggerConditionString(TriggerCondition.Rising));         
        }

        public HomematicSystemVariableList EditValue
        {
            // Loads a list into the form. A null value is ignored, which leaves the current state
            // as it was.
            set
            {
                if (value != null)
                {
                    this._Connection = value.Connection;

                    this.GlobalUpdateIntervall = value.GlobalUpdateIntervall;
                    this._EntryList.Clear();
                    this._EntryList.Connection = value.Connection;

                    foreach (string key in value.Keys)
                    {
                        this._EntryList.Add(key, (HomematicSystemVariable)value[key].Clone());

                        // Keys must be integer strings, because Convert.ToInt32 throws on anything
                        // else. For keys "3" and "10", _NextEntryID ends at 10 and becomes 11
                        // after the increment below, as long as it did not already hold a larger
                        // value.
                        int keyAsInt = Convert.ToInt32(key);
                        if (keyAsInt > this._NextEntryID)
                        {
                            this._NextEntryID = keyAsInt;
                        }
                    }

                    // Moves one past the highest key. With an empty list and a fresh form this
                    // gives 1.
                    this._NextEntryID++;

                    // The grid is filled from the cloned entries, so edits made in the grid never
                    // touch the caller's objects.
                    HomematicDevicesToTreeList(this._EntryList, this.treeList1);

                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
            // Builds a new list on every read. The entries come from the grid rows, and
            // connection, interval and unallowed names are copied from the fields.
            get
            {
                HomematicSystemVariableList rslt = new HomematicSystemVariableList();
                rslt.Connection = this._Connection;
                rslt.GlobalUpdateIntervall = this.GlobalUpdateIntervall;

                TreeListToHomematicDeviceList(this.treeList1.Nodes, rslt);
                rslt.UnallowedNames = new StringList();
                if (this._UnallowedNames != null)
                {
                    rslt.UnallowedNames.AddRange(this._UnallowedNames);
                }
                return rslt;
            }
        }



        /// <summary>
        /// Normalises a typed name: lower case, spaces and underscores become hyphens, and umlauts
        /// and ß are spelled out. For example, "Wohn Zimmer_ü" becomes "wohn-zimmer-ue". If any
        /// other character remains, the change is rejected; otherwise the normalised text replaces
        /// what was typed.
        /// </summary>
        private void repItemTextEditName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            TextEdit editor = (TextEdit)sender;

            string s = (string)e.NewValue;
            s = s.ToLower();
            s = s.Replace(" ", "-");
            s = s.Replace("_", "-");
            s = s.Replace("ü", "ue");
            s = s.Replace("ä", "ae");
            s = s.Replace("ö", "oe");
            s = s.Replace("ß", "ss");


            // Matches any character that is not a digit, a lowercase letter, '^' or '-'. Because
            // of the lowering and replacing above, an uppercase letter or umlaut alone never
            // triggers a match.
            Regex regex1 = new Regex("[^0-9a-z^-]");

            MatchCollection colMatchs = regex1.Matches(s);
            if (colMatchs.Count > 0)
            {
                e.Cancel = true;
            }
            else
            {

                // Only writes NewValue back when normalisation actually changed the text.
                if (s.Equals(e.NewValue) == false)
                {
                    e.NewValue = s;
                }
            }


        }


        /// <summary>
        /// Turns each root row into a HomematicSystemVariable, reading cells by the column
        /// positions that HomematicDevicesToTreeList writes them in. Each entry is added under its
        /// ID as a string key.
        /// </summary>
        public void TreeListToHomematicDeviceList(TreeListNodes nodes, HomematicSystemVariableList ssel)
        {
            foreach (TreeListNode treeListNode in nodes)
            {
                HomematicSystemVariable entry = new HomematicSystemVariable();
                try
                {
                    string theValue = (string)treeListNode.GetValue(this.tcName.AbsoluteIndex);
                    if (theValue != null)
                    {
                        entry.Name = theValue;
                    }
                    // Convert.ToString turns a null cell into an empty string, so Name ends up as
                    // text even when the cell is empty.
                    entry.Name = Convert.ToString(treeListNode.GetValue(this.tcName.AbsoluteIndex));
                    entry.Unit = Convert.ToString(treeListNode.GetValue(this.tcUnit.AbsoluteIndex));
                    // Converts the display type (e.g. "Float") back to the stored keyword
                    // ("FLOAT"). Text with no display mapping is passed through unchanged.
                    entry.DataType = GetDataTypeStringValue(Convert.ToString(treeListNode.GetValue(this.tcType.AbsoluteIndex)), false);
                    entry.IseId = Convert.ToString(treeListNode.GetValue(this.tcDeviceId.AbsoluteIndex));
                    entry.TriggerCondition = this.GetTriggerConditionEnum(Convert.ToString(treeListNode.GetValue(this.tcTriggerCondition.AbsoluteIndex)));
                    // These are direct unboxing casts, so a row whose SPID or ID cell is empty or
                    // of another type throws here. The catch below then skips that row.
                    entry.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
                    entry.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);
 
                    ssel.Add(entry.ID.ToString(), entry);
                }
                catch (Exception ex)
                {
                    // A failing row is logged and left out of the result; the other rows are still
                    // converted.
                    SimpleTrace.Error(ex.ToString());
                }
            }

        }

        /// <summary>
        /// Maps a trigger condition to its resource text. Any value other than the three handled
        /// ones gives an empty string.
        /// </summary>
        private string GetTriggerConditionString(TriggerCondition condition)
        {
            string rslt = "";
            switch (condition)
            {
                case TriggerCondition.Change:
                    rslt = Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_CHANGE;
                    break;
                case TriggerCondition.Falling:
                    rslt = Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_FALLING;
                    break;
                case TriggerCondition.Rising:
                    rslt = Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_RISING;
                    break;
            }
            return rslt;
        }
        
        /// <summary>
        /// Reverse of GetTriggerConditionString. Text matching none of the three resource strings,
        /// including an empty cell, yields Change.
        /// </summary>
        private Sydefen.Definitions.Homematic.TriggerCondition GetTriggerConditionEnum(string conditionString)
        {
            Sydefen.Definitions.Homematic.TriggerCondition rslt = TriggerCondition.Change;
            if (conditionString == Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_CHANGE)
            {
                rslt = TriggerCondition.Change;
            }
            if (conditionString == Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_FALLING)
            {
                rslt = TriggerCondition.Falling;
            }
            if (conditionString == Sydefen.Resources.InvisibleRes.ENUM_HOMEMATIC_TRIGGERCONDITION_RISING)
            {
                rslt = TriggerCondition.Rising;
            }
            return rslt;
        }





        /// <summary>
        /// Rebuilds treeList1 from the entries, sorted, as root rows with no children. Layout is
        /// suspended while rows are appended and resumed afterwards.
        /// </summary>
        public void HomematicDevicesToTreeList(HomematicSystemVariableList ssel, TreeList tl)
        {
            this.treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList sorted = new ArrayList();
            foreach (string s in ssel.Keys)
            {
                HomematicSystemVariable entry = ssel[s];
                sorted.Add(entry);
            }

            // The comparer receives whole HomematicSystemVariable objects, since those are the
            // items in the ArrayList.
            IComparer comparer = new CompareStringsWithDigits();
            sorted.Sort(comparer);

            for (int i = 0; i < sorted.Count; i++)
            {
                HomematicSystemVariable item = (HomematicSystemVariable)sorted[i];

                // The order of values must match the column order set up in InitializeComponent:
                // name, ise id, unit, type, trigger, in use, SPID, ID.
                // TreeListToHomematicDeviceList reads them back by those positions. The parent
                // index -1 makes each row a root node.
                treeList1.AppendNode(new object[] { item.Name, item.IseId, item.Unit, GetDataTypeStringValue(item.DataType, true) ,GetTriggerConditionString(item.TriggerCondition), item.GetInUse(), item.SPID, item.ID }, -1);
            }

            this.treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// Converts between stored type codes and display names. When getSpeakingName is true,
        /// stored to display: "FLOAT", "4" and "6" become "Float". When false, display to stored:
        /// "Float" becomes "FLOAT". So a numeric code such as "4" is saved back as "FLOAT" after a
        /// load and save. Unknown text passes through in both directions.
        /// </summary>
        private string GetDataTypeStringValue(string name, bool getSpeakingName)
        {
            string rslt = String.Empty;

            if (getSpeakingName)
            {
                if ((name == "FLOAT") || (name == "4") || (name == "6"))
                {
                    rslt = "Float";
                }
                else
                    if ((name == "INTEGER") || (name == "8") || (name == "16"))
                    {
                        rslt = "Integer";
                    }
                    else
                        if ((name == "BOOL") || (name == "2"))
                        {
                            rslt = "Boolean";
                        }
                        else
                            if (name == "ENUM")
                            {
                                rslt = "Enum (Integer)";
                            }
                            else
                                if (name == "STRING")
                                {
                                    rslt = "String";
                                }
                                else
                                    if (name == "ACTION")
                                    {
                                        rslt = "Action (Boolean)";
                                    }
                                    else
                                        rslt = name;
            }
            else
            {
                // Only the exact display strings from the first branch are recognised here, and
                // the comparison is case-sensitive.
                if (name == "Float")
                {
                    rslt = "FLOAT";
                }
                else
                    if (name == "Integer")
                    {
                        rslt = "INTEGER";
                    }
                    else
                        if (name == "Boolean")
                        {
                            rslt = "BOOL";
                        }
                        else
                            if (name == "Enum (Integer)")
                            {
                                rslt = "ENUM";
                            }
                            else
                                if (name == "String")
                                {
                                    rslt = "STRING";
                                }
                                else
                                    if (name == "Action (Boolean)")
                                    {
                                        rslt = "ACTION";
                                    }
                                    else
                                        rslt = name;
            }

            return rslt;
        }

   

        /// <summary>
        /// Replaces the button's built-in Cancel result. Without modifications the dialog closes
        /// with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Modified)
                {
                    // Answering Yes closes with Cancel. Any other answer closes with OK, so the
                    // caller goes on to read EditValue.
                    DialogResult result = DataChanged.CheckYesNo(this);
                    if (result == DialogResult.Yes)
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
            catch (Exception mainE)
            {
                // Errors are shown to the user and traced. The DialogResult is then left as
                // whatever was last assigned.
                MsgBoxes.Error(mainE.Message);
                SimpleTrace.Error(mainE.ToString());
            }
        }

       

        /// <summary>
        /// Disposes the designer's component container, which owns the bar manager, before the base
        /// form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomematicSystemVariableListEditorForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcTriggerCondition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.comboBoxEdit_TriggerCondition = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditUpdate = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemSpinEditPollingDelay = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemCheckEditTriggerCondition = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TriggerCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPollingDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerCondition)).BeginInit();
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
            this.tcDeviceId,
            this.tcUnit,
            this.tcType,
            this.tcTriggerCondition,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemCheckEditUpdate,
            this.repositoryItemSpinEditPollingDelay,
            this.repositoryItemCheckEditTriggerCondition,
            this.comboBoxEdit_TriggerCondition});
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowEdit = false;
            this.tcName.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
            // 
            // tcDeviceId
            // 
            resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
            this.tcDeviceId.FieldName = "ISE ID";
            this.tcDeviceId.Name = "tcDeviceId";
            this.tcDeviceId.OptionsColumn.AllowEdit = false;
            this.tcDeviceId.OptionsColumn.ReadOnly = true;
            // 
            // tcUnit
            // 
            resources.ApplyResources(this.tcUnit, "tcUnit");
            this.tcUnit.FieldName = "Unit";
            this.tcUnit.Name = "tcUnit";
            this.tcUnit.OptionsColumn.AllowEdit = false;
            this.tcUnit.OptionsColumn.ReadOnly = true;
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowEdit = false;
            this.tcType.OptionsColumn.ReadOnly = true;
            // 
            // tcTriggerCondition
            // 
            resources.ApplyResources(this.tcTriggerCondition, "tcTriggerCondition");
            this.tcTriggerCondition.ColumnEdit = this.comboBoxEdit_TriggerCondition;
            this.tcTriggerCondition.FieldName = "Trigger condition";
            this.tcTriggerCondition.Name = "tcTriggerCondition";
            // 
            // comboBoxEdit_TriggerCondition
            // 
            resources.ApplyResources(this.comboBoxEdit_TriggerCondition, "comboBoxEdit_TriggerCondition");
            this.comboBoxEdit_TriggerCondition.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_TriggerCondition.Buttons"))))});
            this.comboBoxEdit_TriggerCondition.Name = "comboBoxEdit_TriggerCondition";
            this.comboBoxEdit_TriggerCondition.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            // repositoryItemCheckEditUpdate
            // 
            resources.ApplyResources(this.repositoryItemCheckEditUpdate, "repositoryItemCheckEditUpdate");
            this.repositoryItemCheckEditUpdate.Name = "repositoryItemCheckEditUpdate";
            // 
            // repositoryItemSpinEditPollingDelay
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPollingDelay, "repositoryItemSpinEditPollingDelay");
            this.repositoryItemSpinEditPollingDelay.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditPollingDelay.Buttons"))))});
            this.repositoryItemSpinEditPollingDelay.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.repositoryItemSpinEditPollingDelay.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEditPollingDelay.Name = "repositoryItemSpinEditPollingDelay";
            // 
            // repositoryItemCheckEditTriggerCondition
            // 
            resources.ApplyResources(this.repositoryItemCheckEditTriggerCondition, "repositoryItemCheckEditTriggerCondition");
            this.repositoryItemCheckEditTriggerCondition.Name = "repositoryItemCheckEditTriggerCondition";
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
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 8;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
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
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 7;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // HomematicSystemVariableListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("HomematicSystemVariableListEditorForm.IconOptions.Icon")));
            this.Name = "HomematicSystemVariableListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TriggerCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPollingDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Replaces the grid with the variables currently on the server. Rows already in the grid
        /// that share a variable's ise id pass on their ID and trigger condition. Variables no
        /// longer reported by the server disappear from the grid.
        /// </summary>
        private void Import()
        {
            TextReader tr = null;
            try
            {

                HomematicSystemVariableList systemVariables = new HomematicSystemVariableList();

                HomematicSystemVariableList checkForIDs = new HomematicSystemVariableList();
                // Reads the current rows to learn which IDs and trigger conditions to carry over.
                // Rows that fail conversion are not carried over.
                this.TreeListToHomematicDeviceList(this.treeList1.Nodes, checkForIDs);

                // When several rows share an ise id, the first one enumerated wins, both for the
                // ID here and for the trigger condition below.
                Dictionary<string, int> guidId = new Dictionary<string, int>();
                foreach (HomematicSystemVariable entry in checkForIDs.Values)
                {
                    if (guidId.ContainsKey(entry.IseId) == false)
                    {
                        guidId.Add(entry.IseId, entry.ID);
                    }
                }

                Dictionary<string, TriggerCondition> guidTriggerCondition = new Dictionary<string, TriggerCondition>();
                foreach (HomematicSystemVariable entry in checkForIDs.Values)
                {
                    if (guidTriggerCondition.ContainsKey(entry.IseId) == false)
                    {
                        guidTriggerCondition.Add(entry.IseId, entry.TriggerCondition);
                    }
                }
            
                // _Connection comes from EditValue. If it was never set, this throws, and the
                // outer catch reports the exception.
                HomematicWrapper hw = new HomematicWrapper(this._Connection.Api, this._Connection.Ip, this._Connection.Port, this._Connection.SID, this._Connection.Timeout);


                string error;
                List<Sydefen.ComponentUtils.Homematic.SystemVariable> variables;
                // If the call returns false, nothing is replaced and the grid stays as it was.
                if (hw.GetSystemVariables(out variables, out error))
                {

                    foreach (SystemVariable var in variables)
                    {
                        try
                        {
                            HomematicSystemVariable homematicDevice = new HomematicSystemVariable();
                            homematicDevice.Name = var.Name;
                            homematicDevice.Unit = var.Unit;
                            homematicDevice.DataType = var.Type;
                            homematicDevice.IseId = var.Ise_id;
                            // Newly seen variables start with Change as their trigger condition.
                            if (guidTriggerCondition.ContainsKey(homematicDevice.IseId))
                                homematicDevice.TriggerCondition = guidTriggerCondition[homematicDevice.IseId];
                            else
                                homematicDevice.TriggerCondition = TriggerCondition.Change;

                            if (guidId.ContainsKey(var.Ise_id))
                            {
                                homematicDevice.ID = guidId[var.Ise_id];
                            }
                            else
                            {
                                // Example: the grid holds ise id "1234" with ID 3, and
                                // _NextEntryID is 7. Importing "1234" and "5678" keeps ID 3 for
                                // the first, gives 7 to the second, and leaves _NextEntryID at 8.
                                homematicDevice.ID = this._NextEntryID++;
                            }

                            // A variable that throws while being built is logged and skipped; the
                            // rest of the import continues.
                            systemVariables.AddCandidate(homematicDevice);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.DebugError("Homematic Editor import error on system variable add: " + ex.Message);
                        }
                    }

                    // Only entries that reached systemVariables are shown. The old working list is
                    // discarded.
                    this._EntryList = systemVariables;
                    this.treeList1.Nodes.Clear();
                    HomematicDevicesToTreeList(systemVariables, this.treeList1);

                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-variable loop, including connection errors, ends in
                // this message box.
                MsgBoxes.Error("Homematic SysVar Editor - Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the focused row. PostEditor first commits any open cell edit so it is not left
        /// pointing at a deleted row.
        /// </summary>
        private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();
                if (this.treeList1.FocusedNode != null)
                {
                    this.treeList1.DeleteNode(this.treeList1.FocusedNode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Decides whether a cell's editor may open. For the trigger condition column, it opens
        /// only when the row's type cell holds the raw code "2" or its display name "Boolean".
        /// Other columns are not checked here.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int column = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
            if (column == tcTriggerCondition.AbsoluteIndex)
            {
                string theDataType = Convert.ToString(node.GetValue(this.tcType.AbsoluteIndex));
                // GetDataTypeStringValue("2", true) yields "Boolean", the text written into the
                // type cell for boolean variables.
                if (theDataType != "2" && theDataType != GetDataTypeStringValue("2", true))
                    e.Cancel = true;
            }

        }


        /// <summary>
        /// Cell edits need no handling here; they take effect when the EditValue getter reads the
        /// rows.
        /// </summary>
        private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e)
        {
        }


        /// <summary>
        /// Collects the name cell of every node in breadth-first order, keeping each distinct value
        /// once.
        /// </summary>
        private List<string> GetAllNodeNames()
        {
            List<TreeListNode> list = FlattenBreath(this.treeList1);
            List<string> rslt = new List<string>();
            foreach (TreeListNode item in list)
            {
                string value = (string)item.GetValue(this.tcName.AbsoluteIndex);
                if (!rslt.Contains(value))
                {
                    rslt.Add(value);
                }
            }
            return rslt;
        }


        /// <summary>
        /// Rejects the edit when the text equals a name already present anywhere in the grid, using
        /// an exact, case-sensitive comparison.
        /// </summary>
        private void repItemTextEditName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextEdit editor = (TextEdit)sender;

            List<string> allNames = GetAllNodeNames();
            if (allNames.Contains(editor.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns all nodes breadth first: every root, then their children level by level. Null
        /// nodes are skipped, and an empty tree gives an empty list.
        /// </summary>
        public static List<TreeListNode> FlattenBreath(TreeList tree)
        {
            // BFS
            List<TreeListNode> nodes = new List<TreeListNode>();
            Queue<TreeListNode> queue = new Queue<TreeListNode>();
            foreach (TreeListNode root in tree.Nodes)
            {
                queue.Enqueue(root);
            }
            while (queue.Count > 0)
            {
                TreeListNode node = queue.Dequeue();
                if (node != null)
                {
                    nodes.Add(node);
                    if (node.Nodes != null && node.Nodes.Count > 0)
                    {
                        foreach (TreeListNode childNode in node.Nodes)
                        {
                            queue.Enqueue(childNode);
                        }
                    }
                }
            }
            return nodes;
        }

        /// <summary>
        /// Toolbar button that runs the server import.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Empties the grid and the working list. A later read of EditValue then returns no
        /// entries, but still carries connection, interval and unallowed names.
        /// </summary>
        private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            treeList1.Nodes.Clear();
            _EntryList.Clear();
        }


    }
}
