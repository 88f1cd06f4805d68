/*
 * Edits a list of BACnet server channels in a flat DevExpress tree list and hands the result back
 * through EditValue. The EditValue setter copies the channels and the lookup tables for units,
 * multi-state texts and object type numbers into the form, builds the combo entries and fills the
 * grid. The getter rebuilds a fresh list from the grid rows. The two conversions,
 * BacNetServerTcpChannelListToTreeList and TreeListToBacNetServerTcpChannelList, depend on the
 * cell order matching treeList1.Columns. Imports (XML, EDE, two CYTEZA formats, Modbus XML) build
 * a channel list, reconcile IDs, SPIDs or existing rows with the grid, and then replace the grid
 * contents; exports write XML, EDE or EPICS from the current rows. The shared counters
 * _NextEntryID and HighestInstanceNumbersByObjectTypes supply new IDs and instance numbers, and
 * the OK button keeps the dialog open while duplicate type/instance pairs exist.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Config;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Components.Resources;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.ETSImport;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Editors.BacNetCommon;
using Sydefen.Editors.BacNetClient;
using System.Linq;
using CommonHelperFunctions = Sydefen.Definitions.BacNet.CommonHelperFunctions;

namespace Sydefen.Editors.BacNetServer
{
    public partial class BacNetServerChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Designer container; Dispose releases it together with the bar manager and the other
        /// components registered in it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only ImportCytezaCsv shows and closes the wait form through this manager; no other
        /// method uses it.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager spm;
                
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

        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditName;

        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

        /// <summary>
        /// Next free channel ID. The EditValue setter raises it to one past the highest numeric
        /// key, btnNew and the CYTEZA/Modbus imports take it and post-increment it, PatchChannelIds
        /// pre-increments it, and ImportModbus resets it to 1. Example: loading keys "3" and "7"
        /// from a fresh form leaves it at 8.
        /// </summary>
        int _NextEntryID = 0;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBACNetName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditBacNetName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectInstance;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditObjectInstanceNumber;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbObjectType;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcStateText;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbStateTextReference;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbUnit;
        private DevExpress.XtraBars.BarButtonItem barButton_ExportEPICS;
        private DevExpress.XtraBars.BarListItem barListItem_Seperator;

        /// <summary>
        /// Erzeugt, speichert und validiert eine Liste von bisher anlegten Symbolischen Namen.
        /// </summary>
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

        /// <summary>
        /// Clones of the channels passed to the EditValue setter. Only the setter fills it, so it
        /// reflects the list as loaded, not the rows edited since; ImportChannelsToTreelist uses it
        /// to find in-use channels and to carry SPIDs over by name.
        /// </summary>
        BacNetServerChannelList _BacNetServerTcpChannelEntryList = new BacNetServerChannelList();
        
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMaxValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMaxValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLowerLimit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditLowerLimit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUpperLimit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditUpperLimit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSetable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditSetable;
        /// <summary>
        /// Device instance number; taken from EditValue, overwritten by an EDE import that contains
        /// a device row, written back by the getter and passed to the EDE and EPICS exports.
        /// </summary>
        private uint DeviceId;
        private DevExpress.XtraBars.BarEditItem barEditItem_ComboBoxSpecialImport;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_SpecialImport;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCytezaReference;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_DefaultCovIncrement;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDefaultCovIncrement;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrendSupport;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsSchedule;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Validation;
        /// <summary>
        /// Device object name; filled the same way as DeviceId and written into the EDE export.
        /// </summary>
        private string InstanceObjectName;
        /// <summary>
        /// Maps object types to the numbers used in EDE files. The setter stores the incoming
        /// dictionary itself, not a copy, and the getter returns that same instance;
        /// GetBacnetObjectTypeFromInternalDictionary does the reverse lookup.
        /// </summary>
        private Dictionary<BacnetObjectTypes, int> ObjectTypeIds = new Dictionary<BacnetObjectTypes, int>();
        /// <summary>
        /// Unit code to unit name. GetUnitCodeString turns it into the "name (code)" text that the
        /// unit cells and the unit combo show.
        /// </summary>
        private Dictionary<long, string> Units = new Dictionary<long, string>();
        /// <summary>
        /// Multi-state text reference id to its list of state texts, as supplied through EditValue
        /// and written to the exports.
        /// </summary>
        private Dictionary<long, List<string>> MultiStateRepresentations = new Dictionary<long, List<string>>();
        /// <summary>
        /// Display text for each state-text reference id, plus the entry -1 for "n.a.". The grid
        /// shows these strings, and TreeListToBacNetServerTcpChannelList looks them up again to
        /// recover the id, so both directions must use the same text.
        /// </summary>
        private Dictionary<long, string> MultiStateRepresentationsTextStrings = new Dictionary<long, string>();
        /// <summary>
        /// Highest object instance number per object type among the rows last loaded into the grid.
        /// BacNetServerTcpChannelListToTreeList rebuilds it, and SetObjectInstanceNumbers continues
        /// counting from it for imported channels.
        /// </summary>
        private Dictionary<BacnetObjectTypes, uint> HighestInstanceNumbersByObjectTypes = new Dictionary<BacnetObjectTypes, uint>();

        /// <summary>
        /// Description a row had before its type was switched to File, keyed by the row's ID, so
        /// switching back away from File can restore it.
        /// </summary>
        Dictionary<int, string> _ChangedDescriptions = new Dictionary<int, string>();

        #region Public Methodes

        /// <summary>
        /// Builds the designer controls and fills the fixed combo lists. The separator list must
        /// hold the strings that GetSeperatorFromString compares against, and the special-import
        /// list must hold the exact texts tested in barButtonItem_SpecialImport_ItemClick.
        /// </summary>
        public BacNetServerChannelListEditorForm()
		{
			//
			// Windows Form-Designer Unterstützung erforderlich
			//
			InitializeComponent();
			// The wait form is tied to this form. ImportCytezaCsv replaces this instance before
			// showing it.
			spm = new SplashScreenManager(this, typeof(WaitForm1), true, true);

            // Eighteen object types are offered here. Rows loaded with other types still show the
            // text from GetObjectTypeString, but the user cannot pick those types in this combo.
            repItemCmbObjectType.Items.Clear();
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE);
            repItemCmbObjectType.Items.Add(InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS);

            // The schedule flag stays in every row and is still read and written, but its column
            // is hidden, so it cannot be seen or edited.
            tcIsSchedule.Visible = false;
            
            // Order is auto, semicolon, comma, tab; index 0 makes automatic detection the
            // preselected choice for EDE import, while EDE export treats auto as semicolon.
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.AUTO_SEPERATOR));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.SEMICOLON_SEPERATOR));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.COMMA_SEPERATOR));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.TABULATOR_SEPERATOR));
            barListItem_Seperator.ItemIndex = 0;

            // These texts are compared with Equals in the special-import handler, so changing one
            // here without changing it there makes that import do nothing.
            repositoryItemComboBox1.Items.Clear();
            repositoryItemComboBox1.Items.Add("CYTEZA (CSV)");
            repositoryItemComboBox1.Items.Add("CYTEZA (XML)");
            repositoryItemComboBox1.Items.Add("Modbus");

            treeList1.ColumnPanelRowHeight = 20;
        }
        /// <summary>
        /// Set only by adding rows, deleting rows and an accepted CYTEZA XML import; cell edits and
        /// the other imports leave it unchanged. btnCancel_Click asks a question only when it is
        /// true.
        /// </summary>
        private bool _Modified = false;

        /// <summary>
        /// holds the entries
        /// </summary>
        [Browsable(false)]
        public BacNetServerChannelList EditValue
        {
            // Builds a new list from the grid on every read, so each call reflects the current
            // rows. The lookup dictionaries are handed over by reference, while the unallowed
            // names are copied into a new StringList.
            get
            {
                BacNetServerChannelList sel = new BacNetServerChannelList();

                // Rows whose cells fail to convert are logged and left out, so the returned list
                // can hold fewer channels than the grid shows.
                TreeListToBacNetServerTcpChannelList(treeList1.Nodes, sel);

                sel.DeviceInstanceID = DeviceId;
                sel.InstanceObjectName = InstanceObjectName;
                sel.ObjectTypeIds = ObjectTypeIds;
                sel.MultiStateRepresentations = MultiStateRepresentations;
                sel.Units = Units;

                sel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    sel.UnallowedNames.AddRange(_UnallowedNames);
                }
                return sel;
            }
            set
            {
                // A null value is ignored entirely and the grid keeps its earlier content.
                if (value != null)
                {
                    DeviceId = value.DeviceInstanceID;
                    InstanceObjectName = value.InstanceObjectName;
                    ObjectTypeIds = value.ObjectTypeIds;
                    MultiStateRepresentations = value.MultiStateRepresentations;
                    Units = value.Units;

                    // Each unit code becomes one combo entry in the "name (code)" form, the same
                    // text that GetUnitCodeString writes into the unit cells.
                    repItemCmbUnit.Items.Clear();

                    foreach (long p in Units.Keys)
                    {
                        repItemCmbUnit.Items.Add(GetUnitCodeString((int)p));
                    }

                    // The lookup table and the combo are rebuilt together, with "n.a." under id -1
                    // as the first entry, so that combo texts and table values stay identical.
                    repItemCmbStateTextReference.Items.Clear();
                    MultiStateRepresentationsTextStrings.Clear();
                    MultiStateRepresentationsTextStrings.Add(-1, "n.a.");
                    repItemCmbStateTextReference.Items.Add("n.a.");

                    // Joins the non-empty state texts with semicolons behind the id. Example: id 3
                    // with "Off", "" and "On" becomes "3 (Off;On)".
                    foreach (long p in MultiStateRepresentations.Keys)
                    {
                        int pid = (int)p;
                        string refEntries = "";
                        foreach (string ri in MultiStateRepresentations[pid])
                        {
                            if (ri != "")
                            {
                                if (refEntries != "")
                                {
                                    refEntries += ";";
                                }
                                refEntries += ri;
                            }
                        }

                        MultiStateRepresentationsTextStrings.Add(pid, pid.ToString() + " (" + refEntries + ")");
                        repItemCmbStateTextReference.Items.Add(MultiStateRepresentationsTextStrings[pid]);
                    }

                    // Channels are cloned, so grid edits never touch the caller's objects until
                    // the getter builds a new list.
                    _BacNetServerTcpChannelEntryList.Clear();

                    foreach (string keyName in value.Keys)
                    {
                        _BacNetServerTcpChannelEntryList.Add(keyName, (BacNetServerChannel)value[keyName].Clone());

                        // Keys must be numeric IDs, as the getter writes them; a non-numeric key
                        // makes Convert.ToInt32 throw here. The counter only ever rises, so an
                        // earlier higher value is kept.
                        int number = Convert.ToInt32(keyName);
                        if (number > _NextEntryID)
                        {
                            _NextEntryID = number;
                        }
                    }

                    // After the loop the counter points one past the highest key. Example: keys
                    // "1", "4", "9" with a counter at 0 give 10.
                    _NextEntryID++;

                    // Filling the grid also rebuilds HighestInstanceNumbersByObjectTypes from the
                    // loaded channels.
                    BacNetServerTcpChannelListToTreeList(_BacNetServerTcpChannelEntryList, treeList1);
                    
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                    // The title suffix depends on the row count, so it is refreshed after loading.
                    CheckLicense();
                }
            }
        }
        #endregion

        #region Designer-Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacNetServerChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
			this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButton_ExportEPICS = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItem_ComboBoxSpecialImport = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barButtonItem_SpecialImport = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcBACNetName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemTextEditBacNetName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcObjectInstance = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemSpinEditObjectInstanceNumber = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcObjectType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemCmbObjectType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemTextEditDescription = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcStateText = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemCmbStateTextReference = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemCmbUnit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcMinValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditMinValue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcMaxValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditMaxValue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcLowerLimit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditLowerLimit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcUpperLimit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditUpperLimit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcSetable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditSetable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcDefaultCovIncrement = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_DefaultCovIncrement = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcTrendSupport = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcIsSchedule = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcCytezaReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.barButtonItem_Validation = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditBacNetName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectInstanceNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbObjectType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbStateTextReference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditLowerLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUpperLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSetable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_DefaultCovIncrement)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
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
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButton_ExportEPICS,
            this.barListItem_Seperator,
            this.barEditItem_ComboBoxSpecialImport,
            this.barButtonItem_SpecialImport,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barButtonItem_Validation});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 17;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new DevExpress.XtraBars.LinkPersistInfo(this.barListItem_Seperator),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButton_ExportEPICS),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_ComboBoxSpecialImport, "", false, true, true, 109),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SpecialImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Validation)});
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
			// barButtonItem5
			// 
			resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
			this.barButtonItem5.Id = 14;
			this.barButtonItem5.Name = "barButtonItem5";
			this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
			// 
			// barButtonItem6
			// 
			resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
			this.barButtonItem6.Id = 15;
			this.barButtonItem6.Name = "barButtonItem6";
			this.barButtonItem6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem6_ItemClick);
			// 
			// barListItem_Seperator
			// 
			resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
			this.barListItem_Seperator.Id = 10;
			this.barListItem_Seperator.Name = "barListItem_Seperator";
			this.barListItem_Seperator.ShowChecks = true;
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.LoadEDE_ItemClick);
			// 
			// barButtonItem4
			// 
			resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
			this.barButtonItem4.Id = 8;
			this.barButtonItem4.Name = "barButtonItem4";
			this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StoreEDE_ItemClick);
			// 
			// barButton_ExportEPICS
			// 
			resources.ApplyResources(this.barButton_ExportEPICS, "barButton_ExportEPICS");
			this.barButton_ExportEPICS.Id = 9;
			this.barButton_ExportEPICS.Name = "barButton_ExportEPICS";
			this.barButton_ExportEPICS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_ExportEPICS_ItemClick);
			// 
			// barEditItem_ComboBoxSpecialImport
			// 
			this.barEditItem_ComboBoxSpecialImport.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.barEditItem_ComboBoxSpecialImport, "barEditItem_ComboBoxSpecialImport");
			this.barEditItem_ComboBoxSpecialImport.Edit = this.repositoryItemComboBox1;
			this.barEditItem_ComboBoxSpecialImport.Id = 11;
			this.barEditItem_ComboBoxSpecialImport.Name = "barEditItem_ComboBoxSpecialImport";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons"))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// barButtonItem_SpecialImport
			// 
			this.barButtonItem_SpecialImport.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.barButtonItem_SpecialImport, "barButtonItem_SpecialImport");
			this.barButtonItem_SpecialImport.Id = 12;
			this.barButtonItem_SpecialImport.Name = "barButtonItem_SpecialImport";
			this.barButtonItem_SpecialImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SpecialImport_ItemClick);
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
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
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
            this.tcBACNetName,
            this.tcObjectInstance,
            this.tcObjectType,
            this.tcDescription,
            this.tcStateText,
            this.tcUnit,
            this.tcMinValue,
            this.tcMaxValue,
            this.tcLowerLimit,
            this.tcUpperLimit,
            this.tcSetable,
            this.tcDefaultCovIncrement,
            this.tcTrendSupport,
            this.tcIsSchedule,
            this.tcCytezaReference,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
			this.treeList1.OptionsSelection.MultiSelect = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTextEditName,
            this.repItemTextEditBacNetName,
            this.repItemSpinEditObjectInstanceNumber,
            this.repItemCmbObjectType,
            this.repItemTextEditDescription,
            this.repItemCmbStateTextReference,
            this.repItemCmbUnit,
            this.repositoryItemSpinEditMinValue,
            this.repositoryItemSpinEditMaxValue,
            this.repositoryItemSpinEditLowerLimit,
            this.repositoryItemSpinEditUpperLimit,
            this.repositoryItemCheckEditSetable,
            this.repositoryItemSpinEdit_DefaultCovIncrement,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repItemTextEditName;
			this.tcName.FieldName = "Key Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repItemTextEditName
			// 
			resources.ApplyResources(this.repItemTextEditName, "repItemTextEditName");
			this.repItemTextEditName.Mask.EditMask = resources.GetString("repItemTextEditName.Mask.EditMask");
			this.repItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemTextEditName.Mask.IgnoreMaskBlank")));
			this.repItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemTextEditName.Mask.SaveLiteral")));
			this.repItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemTextEditName.Mask.ShowPlaceHolders")));
			this.repItemTextEditName.Name = "repItemTextEditName";
			this.repItemTextEditName.ValidateOnEnterKey = true;
			this.repItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcBACNetName
			// 
			resources.ApplyResources(this.tcBACNetName, "tcBACNetName");
			this.tcBACNetName.ColumnEdit = this.repItemTextEditBacNetName;
			this.tcBACNetName.FieldName = "Object Name";
			this.tcBACNetName.Name = "tcBACNetName";
			// 
			// repItemTextEditBacNetName
			// 
			resources.ApplyResources(this.repItemTextEditBacNetName, "repItemTextEditBacNetName");
			this.repItemTextEditBacNetName.Name = "repItemTextEditBacNetName";
			// 
			// tcObjectInstance
			// 
			resources.ApplyResources(this.tcObjectInstance, "tcObjectInstance");
			this.tcObjectInstance.ColumnEdit = this.repItemSpinEditObjectInstanceNumber;
			this.tcObjectInstance.FieldName = "Object Instance Number";
			this.tcObjectInstance.Name = "tcObjectInstance";
			// 
			// repItemSpinEditObjectInstanceNumber
			// 
			resources.ApplyResources(this.repItemSpinEditObjectInstanceNumber, "repItemSpinEditObjectInstanceNumber");
			this.repItemSpinEditObjectInstanceNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repItemSpinEditObjectInstanceNumber.Name = "repItemSpinEditObjectInstanceNumber";
			this.repItemSpinEditObjectInstanceNumber.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditObjectInstanceNumber_Validating);
			// 
			// tcObjectType
			// 
			resources.ApplyResources(this.tcObjectType, "tcObjectType");
			this.tcObjectType.ColumnEdit = this.repItemCmbObjectType;
			this.tcObjectType.FieldName = "Object Type";
			this.tcObjectType.Name = "tcObjectType";
			this.tcObjectType.Tag = "multiselect";
			// 
			// repItemCmbObjectType
			// 
			resources.ApplyResources(this.repItemCmbObjectType, "repItemCmbObjectType");
			this.repItemCmbObjectType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repItemCmbObjectType.Buttons"))});
			this.repItemCmbObjectType.Name = "repItemCmbObjectType";
			this.repItemCmbObjectType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repItemCmbObjectType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxObjectType_EditValueChanged);
			this.repItemCmbObjectType.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcDescription
			// 
			resources.ApplyResources(this.tcDescription, "tcDescription");
			this.tcDescription.ColumnEdit = this.repItemTextEditDescription;
			this.tcDescription.FieldName = "Description";
			this.tcDescription.Name = "tcDescription";
			// 
			// repItemTextEditDescription
			// 
			resources.ApplyResources(this.repItemTextEditDescription, "repItemTextEditDescription");
			this.repItemTextEditDescription.Name = "repItemTextEditDescription";
			// 
			// tcStateText
			// 
			resources.ApplyResources(this.tcStateText, "tcStateText");
			this.tcStateText.ColumnEdit = this.repItemCmbStateTextReference;
			this.tcStateText.FieldName = "State Text";
			this.tcStateText.Name = "tcStateText";
			this.tcStateText.Tag = "multiselect";
			// 
			// repItemCmbStateTextReference
			// 
			resources.ApplyResources(this.repItemCmbStateTextReference, "repItemCmbStateTextReference");
			this.repItemCmbStateTextReference.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repItemCmbStateTextReference.Buttons"))});
			this.repItemCmbStateTextReference.Name = "repItemCmbStateTextReference";
			this.repItemCmbStateTextReference.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repItemCmbStateTextReference.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcUnit
			// 
			resources.ApplyResources(this.tcUnit, "tcUnit");
			this.tcUnit.ColumnEdit = this.repItemCmbUnit;
			this.tcUnit.FieldName = "Unit";
			this.tcUnit.Name = "tcUnit";
			this.tcUnit.Tag = "multiselect";
			// 
			// repItemCmbUnit
			// 
			resources.ApplyResources(this.repItemCmbUnit, "repItemCmbUnit");
			this.repItemCmbUnit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repItemCmbUnit.Buttons"))});
			this.repItemCmbUnit.Name = "repItemCmbUnit";
			this.repItemCmbUnit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repItemCmbUnit.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcMinValue
			// 
			resources.ApplyResources(this.tcMinValue, "tcMinValue");
			this.tcMinValue.ColumnEdit = this.repositoryItemSpinEditMinValue;
			this.tcMinValue.FieldName = "Min Value";
			this.tcMinValue.Name = "tcMinValue";
			this.tcMinValue.Tag = "multiselect";
			// 
			// repositoryItemSpinEditMinValue
			// 
			resources.ApplyResources(this.repositoryItemSpinEditMinValue, "repositoryItemSpinEditMinValue");
			this.repositoryItemSpinEditMinValue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditMinValue.Name = "repositoryItemSpinEditMinValue";
			this.repositoryItemSpinEditMinValue.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			this.repositoryItemSpinEditMinValue.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEditMinValue_Validating);
			// 
			// tcMaxValue
			// 
			resources.ApplyResources(this.tcMaxValue, "tcMaxValue");
			this.tcMaxValue.ColumnEdit = this.repositoryItemSpinEditMaxValue;
			this.tcMaxValue.FieldName = "Max Value";
			this.tcMaxValue.Name = "tcMaxValue";
			this.tcMaxValue.Tag = "multiselect";
			// 
			// repositoryItemSpinEditMaxValue
			// 
			resources.ApplyResources(this.repositoryItemSpinEditMaxValue, "repositoryItemSpinEditMaxValue");
			this.repositoryItemSpinEditMaxValue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditMaxValue.Name = "repositoryItemSpinEditMaxValue";
			this.repositoryItemSpinEditMaxValue.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			this.repositoryItemSpinEditMaxValue.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEditMaxValue_Validating);
			// 
			// tcLowerLimit
			// 
			resources.ApplyResources(this.tcLowerLimit, "tcLowerLimit");
			this.tcLowerLimit.ColumnEdit = this.repositoryItemSpinEditLowerLimit;
			this.tcLowerLimit.FieldName = "Lower Limit";
			this.tcLowerLimit.Name = "tcLowerLimit";
			this.tcLowerLimit.Tag = "multiselect";
			// 
			// repositoryItemSpinEditLowerLimit
			// 
			resources.ApplyResources(this.repositoryItemSpinEditLowerLimit, "repositoryItemSpinEditLowerLimit");
			this.repositoryItemSpinEditLowerLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditLowerLimit.Name = "repositoryItemSpinEditLowerLimit";
			this.repositoryItemSpinEditLowerLimit.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcUpperLimit
			// 
			resources.ApplyResources(this.tcUpperLimit, "tcUpperLimit");
			this.tcUpperLimit.ColumnEdit = this.repositoryItemSpinEditUpperLimit;
			this.tcUpperLimit.FieldName = "Upper Limit";
			this.tcUpperLimit.Name = "tcUpperLimit";
			this.tcUpperLimit.Tag = "multiselect";
			// 
			// repositoryItemSpinEditUpperLimit
			// 
			resources.ApplyResources(this.repositoryItemSpinEditUpperLimit, "repositoryItemSpinEditUpperLimit");
			this.repositoryItemSpinEditUpperLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditUpperLimit.Name = "repositoryItemSpinEditUpperLimit";
			this.repositoryItemSpinEditUpperLimit.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcSetable
			// 
			resources.ApplyResources(this.tcSetable, "tcSetable");
			this.tcSetable.ColumnEdit = this.repositoryItemCheckEditSetable;
			this.tcSetable.FieldName = "Setable";
			this.tcSetable.Name = "tcSetable";
			this.tcSetable.Tag = "multiselect";
			// 
			// repositoryItemCheckEditSetable
			// 
			resources.ApplyResources(this.repositoryItemCheckEditSetable, "repositoryItemCheckEditSetable");
			this.repositoryItemCheckEditSetable.Name = "repositoryItemCheckEditSetable";
			this.repositoryItemCheckEditSetable.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcDefaultCovIncrement
			// 
			resources.ApplyResources(this.tcDefaultCovIncrement, "tcDefaultCovIncrement");
			this.tcDefaultCovIncrement.ColumnEdit = this.repositoryItemSpinEdit_DefaultCovIncrement;
			this.tcDefaultCovIncrement.FieldName = "Default COV Increment (*)";
			this.tcDefaultCovIncrement.Name = "tcDefaultCovIncrement";
			this.tcDefaultCovIncrement.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_DefaultCovIncrement
			// 
			this.repositoryItemSpinEdit_DefaultCovIncrement.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemSpinEdit_DefaultCovIncrement.Buttons"))});
			this.repositoryItemSpinEdit_DefaultCovIncrement.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.repositoryItemSpinEdit_DefaultCovIncrement.Name = "repositoryItemSpinEdit_DefaultCovIncrement";
			this.repositoryItemSpinEdit_DefaultCovIncrement.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcTrendSupport
			// 
			resources.ApplyResources(this.tcTrendSupport, "tcTrendSupport");
			this.tcTrendSupport.ColumnEdit = this.repositoryItemCheckEdit1;
			this.tcTrendSupport.FieldName = "Trend Support";
			this.tcTrendSupport.Name = "tcTrendSupport";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// tcIsSchedule
			// 
			resources.ApplyResources(this.tcIsSchedule, "tcIsSchedule");
			this.tcIsSchedule.ColumnEdit = this.repositoryItemCheckEdit2;
			this.tcIsSchedule.FieldName = "Is Schedule";
			this.tcIsSchedule.Name = "tcIsSchedule";
			// 
			// repositoryItemCheckEdit2
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
			this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			// 
			// tcCytezaReference
			// 
			resources.ApplyResources(this.tcCytezaReference, "tcCytezaReference");
			this.tcCytezaReference.FieldName = "CYTEZA Reference";
			this.tcCytezaReference.Name = "tcCytezaReference";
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
			// barButtonItem_Validation
			// 
			resources.ApplyResources(this.barButtonItem_Validation, "barButtonItem_Validation");
			this.barButtonItem_Validation.Id = 16;
			this.barButtonItem_Validation.Name = "barButtonItem_Validation";
			this.barButtonItem_Validation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Validation_ItemClick);
			// 
			// BacNetServerChannelListEditorForm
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
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("BacNetServerChannelListEditorForm.IconOptions.Icon")));
			this.Name = "BacNetServerChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditBacNetName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectInstanceNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbObjectType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbStateTextReference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditLowerLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUpperLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSetable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_DefaultCovIncrement)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion //

        /// <summary>
        /// Appends one row with default values, taking its ID and its instance number from
        /// _NextEntryID.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits a pending cell edit first, so the name generation below sees the current
                // names in the grid.
                treeList1.PostEditor();

                string keyName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.BACNET_CHANNEL_NAME_BASE, _UnallowedNames, "000");


                string symbolischerName = keyName;
                // New rows use the ID counter as the instance number too, not
                // HighestInstanceNumbersByObjectTypes. Example: with the counter at 12 the row
                // gets ID 12 and instance 12.
                int bacnetObjektinstanz = _NextEntryID;
                string dateneinheit = GetUnitCodeString((int)BacnetUnitsId.UNITS_NO_UNITS);
                string description = "description";
                // "n.a." once EditValue has filled the table, otherwise "-1";
                // TreeListToBacNetServerTcpChannelList turns both texts back into -1, since
                // neither contains "(" and neither parses to anything else.
                string textReferenceString = "";
                if (MultiStateRepresentationsTextStrings.ContainsKey(-1))
                {
                    textReferenceString = MultiStateRepresentationsTextStrings[-1];
                }
                else
                {
                    textReferenceString = "-1";
                }

                // Analog value unless the focused row has a type; its type is copied so
                // consecutive new rows keep the same type.
                BacnetObjectTypes bacnetObjekttyp = BacnetObjectTypes.OBJECT_ANALOG_VALUE;

                // Copy objectType from selected row
                try // Can fail if there was no selection
                {
                    if (treeList1.FocusedNode != null)
                    {
                        TreeListNode selectedNode = treeList1.FocusedNode;
                        bacnetObjekttyp = GetObjectTypeFromString(Convert.ToString(selectedNode.GetValue(tcObjectType.AbsoluteIndex)));
                    }
                }
                catch
                {
                }


                bool trend = false;
                // float.MinValue and float.MaxValue are already whole numbers, so the floor leaves
                // them unchanged; the defaults cover the whole float range, so the min/max
                // validators accept any first edit.
                float defaultMinValue = (float)(Math.Floor(float.MinValue));
                float defaultMaxValue = (float)(Math.Floor(float.MaxValue));
                float defaultLowerLimit = (float)(Math.Floor(float.MinValue));
                float defaultUpperLimit = (float)(Math.Floor(float.MaxValue));

                // The values must follow the order of the columns in treeList1.Columns: name,
                // object name, instance, type, description, state text, unit, min, max, lower
                // limit, upper limit, setable, COV increment, trend, is schedule, CYTEZA reference,
                // in use, SPID, ID. Reordering either list shifts every cell.
                TreeListNode node = treeList1.AppendNode(
                    new object[] { keyName, symbolischerName,
                bacnetObjektinstanz,
                GetObjectTypeString(bacnetObjekttyp, (int)bacnetObjekttyp),
                description,
                textReferenceString,
                dateneinheit,
                defaultMinValue,
                defaultMaxValue,
                defaultLowerLimit,
                defaultUpperLimit,
                true,
                0,
                false,
                false, "",
                trend, new SharedPropertyID(), _NextEntryID
            }, null);

                // Incremented only after the row is appended, so the ID and instance above used
                // the old value.
                _NextEntryID++;
                treeList1.FocusedNode = node;
                // Adding a row can cross the 300-row threshold used by CheckLicense.
                CheckLicense();
                _Modified = true;
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Appends " - Lite" to the window title while the grid has 300 rows or fewer and removes
        /// it above that. Example: going from 300 to 301 rows removes the suffix. The Contains
        /// check keeps the suffix from being added twice, and every change to the row count needs
        /// to be followed by a call here.
        /// </summary>
        private void CheckLicense()
        {
            if (treeList1.Nodes.Count <= 300)
            {
                if (this.Text.Contains("Lite"))
                {
                    this.Text = this.Text;
                }
                else
                {
                    this.Text = String.Format("{0} - {1}", this.Text, "Lite");
                }
            }
            else
            {
                this.Text = this.Text.Replace(" - Lite", "");
            }
            
        }


        /// <summary>
        /// Deletes every selected row and marks the form modified. Deleting rows does not check
        /// whether a channel is in use and does not touch _BacNetServerTcpChannelEntryList.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.Selection.Count > 0)
                {
                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();
                    // The selection is copied first, so deleting nodes does not change the
                    // collection being iterated.
                    List<TreeListNode> selectedNodes = new List<TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                    {
                        selectedNodes.Add(treeList1.Selection[i]);
                    }
                    foreach (TreeListNode node in selectedNodes)
                    {
                        treeList1.DeleteNode(node);
                    }
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    CheckLicense();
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
        /// Transfers Data from treelist ctrl.
        /// </summary>
        public void TreeListToBacNetServerTcpChannelList(TreeListNodes nodes, BacNetServerChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                BacNetServerChannel mtech = new BacNetServerChannel();

                try
                {                    
                    // A null name leaves the channel's default name in place.
                    string s = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (s != null)
                    {
                        mtech.Name = s;
                    }

                    mtech.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    mtech.ID = Convert.ToInt32(node.GetValue(tlcID.AbsoluteIndex));
                   
                    mtech.BacNetObjectName = Convert.ToString(node.GetValue(tcBACNetName.AbsoluteIndex));
                    mtech.ObjectInstanceNumber = Convert.ToUInt32(node.GetValue(tcObjectInstance.AbsoluteIndex));
                    // The type is rebuilt from its display text, and ObjectTypeId is then derived
                    // from the enum, so a row's separate type id is not kept from the cell.
                    mtech.ObjectType = GetObjectTypeFromString((string)node.GetValue(tcObjectType.AbsoluteIndex));
                    mtech.ObjectTypeId = (int)mtech.ObjectType;
                    mtech.Description = Convert.ToString(node.GetValue(tcDescription.AbsoluteIndex));
                    mtech.MinPresentValue = Convert.ToSingle(node.GetValue(tcMinValue.AbsoluteIndex));
                    mtech.MaxPresentValue = Convert.ToSingle(node.GetValue(tcMaxValue.AbsoluteIndex));
                    mtech.LowerLimit = Convert.ToSingle(node.GetValue(tcLowerLimit.AbsoluteIndex));
                    mtech.UpperLimit = Convert.ToSingle(node.GetValue(tcUpperLimit.AbsoluteIndex));
                    mtech.Setable = Convert.ToBoolean(node.GetValue(tcSetable.AbsoluteIndex));

                    // Three cases: "3 (Off;On)" is found in the lookup table and gives 3; a bare
                    // number such as "7", shown for ids missing from the table, parses to 7;
                    // "n.a." contains no "(" and does not parse, giving -1. A text with "(" that
                    // is not in the table also stays -1.
                    string textRefString = (string)node.GetValue(tcStateText.AbsoluteIndex);
                    
                    mtech.TextReferenceId = -1;
                    if (!textRefString.Contains("("))
                    {
                        int nvalue;
                        if (!int.TryParse(textRefString, out nvalue))
                        {
                            nvalue = -1;
                        }
                        mtech.TextReferenceId = nvalue;
                    }
                    else if (MultiStateRepresentationsTextStrings.ContainsValue(textRefString))
                    {
                        mtech.TextReferenceId = (int)MultiStateRepresentationsTextStrings.FirstOrDefault(x => x.Value == textRefString).Key;
                    }

                    mtech.TrendSupport = Convert.ToBoolean(node.GetValue(tcTrendSupport.AbsoluteIndex));
                    mtech.IsSchedule = Convert.ToBoolean(node.GetValue(tcIsSchedule.AbsoluteIndex));
                    // The unit cell holds "name (code)", so only the number in the last
                    // parentheses is kept.
                    mtech.UnitCode = GetUnitCodeFromString((string)node.GetValue(tcUnit.AbsoluteIndex));
                    mtech.DriverGatewayReference = Convert.ToString(node.GetValue(tcCytezaReference.AbsoluteIndex));
                    mtech.DefaultCovIncrement = Convert.ToSingle(node.GetValue(tcDefaultCovIncrement.AbsoluteIndex));

                    // The ID text is the key, matching the numeric keys that the EditValue setter
                    // expects.
                    ssel.Add(mtech.ID.ToString(), mtech);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                  
                }
            }
        }

        /// <summary>
        /// Takes the number inside the last parentheses. Example: "degrees (62)" splits into
        /// "degrees " and "62)", the ")" is removed and 62 is returned. Text without "(" gives the
        /// no-units code.
        /// </summary>
        private int GetUnitCodeFromString(string unitString)
        {
            int ret = (int)BacnetUnitsId.UNITS_NO_UNITS;

            string[] elems = unitString.Split("(".ToCharArray());

            if (elems.Length >= 2)
            {
                string val = elems[elems.Length-1].Replace(")", "");

                // On failure int.TryParse sets ret to 0, replacing the no-units default. Example:
                // "x (abc)" returns 0.
                int.TryParse(val, out ret);
            }

            return ret;
        }

        /// <summary>
        /// Inverse of GetObjectTypeString: matches the resource texts first, then the
        /// "&lt;number&gt;" form produced for other types. Unknown text yields the parsed number or
        /// -1, never the analog-value default set first. The two methods must be changed together.
        /// </summary>
        private BacnetObjectTypes GetObjectTypeFromString(string sValue)
        {
            BacnetObjectTypes ret = BacnetObjectTypes.OBJECT_ANALOG_VALUE;

            if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT)
            {
                ret = BacnetObjectTypes.OBJECT_BINARY_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT)
            {
                ret = BacnetObjectTypes.OBJECT_BINARY_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_BINARY_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT)
            {
                ret = BacnetObjectTypes.OBJECT_ANALOG_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT)
            {
                ret = BacnetObjectTypes.OBJECT_ANALOG_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_ANALOG_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG)
            {
                ret = BacnetObjectTypes.OBJECT_TRENDLOG;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT)
            {
                ret = BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT)
            {
                ret = BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE;
            }

            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_TIME_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_DATE_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_DATETIME_VALUE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE)
            {
                ret = BacnetObjectTypes.OBJECT_LIGHTING_OUTPUT;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE)
            {
                ret = BacnetObjectTypes.OBJECT_FILE;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS)
            {
                ret = BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE)
            {
                ret = BacnetObjectTypes.OBJECT_SCHEDULE;
            }
            else
            {
                bool handled = false;
                // The number between the last "<" and the last ">" is cast straight to the enum.
                // Example: "Something <23>" gives type 23. If ">" comes before "<", Substring gets
                // a negative length and throws, which the catch turns into -1.
                if (sValue.Contains("<") && sValue.Contains(">"))
                {
                    try
                    {
                        int StartIndex = sValue.LastIndexOf("<");
                        int EndIndex = sValue.LastIndexOf(">");
                        string sIndex = sValue.Substring(StartIndex + 1, EndIndex - StartIndex - 1);
                        int iValue = -1;
                        if(int.TryParse(sIndex, out iValue))
                        {
                            ret = (BacnetObjectTypes)iValue;
                            handled = true;
                        }                       
                    }
                    catch
                    {
                    }
                }
                if (!handled)
                {
                    // Empty or unrecognised text, such as the "" that ShowingEditor passes for a
                    // missing cell, yields -1.
                    ret = unchecked((BacnetObjectTypes)(-1));
                }
            }

            return ret;
        }

        /// <summary>
        /// Füllt die treelist ctrl mit den gegebenen Werten.
        /// </summary>
        /// <param name="ssel"></param>
        /// <param name="tl"></param>
        public void BacNetServerTcpChannelListToTreeList(BacNetServerChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            // Rebuilt from scratch on every fill. Example: AV 3, AV 10 and BI 2 give AV→10 and
            // BI→2.
            HighestInstanceNumbersByObjectTypes.Clear();

            ArrayList SortedList = new ArrayList();
            foreach (string keyName in ssel.Keys)
            {

                BacNetServerChannel bacnetServerChannel = ssel[keyName];

                SortedList.Add(bacnetServerChannel);
            }

            IComparer comp = (IComparer)new CompareStringsWithDigits();
            SortedList.Sort(comp);


            for (int i = 0; i < SortedList.Count; i++)
            {
                // Lets pending window messages run between rows while a long list is loaded.
                Application.DoEvents();
                BacNetServerChannel mtech = (BacNetServerChannel)SortedList[i];
                try
                {
                    string objectTypeString = GetObjectTypeString(mtech.ObjectType, mtech.ObjectTypeId);
                    string dateneinheit = GetUnitCodeString(mtech.UnitCode);

                    string textReferenceString = "n.a.";
                    // Ids without a display text are shown as the bare number, which
                    // TreeListToBacNetServerTcpChannelList parses back to the same id.
                    if (MultiStateRepresentationsTextStrings.ContainsKey(mtech.TextReferenceId))
                    {
                        textReferenceString = MultiStateRepresentationsTextStrings[mtech.TextReferenceId];
                    }
                    else
                    {
                        textReferenceString = mtech.TextReferenceId.ToString();
                    }

                    TreeListNode node = treeList1.AppendNode(
                        new object[] { mtech.Name, 
                        mtech.BacNetObjectName, 
                        mtech.ObjectInstanceNumber,
                        objectTypeString,
                        mtech.Description,
                        textReferenceString,
                        dateneinheit,
                        mtech.MinPresentValue,
                        mtech.MaxPresentValue,
                        mtech.LowerLimit,
                        mtech.UpperLimit,
                        mtech.Setable,
                        mtech.DefaultCovIncrement,
                        mtech.TrendSupport,
                        mtech.IsSchedule,
                        mtech.DriverGatewayReference,
                        mtech.GetInUse(),
                        mtech.SPID, mtech.ID}, -1);

                    if (!HighestInstanceNumbersByObjectTypes.ContainsKey(mtech.ObjectType))
                    {
                        HighestInstanceNumbersByObjectTypes.Add(mtech.ObjectType, mtech.ObjectInstanceNumber);
                    }
                    else
                    {
                        if (HighestInstanceNumbersByObjectTypes[mtech.ObjectType] < mtech.ObjectInstanceNumber)
                        {
                            HighestInstanceNumbersByObjectTypes[mtech.ObjectType] = mtech.ObjectInstanceNumber;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Bacnet Server Exception adding object " + mtech.Name + " to list: " + ex.Message);
                    
                }
                
            }
            treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
            
        }

        /// <summary>
        /// Formats a unit code as "name (code)", or "(code)" if the code is unknown. Example: 62
        /// named " degrees " gives "degrees (62)", and 999 with no entry gives "(999)".
        /// GetUnitCodeFromString reverses it.
        /// </summary>
        private string GetUnitCodeString(int bacnetUnitsId)
        {
            string ret = "";

            if (Units.ContainsKey(bacnetUnitsId))
            {
                ret = Units[bacnetUnitsId].Trim()+" ";
            }
            ret = ret + "(" + bacnetUnitsId.ToString() + ")";

            return ret;
        }

        /// <summary>
        /// Maps an object type to its resource text. typeId is used only for types without a
        /// resource text, producing "enum name &lt;id&gt;", which GetObjectTypeFromString can parse
        /// back.
        /// </summary>
        private string GetObjectTypeString(BacnetObjectTypes type, int typeId)
        {
            string ret = "";
            switch (type)
            {
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT;
                    break;
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT;
                    break;
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT;
                    break;
                case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT;
                    break;
                case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_TRENDLOG:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG;
                    break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT;
                    break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT;
                    break;
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE;
                    break;

                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_INTEGER_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_POSITIVE_INTEGER_VALUE;
                    break;


                case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_OCTETSTRING_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_CHARACTERSTRING_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_PATTERN_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_TIME_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TIME_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_PATTERN_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_DATE_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATE_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_PATTERN_VALUE;
                    break;
                case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_DATETIME_VALUE;
                    break;

                case BacnetObjectTypes.OBJECT_LIGHTING_OUTPUT:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LIGHTING_VALUE;
                    break;

                case BacnetObjectTypes.OBJECT_FILE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE;
                    break;
                case BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS;
                    break;
                case BacnetObjectTypes.OBJECT_SCHEDULE:
                    ret = InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE;
                    break;
                default:
                    ret = string.Format("{0} <{1}>", type, typeId);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// When rows were added, deleted or imported, a Yes answer closes with Cancel and any other
        /// answer closes with OK, so the caller takes the edits. Without changes the form simply
        /// closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the typed name with the result of EditorUtils.GenerateChannelName for that
        /// text, using the name column and _UnallowedNames. The edit is never cancelled; an
        /// exception is only logged and the typed value stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string newValue = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;

                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newValue, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }



        /// <summary>
        /// Stops editing of cells that do not apply to the row's stored object type. Min, max and
        /// the two limits need one of the numeric types, Setable needs one of the supportsCov
        /// types, and trend support only opens for analog inputs; other columns always open.
        /// Example: on a binary-value row the min cell stays closed but Setable opens.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode selectedRow = treeList1.FocusedNode;

            TreeList tl = (TreeList)sender;
            int selCol = tl.FocusedColumn.AbsoluteIndex;



            // The type comes from the committed cell, so a type change affects these rules once it
            // is posted.
            BacnetObjectTypes thisBacNetObjectType = GetObjectTypeFromString(Convert.ToString(selectedRow.GetValue(tcObjectType.AbsoluteIndex)));

            bool isNumeric = thisBacNetObjectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT ||

                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_INTEGER_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE;
            bool supportsCov = thisBacNetObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_BINARY_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_INTEGER_VALUE ||
                                thisBacNetObjectType == BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;

            if (selCol == tcMinValue.AbsoluteIndex || selCol == tcMaxValue.AbsoluteIndex || selCol == tcLowerLimit.AbsoluteIndex || selCol == tcUpperLimit.AbsoluteIndex)
            {
                if (!isNumeric)
                {
                    e.Cancel = true;
                    return;
                }

            }
            else if (selCol == tcSetable.AbsoluteIndex)
            {
                if (!supportsCov)
                {
                    e.Cancel = true;
                    return;
                }
			}
			else if (selCol == tcTrendSupport.AbsoluteIndex)
			{
                if (thisBacNetObjectType != BacnetObjectTypes.OBJECT_ANALOG_INPUT)
                {
                    e.Cancel = true;
                    return;
                }
			}
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Imports an EDE file: finds the header row, picks the separator, checks mandatory
        /// columns, lets BacNetExportHelper.ImportEde build client channels, copies them into
        /// server channels, reads the device row, matches IDs to existing rows and then replaces
        /// the grid through ImportChannelsToTreelist. Any exception shows "Error importing file"; a
        /// false result from ImportEde shows the error message at the end.
        /// </summary>
        private void ImportChannelsFromEDE()
        {
            bool ret = false;

            try
            {
                // If the selected text cannot be read, semicolon is used.
                EDESeperator selectedSeperator = EDESeperator.SEMICOLON_SEPERATOR;

                try
                {
                    string sSeperator = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                    selectedSeperator = GetSeperatorFromString(sSeperator);
                }
                catch
                {
                }

                // '?' marks automatic detection and is replaced once the header row is found.
                char Separator = ';';
                switch (selectedSeperator)
                {
                    case EDESeperator.COMMA_SEPERATOR:
                        Separator = ',';
                        break;
                    case EDESeperator.SEMICOLON_SEPERATOR:
                        Separator = ';';
                        break;
                    case EDESeperator.TABULATOR_SEPERATOR:
                        Separator = '\t';
                        break;
                    case EDESeperator.AUTO_SEPERATOR:
                        Separator = '?';
                        break;
                }

                BacNetServerChannelList channelList = new BacNetServerChannelList();

                OpenFileDialog dlgFileOpen = new OpenFileDialog();
                List<string[]> EDE = new List<string[]>();

                dlgFileOpen.Filter = "CSV files |*.csv|Text files (*.txt)|*.txt|EDE files (*.ede)|*.ede|All files (*.*)|*.*";
                dlgFileOpen.DefaultExt = "csv";
                if (dlgFileOpen.ShowDialog() == DialogResult.OK)
                {
                    string[] lines = File.ReadAllLines(dlgFileOpen.FileName);
                    int i = 0;
                    // The header row is the first line containing "keyname"; the match is
                    // case-sensitive.
                    while (!lines[i].Contains("keyname"))
                    {
                        if (i < lines.Length)
                            i++;
                        else
                            return;
                    }

                    if (selectedSeperator == EDESeperator.AUTO_SEPERATOR)
                    {
                        // Detection reads the line directly above the header.
                        char separator = GetAutoSeparatorFromLine(lines[i - 1]);
                        if (!separator.Equals('?'))
                        {
                            Separator = separator;
                        }
                        else
                        {
                            MsgBoxes.Error("Could not autodetect separator. Please select separator manually from menu.");
                            return;
                        }
                    }

                    // GetIndices reports each column's position, with -1 for a column it did not
                    // find, as the checks below rely on.
                    EDEindex indices = BacNetClientChannelListEditorForm.GetIndices(lines[i].Split(Separator));

                    if (indices.keyName == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"keyname\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + Separator.ToString() + "\"");
                        return;
                    }
                    if (indices.deviceID == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"device object instance\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + Separator.ToString() + "\"");
                        return;
                    }
                    if (indices.objectName == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-name\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + Separator.ToString() + "\"");
                        return;
                    }
                    if (indices.objectType == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-type\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + Separator.ToString() + "\"");
                        return;
                    }
                    if (indices.objectInstance == -1)
                    {
                        MsgBoxes.Error("Mandatory column \"object-instance\" not found. Please make sure EDE file has the right format. Separator is set to: \"" + Separator.ToString() + "\"");
                        return;
                    }



                    // Data rows start right after the header.
                    i++;

                    for (int j = i; j < lines.Length; j++)
                    {
                        EDE.Add(lines[j].Split(Separator));
                    }

                    BacNetClientChannelList newList = new BacNetClientChannelList();

                    string msg;
                    // ImportEde gets the counter by reference, so it can advance the IDs it
                    // assigns.
                    ret = !BacNetExportHelper.ImportEde(EDE, Separator, ObjectTypeIds, indices, ref _NextEntryID, out newList, out msg);

                    if (!string.IsNullOrEmpty(msg))
                    {
                        MsgBoxes.Error(msg);
                    }

                    foreach (BacNetClientChannel clchannel in newList.Values)
                    {
                        // Only these fields are copied from the client channel. Trend, schedule,
                        // COV increment and CYTEZA reference keep the server channel's defaults.
                        BacNetServerChannel channel = new BacNetServerChannel()
                        {
                            BacNetObjectName = clchannel.BacNetObjectName,
                            ID = clchannel.ID,
                            ObjectInstanceNumber = clchannel.ObjectInstance,
                            ObjectType = clchannel.ObjectType,
                            ObjectTypeId = clchannel.ObjectTypeId,
                            Description = clchannel.BacNetDescription,
                            Name = clchannel.Name,
                            TextReferenceId = clchannel.TextReferenceId,
                            UnitCode = clchannel.UnitCode,                            
                            MaxPresentValue = clchannel.MaxPresentValue,
                            MinPresentValue = clchannel.MinPresentValue,
                            LowerLimit = clchannel.LowerLimit,
                            UpperLimit = clchannel.UpperLimit,
                            Setable = clchannel.Setable
                        };

                        channelList.AddCandidate(channel);
                    }

                    // The first row whose object-type number maps through ObjectTypeIds to the
                    // device type, and which ObjectTypeSupported accepts, supplies the device
                    // instance from column 1 and its name from column 2. These are fixed
                    // positions, not the detected indices. A non-numeric object-type cell makes
                    // Convert.ToInt32 throw and ends the import with the generic error.
                    foreach (string[] line in EDE)
                    {
                        if (line.Length > indices.objectType)
                        {
                            if (GetBacnetObjectTypeFromInternalDictionary(Convert.ToInt32(line[indices.objectType])) == BacnetObjectTypes.OBJECT_DEVICE 
                                && CommonHelperFunctions.ObjectTypeSupported(Convert.ToInt32(line[indices.objectType])))
                            {
                                DeviceId = Convert.ToUInt32(line[1]);
                                InstanceObjectName = Convert.ToString(line[2]);
                                break;
                            }
                        }
                    }

                    // IDs are matched against the grid before it is replaced.
                    PatchChannelIds(channelList);

                    // The grid is replaced by the imported list, so rows that are not in the file
                    // are dropped.
                    ImportChannelsToTreelist(channelList);
                }
            }
            catch (Exception)
            {
                MsgBoxes.Error("Error importing file");
            }

            if (ret)
            {
                MsgBoxes.Error("At leat one error during import");
            }
        }

        /// <summary>
        /// Finds the separator from the EDE line above the header, in which the separator surrounds
        /// the word "mandatory". Example: "#x;mandatory;mandatory;mandatory;" loses its "#", splits
        /// into "x;", ";", ";", ";", and the equal non-empty parts 1 and 2 give ';'. At least three
        /// occurrences of the word are needed, and lines of three characters or fewer give '?'.
        /// </summary>
        private char GetAutoSeparatorFromLine(string line)
        {
            char Separator = '?';

            if (line.Length > 3)
            {
                if (line.StartsWith("#"))
                {
                    line = line.Substring(1);
                }
                string[] splitted = line.Split(new string[] { "mandatory" }, StringSplitOptions.None);
                if (splitted.Length > 3 && splitted[1].Equals(splitted[2]) && !string.IsNullOrEmpty(splitted[1]))
                {
                    // Convert.ToChar needs a one-character string; a part like ", " throws, and
                    // the caller reports a general import error.
                    Separator = Convert.ToChar(splitted[1]);
                }
            }

            return Separator;
        }

        /// <summary>
        /// Gives each imported channel the ID of the grid row with the same object type and
        /// instance number. Channels with no match get fresh IDs from the counter. Example: with
        /// the counter at 12 and two unmatched channels, they become 13 and 14.
        /// </summary>
        private void PatchChannelIds(BacNetServerChannelList newList)
        {
            // Kanalliste aus UI erstellen
            BacNetServerChannelList UIList = new BacNetServerChannelList();
            TreeListToBacNetServerTcpChannelList(treeList1.Nodes, UIList);


            // Kanäle in neue Liste übernehmen
            foreach (BacNetServerChannel newChannel in newList.Values)
            {
                // -1 marks a channel as unmatched until the second loop gives it a new ID.
                newChannel.ID = -1;

                foreach (BacNetServerChannel oldChannel in UIList.Values)
                {
                    if (oldChannel.ObjectType == newChannel.ObjectType && oldChannel.ObjectInstanceNumber == newChannel.ObjectInstanceNumber)
                    {
                        //ID muss bestehen bleiben
                        newChannel.ID = oldChannel.ID;
                        break;
                    }
                }
            }
            foreach (BacNetServerChannel newChannel in newList.Values)
            {
                if(newChannel.ID == -1)
                {
                    newChannel.ID = ++_NextEntryID;
                }
            }
        }

        /// <summary>
        /// Reverse lookup of ObjectTypeIds; an unknown number returns the enum value 0, because
        /// FirstOrDefault then yields a default pair.
        /// </summary>
        private BacnetObjectTypes GetBacnetObjectTypeFromInternalDictionary(int number)
        {
            return ObjectTypeIds.FirstOrDefault(x => x.Value == number).Key;
        }

        /// <summary>
        /// Writes the current rows as an EDE file plus the additional files produced by
        /// BacNetExportHelper. The lookup dictionaries are first turned into serializable pair
        /// lists; the units are flipped to name→code pairs.
        /// </summary>
        private void ExportEDEFile()
        {
            // Kanalliste aus UI erstellen
            BacNetServerChannelList UIList = new BacNetServerChannelList();
            TreeListToBacNetServerTcpChannelList(treeList1.Nodes, UIList);


            SaveFileDialog dlgFileSave = new SaveFileDialog();
            dlgFileSave.Filter = "CSV files |*.csv|Text files (*.txt)|*.txt|EDE files (*.ede)|*.ede|All files (*.*)|*.*";
            dlgFileSave.DefaultExt = "csv";
            if (dlgFileSave.ShowDialog() == DialogResult.OK)
            {

                SerializableBacNetObjectTypeIntKeyValuePairList ObjectTypeIdList = new SerializableBacNetObjectTypeIntKeyValuePairList();

                foreach (KeyValuePair<BacnetObjectTypes, int> pair in ObjectTypeIds)
                {
                    SerializableBacNetObjectTypeIntKeyValuePair serPair = new SerializableBacNetObjectTypeIntKeyValuePair(pair);
                    ObjectTypeIdList.Add(serPair);
                }

                SerializableStringLongKeyValuePairList UnitsList = new SerializableStringLongKeyValuePairList();

                foreach (KeyValuePair<long, string> pair in Units)
                {
                    SerializableStringLongKeyValuePair serPair = new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(pair.Value, pair.Key));
                    UnitsList.Add(serPair);
                }

                SerializableIntStringListKeyValuePairList MultistateRepList = new SerializableIntStringListKeyValuePairList();

                foreach (KeyValuePair<long, List<string>> pair in MultiStateRepresentations)
                {
                    SerializableIntStringListKeyValuePair serPair = new SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>((int)pair.Key, pair.Value));
                    MultistateRepList.Add(serPair);
                }
                

                EDESeperator selectedSeperator = EDESeperator.SEMICOLON_SEPERATOR;

                try
                {
                    string sSeperator = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                    selectedSeperator = GetSeperatorFromString(sSeperator);
                }
                catch
                {
                }

                // Export uses semicolon when automatic detection is selected, because there is
                // nothing to detect when writing.
                char Separator = ';';
                switch(selectedSeperator)
                {
                    case EDESeperator.COMMA_SEPERATOR:
                        Separator = ',';
                break;
                    case EDESeperator.SEMICOLON_SEPERATOR:
                Separator = ';';
                break;
                    case EDESeperator.TABULATOR_SEPERATOR:
                Separator = '\t';
                break;
                    case EDESeperator.AUTO_SEPERATOR:
                Separator = ';';
                break;
                }
                

                BacNetExportHelper.ExportEDEAndAdditionalFiles(UIList, MultistateRepList, ObjectTypeIdList, ObjectTypeIds , UnitsList, dlgFileSave.FileName, this.DeviceId, this.InstanceObjectName, Separator);
            }
        }

        /// <summary>
        /// Writes the current rows as an EPICS file, converting the lookup tables the same way as
        /// the EDE export but passing no separator and no device object name.
        /// </summary>
        private void ExportEPICS()
        {
            // Kanalliste aus UI erstellen
            BacNetServerChannelList UIList = new BacNetServerChannelList();
            TreeListToBacNetServerTcpChannelList(treeList1.Nodes, UIList);


            SaveFileDialog dlgFileSave = new SaveFileDialog();
            dlgFileSave.Filter = "EPICS files |*.tpi";
            dlgFileSave.DefaultExt = "tpi";
            if (dlgFileSave.ShowDialog() == DialogResult.OK)
            {

                SerializableBacNetObjectTypeIntKeyValuePairList ObjectTypeIdList = new SerializableBacNetObjectTypeIntKeyValuePairList();

                foreach (KeyValuePair<BacnetObjectTypes, int> pair in ObjectTypeIds)
                {
                    SerializableBacNetObjectTypeIntKeyValuePair serPair = new SerializableBacNetObjectTypeIntKeyValuePair(pair);
                    ObjectTypeIdList.Add(serPair);
                }

                SerializableStringLongKeyValuePairList UnitsList = new SerializableStringLongKeyValuePairList();

                foreach (KeyValuePair<long, string> pair in Units)
                {
                    SerializableStringLongKeyValuePair serPair = new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(pair.Value, pair.Key));
                    UnitsList.Add(serPair);
                }

                SerializableIntStringListKeyValuePairList MultistateRepList = new SerializableIntStringListKeyValuePairList();

                foreach (KeyValuePair<long, List<string>> pair in MultiStateRepresentations)
                {
                    SerializableIntStringListKeyValuePair serPair = new SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>((int)pair.Key, pair.Value));
                    MultistateRepList.Add(serPair);
                }

                BacNetExportHelper.ExportEPICSFile(UIList, MultistateRepList, ObjectTypeIdList, ObjectTypeIds, UnitsList, dlgFileSave.FileName, this.DeviceId);
            }
        }

        /// <summary>
        /// Returns the unit name without the code suffix, or an empty string for unknown codes.
        /// </summary>
        private string GetUnitFromInternalDictionary(int p)
        {
            if (Units.ContainsKey(p))
            {
                return Units[p];
            }

            return "";
        }

        /// <summary>
        /// Serialises the current rows as a BacNetServerChannelList to XML; the writer is closed in
        /// finally whether or not serialisation succeeds.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlgFileSave = new SaveFileDialog();
            dlgFileSave.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlgFileSave.DefaultExt = "xml";
            if (dlgFileSave.ShowDialog() == DialogResult.OK)
            {
                BacNetServerChannelList bscl = new BacNetServerChannelList();
                TreeListToBacNetServerTcpChannelList(treeList1.Nodes, bscl);

                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(dlgFileSave.FileName);
                    
                    XmlSerializer serializer = new XmlSerializer(bscl.GetType());
                
                    serializer.Serialize(tw, bscl);
                }
                catch ( Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("BacNetServer Channel Editor: Error exporting channels/events." + ex.ToString());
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

        /// <summary>
        /// Replaces the grid with an imported list, but only if every in-use channel of the list
        /// loaded through EditValue has a channel of the same name in the import. If one is
        /// missing, the localised "sError" text is shown and the grid stays unchanged. Otherwise
        /// each imported channel takes the SPID of the loaded channel with the same name, or a new
        /// SPID, and the counter is raised past the highest imported ID. Any exception is swallowed
        /// without a message.
        /// </summary>
        private void ImportChannelsToTreelist(BacNetServerChannelList channels)
        {
            try
            {
                // Prüfen, dass keine der vorhandenen inused Channels verloren geht
                bool missedInused = false;
                // The in-use check runs against the list loaded through EditValue, not against the
                // current grid rows.
                foreach (BacNetServerChannel editorChannel in _BacNetServerTcpChannelEntryList.Values)
                {
                    if (editorChannel.GetInUse())
                    {
                        bool found = false;
                        foreach (BacNetServerChannel channel in channels.Values)
                        {
                            if (channel.Name == editorChannel.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            missedInused = true;
                            break;
                        }
                    }
                }

                if (missedInused)
                {


                    // The "sError" text is looked up in this form's resources, so it follows the
                    // current UI culture.
                    System.Resources.ResourceManager res_man;	// Declare Resource manager to access to specific cultureinfo
                    res_man = new System.Resources.ResourceManager(typeof(Sydefen.Editors.BacNetServer.BacNetServerChannelListEditorForm));
                    MsgBoxes.Error(res_man.GetString("sError"));
                }
                else
                {
                    // Alle gefundenen SPIDs in die neue Liste übertragen
                    foreach (BacNetServerChannel channel in channels.Values)
                    {
                        channel.Name.StartsWith("5/1/2");
                        BacNetServerChannel editorChannel = null;
                        foreach (BacNetServerChannel chanEditor in _BacNetServerTcpChannelEntryList.Values)
                        {
                            if (channel.Name == chanEditor.Name)
                            {
                                editorChannel = chanEditor;
                                break;
                            }
                        }
                        if (editorChannel != null)
                        {
                            channel.SetSPID(editorChannel.GetSPID());
                        }
                        else
                        {
                            channel.SetSPID(new SharedPropertyID());
                        }
                        // Keeps later IDs unique. Example: a channel with ID 20 and the counter at
                        // 15 set the counter to 21.
                        if (channel.ID >= _NextEntryID)
                        {
                            _NextEntryID = channel.ID + 1;
                        }
                    }

                    BacNetServerTcpChannelListToTreeList(channels, treeList1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a BacNetServerChannelList from XML and passes it to ImportChannelsToTreelist,
        /// which performs the in-use check and replaces the grid. IDs from the file are kept.
        /// Errors are only logged, with no message to the user.
        /// </summary>
        private void Import()
        {
            TextReader tr = null;
            OpenFileDialog dlgFileOpen = new OpenFileDialog();
            BacNetServerChannelList inner = new BacNetServerChannelList();

            dlgFileOpen.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlgFileOpen.DefaultExt = "xml";
            if (dlgFileOpen.ShowDialog() == DialogResult.OK)
            {

                try
                {
                    tr = new StreamReader(dlgFileOpen.FileName);
                    

                    XmlSerializer deserializer = new XmlSerializer(inner.GetType());
                    
                    inner = (BacNetServerChannelList)deserializer.Deserialize(tr);


                    ImportChannelsToTreelist(inner);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("BacNetServer Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                    }
                }

            }
        }

        /// <summary>
        /// Rejects an instance number already used by another row of the same object type. Rows
        /// count as "other" when their name differs, and equal instances on different types are
        /// allowed. Example: AV rows A and B, with B at 5; typing 5 in A cancels the edit. Any
        /// exception also cancels it.
        /// </summary>
        private void repItemSpinEditObjectInstanceNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                TreeListNode selectedRow = treeList1.FocusedNode;
                int newValue = Convert.ToInt32(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);


                
                // The type is the row's committed type, so a type change that has not been posted
                // yet is not considered.
                BacnetObjectTypes thisBacNetObjectType = GetObjectTypeFromString((string)selectedRow.GetValue(tcObjectType.AbsoluteIndex));
                string keyName = (string)selectedRow.GetValue(tcName.AbsoluteIndex);

                foreach (TreeListNode node in treeList1.Nodes)
                {
                    int value = Convert.ToInt32(node.GetValue(tcObjectInstance.AbsoluteIndex));
                    BacnetObjectTypes thisType = GetObjectTypeFromString((string)node.GetValue(tcObjectType.AbsoluteIndex));
                    string viewKey = (string)node.GetValue(tcName.AbsoluteIndex);

                    if (viewKey != keyName && value == newValue && thisType == thisBacNetObjectType)
                    {
                        e.Cancel = true; 
                        break;
                    }
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
                
            }
        }

        private void LoadEDE_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportChannelsFromEDE();
        }

        private void StoreEDE_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ExportEDEFile();
        }

        private void barButton_ExportEPICS_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ExportEPICS();
        }

        /// <summary>
        /// Adjusts a row after its object type is picked in the combo: trend support is cleared
        /// unless the type is analog input, and Setable follows IsSetableType. Switching to File
        /// stores the description under the row ID and replaces it with a fixed path; switching
        /// from File to another type restores the stored text, or "" if none was stored. Exceptions
        /// are swallowed.
        /// </summary>
        public void repositoryItemComboBoxObjectType_EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                BacnetObjectTypes selectedbacnettype = GetObjectTypeFromString((string)((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue);
                TreeListNode selectedRow = treeList1.FocusedNode;

                // Merken, falls je der typ verändert wiird die Description z.B. Path
                string origDescription = (string)selectedRow.GetValue(tcDescription.AbsoluteIndex);
                // The ID cell must hold a boxed int; both btnNew and the list loader put int
                // values there.
                int id = (int)selectedRow.GetValue(tlcID.AbsoluteIndex);
                

                if (selectedbacnettype != BacnetObjectTypes.OBJECT_ANALOG_INPUT)
                {
                    selectedRow.SetValue(tcTrendSupport, false);
                }

                bool setable = IsSetableType(selectedbacnettype);

                selectedRow.SetValue(tcSetable, setable);
                
                if (selectedbacnettype == BacnetObjectTypes.OBJECT_FILE)
                {
                    if (!_ChangedDescriptions.ContainsKey(id))
                    {
                        _ChangedDescriptions.Add(id, origDescription);
                    }
                    else
                    {
                        _ChangedDescriptions[id] = origDescription;
                    }
                    selectedRow.SetValue(tcDescription.AbsoluteIndex, @"C:\temp\file.dat");
                }
                else
                {

                    string newDescription = "";

                    if (_ChangedDescriptions.ContainsKey(id))
                    {
                        newDescription = _ChangedDescriptions[id];
                    }

                    // The cell has not received the new type yet, so this reads the previous type;
                    // only a change away from File restores the description.
                    BacnetObjectTypes origType = GetObjectTypeFromString((string)selectedRow.GetValue(tcObjectType.AbsoluteIndex));

                    if (origType == BacnetObjectTypes.OBJECT_FILE)
                    {
                        selectedRow.SetValue(tcDescription.AbsoluteIndex, newDescription);    
                    }

                    
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the three input types are read-only; every other type, listed or not, counts as
        /// setable.
        /// </summary>
        private bool IsSetableType(BacnetObjectTypes type)
        {
            bool Setable = true;
            switch (type)
            {
                case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                    Setable = false;
                    break;

                case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
                case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                case BacnetObjectTypes.OBJECT_TIME_VALUE:
                case BacnetObjectTypes.OBJECT_DATE_VALUE:
                case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
                case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
                case BacnetObjectTypes.OBJECT_LIGHTING_OUTPUT:
                case BacnetObjectTypes.OBJECT_FILE:
                default:
                    break;
            }

            return Setable;
        }

        /// <summary>
        /// Maps a separator menu text back to its enum; unknown text gives semicolon.
        /// </summary>
        private EDESeperator GetSeperatorFromString(string sValue)
        {
            EDESeperator ret = EDESeperator.SEMICOLON_SEPERATOR;

            if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA)
            {
                ret = EDESeperator.COMMA_SEPERATOR;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON)
            {
                ret = EDESeperator.SEMICOLON_SEPERATOR;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR)
            {
                ret = EDESeperator.TABULATOR_SEPERATOR;
            }
            else if (sValue == InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO)
            {
                ret = EDESeperator.AUTO_SEPERATOR;
            }

            return ret;
        }

        /// <summary>
        /// Inverse of GetSeperatorFromString; the constructor fills the separator menu with these
        /// texts.
        /// </summary>
        private string GetSeparatorString(EDESeperator type)
        {
            string ret = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;

            switch (type)
            {
                case EDESeperator.COMMA_SEPERATOR:
                    ret = InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA;
                    break;
                case EDESeperator.SEMICOLON_SEPERATOR:
                    ret = InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;
                    break;
                case EDESeperator.TABULATOR_SEPERATOR:
                    ret = InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR;
                    break;
                case EDESeperator.AUTO_SEPERATOR:
                    ret = InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Rejects a minimum above the row's stored maximum; an equal value is allowed. Example:
        /// maximum 100, new minimum 150 → edit cancelled. Conversion errors also cancel the edit.
        /// </summary>
        private void repositoryItemSpinEditMinValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                TreeListNode selectedNode = treeList1.FocusedNode;
                double maxValue = Convert.ToDouble(selectedNode.GetValue(tcMaxValue.AbsoluteIndex));
                double newValue = Convert.ToDouble(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);

                if (newValue > maxValue)
                {
                    e.Cancel = true;
                }

            }
            catch (Exception)
            {
                e.Cancel = true;

            }
        }

        /// <summary>
        /// Mirror of the minimum check: rejects a maximum below the row's stored minimum, and
        /// conversion errors cancel the edit.
        /// </summary>
        private void repositoryItemSpinEditMaxValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                TreeListNode selectedNode = treeList1.FocusedNode;
                double minValue = Convert.ToDouble(selectedNode.GetValue(tcMinValue.AbsoluteIndex));
                double newValue = Convert.ToDouble(((DevExpress.XtraEditors.SpinEdit)sender).EditValue);

                if (newValue < minValue)
                {
                    e.Cancel = true;
                }

            }
            catch (Exception)
            {
                e.Cancel = true;

            }
        }

        /// <summary>
        /// Runs the import chosen in the combo, reconciles name clashes with the grid, fills in
        /// missing instance numbers and replaces the grid. Unlike the XML and EDE imports there is
        /// no in-use check, and grid rows missing from the import are dropped.
        /// </summary>
        private void barButtonItem_SpecialImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Nothing has been chosen in the combo yet.
            if (barEditItem_ComboBoxSpecialImport.EditValue == null)
            {
                return;
            }

            BacNetServerChannelList channels = new BacNetServerChannelList();

            if (barEditItem_ComboBoxSpecialImport.EditValue.Equals("CYTEZA (CSV)"))
            {
                channels = ImportCytezaCsv();
            }
            else if (barEditItem_ComboBoxSpecialImport.EditValue.Equals("CYTEZA (XML)"))
            {
                channels = ImportCytezaXml();
            }
            else if (barEditItem_ComboBoxSpecialImport.EditValue.Equals("Modbus"))
            {
                channels = ImportModbus();
            }

            // An empty import (the file dialog cancelled, or nothing read) and a null result (the
            // user cancelled the keep question) leave the tree unchanged.
            if (channels.Count == 0)
            {
                return;
            }
            // Returns null when the user cancels the keep question, and a list without the failed
            // channels otherwise.
            channels = PreserveExistingChannels(channels);

            if (channels != null)
            {
                // Only channels still at instance 0 are numbered, continuing from the highest
                // numbers found when the grid was last filled.
                SetObjectInstanceNumbers(channels);

                BacNetServerTcpChannelListToTreeList(channels, treeList1);
            }

        }

        /// <summary>
        /// Numbers channels whose instance is 0 per object type, counting up from
        /// HighestInstanceNumbersByObjectTypes and updating it, so repeated imports keep counting.
        /// Example: AV highest 10 and two new AV channels give 11 and 12; a type not yet seen
        /// starts at 1.
        /// </summary>
        private void SetObjectInstanceNumbers(BacNetServerChannelList newList)
        {
            foreach (BacNetServerChannel channel in newList.Values)
            {
                if (channel.ObjectInstanceNumber == 0)
                {
                    if (!HighestInstanceNumbersByObjectTypes.ContainsKey(channel.ObjectType))
                    {
                        HighestInstanceNumbersByObjectTypes.Add(channel.ObjectType, 0);
                    }

                    channel.ObjectInstanceNumber = ++HighestInstanceNumbersByObjectTypes[channel.ObjectType];
                }
            }
        }

        /// <summary>
        /// Builds the import result while handling names that already exist in the grid. On the
        /// first clash the user chooses once for all clashes: Yes keeps the grid channel with its
        /// ID, type, instance and SPID in place of the imported one; No uses the imported channel;
        /// Cancel returns null. Grid channels absent from the import are not carried over. A
        /// channel that throws is logged and left out, and one message is shown afterwards.
        /// </summary>
        private BacNetServerChannelList PreserveExistingChannels(BacNetServerChannelList newList)
        {
            BacNetServerChannelList UIList = new BacNetServerChannelList();
            BacNetServerChannelList result = new BacNetServerChannelList();
            TreeListToBacNetServerTcpChannelList(treeList1.Nodes, UIList);

            Dictionary<string, Sydefen.Definitions.BacNetServer.BacNetServerChannel> dict = new Dictionary<string, Sydefen.Definitions.BacNetServer.BacNetServerChannel>();

            // With duplicate names in the grid, the first row of that name is the one kept.
            foreach (Sydefen.Definitions.BacNetServer.BacNetServerChannel fChannel in UIList.Values)
            {
                if(!dict.ContainsKey(fChannel.Name))
                {
                    dict.Add(fChannel.Name, fChannel);
                }
            }

            bool? Keep = null;
            bool exception = false;

            foreach (BacNetServerChannel newChannel in newList.Values)
            {
                try
                {
                    BacNetServerChannel tmpChannel = newChannel;

                    if (dict.ContainsKey(newChannel.Name))
                    {
                        if (Keep == null)
                        {
                            //Fragen ob alle Daten mit übernommen werden sollen (ID  + 2x Objekttype
                            var res = MsgBoxes.YesNoCancelQuestion("At least one channel already exists. Select YES to keep the existing settings, NO to make a clean import (loosing net connections and generating new object instance ids) or CANCEL to cancel the imoprt.", "Keep data?");
                            if (res == DialogResult.Cancel)
                            {
                                return null;
                            }

                            Keep = (res == DialogResult.Yes);
                        }
                        // Keep has a value only after a clash; channels without a clash always
                        // stay as imported.
                        if (Keep.HasValue && Keep.Value)
                        {
                            tmpChannel = dict[tmpChannel.Name];
                        }
                    }
                    result.AddCandidate(tmpChannel);
                }
                catch (Exception ex)
                {
                    exception = true;
                    SimpleTrace.Error("BacnetServer GW Import Exception preserving channel " + newChannel.Name + ": " + ex.Message);
                }
            }

            if (exception)
            {
                MsgBoxes.Error("Error preserving channels. See logfile for details.");
            }

            return result;
        }
        
        /// <summary>
        /// Reads a group address XML file through GA_XmlImportForm and GAXmlImport and turns each
        /// named entry into a setable channel. The object name is "name (group address name)" when
        /// a sender address exists, and the description is the entry's name. Instance numbers are
        /// left for SetObjectInstanceNumbers. Cancelling either dialog returns an empty list;
        /// exceptions are only written to the debug log.
        /// </summary>
        private BacNetServerChannelList ImportCytezaXml()
        {
            BacNetServerChannelList DLSList = new BacNetServerChannelList();

            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.Title = "";
                openFileDialog1.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string file = openFileDialog1.FileName;
                    if (File.Exists(file))
                    {

                        ETSDef.GroupAddressStructure addrStructure = ETSDef.GroupAddressStructure.ADDRSTRUCT_3LEVEL;

                        EIBDeviceList devlist = null;

                        EIBDeviceList newDeviceList = new EIBDeviceList();

                        // The address structure chosen in this dialog is used for the whole
                        // import; if the dialog is cancelled, devlist stays null and nothing is
                        // imported.
                        using (GA_XmlImportForm frmGaImport = new GA_XmlImportForm())
                        {
                            frmGaImport.Owner = this;

                            if (frmGaImport.ShowDialog() == DialogResult.OK)
                            {
                                addrStructure = frmGaImport.GetAddressStructure();

                                devlist = new EIBDeviceList();
                                devlist.AddressStructure = addrStructure;

                            }
                        }  

                        if (devlist != null)
                        {
                            // Accepting the dialog marks the form modified even if the file yields
                            // no channels.
                            _Modified = true;
                            EIBConnectionMenu refl = new EIBConnectionMenu();
                            refl.SelectAddressStructure(devlist.AddressStructure, devlist.DPsImported);

                            GAXmlImport import = new GAXmlImport(refl);

                            import.Import(file, devlist, devlist.AddressStructure);
                            
                            newDeviceList.SpecialCopyFrom(devlist);

                            devlist.Clear();
                            devlist = null;

                            foreach (EIBDevice ed in newDeviceList.Values)
                            {
                                BacNetServerChannel mtech = new BacNetServerChannel();
                                // The ID is taken before the name check, so entries skipped below
                                // still use up a number.
                                mtech.ID = _NextEntryID++;

                                string groupAddress = " ";
                                if (newDeviceList.AddressStructure == ETSDef.GroupAddressStructure.ADDRSTRUCT_FREE)
                                {
                                    if(ed.GroupAddr != null)
                                    {
                                        groupAddress = ed.GroupAddr.GetGroupAddressesAsString(ETSDef.GroupAddressStructure.ADDRSTRUCT_FREE);
                                    }
                                    
                                } 
                                else
                                {
                                    if (ed.GroupAddr != null)
                                    {
                                        groupAddress = ed.GroupAddr.GetGroupAddressesAsString(newDeviceList.AddressStructure);
                                    }
                                }

                                if(groupAddress == null)
                                {
                                    groupAddress = "";
                                }
                                
                                string siemensAddress = "";
                                if (ed.SenderAddr != null)
                                {
                                    siemensAddress = newDeviceList.GetGroupAddressName(ed);
                                }

                                string deviceName = System.Convert.ToString(ed.Name);

                                string spacer = "";
                                string spacerText = System.Convert.ToString(ed.Name);
                                string description = System.Convert.ToString(siemensAddress);
                                DatapointType dpt = ed.DatapointType;

                                // Entries without a name are skipped, because the name is the
                                // channel key and the CYTEZA reference.
                                if (!System.String.IsNullOrEmpty(deviceName))
                                {
                                    {

                                        mtech.Name = deviceName;
                                        mtech.DriverGatewayReference = deviceName;
                                        
                                        if (description != "")
                                        {
                                            mtech.BacNetObjectName = deviceName + " (" + description + ")";
                                        }
                                        else
                                        {
                                            mtech.BacNetObjectName = deviceName ?? "";
                                        }

                                        if (spacer != "")
                                        {
                                            mtech.Description = spacerText + " (" + spacer + ")";
                                        } 
                                        else 
                                        {
                                            mtech.Description = spacerText;
                                        }

                                        mtech.Setable = true;


                                        // The CYTEZA datapoint main type selects the object type.
                                        // Types not listed become character-string values.
                                        switch (dpt)
                                        {
                                            case DatapointType.DPT_1:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_BINARY_VALUE;
                                                break;

                                            case DatapointType.DPT_2:
                                            case DatapointType.DPT_3:
                                            case DatapointType.DPT_5:
                                            case DatapointType.DPT_8:
                                            case DatapointType.DPT_13:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                                break;

                                            case DatapointType.DPT_6:
                                            case DatapointType.DPT_9:
                                            case DatapointType.DPT_14:
                                            case DatapointType.DPT_19:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
                                                break;
                                              
                                            case DatapointType.DPT_10:
                                            case DatapointType.DPT_15:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_ANALOG_VALUE;
                                                break;

                                            case DatapointType.DPT_11:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_TIME_VALUE;
                                                break;
                                            case DatapointType.DPT_12:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_DATE_VALUE;
                                                break;

                                            default:
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                                                break;
                                        }

                                        DLSList.AddCandidate(mtech);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
            return DLSList;
        }

        /// <summary>
        /// Reads a Modbus channel list from XML and creates one BACnet channel per addressable
        /// value. BOOL and FLOAT value types give one channel each; other types without bit access
        /// give Count channels; with bit access each item gives 16 channels, one per bit. Example:
        /// Count 3 with bit access gives 48 channels. Errors are logged and whatever was built is
        /// returned.
        /// </summary>
        private BacNetServerChannelList ImportModbus()
        {
            BacNetServerChannelList bscl = new BacNetServerChannelList();

            TextReader tr = null;
            OpenFileDialog dlgFileOpen = new OpenFileDialog();
            ModbusChannelList inner = new ModbusChannelList();

            dlgFileOpen.Filter = "XML files |*.xml|All files (*.*)|*.*";
            dlgFileOpen.DefaultExt = "xml";
            if (dlgFileOpen.ShowDialog() == DialogResult.OK)
            {

                try
                {
                    tr = new StreamReader(dlgFileOpen.FileName);
                    

                    XmlSerializer deserializer = new XmlSerializer(inner.GetType());
                    
                    inner = (ModbusChannelList)deserializer.Deserialize(tr);

                    // Imported channels are numbered from 1 onward.
                    _NextEntryID = 1;


                    foreach (ModbusChannel channel in inner.Values)
                    {
                        //von modbus geholte channels können theoretisch interne, nicht von aussen ansprechbare Kanele sein)
                        if (channel.ValueType == ModbusValueTypes.BOOL
                            || channel.ValueType == ModbusValueTypes.FLOAT)
                        {
                            // Whether a channel is setable follows the Modbus function, and its
                            // object type follows the Modbus value type.
                            AddModbusChannelTo(bscl, channel.GetName(), IsSetableFromModbus(channel.Function), GetCodingTypeFromModbus(channel));
                        }
                        else if (!channel.IsBitAccess())
                        {
                            if (channel.Count == 1)
                            {
                                AddModbusChannelTo(bscl, channel.GetName(), IsSetableFromModbus(channel.Function), GetCodingTypeFromModbus(channel));
                            }
                            else
                            {
                                for (int i = 1; i <= channel.Count; i++)
                                {
                                    AddModbusChannelTo(bscl, Definitions.Modbus.HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), IsSetableFromModbus(channel.Function), GetCodingTypeFromModbus(channel));
                                }
                            }
                        }
                        else//bit Access
                        {
                            if (channel.Count == 1)
                            {
                                for (int j = 0; j < 16; j++)
                                {
                                    AddModbusChannelTo(bscl, Definitions.Modbus.HelperFunctions.GetBitAccessChannelName(channel.GetName(), j), IsSetableFromModbus(channel.Function), GetCodingTypeFromModbus(channel));
                                }
                            }
                            else
                            {
                                // Wert aufteilen in 1/2/3/4/5/6/7/8/9.10.11.12.13.14.15.16
                                for (int i = 1; i <= channel.Count; i++)
                                {
                                    for (int j = 0; j < 16; j++)
                                    {
                                        AddModbusChannelTo(bscl, Definitions.Modbus.HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j), IsSetableFromModbus(channel.Function), GetCodingTypeFromModbus(channel));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("MQTT-Modbus Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                    }
                }

            }

            return bscl;
        }
        /// <summary>
        /// Adds one channel named after the Modbus channel; the name also serves as object name and
        /// gateway reference. The instance number is not set here; SetObjectInstanceNumbers later
        /// fills those still at 0.
        /// </summary>
        private void AddModbusChannelTo(BacNetServerChannelList newList, string name, bool isSetable, BacnetObjectTypes objectType )
        {
            BacNetServerChannel channel = new BacNetServerChannel();
            
            channel.DriverGatewayReference = name;
            channel.Name = name;
            channel.ObjectType = objectType;
            channel.BacNetObjectName = name;
            channel.Setable = isSetable;
            
            channel.ID = _NextEntryID++;

            newList.AddCandidate(channel);
        }

        /// <summary>
        /// Read functions give read-only channels, write and read/write functions give setable
        /// ones, and any other function counts as read-only.
        /// </summary>
        private bool IsSetableFromModbus(ModbusFunction function)
        {
            bool setable = false;



            switch (function)
            {

                case ModbusFunction.ReadCoilStatus:
                case ModbusFunction.ReadInputRegister:
                case ModbusFunction.ReadHoldingRegister:
                case ModbusFunction.ReadDiscreteInputStatus:
                    //non setable
                    setable = false;
                    break;
                case ModbusFunction.ForceSingleCoil:
                case ModbusFunction.ForceMultipleCoils:
                case ModbusFunction.PresetSingleRegister:
                case ModbusFunction.PresetMultipleRegisters:
                case ModbusFunction.ModbusTCPforceSingleCoil:
                case ModbusFunction.ModbusTCPpresetSingleRegister:
                case ModbusFunction.ModbusTCPforceMultipleCoils:
                case ModbusFunction.ModbusTCPpresetMultipleRegisters:
                case ModbusFunction.ModbusTCPmaskWriteRegister:
                case ModbusFunction.ModbusTCPreadWriteMultipleRegisters:
                    //setable
                    setable = true;
                    break;

            }

            return setable;
        }

        /// <summary>
        /// Picks the BACnet object type for a Modbus value type: bits become binary values, the
        /// float variants large analog values, the real variants analog values, signed integers
        /// integer values, unsigned ones positive integer values. Any type not listed becomes a
        /// character-string value.
        /// </summary>
        private BacnetObjectTypes GetCodingTypeFromModbus(ModbusChannel modbusChannel)
        {
            BacnetObjectTypes ObjType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;

            switch (modbusChannel.ValueType)
            {
                case ModbusValueTypes.BIT:
                    ObjType = BacnetObjectTypes.OBJECT_BINARY_VALUE;
                    break;
                //Unused/deprecated type
                case ModbusValueTypes.FORMAT_SIGNED:
                     ObjType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                     break;
                case ModbusValueTypes.FLOAT_LITTLE_INVERSE:
                case ModbusValueTypes.FLOAT_BIG_INVERSE:
                case ModbusValueTypes.FLOAT_LITTLE:
                case ModbusValueTypes.FLOAT_BIG:
                    ObjType = BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE;
                    break;
                case ModbusValueTypes.REAL_LITTLE:
                case ModbusValueTypes.REAL_LITTLE_INVERSE:
                case ModbusValueTypes.REAL_BIG:
                case ModbusValueTypes.REAL_BIG_INVERSE:
                    ObjType = BacnetObjectTypes.OBJECT_ANALOG_VALUE;
                    break;
                case ModbusValueTypes.INT16_BIG:
                case ModbusValueTypes.INT16_LITTLE:
                case ModbusValueTypes.INT32_BIG:
                case ModbusValueTypes.INT32_BIG_INVERSE:
                case ModbusValueTypes.INT32_LITTLE:
                case ModbusValueTypes.INT32_LITTLE_INVERSE:
                case ModbusValueTypes.INT64:
                    ObjType = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
                    break;
                case ModbusValueTypes.INT32_1WORD_LITTLE:
                case ModbusValueTypes.INT32_1WORD_LITTLE_INVERSE:
                case ModbusValueTypes.INT32_1WORD_BIG:
                case ModbusValueTypes.INT32_1WORD_BIG_INVERSE:
                    ObjType = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
                    break;
                case ModbusValueTypes.UINT16_BIG:
                case ModbusValueTypes.UINT16_LITTLE:
                case ModbusValueTypes.UINT32_BIG:
                case ModbusValueTypes.UINT32_BIG_INVERSE:
                case ModbusValueTypes.UINT32_LITTLE:
                case ModbusValueTypes.UINT32_LITTLE_INVERSE:
                    ObjType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                    break;
                case ModbusValueTypes.UINT32_1WORD_LITTLE:
                case ModbusValueTypes.UINT32_1WORD_LITTLE_INVERSE:
                case ModbusValueTypes.UINT32_1WORD_BIG:
                case ModbusValueTypes.UINT32_1WORD_BIG_INVERSE:
                    ObjType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                    break;
                case ModbusValueTypes.HEX_LITTLE:
                case ModbusValueTypes.HEX_BIG:
                default:
                    ObjType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                    break;
            }

            return ObjType;
        }




        /// <summary>
        /// Reads a tab-separated CYTEZA CSV file in ISO-8859-1, skipping the first line as a
        /// header. Lines need at least ten fields: field 1 holds the name, 3 a text entry, 4 the
        /// description base, 7 the type and 9 the object-name suffix. Lines without a name or with
        /// fewer fields are skipped, and errors in a line or in reading the file are swallowed. The
        /// wait form is shown while reading and closed afterwards.
        /// </summary>
        private BacNetServerChannelList ImportCytezaCsv()
        {

            BacNetServerChannelList bscl = new BacNetServerChannelList();

            

                OpenFileDialog dlgFileOpen = new OpenFileDialog();

                dlgFileOpen.Filter = "CSV files |*.csv|All files (*.*)|*.*";
                dlgFileOpen.DefaultExt = "csv";
                if (dlgFileOpen.ShowDialog() == DialogResult.OK)
                {
                    spm = new SplashScreenManager(this, typeof(WaitForm1), true, true);
                    spm.ShowWaitForm();
                    try
                    {
                        List<string> addresses = new List<string>();
                        addresses = File.ReadAllLines(dlgFileOpen.FileName, Encoding.GetEncoding("iso-8859-1")).ToList();
                        int i = 1;
                        foreach(string s in addresses)
                        {
                            // The header check uses a counter that is increased on every line, so
                            // only the very first line is skipped.
                            if(i++ == 1) // first row is column naming
                            {
                                continue;
                            }

                            try
                            {
                                BacNetServerChannel mtech = new BacNetServerChannel();

                                string[] elems = s.Split('\t');

                                if (elems.Length >= 10)
                                {
                                    // The ID is taken before the name check, so lines without a
                                    // name still use up a number.
                                    mtech.ID = _NextEntryID++;

                                    string deviceName = elems[1].Trim();

                                    string textEntry = elems[3].Trim();
                                    string spacer7 = elems[4].Trim();
                                    string description = elems[9].Trim();
                                    string type = elems[7].Trim();
                                    
                                    

                                    if (string.IsNullOrEmpty(deviceName))
                                    {
                                        continue;
                                    }

                                    mtech.Name = deviceName;
                                    mtech.DriverGatewayReference = deviceName;

                                    
                                    

                                    
                                        {

                                            
                                            if (description != "")
                                            {
                                                mtech.BacNetObjectName = deviceName + " (" + description + ")";
                                            }
                                            else
                                            {
                                                mtech.BacNetObjectName = deviceName ?? "";
                                            }

                                            if (textEntry != "")
                                            {
                                                // Example: field 4 "Light" and field 3 "On/Off" give
                                                // "Light (On/Off)"; an empty field 3 leaves "Light".
                                                mtech.Description = spacer7 + " (" + textEntry + ")";
                                            }
                                            else
                                            {
                                                mtech.Description = spacer7;
                                            }
                                            mtech.Setable = true;


                                            // The type text is matched by substring in this order,
                                            // and the first match wins; each pattern includes the
                                            // dot, so "DPT 10.001" does not match "DPT 1.".
                                            // Example: "DPT 9.001" gives an analog value, and
                                            // types not listed become character-string values.
                                            if (type.Contains("DPT 1."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_BINARY_VALUE;
                                            }
                                            else if (type.Contains("DPT 2."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 3."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 5."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 6."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 7."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 9."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_ANALOG_VALUE;
                                            }
                                            else if (type.Contains("DPT 10."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_TIME_VALUE;
                                            }
                                            else if (type.Contains("DPT 11."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_DATE_VALUE;
                                            }
                                            else if (type.Contains("DPT 12."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 13."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
                                            }
                                            else if (type.Contains("DPT 14."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_ANALOG_VALUE;
                                            }
                                            else if (type.Contains("DPT 16."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                                            }
                                            else if (type.Contains("DPT 29."))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_INTEGER_VALUE;
                                            }
                                            else if(type.Contains("String Extended"))
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                                            }
                                            else if (type.Contains("Byte array"))
                                            {
                                            mtech.ObjectType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                                            }
                                            else
                                            {
                                                mtech.ObjectType = BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE;
                                            }

                                            bscl.AddCandidate(mtech);
                                        }
                                    }
                                }
                            catch { }
                        }
                    }
                    catch
                    {
                    }
                    if (spm.IsSplashFormVisible)
                    {
                        spm.CloseWaitForm();
                    }
                }

                return bscl;
        }

        /// <summary>
        /// Toolbar button for XML import.
        /// </summary>
        private void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Toolbar button for XML export.
        /// </summary>
        private void barButtonItem6_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Only success is reported here; ValidateObjects itself shows the duplicate report.
        /// </summary>
        private void barButtonItem_Validation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ValidateObjects())
            {
                MsgBoxes.Info("Validation OK");
            }

        }
        /// <summary>
        /// Checks that no two rows share both object type and instance number. Rows are grouped by
        /// type and then by instance, and every group of more than one is reported with a heading
        /// line for its type. Example: two AV rows at 5 give "ObjectType = …" and "InstanceNumber
        /// 5: a | b". At most ten lines are shown, and the full list can be saved to a file.
        /// Returns true only when no duplicates were found. Rows that fail conversion are not
        /// checked.
        /// </summary>
        private bool ValidateObjects()
        {
            List<string> errors = new List<string>();


            BacNetServerChannelList UIList = new BacNetServerChannelList();
            TreeListToBacNetServerTcpChannelList(treeList1.Nodes, UIList);

            if (UIList != null)
            {
                Dictionary<BacnetObjectTypes, Dictionary<uint, List<BacNetServerChannel>>> validation = new Dictionary<BacnetObjectTypes, Dictionary<uint, List<BacNetServerChannel>>>();


                foreach (Sydefen.Definitions.BacNetServer.BacNetServerChannel chan in UIList.Values)
                {
                    if (!validation.ContainsKey(chan.ObjectType))
                    {
                        validation.Add(chan.ObjectType, new Dictionary<uint, List<BacNetServerChannel>>());
                    }
                    if (!validation[chan.ObjectType].ContainsKey(chan.ObjectInstanceNumber))
                    {
                        validation[chan.ObjectType].Add(chan.ObjectInstanceNumber, new List<BacNetServerChannel>());
                    }

                    validation[chan.ObjectType][chan.ObjectInstanceNumber].Add(chan);
                }

                foreach (BacnetObjectTypes type in validation.Keys)
                {

                    bool anyWrong = false;
                    foreach (uint instance in validation[type].Keys)
                    {
                        if (validation[type][instance].Count > 1)
                        {
                            // The type heading is added once, before that type's first duplicate
                            // instance.
                            if (!anyWrong)
                            {
                                errors.Add(string.Format("ObjectType = {0}", type));
                            }
                            anyWrong = true;
                            errors.Add(string.Format("InstanceNumber {0}: {1}", instance, string.Join( " | ", validation[type][instance])));
                        }

                    }
                }

                if(errors.Count > 0)
                {
                    List<string> report = errors;

                    // The ten-line limit counts the type headings as well.
                    if(errors.Count > 10)
                    {
                        report = errors.Take(10).ToList();
                        report.Add("... more doublettes no shown here.");
                    }

                    var result = MsgBoxes.YesNoQuestion("Invalid doublettes detected: \r\n\r\n" + string.Join("\r\n", report) + "\r\n\r\nSave all doublettes in file?", "Validation Error");
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        SaveFileDialog dlgFileOpen = new SaveFileDialog();

                        if (dlgFileOpen.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                // A failed write is ignored and the report is lost without a
                                // message.
                                File.WriteAllText(dlgFileOpen.FileName, string.Join("\r\n", errors));
                            }
                            catch
                            {
                            }
                        }
                    }

                }
            }

            return errors.Count == 0;
        }

        /// <summary>
        /// The button closes with OK by default; on duplicates, setting DialogResult to None keeps
        /// the dialog open so they can be fixed.
        /// </summary>
        private void btnOkay_Click(object sender, EventArgs e)
        {
             if(!ValidateObjects())
            {
                DialogResult = DialogResult.None;
            }
        }
    }
}
