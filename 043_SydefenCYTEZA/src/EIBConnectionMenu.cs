/*
 * Lets the user view and edit a list of EIB device entries. Each entry is an EIBDevice kept in an
 * EIBDeviceList and shown as one TreeList row whose Tag holds that device. Data comes in through
 * the deviceList setter, the CSV and project imports (ETS3Import, bbImport_ItemClick,
 * ImportFromETS4) or the XML import in bbGAXmlImporter_ItemClick. Each of these writes into
 * _deviceList, and then UpdateListView or GAxmlUpdateListView rebuilds or merges the rows. Cell
 * edits go the other way: treeList1_CellValueChanged and treeList1_CellValueChanging write the
 * value into the device behind the row, and for the type, readable, priority and lock columns into
 * every selected row's device. _InitGAStructureCB lets SelectAddressStructure set the
 * group-address structure combo without starting a conversion, the combo is disabled once
 * DPsImported is set, and the rows can be exported as a protocol file, an xlsx or text file, or a
 * plain list of group addresses.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.CYTEZA.ETS4;
using Sydefen.CYTEZA.ETSImport;
using Sydefen.CYTEZA.Properties;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.ErrorProtocol;
using Sydefen.Utils.ImportExport;
using Sydefen.Utils.Sorting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using static Sydefen.CYTEZA.ETSImport.ETSDef;




namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Dieses Menu wird aufgerufen werden, wenn kein Projektfile vorhanden ist.
    /// </summary>
    public class EIBConnectionMenu : XtraForm
    {
        #region StaticConstants
        /// <summary>
        /// Default texts for the size and read-priority combos and for the new-device name prefix.
        /// InitStaticStrings passes each field by ref to ResXHelper.GetString with a key spelled
        /// like the field, and the editors, generated names and messages use whatever value the
        /// field holds afterwards. The static constructor runs before the instance constructor
        /// reads them, so they are settled before any combo is filled.
        /// </summary>
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_1455_0_neu = "Neu";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_131_0_1_bit = "1 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_132_0_2_bit = "2 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_133_0_3_bit = "3 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_134_0_4_bit = "4 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_135_0_5_bit = "5 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_136_0_6_bit = "6 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_137_0_7_bit = "7 Bit";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_165_0_high = "High";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_164_0_medium = "Medium";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_163_0_low = "Low";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_162_0_none = "None";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_145_0_14_byte = "14 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_144_0_10_byte = "10 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_143_0_8_byte = "8 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_142_0_6_byte = "6 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_141_0_4_byte = "4 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_140_0_3_byte = "3 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_138_0_1_byte = "1 Byte";
        static private string ELT_EIBConnectionMenu_EIBConnectionMenu_139_0_2_byte = "2 Byte";
        /// <summary>
        /// Thrown by the import loops when a chosen file has the extension .xml, which stops the
        /// rest of that run.
        /// </summary>
        static private string MSG_XML_IMPORT_NOT_SUPPORTED = "XML Import wird nicht unterstützt.";
        /// <summary>
        /// Warning shown when the GA name cell is edited on a row whose device has no sender
        /// address, because the name can only be stored against such an address.
        /// </summary>
        static private string MSG_INPUT_GA_ADDRESS_FIRST = "Bitte geben Sie zuerst die Gruppenadresse ein.";
        /// <summary>
        /// Caption given to the readable column ColL in the constructor, replacing the caption from
        /// the designer resources.
        /// </summary>
        static private string COLUMN_L_NAME = "L";
        /// <summary>
        /// Confirmation shown by bbExportImport_ItemClick once the protocol file writer has been
        /// closed.
        /// </summary>
        static private string MSG_PROTOCOL_SUCCESSFULLY_WRITTEN = "Die Protokolldatei wurde erfolgreich geschrieben.";
        /// <summary>
        /// Save-dialog filter for the protocol export; description and pattern parts alternate and
        /// are separated by "|".
        /// </summary>
        static private string PROTOCOL_FILE_FILTER = "Protokolldatei (*.protocol)|*.protocol| (*.*)|*.*";

        /// <summary>
        /// Labels of built-in status outputs. ValidatingName and RenameIfStaticOutputIsAlreadyInUse
        /// treat a device name equal to any of these ten texts as taken, so a renamed row cannot
        /// keep one of them unchanged. InitStaticStrings does not load these from resources, so
        /// within this class they keep the literals shown unless another class assigns them, which
        /// their public access allows.
        /// </summary>
        static public string ELT_EIBComponent_EIBComponent_399_1_abfragen_gesamt = "Abfragen gesamt";
        static public string ELT_EIBComponent_EIBComponent_403_1_bcu_status = "BCU Status";
        static public string ELT_EIBComponent_EIBComponent_398_1_beantwortete_abfragen = "beantwortete Abfragen";
        static public string ELT_EIBComponent_EIBComponent_409_1_beim_aktivieren_eibdaten_initialisieren = "beim Aktivieren EIB-Daten initialisieren";
        static public string ELT_EIBComponent_EIBComponent_402_1_busmonitor = "Busmonitor";
        static public string ELT_EIBComponent_EIBComponent_400_1_eingegangene_daten = "Eingegangene Daten";
        static public string ELT_EIBComponent_EIBComponent_411_1_geraeteprüefung = "Geräteprüfung";
        static public string ELT_EIBComponent_EIBComponent_408_1_initialisierung_laeuft = "Initialisierung läuft";
        static public string ELT_EIBComponent_EIBComponent_407_1_jetzt_initialisierung_starten_oder_stoppen = "Jetzt Initialisierung starten oder stoppen";
        static public string ELT_EIBComponent_EIBComponent_405_1_zustandstabelle = "Zustandstabelle";

        /// <summary>
        /// Separators recognised inside a group-address cell: comma, semicolon and space. Splitting
        /// "1/2/3,,4/5/6" on them yields an empty piece between the two commas, and that piece is
        /// passed to GAUtils.StringToGroupAddr like any other.
        /// </summary>
        static private char[] ListDividerChar =
            new char[]
            {
                ',',
                ';',
                ' '
            };


        /// <summary>
        /// Runs once before the class is first used, so the combo texts that the instance
        /// constructor reads are already loaded from resources.
        /// </summary>
        static EIBConnectionMenu()
        {
            InitStaticStrings();
        }
        static private void InitStaticStrings()
        {
            // One ResourceManager, over the ComponentsEIBRes resource set in the assembly returned
            // by ResUtil.GetAssembly, serves every lookup below.
            System.Resources.ResourceManager CommonResourceManager = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", ResUtil.GetAssembly());
            // Each key is a literal spelled like its field, so a new text needs a field, a
            // matching key line here and an entry in the resource set.
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_1455_0_neu", ref ELT_EIBConnectionMenu_EIBConnectionMenu_1455_0_neu);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_131_0_1_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_131_0_1_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_132_0_2_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_132_0_2_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_133_0_3_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_133_0_3_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_134_0_4_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_134_0_4_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_135_0_5_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_135_0_5_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_136_0_6_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_136_0_6_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_137_0_7_bit", ref ELT_EIBConnectionMenu_EIBConnectionMenu_137_0_7_bit);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_165_0_high", ref ELT_EIBConnectionMenu_EIBConnectionMenu_165_0_high);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_164_0_medium", ref ELT_EIBConnectionMenu_EIBConnectionMenu_164_0_medium);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_163_0_low", ref ELT_EIBConnectionMenu_EIBConnectionMenu_163_0_low);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_162_0_none", ref ELT_EIBConnectionMenu_EIBConnectionMenu_162_0_none);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_145_0_14_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_145_0_14_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_144_0_10_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_144_0_10_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_143_0_8_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_143_0_8_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_142_0_6_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_142_0_6_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_141_0_4_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_141_0_4_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_140_0_3_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_140_0_3_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_138_0_1_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_138_0_1_byte);
            ResXHelper.GetString(CommonResourceManager, "ELT_EIBConnectionMenu_EIBConnectionMenu_139_0_2_byte", ref ELT_EIBConnectionMenu_EIBConnectionMenu_139_0_2_byte);
            ResXHelper.GetString(CommonResourceManager, "MSG_XML_IMPORT_NOT_SUPPORTED", ref MSG_XML_IMPORT_NOT_SUPPORTED);
            ResXHelper.GetString(CommonResourceManager, "MSG_INPUT_GA_ADDRESS_FIRST", ref MSG_INPUT_GA_ADDRESS_FIRST);
            ResXHelper.GetString(CommonResourceManager, "COLUMN_L_NAME", ref COLUMN_L_NAME);
            ResXHelper.GetString(CommonResourceManager, "MSG_PROTOCOL_SUCCESSFULLY_WRITTEN", ref MSG_PROTOCOL_SUCCESSFULLY_WRITTEN);
            ResXHelper.GetString(CommonResourceManager, "PROTOCOL_FILE_FILTER", ref PROTOCOL_FILE_FILTER);
        }


        #endregion

        #region Controls
        /// <summary>
        /// Container for components created in InitializeComponent; Dispose releases it when called
        /// with disposing set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Popup for choosing a type. treeList1_Click and repositoryItemPictureEdit1_Click replace
        /// it with a new ContextMenu each time, so the Popup handler wired in InitializeComponent
        /// stays on the first instance only.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenuTypes;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraBars.BarButtonItem bbETSExport;
        private DevExpress.XtraBars.BarButtonItem bbSecurityExport;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColObjectFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rieObjectFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColTypeLocked;
        private DevExpress.XtraBars.BarButtonItem bbExportImport;
        private DevExpress.XtraBars.BarButtonItem bbETS3Import;
        private DevExpress.XtraBars.BarButtonItem bbETS4Import;
        private DevExpress.XtraBars.BarButtonItem bbETS5Import;
        private DevExpress.XtraBars.BarListItem cbGroupAddressStructure;
        /// <summary>
        /// Toolbar selector for the group-address structure. Its editor repositoryItemComboBox2
        /// holds the three structure texts, and GroupAddressChanged reads its EditValue to choose
        /// how typed addresses are parsed.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        /// <summary>
        /// Busy indicator, shown while rows are removed and while ImportFromETS4 runs.
        /// </summary>
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private DevExpress.XtraBars.BarButtonItem bbiExportToExcel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        /// <summary>
        /// The constructor forces this checked and hides it, so btnOk_Click always runs
        /// ClearGroupNodes.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit chkClearGroupAddressList;
        /// <summary>
        /// Holds 0 or 1 per row, the same index as the row image; treeList1_MouseDown sorts on this
        /// column when the image column header is clicked.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColImageSortKey;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColDPTFromETS;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarSubItem bsiFile;
        private DevExpress.XtraBars.BarSubItem bsiEdit;
        private DevExpress.XtraBars.BarButtonItem bbImport;
        private DevExpress.XtraBars.BarButtonItem bbAdd;
        private DevExpress.XtraBars.BarButtonItem bbRemove;
        /// <summary>
        /// Main grid. Every row's Tag is expected to be the EIBDevice it shows, and most handlers
        /// cast Tag straight to EIBDevice.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColBuilding;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColPhysAddr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColGroupAddr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColL;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rieName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rieBuilding;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riePhysAddr;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rieGroupAddr;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rieType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rieEISType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rieReadPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rieReadable;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rieGAName;
        /// <summary>
        /// Image 0 marks rows whose device has a known type; image 1 marks rows whose device has
        /// NondescriptType set.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Dialog with Multiselect on, used by bbImport_ItemClick so several files can be imported
        /// in one run. bbGAXmlImporter_ItemClick creates its own local dialog with the same name
        /// instead.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColReadPriority;
        private DevExpress.XtraBars.Bar bar7;
        private DevExpress.XtraBars.Bar bar8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColEISType;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ColGAName;
        #endregion Controls

        /// <summary>Haelt den EIBDeviceList. Er kann durch ein Set gesetzt und durch ein Get gelesen werden.</summary>
        private EIBDeviceList _deviceList = new EIBDeviceList();

        /// <summary>
        /// Der Knoten, für den zuletzt das Kontextmenü der Typen geöffnet wurde.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_CurrentMenuNode;

        /// <summary>
        /// Zeigt die Position an, die der Cursor hatte, als zu letzt in die TreeList geklickt wurde.
        /// </summary>
        private Point m_LastMousePos = new Point(0, 0);

        /// <summary>
        /// Set from GA_XmlImportForm.GetOverrideDPTsMode. When true, an XML import overwrites the
        /// type and lock of existing rows even where the row's type is locked.
        /// </summary>
        private bool GAxmlImportOverride = false;

        /// <summary>
        /// Structure text the combo held before the latest change, captured in
        /// repositoryItemComboBox2_EditValueChanging. barEditItem2_EditValueChanged compares
        /// against it and skips the conversion when the value did not actually change.
        /// </summary>
        private string _LastGAStructureValue = ComponentsEIBRes.GA_STRUCTURE_THREELEVEL;

        /// <summary>
        /// Comparer that treeList1_CompareNodeValues applies to the name column when both values
        /// are present.
        /// </summary>
        private System.Collections.IComparer _SorterCSWD = new CompareStringsWithDigits();

        /// <summary>
        /// Set by add, remove, every import and every cell change in progress, and nothing in this
        /// class resets it. btnCancel_Click asks for confirmation only when it is set.
        /// </summary>
        private bool _Modified = false;

        /// <summary>Zeigt den aktuellen Fortschritt der Projekt-Dateien Imports</summary>
        private ETSImportProgress _ProgressForm = null;

        /// <summary>
        /// File name and 1-based position of the file being imported. Progress hands them to the
        /// progress form each time an importer calls back.
        /// </summary>
        private string _CurrentFile = string.Empty;

        private int _CurrentFileNo = 0;

        private const int _Step = 5;


        #region ComputableProperty
        /// <summary>
        /// Holt oder setzt die aktuelle Geräteliste.
        /// </summary>
        public EIBDeviceList deviceList
        {
            // Returns the live list, so edits made in this form are visible to whoever holds the
            // reference.
            get { return _deviceList; }
            set
            {
                // Copies into the existing instance through SpecialCopyFrom instead of replacing
                // the field. UpdateAll then rebuilds the combo state, the rows and the name sort.
                _deviceList.SpecialCopyFrom(value);
                UpdateAll();
            }
        }
        #endregion

        #region Constructor,Destructor
        /// <summary>
        /// Initialisiert eine neue Instanz der EIBConnectionMenu Klasse.
        /// </summary>
        public EIBConnectionMenu()
        {
            //
            // Erforderlich für die Unterstützung des Windows Komponenten-Designers.
            InitializeComponent();
            // Always overwrite initial checked, if project value differs somewhere.
            chkClearGroupAddressList.Checked = true;
            // This feature is_temporarily not supported.
            this.chkClearGroupAddressList.Visible = false;

            this.Icon = Sydefen.CYTEZA.Properties.Resources.Editorv3;
            // A click on a row's picture cell opens the type menu for undetermined types, the same
            // way a click on the row does.
            repositoryItemPictureEdit1.Click += new EventHandler(repositoryItemPictureEdit1_Click);
            this.repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
            this.treeList1.CompareNodeValues += new CompareNodeValuesEventHandler(treeList1_CompareNodeValues);

            #region EditorDefinitions
            // The combo items set up below come from the static texts, which the static
            // constructor has already filled.
            rieName.AutoHeight = false;
            rieName.Name = "rieName";
            rieBuilding.AutoHeight = false;
            // Under this regular-expression mask, building cells accept only digits, word
            // characters and dots; other characters are refused while typing.
            rieBuilding.Mask.PlaceHolder = '_';
            rieBuilding.Mask.EditMask = @"[\d\w\.]*";
            rieBuilding.Mask.MaskType = MaskType.Regular;
            rieBuilding.Name = "rieBuilding";

            riePhysAddr.AutoHeight = false;
            riePhysAddr.Mask.PlaceHolder = '_';
            // Physical-address cells accept only digits, dots and spaces.
            riePhysAddr.Mask.EditMask = @"[\d. ]*";
            riePhysAddr.Mask.MaskType = MaskType.Regular;
            riePhysAddr.Name = "riePhysAddr";

            rieGroupAddr.AutoHeight = false;
            // Group-address cells take free text, because
            // AdjustGroupAddressesAccordingToAdressStructure normalises the text after the edit is
            // committed.
            rieGroupAddr.Mask.MaskType = MaskType.None;
            rieGroupAddr.Name = "rieGroupAddr";

            rieType.AutoHeight = false;
            rieType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // Size choices run from 1 bit to 14 byte in ascending order; rieType is then
            // registered in the persistent repository with the other editors.
            rieType.Items.AddRange(new object[] {ELT_EIBConnectionMenu_EIBConnectionMenu_131_0_1_bit,ELT_EIBConnectionMenu_EIBConnectionMenu_132_0_2_bit,
                                                     ELT_EIBConnectionMenu_EIBConnectionMenu_133_0_3_bit,ELT_EIBConnectionMenu_EIBConnectionMenu_134_0_4_bit,ELT_EIBConnectionMenu_EIBConnectionMenu_135_0_5_bit,
                                                     ELT_EIBConnectionMenu_EIBConnectionMenu_136_0_6_bit,ELT_EIBConnectionMenu_EIBConnectionMenu_137_0_7_bit,ELT_EIBConnectionMenu_EIBConnectionMenu_138_0_1_byte,
                                                     ELT_EIBConnectionMenu_EIBConnectionMenu_139_0_2_byte,ELT_EIBConnectionMenu_EIBConnectionMenu_140_0_3_byte,ELT_EIBConnectionMenu_EIBConnectionMenu_141_0_4_byte,
                                                     ELT_EIBConnectionMenu_EIBConnectionMenu_142_0_6_byte,ELT_EIBConnectionMenu_EIBConnectionMenu_143_0_8_byte,ELT_EIBConnectionMenu_EIBConnectionMenu_144_0_10_byte,
                                                     ELT_EIBConnectionMenu_EIBConnectionMenu_145_0_14_byte});
            rieType.Name = "rieType";

            rieEISType.AutoHeight = false;
            rieEISType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // Datapoint type choices come straight from EISTypeConverter.EISTypeStrings, and
            // StringToDatapointType turns a committed choice back into a DatapointType.
            rieEISType.Items.AddRange(EISTypeConverter.EISTypeStrings);
            rieEISType.Name = "rieEISType";
            // Any change in the type editor locks the focused row's device type at once, before
            // the value is committed.
            this.rieEISType.EditValueChanging += new ChangingEventHandler(rieEISType_EditValueChanging);
            // Typing is disabled, so only list entries can be chosen and the committed text is
            // always one of EISTypeStrings.
            this.rieEISType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            this.rieReadPriority.AutoHeight = false;
            this.rieReadPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // Priorities in the order None, Low, Medium, High. Rows show EIBPriorityToString
            // output, and a committed choice goes back through StringToEIBPriority.
            this.rieReadPriority.Items.AddRange(new object[] {ELT_EIBConnectionMenu_EIBConnectionMenu_162_0_none, ELT_EIBConnectionMenu_EIBConnectionMenu_163_0_low,
                                                                  ELT_EIBConnectionMenu_EIBConnectionMenu_164_0_medium, ELT_EIBConnectionMenu_EIBConnectionMenu_165_0_high});
            this.rieReadPriority.Name = "rieReadPriority";
            this.rieReadPriority.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            rieReadable.AutoHeight = false;
            // The readable column is drawn as a radio-style check.
            rieReadable.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rieReadable.Name = "rieReadable";

            this.rieGAName.AutoHeight = false;
            this.rieGAName.Name = "rieGAName";

            // All column editors go into one PersistentRepository, which becomes the tree's
            // ExternalRepository so the columns below can reference them.
            this.persistentRepository1.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { rieName, rieBuilding, riePhysAddr, rieGroupAddr, rieType,
                                                                                                               this.rieReadPriority, this.rieReadable, this.rieEISType, repositoryItemCheckEdit1,
                                                                                                               this.rieGAName});

            treeList1.ExternalRepository = persistentRepository1;
            ColName.ColumnEdit = rieName;
            ColName.Width = 150;
            ColBuilding.ColumnEdit = rieBuilding;
            ColPhysAddr.ColumnEdit = riePhysAddr;
            ColGroupAddr.ColumnEdit = rieGroupAddr;
            ColEISType.ColumnEdit = rieEISType;
            ColL.ColumnEdit = rieReadable;
            ColReadPriority.ColumnEdit = this.rieReadPriority;
            ColGAName.ColumnEdit = this.rieGAName;


            // Caption taken from the resource-loaded text instead of the designer resource.
            ColL.Caption = COLUMN_L_NAME;
            ColTypeLocked.ColumnEdit = repositoryItemCheckEdit1;
            #endregion EditorDefinitions

            // Hidden until a long operation shows it.
            this.progressPanel1.Visible = false;

            // Fills the structure combo with the guard flag raised, so adding the items starts no
            // conversion.
            FillGroupAddressStructureComboBox();

            // Restores the window size, position and column widths saved for this form, if any
            // were stored.
            GetSettingsFromXML();

        }
        /// <summary>
        /// Adds the items in the order free, two-level, three-level.
        /// GetGroupAddressStructureFromLocalizedString maps these same texts back to enum values,
        /// so the two must stay in step.
        /// </summary>
        private void FillGroupAddressStructureComboBox()
        {
            // Raising _InitGAStructureCB keeps both combo handlers from acting while items are
            // added.
            this._InitGAStructureCB = true;
            repositoryItemComboBox2.Items.Add(ComponentsEIBRes.GA_STRUCTURE_FREE);
            repositoryItemComboBox2.Items.Add(ComponentsEIBRes.GA_STRUCTURE_TWOLEVEL);
            repositoryItemComboBox2.Items.Add(ComponentsEIBRes.GA_STRUCTURE_THREELEVEL);
            this._InitGAStructureCB = false;
        }
        /// <summary>
        /// Read user specific Window sizes and column widths.
        /// DevExpress does not has such a method.
        /// </summary>
        private void GetSettingsFromXML()
        {
            // Settings are looked up by the form's Name. Null means nothing was stored, and the
            // designer layout stays.
            object readSettings = WindowSettingsToXMLUserFile.LoadSettingsFromUserFile(this.Name);
            if (readSettings != null)
            {
                // The cast requires the stored object to be a SettingsStruct; any other type
                // throws out of the constructor.
                SettingsStruct sSettings = (SettingsStruct)readSettings;
                this.Size = sSettings._WSize;
                // Without Manual, the saved Location would be ignored when the form is shown.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = sSettings._p;
                int c = 0;
                if (sSettings._Columns != null)
                {
                    foreach (TreeListColumn column in treeList1.Columns)
                    {
                        // Keys are built as Name + "Col" + index in column order, for example
                        // "EIBConnectionMenuCol0" for the first column.
                        // SaveSettingsToUserConfigFile builds them the same way, so adding or
                        // reordering columns shifts which stored width lands on which column.
                        column.Width = Convert.ToInt32(sSettings._Columns[this.Name + "Col" + c.ToString()]);
                        c += 1;
                    }
                }
            }
        }
        #endregion

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the disposing path; a call with disposing
            // false skips them.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Destructor

        #region Windows Form Designer generated code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf nicht
        /// mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EIBConnectionMenu));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar7 = new DevExpress.XtraBars.Bar();
            this.bsiFile = new DevExpress.XtraBars.BarSubItem();
            this.bbETS3Import = new DevExpress.XtraBars.BarButtonItem();
            this.bbETS4Import = new DevExpress.XtraBars.BarButtonItem();
            this.bbETS5Import = new DevExpress.XtraBars.BarButtonItem();
            this.bbImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportToExcel = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.bsiEdit = new DevExpress.XtraBars.BarSubItem();
            this.bbAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbRemove = new DevExpress.XtraBars.BarButtonItem();
            this.bar8 = new DevExpress.XtraBars.Bar();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.bbETSExport = new DevExpress.XtraBars.BarButtonItem();
            this.bbSecurityExport = new DevExpress.XtraBars.BarButtonItem();
            this.bbExportImport = new DevExpress.XtraBars.BarButtonItem();
            this.cbGroupAddressStructure = new DevExpress.XtraBars.BarListItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.ColImageSortKey = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColImage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.ColName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColBuilding = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColObjectFunction = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColPhysAddr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColGroupAddr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColL = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColReadPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColEISType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColDPTFromETS = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColTypeLocked = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ColGAName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rieObjectFunction = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.rieName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rieBuilding = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.riePhysAddr = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rieGroupAddr = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rieType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.rieEISType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.rieReadPriority = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.rieReadable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.rieGAName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkClearGroupAddressList = new DevExpress.XtraEditors.CheckEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.contextMenuTypes = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieObjectFunction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieBuilding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riePhysAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieGroupAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieEISType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieReadPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieReadable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieGAName)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkClearGroupAddressList.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar7,
            this.bar8});
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bsiFile,
            this.bsiEdit,
            this.bbImport,
            this.bbAdd,
            this.bbRemove,
            this.bbETSExport,
            this.bbSecurityExport,
            this.bbExportImport,
            this.bbETS3Import,
            this.bbETS4Import,
            this.bbETS5Import,
            this.cbGroupAddressStructure,
            this.barEditItem2,
            this.bbiExportToExcel,
            this.barButtonItem1,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem6});
            this.barManager1.MainMenu = this.bar7;
            this.barManager1.MaxItemId = 23;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox2});
            // 
            // bar7
            // 
            this.bar7.BarName = "MainMenu";
            this.bar7.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar7.DockCol = 0;
            this.bar7.DockRow = 0;
            this.bar7.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar7.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiEdit)});
            this.bar7.OptionsBar.AllowQuickCustomization = false;
            this.bar7.OptionsBar.DisableCustomization = true;
            this.bar7.OptionsBar.DrawDragBorder = false;
            this.bar7.OptionsBar.MultiLine = true;
            this.bar7.OptionsBar.RotateWhenVertical = false;
            this.bar7.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar7, "bar7");
            // 
            // bsiFile
            // 
            resources.ApplyResources(this.bsiFile, "bsiFile");
            this.bsiFile.CategoryGuid = new System.Guid("8fa22e77-59d0-436a-9a1b-a46252b797b6");
            this.bsiFile.Id = 0;
            this.bsiFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbETS3Import, false),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbETS4Import, false),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbETS5Import, false),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportToExcel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6)});
            this.bsiFile.Name = "bsiFile";
            resources.ApplyResources(this.bbETS3Import, "bbETS3Import");
            this.bbETS3Import.Id = 10;
            this.bbETS3Import.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbETS3Import.ImageOptions.Image")));
            this.bbETS3Import.Name = "bbETS3Import";
            this.bbETS3Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbETS3Import_ItemClick);
            resources.ApplyResources(this.bbETS4Import, "bbETS4Import");
            this.bbETS4Import.Id = 11;
            this.bbETS4Import.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbETS4Import.ImageOptions.Image")));
            this.bbETS4Import.Name = "bbETS4Import";
            this.bbETS4Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbETS4Import_ItemClick);
            resources.ApplyResources(this.bbETS5Import, "bbETS5Import");
            this.bbETS5Import.Id = 18;
            this.bbETS5Import.ImageOptions.Image = ((System.Drawing.Image)(Sydefen.CYTEZA.Properties.Resources.ETS5_Import_24));
            this.bbETS5Import.Name = "bbETS5Import";
            this.bbETS5Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbETS4Import_ItemClick);
            resources.ApplyResources(this.bbImport, "bbImport");
            this.bbImport.CategoryGuid = new System.Guid("8fa22e77-59d0-436a-9a1b-a46252b797b6");
            this.bbImport.Id = 2;
            this.bbImport.ImageOptions.Image = Sydefen.CYTEZA.Properties.Resources.Doc5_DB_Back_24;
            this.bbImport.Name = "bbImport";
            this.bbImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbGAXmlImporter_ItemClick);
            resources.ApplyResources(this.bbiExportToExcel, "bbiExportToExcel");
            this.bbiExportToExcel.Id = 17;
            this.bbiExportToExcel.ImageOptions.Image = Sydefen.CYTEZA.Properties.Resources.Doc5_DB_Next_24;
            this.bbiExportToExcel.Name = "bbiExportToExcel";
            this.bbiExportToExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportToExcel_ItemClick);
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 19;
            this.barButtonItem1.ImageOptions.Image = Sydefen.CYTEZA.Properties.Resources.Doc5_DB_Next_24;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 22;
            this.barButtonItem6.ImageOptions.Image = Sydefen.CYTEZA.Properties.Resources.Doc5_DB_Next_24;
            this.barButtonItem6.Name = "barButtonItem6";
            this.barButtonItem6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem6_ItemClick);
            // 
            // bsiEdit
            // 
            resources.ApplyResources(this.bsiEdit, "bsiEdit");
            this.bsiEdit.CategoryGuid = new System.Guid("8fa22e77-59d0-436a-9a1b-a46252b797b6");
            this.bsiEdit.Id = 1;
            this.bsiEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbRemove)});
            this.bsiEdit.Name = "bsiEdit";
            this.bsiEdit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbAdd
            // 
            resources.ApplyResources(this.bbAdd, "bbAdd");
            this.bbAdd.CategoryGuid = new System.Guid("8fa22e77-59d0-436a-9a1b-a46252b797b6");
            this.bbAdd.Id = 3;
            this.bbAdd.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbAdd.ImageOptions.Image")));
            this.bbAdd.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert)));
            this.bbAdd.Name = "bbAdd";
            this.bbAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAdd_ItemClick);
            // 
            // bbRemove
            // 
            resources.ApplyResources(this.bbRemove, "bbRemove");
            this.bbRemove.CategoryGuid = new System.Guid("8fa22e77-59d0-436a-9a1b-a46252b797b6");
            this.bbRemove.Id = 4;
            this.bbRemove.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbRemove.ImageOptions.Image")));
            this.bbRemove.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
            this.bbRemove.Name = "bbRemove";
            this.bbRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbRemove_ItemClick);
            // 
            // bar8
            // 
            this.bar8.BarName = "Symbole";
            this.bar8.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar8.DockCol = 0;
            this.bar8.DockRow = 1;
            this.bar8.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar8.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbETS4Import),
                        new DevExpress.XtraBars.LinkPersistInfo(this.bbETS5Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5, true),            
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem2)});
            this.bar8.OptionsBar.AllowQuickCustomization = false;
            this.bar8.OptionsBar.DrawDragBorder = false;
            this.bar8.OptionsBar.RotateWhenVertical = false;
            resources.ApplyResources(this.bar8, "bar8");
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 21;
            this.barButtonItem5.ImageOptions.Image = (((System.Drawing.Image)(resources.GetObject("barButtonItem5.ImageOptions.Image"))));
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
            // 
            // barEditItem2
            // 
            resources.ApplyResources(this.barEditItem2, "barEditItem2");
            this.barEditItem2.Edit = this.repositoryItemComboBox2;
            this.barEditItem2.Id = 15;
            this.barEditItem2.Name = "barEditItem2";
            this.barEditItem2.EditValueChanged += new System.EventHandler(this.barEditItem2_EditValueChanged);
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons")))),
            });
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox2.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemComboBox2_EditValueChanging);
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            resources.ApplyResources(this.barDockControl1, "barDockControl1");
            this.barDockControl1.Manager = this.barManager1;
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            resources.ApplyResources(this.barDockControl2, "barDockControl2");
            this.barDockControl2.Manager = this.barManager1;
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            resources.ApplyResources(this.barDockControl3, "barDockControl3");
            this.barDockControl3.Manager = this.barManager1;
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            resources.ApplyResources(this.barDockControl4, "barDockControl4");
            this.barDockControl4.Manager = this.barManager1;
            // 
            // bbETSExport
            // 
            resources.ApplyResources(this.bbETSExport, "bbETSExport");
            this.bbETSExport.CategoryGuid = new System.Guid("5c8dd88d-f365-45ed-9ca4-4ef0eb097184");
            this.bbETSExport.Id = 7;
            this.bbETSExport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbETSExport.ImageOptions.Image")));
            this.bbETSExport.Name = "bbETSExport";
            this.bbETSExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbETSExport_ItemClick);
            // 
            // bbSecurityExport
            // 
            resources.ApplyResources(this.bbSecurityExport, "bbSecurityExport");
            this.bbSecurityExport.Id = 8;
            this.bbSecurityExport.Name = "bbSecurityExport";
            this.bbSecurityExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSecurityExport_ItemClick);
            // 
            // bbExportImport
            // 
            resources.ApplyResources(this.bbExportImport, "bbExportImport");
            this.bbExportImport.Id = 9;
            this.bbExportImport.Name = "bbExportImport";
            this.bbExportImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbExportImport_ItemClick);
            // 
            // cbGroupAddressStructure
            // 
            resources.ApplyResources(this.cbGroupAddressStructure, "cbGroupAddressStructure");
            this.cbGroupAddressStructure.Id = 13;
            this.cbGroupAddressStructure.Name = "cbGroupAddressStructure";
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 20;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ColImageSortKey,
            this.ColImage,
            this.ColName,
            this.ColBuilding,
            this.ColObjectFunction,
            this.ColPhysAddr,
            this.ColGroupAddr,
            this.ColL,
            this.ColReadPriority,
            this.ColEISType,
            this.ColDPTFromETS,
            this.ColTypeLocked,
            this.ColGAName,
            this.tcInUse});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.ExternalRepository = this.persistentRepository1;
            this.treeList1.IndicatorWidth = 4;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.OptionsView.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit4,
            this.repositoryItemPictureEdit1,
            this.rieObjectFunction});
            this.treeList1.CompareNodeValues += new DevExpress.XtraTreeList.CompareNodeValuesEventHandler(this.treeList1_CompareNodeValues);
            this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList1_FocusedNodeChanged);
            this.treeList1.SelectionChanged += new System.EventHandler(this.treeList1_SelectionChanged);
            this.treeList1.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanging);
            this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged);
            this.treeList1.Click += new System.EventHandler(this.treeList1_Click);
            this.treeList1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList1_MouseDown);
            this.treeList1.MouseHover += new System.EventHandler(this.treelist1_MouseHover);
            this.treeList1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeList1_MouseMove);
            // 
            // ColImageSortKey
            // 
            resources.ApplyResources(this.ColImageSortKey, "ColImageSortKey");
            this.ColImageSortKey.FieldName = "ColImageSortKey";
            this.ColImageSortKey.Name = "ColImageSortKey";
            this.ColImageSortKey.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // ColImage
            // 
            resources.ApplyResources(this.ColImage, "ColImage");
            this.ColImage.ColumnEdit = this.repositoryItemPictureEdit1;
            this.ColImage.FieldName = "ColImage";
            this.ColImage.Name = "ColImage";
            this.ColImage.OptionsColumn.AllowMove = false;
            this.ColImage.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColImage.OptionsColumn.ShowInCustomizationForm = false;
            this.ColImage.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // ColName
            // 
            resources.ApplyResources(this.ColName, "ColName");
            this.ColName.FieldName = "Name";
            this.ColName.Name = "ColName";
            this.ColName.OptionsColumn.AllowMove = false;
            this.ColName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColBuilding
            // 
            resources.ApplyResources(this.ColBuilding, "ColBuilding");
            this.ColBuilding.FieldName = "ColBuilding";
            this.ColBuilding.Name = "ColBuilding";
            this.ColBuilding.OptionsColumn.AllowMove = false;
            this.ColBuilding.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColBuilding.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColObjectFunction
            // 
            resources.ApplyResources(this.ColObjectFunction, "ColObjectFunction");
            this.ColObjectFunction.FieldName = "ColObjectFunction";
            this.ColObjectFunction.Name = "ColObjectFunction";
            this.ColObjectFunction.OptionsColumn.AllowMove = false;
            this.ColObjectFunction.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColObjectFunction.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColPhysAddr
            // 
            resources.ApplyResources(this.ColPhysAddr, "ColPhysAddr");
            this.ColPhysAddr.FieldName = "ColPhysAddr";
            this.ColPhysAddr.Name = "ColPhysAddr";
            this.ColPhysAddr.OptionsColumn.AllowMove = false;
            this.ColPhysAddr.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColPhysAddr.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColGroupAddr
            // 
            resources.ApplyResources(this.ColGroupAddr, "ColGroupAddr");
            this.ColGroupAddr.FieldName = "ColGroupAddr";
            this.ColGroupAddr.Name = "ColGroupAddr";
            this.ColGroupAddr.OptionsColumn.AllowMove = false;
            this.ColGroupAddr.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColGroupAddr.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColL
            // 
            resources.ApplyResources(this.ColL, "ColL");
            this.ColL.FieldName = "ColL";
            this.ColL.Name = "ColL";
            this.ColL.OptionsColumn.AllowMove = false;
            this.ColL.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColL.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColReadPriority
            // 
            resources.ApplyResources(this.ColReadPriority, "ColReadPriority");
            this.ColReadPriority.FieldName = "ReadPriority";
            this.ColReadPriority.Name = "ColReadPriority";
            this.ColReadPriority.OptionsColumn.AllowMove = false;
            this.ColReadPriority.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColReadPriority.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColEISType
            // 
            resources.ApplyResources(this.ColEISType, "ColEISType");
            this.ColEISType.FieldName = "ColEISType";
            this.ColEISType.Name = "ColEISType";
            this.ColEISType.OptionsColumn.AllowMove = false;
            this.ColEISType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColEISType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColDPTFromETS
            // 
            resources.ApplyResources(this.ColDPTFromETS, "ColDPTFromETS");
            this.ColDPTFromETS.FieldName = "ColDPTFromETS";
            this.ColDPTFromETS.Name = "ColDPTFromETS";
            // 
            // ColTypeLocked
            // 
            resources.ApplyResources(this.ColTypeLocked, "ColTypeLocked");
            this.ColTypeLocked.FieldName = "ColTypeLocked";
            this.ColTypeLocked.Name = "ColTypeLocked";
            this.ColTypeLocked.OptionsColumn.AllowMove = false;
            this.ColTypeLocked.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColTypeLocked.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ColGAName
            // 
            resources.ApplyResources(this.ColGAName, "ColGAName");
            this.ColGAName.FieldName = "ColGAName";
            this.ColGAName.Name = "ColGAName";
            this.ColGAName.OptionsColumn.AllowMove = false;
            this.ColGAName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ColGAName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "In Use";
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit4
            // 
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            this.repositoryItemTextEdit4.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit4.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit4_Validating);
            // 
            // rieObjectFunction
            // 
            resources.ApplyResources(this.rieObjectFunction, "rieObjectFunction");
            this.rieObjectFunction.Name = "rieObjectFunction";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // rieName
            // 
            this.rieName.Name = "rieName";
            // 
            // rieBuilding
            // 
            this.rieBuilding.Name = "rieBuilding";
            // 
            // riePhysAddr
            // 
            this.riePhysAddr.Name = "riePhysAddr";
            // 
            // rieGroupAddr
            // 
            this.rieGroupAddr.Name = "rieGroupAddr";
            // 
            // rieType
            // 
            this.rieType.Name = "rieType";
            // 
            // rieEISType
            // 
            this.rieEISType.Name = "rieEISType";
            // 
            // rieReadPriority
            // 
            this.rieReadPriority.Name = "rieReadPriority";
            // 
            // rieReadable
            // 
            this.rieReadable.Name = "rieReadable";
            // 
            // rieGAName
            // 
            this.rieGAName.Name = "rieGAName";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.Multiselect = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkClearGroupAddressList);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // chkClearGroupAddressList
            // 
            resources.ApplyResources(this.chkClearGroupAddressList, "chkClearGroupAddressList");
            this.chkClearGroupAddressList.MenuManager = this.barManager1;
            this.chkClearGroupAddressList.Name = "chkClearGroupAddressList";
            this.chkClearGroupAddressList.Properties.Caption = resources.GetString("chkClearGroupAddressList.Properties.Caption");
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // contextMenuTypes
            // 
            this.contextMenuTypes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
            this.contextMenuTypes.Popup += new System.EventHandler(this.contextMenuTypes_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // progressPanel1
            // 
            resources.ApplyResources(this.progressPanel1, "progressPanel1");
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.Appearance.Options.UseTextOptions = true;
            this.progressPanel1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.progressPanel1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.progressPanel1.AppearanceCaption.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceCaption.Options.UseTextOptions = true;
            this.progressPanel1.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.progressPanel1.AppearanceCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.progressPanel1.AppearanceDescription.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Options.UseTextOptions = true;
            this.progressPanel1.AppearanceDescription.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.progressPanel1.AppearanceDescription.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.progressPanel1.Name = "progressPanel1";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 11;
            this.barButtonItem2.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.Image")));
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 11;
            this.barButtonItem3.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.ImageOptions.Image")));
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // EIBConnectionMenu
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.progressPanel1);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("EIBConnectionMenu.IconOptions.Icon")));
            this.Name = "EIBConnectionMenu";
            this.Load += new System.EventHandler(this.EIBConnectionMenu_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EIBConnectionMenu_HelpRequested);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.EIBConnectionMenu_Validating);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieObjectFunction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieBuilding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riePhysAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieGroupAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieEISType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieReadPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieReadable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rieGAName)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkClearGroupAddressList.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// Updatet die Zustände der Buttons ab Hand der Selektion.
        /// </summary>
        private void UpdateButtonState()
        {
            // Remove is enabled only while at least one row is selected; add stays enabled
            // regardless.
            if (this.treeList1.Selection.Count > 0)
                this.bbRemove.Enabled = true;
            else
                this.bbRemove.Enabled = false;
        }
        /// <summary>
        /// Update eines Eintrages in der ListView.
        /// </summary>
        /// <param name="device">Das EIBDeviceObjekt mit den aktuellen Informationen</param>
        /// <param name="tlvItem">Der zu aktualisierende ListView Eintrag</param>
        private void UpdateListViewItem(EIBDevice device, DevExpress.XtraTreeList.Nodes.TreeListNode tlvItem)
        {
            // Rows whose Tag is not an EIBDevice are left untouched.
            if (!(tlvItem.Tag is EIBDevice))
                return;
            tlvItem.SetValue(ColName.AbsoluteIndex, device.Name);
            // A single space is shown when the device has no group-address collection.
            var groupaddresses = " ";
            // Both branches pass the list's current structure, because the first branch runs only
            // when that structure is eFree.
            if (_deviceList.AddressStructure == GroupAddressStructure.eFree)
            {
                if (device.GroupAddr != null)
                {
                    groupaddresses = device.GroupAddr.GetGroupAddressesAsString(GroupAddressStructure.eFree);
                }
            }
            else
            {
                if (device.GroupAddr != null)
                {
                    groupaddresses = device.GroupAddr.GetGroupAddressesAsString(_deviceList.AddressStructure);
                }
            }
            // A null result from GetGroupAddressesAsString becomes an empty string, so the cell
            // never holds null.
            if (groupaddresses == null)
                groupaddresses = "";
            tlvItem.SetValue(ColGroupAddr.AbsoluteIndex, groupaddresses);

            // The type text comes from EISTypeConverter.EISTypeToString, the same converter whose
            // string table fills the type editor.
            tlvItem.SetValue(ColEISType.AbsoluteIndex, EISTypeConverter.EISTypeToString(device.DatapointType));
            tlvItem.SetValue(ColDPTFromETS.AbsoluteIndex, device.OriginalDpt);
            // Any exception while writing the physical address is swallowed, and the cell keeps
            // its previous value.
            try
            {
                tlvItem.SetValue(ColPhysAddr.AbsoluteIndex, device.PhysAddr);
            }
            catch
            {
            }
            tlvItem.SetValue(ColBuilding.AbsoluteIndex, device.Building.ToString());
            tlvItem.SetValue(ColL.AbsoluteIndex, device.Readable);
            // Priority is shown as EIBPriorityToString text, which StringToEIBPriority reads back
            // when the cell is edited.
            tlvItem.SetValue(ColReadPriority.AbsoluteIndex, EIBPriorityConvert.EIBPriorityToString(device.ReadPriority));
            string name = "";
            // The GA name is looked up only when the device has a sender address; otherwise the
            // cell is set to an empty string.
            if (device.SenderAddr != null)
                name = _deviceList.GetGroupAddressName(device);
            tlvItem.SetValue(ColGAName.AbsoluteIndex, name);
            tlvItem.SetValue(ColObjectFunction.AbsoluteIndex, device.ObjectFunction);
            tlvItem.SetValue(ColTypeLocked.AbsoluteIndex, device.TypeLocked);
            // The in-use flag is taken from device.GetInUse each time the row is refreshed.
            tlvItem.SetValue(tcInUse.AbsoluteIndex, device.GetInUse());
            tlvItem.SetValue(ColDPTFromETS.AbsoluteIndex, device.OriginalDpt);
        }
        /// <summary>
        /// Update eines Eintrages in der ListView.
        /// </summary>
        /// <param name="device">Das EIBDeviceObjekt mit den aktuellen Informationen</param>
        /// <param name="tlvItem">Der zu aktualisierende ListView Eintrag</param>
        private void GAxmlImportUpdateListViewItem(EIBDevice device, DevExpress.XtraTreeList.Nodes.TreeListNode tlvItem, bool nodeExists)
        {
            // Everything runs inside one try, so a failure part way leaves the row partly updated
            // and is only traced.
            try
            {
                // Tag is set to the list's device on every call, for new and existing rows alike,
                // so later edits reach the device that now sits in _deviceList.
                tlvItem.Tag = device;
                tlvItem.SetValue(ColName.AbsoluteIndex, device.Name);
                var groupaddresses = " ";
                if (_deviceList.AddressStructure == GroupAddressStructure.eFree)
                {
                    if (device.GroupAddr != null)
                        groupaddresses = device.GroupAddr.GetGroupAddressesAsString(GroupAddressStructure.eFree);
                }
                else
                {
                    if (device.GroupAddr != null)
                        groupaddresses = device.GroupAddr.GetGroupAddressesAsString(_deviceList.AddressStructure);
                }
                if (groupaddresses == null)
                    groupaddresses = "";
                tlvItem.SetValue(ColGroupAddr.AbsoluteIndex, groupaddresses);
                //was tun bei einem speicherbasierten Import?
                //1) Fall neues Device, Device wird hinzugefügt.
                //2) Fall vorhandenes Device (Override gesetzt oder Typ nicht gesperrt) Daten werden übernommen.
                //3) Fall vorhandenes Device mit gesperrtem Typ -> Typ und Sperre aus der Tabelle werden beibehalten.
                if (!nodeExists || GAxmlImportOverride || !((bool)tlvItem.GetValue(ColTypeLocked.AbsoluteIndex)))
                {
                    //Fall 1 und 2
                    tlvItem.SetValue(ColEISType.AbsoluteIndex, EISTypeConverter.EISTypeToString(device.DatapointType));
                    // New rows reach this branch without ColTypeLocked being read, because the
                    // first operand short-circuits. On a new row that cell is still empty, and
                    // casting it to bool would throw.
                    tlvItem.SetValue(ColTypeLocked.AbsoluteIndex, device.TypeLocked);
                }
                else
                {
                    //Fall 3 Wenn das Node vorhanden ist, Invervention durch den Nutzer, und TypeLocked muss beachtet werden.
                    var eisType = EISTypeConverter.StringToDatapointType(tlvItem.GetValue(ColEISType.AbsoluteIndex) as string);
                    // Case 3 copies the table's type and lock onto the device, so _deviceList
                    // keeps the locked type the user chose instead of the imported one.
                    device.DatapointType = eisType;
                    device.TypeLocked = (bool)tlvItem.GetValue(ColTypeLocked.AbsoluteIndex);
                }
                tlvItem.SetValue(ColDPTFromETS.AbsoluteIndex, device.OriginalDpt);

                try
                {
                    tlvItem.SetValue(ColPhysAddr.AbsoluteIndex, device.PhysAddr);
                }
                catch
                {
                }
                tlvItem.SetValue(ColBuilding.AbsoluteIndex, device.Building.ToString());
                // Readable and priority come from the device only for new rows, and a device
                // priority of None is raised to Low. For example, None is shown as "Low" and the
                // device is set to Low as well.
                if (!nodeExists)
                {
                    tlvItem.SetValue(ColL.AbsoluteIndex, device.Readable);
                    EIBPriority pri = device.ReadPriority == EIBPriority.None ? EIBPriority.Low : device.ReadPriority;
                    tlvItem.SetValue(ColReadPriority.AbsoluteIndex, EIBPriorityConvert.EIBPriorityToString(pri));
                    device.ReadPriority = pri;
                }
                else
                {
                    // Existing rows work the other way: the table's priority and readable values
                    // overwrite the imported ones. The as-cast gives null for a non-string cell,
                    // and that null is passed to StringToEIBPriority.
                    var eibPriority = EIBPriorityConvert.StringToEIBPriority(tlvItem.GetValue(ColReadPriority.AbsoluteIndex) as string);
                    device.ReadPriority = eibPriority;
                    device.Readable = (bool)tlvItem.GetValue(ColL.AbsoluteIndex);
                }
                string name = "";
                if (device.SenderAddr != null)
                    name = _deviceList.GetGroupAddressName(device);
                tlvItem.SetValue(ColGAName.AbsoluteIndex, name);
                tlvItem.SetValue(ColObjectFunction.AbsoluteIndex, device.ObjectFunction);
            }
            catch (Exception ex)
            {
                // Failures are traced at debug level only; the user is not told.
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Fügt einen EIBDevice Eintrag in der ListView an, und macht diesen selektiert.
        /// </summary>
        /// <param name="device"></param>
        private void AddListViewItem(EIBDevice device)
        {
            // Appends a root-level row (parent -1) whose data object is the device, and selects
            // it. With multi-select on, rows selected earlier stay selected.
            DevExpress.XtraTreeList.Nodes.TreeListNode treeListViewItem = this.treeList1.AppendNode(device, -1);
            treeListViewItem.Selected = true;
            treeListViewItem.Tag = device;
            // The state image index drives image-column sorting in treeList1_CompareNodeValues,
            // and the picture cell shows the matching image.
            if (device.NondescriptType == true)
            {
                treeListViewItem.StateImageIndex = 1;
                treeListViewItem.SetValue(ColImage.AbsoluteIndex, imageList1.Images[1]);
            }
            else
            {
                treeListViewItem.StateImageIndex = 0;
                treeListViewItem.SetValue(ColImage.AbsoluteIndex, imageList1.Images[0]);
            }
        }
        /// <summary>
        /// Aktualisiert die ListView.
        /// </summary>
        private void UpdateListView()
        {
            // The elapsed milliseconds of the rebuild are written to the console at the end.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            string sSelected = string.Empty;
            try
            {
                // The focused row's displayed name is remembered so focus can be restored after
                // the rebuild.
                if (treeList1.FocusedNode is not null)
                    sSelected = treeList1.FocusedNode.GetDisplayText(ColName.AbsoluteIndex);
                // Rows come from a TreeListSubNodeFactory on treeList1. SetNode is called once per
                // non-null device and Finish once after the loop, and each returned node is then
                // filled from its device.
                var subNodeFactory = new Sydefen.Utils.TreeListSubNodeFactory(treeList1);
                foreach (EIBDevice device in _deviceList.Values)
                {
                    if (device is not null)
                    {
                        // Image index 1 marks devices with NondescriptType and 0 all others; the
                        // index is written both as the picture and as the sort key.
                        int imageIndex = 0;
                        if (device.NondescriptType == true)
                        {
                            imageIndex = 1;
                        }
                        var node = subNodeFactory.SetNode("", device, imageIndex);
                        node.SetValue(ColImage.AbsoluteIndex, imageList1.Images[(int)imageIndex]);
                        node.SetValue(ColImageSortKey.AbsoluteIndex, imageIndex);
                        var name = node.GetValue(ColName.AbsoluteIndex);
                        var newName = device.Name;
                        var readable = node.GetValue(ColL.AbsoluteIndex);
                        var typeLocked = node.GetValue(ColTypeLocked.AbsoluteIndex);
                        // Fills every data cell of the row from the device.
                        UpdateListViewItem(device, node);
                    }
                }
                subNodeFactory.Finish();
                // The first top-level row whose displayed name equals the remembered name becomes
                // the only selected and focused row. If that device was renamed in the meantime,
                // focus is not restored.
                if (sSelected != string.Empty)
                {
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
                    {
                        if (node.GetDisplayText(ColName.AbsoluteIndex) == sSelected)
                        {
                            treeList1.Invalidate(true);
                            treeList1.Selection.Clear();
                            treeList1.Selection.Add(node);
                            treeList1.FocusedNode = node;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here, whereas GAxmlUpdateListView only traces them.
                MsgBoxes.Error(ex.ToString());
            }
            sw.Stop();
            Console.WriteLine(sw.ElapsedMilliseconds);
        }
        /// <summary>
        /// Aktualisiert die ListView.
        /// </summary>
        private void GAxmlUpdateListView()
        {
            // Merges instead of rebuilding. A device whose name matches an existing row updates
            // that row, any other device gets a new row, and rows without a matching device are
            // left as they are.
            string sSelected = string.Empty;
            try
            {
                if (treeList1.FocusedNode is not null)
                    sSelected = treeList1.FocusedNode.GetDisplayText(ColName.AbsoluteIndex);

                // Node changes are made between BeginUnboundLoad and EndUnboundLoad, and the
                // finally block ends the load even after an exception.
                treeList1.BeginUnboundLoad();
                // The loop works on a list copied from the current dictionary values.
                List<EIBDevice> lstDevices = _deviceList.Values.Cast<EIBDevice>().ToList();

                foreach (var device in lstDevices)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode foundNode;
                    // Each device is searched for linearly across all rows; with 200 devices and
                    // 200 rows that is up to 40,000 name comparisons.
                    if (GAxmlImportDeviceFound(device, out foundNode))
                    {
                        GAxmlImportUpdateListViewItem(device, foundNode, true);
                    }
                    else
                    {
                        int imageIndex = 0;
                        if (device.NondescriptType == true)
                        {
                            imageIndex = 1;
                        }
                        // A new root row starts with an empty two-element data array.
                        // GAxmlImportUpdateListViewItem then fills its Tag and cells with
                        // nodeExists false.
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.AppendNode(new object[2], -1);
                        node.StateImageIndex = imageIndex;
                        node.SetValue(ColImage.AbsoluteIndex, imageList1.Images[(int)imageIndex]);
                        node.SetValue(ColImageSortKey.AbsoluteIndex, imageIndex);
                        GAxmlImportUpdateListViewItem(device, node, false);
                    }
                }
                if (sSelected != string.Empty)
                {
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
                    {
                        if (node.GetDisplayText(ColName.AbsoluteIndex) == sSelected)
                        {
                            treeList1.Invalidate(true);
                            treeList1.Selection.Clear();
                            treeList1.Selection.Add(node);
                            treeList1.FocusedNode = node;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                treeList1.EndUnboundLoad();
            }
        }
        /// <summary>
        /// Finds the first top-level row whose name cell equals the device name, using an ordinal,
        /// case-sensitive comparison, so "Lamp" and "lamp" count as different rows.
        /// </summary>
        private bool GAxmlImportDeviceFound(EIBDevice device, out DevExpress.XtraTreeList.Nodes.TreeListNode foundNode)
        {
            foundNode = null;
            // A null device, or one with no name, never matches, so it is always appended as a new
            // row.
            if (device == null || String.IsNullOrEmpty(device.Name))
            {
                return false;
            }
            try
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
                {
                    if (node != null)
                    {
                        string sName = node.GetValue(ColName.AbsoluteIndex) as string;
                        if (sName != null)
                        {
                            if (string.Equals(sName, device.Name))
                            {
                                foundNode = node;
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error during the scan is traced and reported as not found.
                SimpleTrace.DebugError(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Sets the structure combo from the list first, with its handlers held off, then rebuilds
        /// the rows and sorts them ascending by name. Errors go to a message box.
        /// </summary>
        private void UpdateAll()
        {
            try
            {
                this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                this.UpdateListView();
                this.treeList1.BeginSort();
                // Sorting the name column calls treeList1_CompareNodeValues, which applies
                // _SorterCSWD.
                this.treeList1.Columns.ColumnByName("ColName").SortOrder = SortOrder.Ascending;
                this.treeList1.EndSort();
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Same sequence as UpdateAll, but merges rows through GAxmlUpdateListView and only traces
        /// errors.
        /// </summary>
        private void GAxmlImportUpdateAll()
        {
            try
            {
                this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                this.GAxmlUpdateListView();
                this.treeList1.BeginSort();
                this.treeList1.Columns.ColumnByName("ColName").SortOrder = SortOrder.Ascending;
                this.treeList1.EndSort();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Adjustiert das Menü für den ausgewählten Gruppenadressentyp.
        /// </summary>
        /// <param name="gas">Der gewählte Gruppenadressentyp.</param>
        /// <param name="bDPsImported">Sind Daten aus einem ETS-Projekt importiert worden. In dem Fall kann der Gruppenadressenmodus nicht mehr geändert werden.</param>
        public void SelectAddressStructure(ETSDef.GroupAddressStructure gas, bool bDPsImported)
        {
            // The flag makes both combo handlers ignore the EditValue change made below.
            _InitGAStructureCB = true;
            try
            {
                // eUnknown, and any value not listed, leave the combo showing what it showed
                // before.
                switch (gas)
                {
                    case GroupAddressStructure.eFree:
                        {
                            barEditItem2.EditValue = ComponentsEIBRes.GA_STRUCTURE_FREE;
                        }
                        break;
                    case GroupAddressStructure.eThreeLevel:
                        {
                            barEditItem2.EditValue = ComponentsEIBRes.GA_STRUCTURE_THREELEVEL;
                        }
                        break;
                    case GroupAddressStructure.eTwoLevel:
                        {
                            barEditItem2.EditValue = ComponentsEIBRes.GA_STRUCTURE_TWOLEVEL;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            // Reset after the catch, so the flag is cleared even when setting EditValue threw.
            _InitGAStructureCB = false;
            // Once data points have been imported, the structure can no longer be changed from the
            // combo.
            barEditItem2.Enabled = !bDPsImported;
        }
        private void bbRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Marked as modified even if the user then answers No.
            this._Modified = true;
            try
            {
                this.progressPanel1.Visible = true;
                // Painting is suspended during removal; EndUpdate in the finally block resumes it
                // on every path.
                this.treeList1.BeginUpdate();
                if (this.treeList1.Selection.Count > 0)
                {
                    if (MsgBoxes.YesNoQuestion(UserMessages.QUESTION_ASK_DELETE_SELECTED_INOUTPUTS) == DialogResult.Yes)
                    {
                        //Im Multiselection Modus kommt immer nur ein Element zurück,
                        //obwohl mehrere Selectierte Elemente vorhanden sind.
                        //Es muss immer wieder das am ersten stehende Element bestimmt und gelöscht werden.
                        int anz = treeList1.Selection.Count;
                        // count stays 0, so each pass takes the first selected row, relying on
                        // removal to take that node out of the selection, while anz counts down.
                        // With three rows selected, anz goes 3, 2, 1, 0, and the loop breaks after
                        // the third removal.
                        int count = 0;
                        while (true)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.Selection[count];
                            EIBDevice idrempv = (EIBDevice)node.Tag;
                            // The device is removed from the list under its name, keeping the list
                            // and the tree in step.
                            this._deviceList.Remove(idrempv.Name);
                            treeList1.Nodes.Remove(node);
                            anz--;
                            if (count >= anz)
                                break;
                        }
                        // Once the list is empty, DPsImported is cleared and the structure combo
                        // is enabled again.
                        if (_deviceList.Count <= 0)
                        {
                            _deviceList.DPsImported = false;
                            this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // The busy panel is hidden before the error box is shown.
                this.progressPanel1.Visible = false;
                MsgBoxes.Error(ex.Message);
            }
            finally
            {
                treeList1.EndUpdate();
                this.progressPanel1.Visible = false;
            }
        }
        /// <summary>
        /// Erstellt einen neuen eindeutigen Gerätenamen im lokalen Projekt.
        /// </summary>
        /// <param name="devl">Die aktuelle Geräteliste.</param>
        /// <returns>Der neue Gerätename.</returns>
        private string GenerateNewDeviceName(EIBDeviceList devl)
        {
            // Tries the prefix with 001, 002 and so on until the list has no such key. With the
            // default prefix "Neu", and "Neu001" and "Neu002" present, the result is "Neu003". The
            // "000" format pads to three digits and simply grows past 999. Only list keys are
            // checked, not the status output labels.
            int n = 1;
            while (devl.Contains(ELT_EIBConnectionMenu_EIBConnectionMenu_1455_0_neu + n.ToString("000")))
            {
                n++;
            }
            return ELT_EIBConnectionMenu_EIBConnectionMenu_1455_0_neu + n.ToString("000");
        }

        /// <summary>
        /// Reached from the toolbar add button and its Ctrl+Insert shortcut. The new device has
        /// nothing set but its generated name.
        /// </summary>
        private void bbAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this._Modified = true;
            try
            {
                string name = GenerateNewDeviceName(_deviceList);
                EIBDevice dev = new EIBDevice();
                dev.Name = name;
                // The key equals the device's Name, which the rename code in
                // treeList1_CellValueChanged relies on when it removes the old key.
                _deviceList.Add(name, dev);
                this.AddListViewItem(dev);
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Appends "_1" to the candidate each time a top-level row's device carries the current
        /// candidate, and continues the scan with the longer name. With rows named "A" and then
        /// "A_1" in that order, "A" becomes "A_1_1".
        /// </summary>
        private string RenameIfNameAlreadyInUse(string sName, DevExpress.XtraTreeList.TreeList tl)
        {
            string s = sName;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in tl.Nodes)
            {
                EIBDevice edev = (EIBDevice)node.Tag;
                if (edev.Name == s)
                {
                    s = s + "_1";
                    RenameIfNameAlreadyInUse(s, tl);
                }
            }
            return s;
        }
        /// <summary>
        /// Returns the name with "_1" appended once when it equals one of the ten status output
        /// labels; for example "Busmonitor" becomes "Busmonitor_1" with the literal texts. Any
        /// other name is returned unchanged.
        /// </summary>
        private string RenameIfStaticOutputIsAlreadyInUse(string sName)
        {
            string s = sName;
            if (s == ELT_EIBComponent_EIBComponent_399_1_abfragen_gesamt ||
                s == ELT_EIBComponent_EIBComponent_403_1_bcu_status ||
                s == ELT_EIBComponent_EIBComponent_398_1_beantwortete_abfragen ||
                s == ELT_EIBComponent_EIBComponent_409_1_beim_aktivieren_eibdaten_initialisieren ||
                s == ELT_EIBComponent_EIBComponent_402_1_busmonitor ||
                s == ELT_EIBComponent_EIBComponent_400_1_eingegangene_daten ||
                s == ELT_EIBComponent_EIBComponent_411_1_geraeteprüefung ||
                s == ELT_EIBComponent_EIBComponent_408_1_initialisierung_laeuft ||
                s == ELT_EIBComponent_EIBComponent_407_1_jetzt_initialisierung_starten_oder_stoppen ||
                s == ELT_EIBComponent_EIBComponent_405_1_zustandstabelle
                )
            {
                s = s + "_1";
                RenameIfStaticOutputIsAlreadyInUse(s);
            }
            return s;
        }
        /// <summary>
        /// Keeps the typed name if it is free. Otherwise it tries the typed text followed by 1, 2,
        /// 3 and so on, with no separator, until a name is neither used by another row nor a status
        /// output label. If "Lamp" and "Lamp1" are taken, the result is "Lamp2".
        /// </summary>
        private string ValidatingName(string sName, System.ComponentModel.CancelEventArgs e)
        {
            string s = sName;
            int i = 1;
            while (this.IsNameAlreadyUsed(sName) ||
                sName == ELT_EIBComponent_EIBComponent_399_1_abfragen_gesamt ||
                sName == ELT_EIBComponent_EIBComponent_403_1_bcu_status ||
                sName == ELT_EIBComponent_EIBComponent_398_1_beantwortete_abfragen ||
                sName == ELT_EIBComponent_EIBComponent_409_1_beim_aktivieren_eibdaten_initialisieren ||
                sName == ELT_EIBComponent_EIBComponent_402_1_busmonitor ||
                sName == ELT_EIBComponent_EIBComponent_400_1_eingegangene_daten ||
                sName == ELT_EIBComponent_EIBComponent_411_1_geraeteprüefung ||
                sName == ELT_EIBComponent_EIBComponent_408_1_initialisierung_laeuft ||
                sName == ELT_EIBComponent_EIBComponent_407_1_jetzt_initialisierung_starten_oder_stoppen ||
                sName == ELT_EIBComponent_EIBComponent_405_1_zustandstabelle
                )
            {
                sName = s + i.ToString();
                i++;
            }
            return sName;
        }
        /// <summary>
        /// Scans only top-level rows and skips the focused row, so a row being renamed does not
        /// clash with its own current name. string.Compare is culture-aware and case-sensitive, and
        /// 0 means equal.
        /// </summary>
        private bool IsNameAlreadyUsed(string sName)
        {
            bool used = false;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Nodes)
            {
                if (this.treeList1.FocusedNode != node)
                {
                    string s1 = (string)node.GetValue(ColName.AbsoluteIndex);
                    if (string.Compare(s1, sName) == 0)
                    {
                        used = true;
                        break;
                    }
                }
            }
            return used;
        }

        /// <summary>
        /// Writes a committed cell value back into the device behind the row and refreshes the
        /// affected rows. Each column is tested in turn against the edited column's AbsoluteIndex.
        /// </summary>
        private void treeList1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (!(e.Node.Tag is EIBDevice))
                return;
            try
            {
                EIBDevice dev = (EIBDevice)e.Node.Tag;
                // Rows changed by a multi-selection edit are collected here so they can all be
                // refreshed at the end.
                ArrayList lstNodes = new ArrayList();
                TreeList tv = (TreeList)sender;

                // Renaming re-keys the device: the old key is removed, the name is set, and the
                // device is stored under the new key.
                if (e.Column.AbsoluteIndex == ColName.AbsoluteIndex)
                {
                    string name;

                    name = (string)e.Value;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // ValidatingName may append a number, so the final name is written back
                        // into the cell below.
                        name = this.ValidatingName(name, new CancelEventArgs());
                        _deviceList.Remove(dev.Name);
                        dev.Name = name;
                        _deviceList[name] = dev;
                        e.Node.SetValue(ColName.AbsoluteIndex, name);
                    }
                    else
                    {
                        // An emptied name cell gets a generated name such as "Neu004" instead of
                        // staying blank.
                        string newName = GenerateNewDeviceName(_deviceList);
                        _deviceList.Remove(dev.Name);
                        dev.Name = newName;
                        _deviceList[newName] = dev;
                        e.Node.SetValue(ColName.AbsoluteIndex, newName);
                    }
                }
                // The typed text is first normalised to the list's structure and then parsed into
                // the device's group addresses.
                if (e.Column.AbsoluteIndex == ColGroupAddr.AbsoluteIndex)
                {
                    string value = this.AdjustGroupAddressesAccordingToAdressStructure(e.Value, _deviceList.AddressStructure);
                    GroupAddressChanged(dev, value);
                }
                if (e.Column.AbsoluteIndex == ColBuilding.AbsoluteIndex)
                {
                    if (e.Value is null)
                        dev.Building = null;
                    else
                        dev.Building = (string)e.Value;
                }
                // The committed value is cast to EIBPhysAddr; a null value clears the device's
                // physical address.
                if (e.Column.AbsoluteIndex == ColPhysAddr.AbsoluteIndex)
                {
                    if (e.Value is not null)
                    {
                        var address = (EIBPhysAddr)e.Value;
                        dev.PhysAddr = address;
                    }
                    else
                        dev.PhysAddr = null;
                }
                // A type choice applies to every selected row, not just the edited one, and clears
                // each row's undetermined-type flag and state image.
                if (e.Column.AbsoluteIndex == ColEISType.AbsoluteIndex)
                {
                    for (int i = 0; i < tv.Selection.Count; i++)
                    {
                        EIBDevice localdev = (EIBDevice)tv.Selection[i].Tag;
                        lstNodes.Add(tv.Selection[i]);
                        if (e.Value is not null)
                        {
                            localdev.DatapointType = EISTypeConverter.StringToDatapointType((string)e.Value);
                            localdev.NondescriptType = false;
                            tv.Selection[i].StateImageIndex = 0;
                        }
                    }
                }
                // Readable applies to every selected row; null counts as false.
                if (e.Column.AbsoluteIndex == ColL.AbsoluteIndex)
                {
                    for (int i = 0; i < tv.Selection.Count; i++)
                    {
                        EIBDevice localdev = (EIBDevice)tv.Selection[i].Tag;
                        lstNodes.Add(tv.Selection[i]);
                        if (e.Value is null)
                            localdev.Readable = false;
                        else
                            localdev.Readable = (bool)e.Value;
                    }
                }
                // Priority applies to every selected row; null counts as None.
                if (e.Column.AbsoluteIndex == ColReadPriority.AbsoluteIndex)
                {
                    for (int i = 0; i < tv.Selection.Count; i++)
                    {
                        EIBDevice localdev = (EIBDevice)tv.Selection[i].Tag;
                        lstNodes.Add(tv.Selection[i]);
                        if (e.Value is null)
                            localdev.ReadPriority = EIBPriority.None;
                        else
                            localdev.ReadPriority = EIBPriorityConvert.StringToEIBPriority((string)e.Value);
                    }
                }
                // The name is stored in the list against the device's sender address, not on the
                // device.
                if (e.Column.AbsoluteIndex == ColGAName.AbsoluteIndex)
                {
                    if (dev.SenderAddr != null)
                    {
                        _deviceList.SetGroupAddressName(dev.SenderAddr, (string)e.Value);
                    }
                    else
                    {
                        // Without a sender address the text is not stored, and the refresh below
                        // sets the cell back to empty.
                        MsgBoxes.Warning(MSG_INPUT_GA_ADDRESS_FIRST);
                    }
                }
                if (e.Column.AbsoluteIndex == ColObjectFunction.AbsoluteIndex)
                {
                    if (e.Value is null)
                        dev.ObjectFunction = null;
                    else
                        dev.ObjectFunction = (string)e.Value;
                }
                // The lock flag applies to every selected row.
                if (e.Column.AbsoluteIndex == ColTypeLocked.AbsoluteIndex)
                {
                    for (int i = 0; i < tv.Selection.Count; i++)
                    {
                        EIBDevice localdev = (EIBDevice)tv.Selection[i].Tag;
                        lstNodes.Add(tv.Selection[i]);
                        localdev.TypeLocked = (bool)e.Value;
                    }
                }
                // Multi-row edits refresh each collected row inside one unbound load. A single-row
                // edit refreshes only that row, which also redisplays the group addresses from
                // their parsed values.
                if (lstNodes.Count > 0)
                {
                    treeList1.BeginUnboundLoad();
                    for (int i = 0; i < lstNodes.Count; i++)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode lnode = (DevExpress.XtraTreeList.Nodes.TreeListNode)lstNodes[i];
                        if (lnode is not null && lnode.Tag is not null)
                        {
                            UpdateListViewItem(lnode.Tag as EIBDevice, lnode);
                        }
                    }
                    treeList1.EndUnboundLoad();
                }
                else
                    UpdateListViewItem(dev, e.Node);


                // Forces the grid to repaint now.
                tv.Update();

            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Trims leading and trailing spaces, commas, semicolons and slashes, splits on
        /// ListDividerChar, turns each piece into bytes and back into text in the given structure,
        /// and joins the results with single spaces. For example, " 1/2/3;4/5/6, " is trimmed to
        /// "1/2/3;4/5/6", split into two pieces, and returned as those two addresses in gas form
        /// with one space between. Null or empty input gives an empty string.
        /// </summary>
        public string AdjustGroupAddressesAccordingToAdressStructure(object objGAs, ETSDef.GroupAddressStructure gas)
        {
            string value = "";
            if (objGAs is not null)
            {
                value = (string)objGAs;
                if (value != string.Empty)
                {
                    // Stripping repeats until the first character is none of the four, so
                    // ",,;1/2/3" loses all three leading marks.
                    while ((value.StartsWith(" ")) || (value.StartsWith(",")) || (value.StartsWith(";")) || (value.StartsWith("/")))
                    {
                        value = value.Remove(0, 1);
                    }
                    while ((value.EndsWith(" ")) || (value.EndsWith(",")) || (value.EndsWith(";")) || (value.EndsWith("/")))
                    {
                        value = value.Remove(value.Length - 1, 1);
                    }

                    StringBuilder sb = new StringBuilder();
                    var adrs = value.Split(ListDividerChar);
                    foreach (var a in adrs)
                    {
                        var ga = GAUtils.StringToGroupAddr(a);
                        var sGa = GAUtils.GroupAddressToString(ga, gas);
                        sb.Append(sGa);
                        sb.Append(" ");
                    }
                    value = sb.ToString().TrimEnd();
                }
            }

            return value;
        }
        /// <summary>
        /// A null or empty value clears every group address of the device. Otherwise the combo's
        /// current text, not the list's AddressStructure, decides which parser runs. If the combo
        /// has no value, the device keeps its old addresses.
        /// </summary>
        public void GroupAddressChanged(EIBDevice dev, object GAValue)
        {
            if ((GAValue is null) || ((string)GAValue == string.Empty))
            {
                dev.GroupAddr.Clear();
                return;
            }
            string sValue = (string)GAValue;
            if (this.barEditItem2.EditValue is not null)
            {
                ETSDef.GroupAddressStructure gas = GetGroupAddressStructureFromLocalizedString(this.barEditItem2.EditValue.ToString());
                if (gas == ETSDef.GroupAddressStructure.eFree)
                    ParseGroupAddressForFreeStructure(dev, sValue);
                else
                    ParseGroupAddress(dev, sValue);
            }
        }
        /// <summary>
        /// Rebuilds the address list from a string split on single spaces, the form that
        /// AdjustGroupAddressesAccordingToAdressStructure produces. Pieces that StringToGroupAddr
        /// returns as null are skipped.
        /// </summary>
        private void ParseGroupAddress(EIBDevice dev, string sValue)
        {
            byte[] ga = null;
            dev.GroupAddr.Clear();
            string[] recAdresses = sValue.Split(' ');
            foreach (string s in recAdresses)
            {
                ga = Sydefen.CYTEZA.GAUtils.StringToGroupAddr(s);
                if (ga is not null)
                {
                    // The first address whose first two bytes are both zero ends the parsing, so
                    // every address after it is dropped.
                    if (ga[0] == 0 && ga[1] == 0)
                        break;
                    EIBGroupAddr egAdr = new EIBGroupAddr();
                    egAdr.SetGroupAddr(ga);
                    dev.GroupAddr.Add(egAdr);
                }
            }
        }
        /// <summary>
        /// Works like ParseGroupAddress but without stopping at a zero address, so every parsed
        /// piece is kept.
        /// </summary>
        private void ParseGroupAddressForFreeStructure(EIBDevice dev, string sValue)
        {
            byte[] ga = null;
            dev.GroupAddr.Clear();
            string[] recAdresses = sValue.Split(' ');
            foreach (string s in recAdresses)
            {
                ga = Sydefen.CYTEZA.GAUtils.StringToGroupAddr(s);
                if (ga is not null)
                {
                    EIBGroupAddr egAdr = new EIBGroupAddr();
                    egAdr.SetGroupAddr(ga);
                    dev.GroupAddr.Add(egAdr);
                }
            }
        }
        /// <summary>
        /// Keeps the Remove button in step with the selection.
        /// </summary>
        private void treeList1_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateButtonState();
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Progress callback passed to the importers. It forwards their pass and line counts
        /// together with the current file number and name, and does nothing when no progress form
        /// exists.
        /// </summary>
        public void Progress(int pass, int line, int lines)
        {
            if (_ProgressForm is not null)
            {
                _ProgressForm.SetProgress(this._CurrentFileNo, this._CurrentFile, pass, line, lines);
            }
        }
        /// <summary>
        /// Wired to the bbImport button. It asks for an XML file, then lets GA_XmlImportForm choose
        /// the structure and override mode. GAXmlImport fills a new list, which is copied into
        /// _deviceList and merged into the existing rows.
        /// </summary>
        private void bbGAXmlImporter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // This local dialog hides the field with the same name for the rest of the method.
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.RestoreDirectory = true;

                openFileDialog1.Title = "";
                openFileDialog1.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fn = openFileDialog1.FileName;
                    // If the file no longer exists, the handler ends without a message.
                    if (File.Exists(fn))
                    {
                        ETSDef.GroupAddressStructure groupAddressStructure = ETSDef.GroupAddressStructure.eUnknown;
                        EIBDeviceList devl = null;
                        using (GA_XmlImportForm f = new GA_XmlImportForm())
                        {
                            f.Owner = this;
                            if (f.ShowDialog() == DialogResult.OK)
                            {
                                groupAddressStructure = f.GetAddressStructure();
                                GAxmlImportOverride = f.GetOverrideDPTsMode();
                                devl = new EIBDeviceList();
                                devl.AddressStructure = groupAddressStructure;
                                // The new list is marked as imported, so after the copy the
                                // structure combo is disabled.
                                devl.DPsImported = true;
                            }
                        }
                        // devl stays null when the options dialog is cancelled, and nothing is
                        // imported.
                        if (devl is not null)
                        {
                            this._Modified = true;
                            GAXmlImport g = new GAXmlImport(this);
                            // GAXmlImport receives this form and fills devl from the file under
                            // the chosen structure.
                            g.Import(fn, devl, devl.AddressStructure);
                            // The imported devices reach _deviceList through SpecialCopyFrom, the
                            // same call the deviceList setter uses.
                            _deviceList.SpecialCopyFrom(devl);
                            this.GAxmlImportUpdateAll();
                            // The temporary list is cleared once its content has been copied.
                            devl.Clear();
                            devl = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced at debug level.
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Imports one or more files into the current list. A .csv file goes through
        /// ETS3CSVImporter with the chosen options, a .xml file is refused, and any other extension
        /// goes through ETSImporter. A free structure is refused before any dialog opens.
        /// </summary>
        private void bbImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (_deviceList.AddressStructure != GroupAddressStructure.eFree)
                {
                    using (EIBImportOptions options = new EIBImportOptions())
                    {
                        // The options dialog comes first; cancelling it or the file dialog imports
                        // nothing.
                        if (options.ShowDialog() == DialogResult.OK)
                        {
                            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                            {
                                bool bImportNotConnectedObjects = options.ImportNotConnectedObjects;
                                bool bOverwriteManuallyChangedTypes = options.OverwriteManuallyChangedTypes;
                                this._Modified = true;

                                var ets3csv = new ETS3CSVImporter();
                                var xmlImp = new ETSImporter();

                                //Implizit werden auch die Gruppenadressen wieder auf die Tabelle übertragen, 
                                //da sich die GroupAddrNodes durch import erweitern.
                                _ProgressForm = new ETSImportProgress();
                                try
                                {
                                    // The progress form is sized to the number of chosen files.
                                    _ProgressForm.ShowProgress(openFileDialog1.FileNames.Length);
                                    this._CurrentFileNo = 0;
                                    //Alle Dateien muss vom selben Typ sein
                                    bool bSameType = true;
                                    foreach (string s in openFileDialog1.FileNames)
                                    {
                                        if (Path.GetExtension(s).ToUpper().Trim() != ".TXT")
                                        {
                                            bSameType = false;
                                        }
                                    }
                                    foreach (string fn in openFileDialog1.FileNames)
                                    {
                                        this._CurrentFileNo += 1;
                                        this._CurrentFile = fn;
                                        _ProgressForm.SetProgress(this._CurrentFileNo, fn, 0, 0, 0);
                                        // A .xml file throws, which stops the loop at that file.
                                        // Files before it are already imported, and the message
                                        // reaches the outer catch.
                                        if (Path.GetExtension(fn).ToUpper().Trim() == ".XML")
                                        {
                                            throw new Exception(MSG_XML_IMPORT_NOT_SUPPORTED);
                                        }
                                        else if (Path.GetExtension(fn).ToUpper().Trim() == ".CSV")
                                        {
                                            string[] errors = ets3csv.Import(_deviceList, fn, Progress, bImportNotConnectedObjects, bOverwriteManuallyChangedTypes);
                                            // Errors reported by an importer are listed in a
                                            // separate window, and the loop continues with the
                                            // next file.
                                            if (errors.Length > 0)
                                            {
                                                EIBDisplayImportErrors disperrs = new EIBDisplayImportErrors();
                                                disperrs.ShowErrors(fn, errors);
                                            }
                                        }
                                        else
                                        {
                                            string[] errors = xmlImp.Import(_deviceList, fn, Progress);
                                            if (errors.Length > 0)
                                            {
                                                EIBDisplayImportErrors disperrs = new EIBDisplayImportErrors();
                                                disperrs.ShowErrors(fn, errors);
                                            }
                                        }
                                    }
                                    // Once every file has gone through, the list is marked as
                                    // imported and the structure combo is locked.
                                    _deviceList.DPsImported = true;
                                    this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                                    _ProgressForm.Close();
                                    Application.DoEvents();
                                    // Rows are rebuilt only on this success path.
                                    this.UpdateListView();
                                }
                                finally
                                {
                                    _ProgressForm.Close();
                                    Application.DoEvents();
                                }
                            }
                        }
                    }
                }
                else
                {
                    MsgBoxes.Error(ComponentsEIBRes.MSG_INCORRECT_GA_STRUCTURE_COMBINATION);
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
            // Group-address node parents are set again after every outcome, including cancel and
            // error.
            deviceList.GroupAddrNodes.SetParents();
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The checkbox is forced checked in the constructor, so unused group-address nodes are
            // always pruned. Failures there are traced and do not stop the OK.
            if (chkClearGroupAddressList.Checked)
            {
                try
                {
                    this.ClearGroupNodes();
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            }
            // Setting DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.OK;
            // Gathers the window size, position and column widths, using the same key scheme that
            // GetSettingsFromXML reads.
            this.SaveSettingsToUserConfigFile();
        }
        /// <summary>
        /// Remove not used GroupAddressNodes.
        /// </summary>
        private void ClearGroupNodes()
        {
            // A node is kept when its FQName occurs as a substring of at least one device's GA
            // name, so "Light" survives if some device's name is "Light Kitchen". With no devices,
            // every node is removed.
            List<EIBGroupAddrNode> removeNodes = new List<EIBGroupAddrNode>();
            foreach (EIBGroupAddrNode g in deviceList.GroupAddrNodes)
            {
                bool found = false;
                foreach (EIBDevice v in deviceList.Values)
                {
                    string name = deviceList.GetGroupAddressName(v);
                    if (name.Contains(g.FQName))
                        found = true;
                }
                if (!found && !removeNodes.Contains(g))
                    removeNodes.Add(g);
            }
            // Nodes are removed after the scan, so the collection is not changed while it is being
            // enumerated.
            foreach (var rn in removeNodes)
            {
                deviceList.GroupAddrNodes.Remove(rn);
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Edits were already written into _deviceList, so cancelling does not undo them here;
            // the question only decides whether the form closes. If the user does not answer Yes,
            // the form stays open.
            if (this._Modified)
            {
                //Geändert.
                System.Windows.Forms.DialogResult dlgres = DataChanged.CheckYesNo(this);
                if (dlgres == DialogResult.Yes)
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            else
            {
                // Without changes, the form closes at once.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void treeList1_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Runs while a cell is still being edited. A new type value is applied to every selected
        /// device and locks it, then those rows and the whole list view are refreshed. Any cell
        /// change in progress marks the form as modified.
        /// </summary>
        private void treeList1_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            EIBDevice dev = (EIBDevice)e.Node.Tag;
            ArrayList lstNodes = new ArrayList();
            TreeList tv = (TreeList)sender;
            if (e.Column.AbsoluteIndex == ColEISType.AbsoluteIndex)
            {
                if (e.Value is not null)
                {
                    for (int i = 0; i < tv.Selection.Count; i++)
                    {
                        EIBDevice localdev = (EIBDevice)tv.Selection[i].Tag;
                        lstNodes.Add(tv.Selection[i]);
                        {
                            localdev.DatapointType = EISTypeConverter.StringToDatapointType((string)e.Value);
                            localdev.NondescriptType = false;
                            // A manual type choice always sets TypeLocked, which keeps it through
                            // later imports unless override mode is chosen.
                            localdev.TypeLocked = true;
                        }
                    }
                }
            }
            if (lstNodes.Count > 0)
            {
                tv.BeginUpdate();
                for (int i = 0; i < lstNodes.Count; i++)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode lnode = (DevExpress.XtraTreeList.Nodes.TreeListNode)lstNodes[i];
                    if (lnode.Tag is not null && lnode.Tag is EIBDevice) UpdateListViewItem(lnode.Tag as EIBDevice, lnode);
                }
                tv.EndUpdate();
                // A full UpdateListView follows the row refresh, so every row is redrawn from its
                // device.
                UpdateListView();
                tv.Invalidate(true);
                tv.Update();
            }
            this._Modified = true;
        }
        private void treelist1_MouseHover(object sender, EventArgs e)
        {
        }
        private void EIBConnectionMenu_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Sydefen.Definitions.HelpDef.ShowHelp(this, 543);
            // The request is marked handled after the help topic is shown.
            hlpevent.Handled = true;
        }

        private void treeList1_Click(object sender, EventArgs e)
        {
            // Hit-testing uses the position recorded by MouseMove, not the click arguments. For a
            // device with NondescriptType, a menu of candidate types for its size is built and
            // shown at that point, and the row is remembered for menuItem_Click.
            TreeList list = (TreeList)sender;
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = list.CalcHitInfo(this.m_LastMousePos);
            if (hitInfo is not null && hitInfo.Node is not null)
            {
                EIBDevice dev = (EIBDevice)hitInfo.Node.Tag;
                if (dev is not null)
                {
                    if (dev.NondescriptType == true)
                    {
                        MenuItem[] mims = CreateMenuItemsByEisType(dev.Type);
                        this.contextMenuTypes = new ContextMenu(mims);
                        this.m_CurrentMenuNode = hitInfo.Node;
                        this.contextMenuTypes.Show(this.treeList1, this.m_LastMousePos);
                    }
                }
            }
        }

        /// <summary>
        /// Locks the focused device's type as soon as the type editor's value starts to change,
        /// before the value is committed.
        /// </summary>
        private void rieEISType_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (this.treeList1.FocusedNode is not null)
            {
                EIBDevice dev = (EIBDevice)this.treeList1.FocusedNode.Tag;
                if (dev is not null)
                {
                    dev.TypeLocked = true;
                }
            }
        }
        /// <summary>
        /// Returns a fixed subset of EISTypeStrings for Byte1 to Byte4, with each entry wired to
        /// menuItem_Click; every other type gives null.
        /// </summary>
        private MenuItem[] CreateMenuItemsByEisType(EISType type)
        {
            MenuItem[] menuItems = null;
            switch (type)
            {
                case (EISType.Byte1):
                    {
                        menuItems = new MenuItem[2];
                        menuItems[0] = new MenuItem(EISTypeConverter.EISTypeStrings[4], new System.EventHandler(this.menuItem_Click));
                        menuItems[1] = new MenuItem(EISTypeConverter.EISTypeStrings[5], new System.EventHandler(this.menuItem_Click));
                    }
                    break;
                case (EISType.Byte2):
                    {
                        menuItems = new MenuItem[3];
                        menuItems[0] = new MenuItem(EISTypeConverter.EISTypeStrings[7], new System.EventHandler(this.menuItem_Click));
                        menuItems[1] = new MenuItem(EISTypeConverter.EISTypeStrings[8], new System.EventHandler(this.menuItem_Click));
                        menuItems[2] = new MenuItem(EISTypeConverter.EISTypeStrings[9], new System.EventHandler(this.menuItem_Click));
                    }
                    break;
                case (EISType.Byte3):
                    {
                        menuItems = new MenuItem[2];
                        menuItems[0] = new MenuItem(EISTypeConverter.EISTypeStrings[10], new System.EventHandler(this.menuItem_Click));
                        menuItems[1] = new MenuItem(EISTypeConverter.EISTypeStrings[11], new System.EventHandler(this.menuItem_Click));
                    }
                    break;
                case (EISType.Byte4):
                    {
                        menuItems = new MenuItem[3];
                        menuItems[0] = new MenuItem(EISTypeConverter.EISTypeStrings[12], new System.EventHandler(this.menuItem_Click));
                        menuItems[1] = new MenuItem(EISTypeConverter.EISTypeStrings[13], new System.EventHandler(this.menuItem_Click));
                        menuItems[2] = new MenuItem(EISTypeConverter.EISTypeStrings[14], new System.EventHandler(this.menuItem_Click));
                    }
                    break;
            }
            return menuItems;
        }
        /// <summary>
        /// Turns the clicked text back into a DatapointType with StringToDatapointType, so the menu
        /// text must be exactly an EISTypeStrings entry. Unlike the editor paths, this does not set
        /// TypeLocked.
        /// </summary>
        private void menuItem_Click(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            // m_CurrentMenuNode was set when the menu was opened.
            EIBDevice dev = (EIBDevice)this.m_CurrentMenuNode.Tag;
            if (mi is not null && dev is not null)
            {
                DatapointType eisType = EISTypeConverter.StringToDatapointType(mi.Text);
                this.treeList1.BeginUpdate();
                dev.DatapointType = eisType;
                dev.NondescriptType = false;
                this.m_CurrentMenuNode.StateImageIndex = 0;
                this.m_CurrentMenuNode.SetValue(ColImage.AbsoluteIndex, imageList1.Images[0]);
                this.treeList1.EndUpdate();
                // Rebuilds all rows so the new type and image appear.
                UpdateListView();
            }
        }

        private void EIBConnectionMenu_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void bbHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Sydefen.Definitions.HelpDef.ShowHelp(this, 543);
        }

        private void treeList1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stores the mouse position in tree client coordinates; the click handlers read it
            // later for hit-testing.
            this.m_LastMousePos = new Point(e.X, e.Y);
        }

        private void contextMenuTypes_Popup(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Behaves like treeList1_Click for clicks that land on the picture editor.
        /// </summary>
        private void repositoryItemPictureEdit1_Click(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.PictureEdit picedit = (PictureEdit)sender;
            DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList1.FocusedNode;
            TreeList list = this.treeList1;
            DevExpress.XtraTreeList.TreeListHitInfo hitInfo = list.CalcHitInfo(this.m_LastMousePos);
            if (hitInfo is not null && hitInfo.Node is not null)
            {
                EIBDevice dev = (EIBDevice)hitInfo.Node.Tag;
                if (dev is not null)
                {
                    if (dev.NondescriptType == true)
                    {
                        MenuItem[] mims = CreateMenuItemsByEisType(dev.Type);
                        this.contextMenuTypes = new ContextMenu(mims);
                        this.m_CurrentMenuNode = hitInfo.Node;
                        this.contextMenuTypes.Show(this.treeList1, this.m_LastMousePos);
                    }
                }
            }
        }
        /// <summary>
        /// The image column compares state image indices: 0 against 1 gives -1, so rows with a
        /// known type come first in ascending order. The name column uses _SorterCSWD when both
        /// values are present; otherwise the default result stands.
        /// </summary>
        private void treeList1_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            // The image column is recognised by its caption.
            if (e.Column.Caption == treeList1.Columns["ColImage"].Caption)
            {
                e.Result = e.Node1.StateImageIndex - e.Node2.StateImageIndex;
            }
            if (e.Column == ColName)
            {
                if (e.NodeValue1 is not null && e.NodeValue2 is not null)
                    e.Result = _SorterCSWD.Compare(e.NodeValue1.ToString(), e.NodeValue2.ToString());
            }
        }

        /// <summary>
        /// Widths are stored in column order under Name + "Col" + index, then packed together with
        /// location and size into a SettingsStruct.
        /// </summary>
        private void SaveSettingsToUserConfigFile()
        {
            int i = 0;
            System.Collections.SortedList sortedlistSettings = new SortedList();
            foreach (TreeListColumn column in treeList1.Columns)
            {
                sortedlistSettings.Add(this.Name + "Col" + i.ToString(), column.Width);
                i += 1;
            }
            SettingsStruct settings = new SettingsStruct(this.Name, this.Location, this.Size, sortedlistSettings);
        }

        /// <summary>
        /// A click on the image column header clears sorting on every other column and toggles the
        /// sort-key column: None or Descending becomes Ascending, and Ascending becomes Descending.
        /// Clicks elsewhere are ignored here.
        /// </summary>
        private void treeList1_MouseDown(object sender, MouseEventArgs e)
        {
            var info = treeList1.CalcHitInfo(e.Location);
            if (info.HitInfoType == HitInfoType.Column)
            {
                DevExpress.XtraTreeList.Columns.TreeListColumn col = info.Column;
                if (col.FieldName == "ColImage")
                {
                    var sc = treeList1.Columns["ColImageSortKey"];
                    foreach (TreeListColumn c in treeList1.Columns)
                    {
                        if (!c.FieldName.Equals("ColImageSortKey"))
                            c.SortOrder = SortOrder.None;
                    }
                    treeList1.BeginSort();
                    sc.SortOrder = (sc.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
                    treeList1.EndSort();
                    // Focus then moves to the image column.
                    treeList1.FocusedColumn = col;
                }
            }
        }

        private void repositoryItemTextEdit4_Validating(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// This button runs the same CSV pair import as bbETS3Import.
        /// </summary>
        private void bbETSExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ETS3Import();
        }
        /// <summary>
        /// A true three-level flag gives eThreeLevel, otherwise eTwoLevel; eFree is never returned.
        /// </summary>
        private ETSDef.GroupAddressStructure GetGAStructureForETS3(bool bThreeLevel)
        {
            if (bThreeLevel)
                return ETSDef.GroupAddressStructure.eThreeLevel;
            else
                return ETSDef.GroupAddressStructure.eTwoLevel;
        }
        /// <summary>
        /// Imports a pair of CSV files named by ETSUtils.EtsExportEx, which returns the file name
        /// and the three-level flag by ref. A free project structure is refused, and the import
        /// options are shown before anything is read.
        /// </summary>
        private void ETS3Import()
        {
            try
            {
                if (_deviceList.AddressStructure != GroupAddressStructure.eFree)
                {
                    string devexFn = null;
                    bool threeLvlGA = false;
                    if (ETSUtils.EtsExportEx(ref devexFn, ref threeLvlGA))
                    {
                        if (devexFn is not null)
                        {
                            if (devexFn != string.Empty)
                            {
                                ETSDef.GroupAddressStructure gasImportFile = this.GetGAStructureForETS3(threeLvlGA);
                                // On this path the project structure is not eFree and the file
                                // structure is two- or three-level, so this check passes.
                                if (this.IsCorrectGAStructureCombination(_deviceList.AddressStructure, gasImportFile))
                                {
                                    ArrayList files = new ArrayList();
                                    // The pair is the chosen file plus the same name with
                                    // ".devs.csv" replaced by ".grps.csv", for example
                                    // "house.devs.csv" and "house.grps.csv".
                                    files.Add(devexFn);
                                    files.Add(devexFn.Replace(".devs.csv", ".grps.csv"));
                                    using (EIBImportOptions options = new EIBImportOptions())
                                    {
                                        if (options.ShowDialog() == DialogResult.OK)
                                        {
                                            // The project takes the structure of the import file
                                            // once the user confirms the options.
                                            _deviceList.AddressStructure = gasImportFile;
                                            bool bImportNotConnectedObjects = options.ImportNotConnectedObjects;
                                            bool bOverwriteManuallyChangedTypes = options.OverwriteManuallyChangedTypes;
                                            this._Modified = true;

                                            var ets3csv = new ETS3CSVImporter();
                                            var xmlImp = new ETSImporter();

                                            //Implizit werden auch die Gruppenadressen wieder auf die Tabelle übertragen, 
                                            //da sich die GroupAddrNodes durch import erweitern.
                                            _ProgressForm = new ETSImportProgress();
                                            try
                                            {
                                                // The progress form is sized for two files.
                                                _ProgressForm.ShowProgress(2);
                                                this._CurrentFileNo = 0;
                                                foreach (string fn in files)
                                                {
                                                    this._CurrentFileNo += 1;
                                                    this._CurrentFile = fn;
                                                    _ProgressForm.SetProgress(this._CurrentFileNo, fn, 0, 0, 0);
                                                    if (Path.GetExtension(fn).ToUpper().Trim() == ".XML")
                                                    {
                                                        throw new Exception(MSG_XML_IMPORT_NOT_SUPPORTED);
                                                    }
                                                    else if (Path.GetExtension(fn).ToUpper().Trim() == ".CSV")
                                                    {
                                                        string[] errors = ets3csv.Import(_deviceList, fn, Progress, bImportNotConnectedObjects, bOverwriteManuallyChangedTypes);
                                                        if (errors.Length > 0)
                                                        {
                                                            EIBDisplayImportErrors disperrs = new EIBDisplayImportErrors();
                                                            disperrs.ShowErrors(fn, errors);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        string[] errors = xmlImp.Import(_deviceList, fn, Progress);
                                                        if (errors.Length > 0)
                                                        {
                                                            EIBDisplayImportErrors disperrs = new EIBDisplayImportErrors();
                                                            disperrs.ShowErrors(fn, errors);
                                                        }
                                                    }
                                                }
                                                _deviceList.DPsImported = true;
                                                this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                                                _ProgressForm.Close();
                                                Application.DoEvents();
                                            }
                                            finally
                                            {
                                                _ProgressForm.Close();
                                                Application.DoEvents();
                                                // Rows are rebuilt in the finally block, so they
                                                // refresh even after a failed file.
                                                this.UpdateListView();
                                            }
                                        }
                                    }
                                    // Runs after the options dialog, whatever its result.
                                    deviceList.GroupAddrNodes.SetParents();
                                }
                                else
                                {
                                    MsgBoxes.Error(ComponentsEIBRes.MSG_INCORRECT_GA_STRUCTURE_COMBINATION);
                                }
                            }
                            else
                            {
                                SimpleTrace.Warning("Exportfile is empty.");
                            }
                        }
                        else
                        {
                            SimpleTrace.Warning("Exportfile is null.");
                        }
                    }
                }
                else
                {
                    MsgBoxes.Error(ComponentsEIBRes.MSG_INCORRECT_GA_STRUCTURE_COMBINATION);
                }
            }
            catch (Exception ex)
            {
                // Errors, including the .xml refusal, are only traced.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void bbSecurityExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Writes the rows as semicolon-separated text with Encoding.Default. The header lists the
        /// visible columns from index 1 on, while each row writes ten fixed fields in a fixed
        /// order, so header and rows line up only when the visible columns match those fields and
        /// that order.
        /// </summary>
        private void bbExportImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = PROTOCOL_FILE_FILTER;
                    DialogResult dlgr = sfd.ShowDialog();
                    if (dlgr == DialogResult.OK)
                    {
                        using (StreamWriter sw = new StreamWriter(sfd.FileName, false, Encoding.Default))
                        {
                            StringBuilder buffer = new StringBuilder();
                            // Starting at 1 skips the sort-key column, and columns with
                            // VisibleIndex below 0 are left out.
                            for (int i = 1; i < this.treeList1.Columns.Count; i++)
                            {
                                TreeListColumn column = this.treeList1.Columns[i];
                                if (column != null && column.VisibleIndex >= 0)
                                {
                                    buffer.Append(column.Caption);
                                    if (i + 1 != this.treeList1.Columns.Count)
                                    {
                                        buffer.Append(";");
                                    }
                                }
                            }
                            sw.WriteLine(buffer);
                            // Rows are counted from 1, so a failed row can be identified in the
                            // file.
                            int lineCount = 0;
                            foreach (TreeListNode node in this.treeList1.Nodes)
                            {
                                lineCount += 1;
                                try
                                {
                                    StringBuilder sbLine = new StringBuilder();
                                    object obj;
                                    obj = node.GetValue(ColName.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColBuilding.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColObjectFunction.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColPhysAddr.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColGroupAddr.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColL.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColReadPriority.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColEISType.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColTypeLocked.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sbLine.Append(";");
                                    obj = node.GetValue(ColGAName.AbsoluteIndex);
                                    if (obj != null) sbLine.Append(Convert.ToString(obj));
                                    sw.WriteLine(sbLine);
                                }
                                catch (Exception line)
                                {
                                    // A row that throws is written as an error line, and the
                                    // export continues with the next row.
                                    sw.WriteLine("Error exporting line: " + lineCount.ToString() + " " + line.ToString());
                                    SimpleTrace.Error(line.ToString());
                                }
                            }
                        }
                        // Shown after the writer has been disposed.
                        MsgBoxes.Info(MSG_PROTOCOL_SUCCESSFULLY_WRITTEN, null);
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.ToString());
            }
        }

        private void bbETS3Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ETS3Import();
        }

        /// <summary>
        /// bbETS4Import and bbETS5Import are both wired to this handler, so both open the import
        /// form without a preset version.
        /// </summary>
        private void bbETS4Import_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ImportFromETS4(ETSVersion.Unkown);
        }

        /// <summary>
        /// Shows ETS4ImportForm, checks the chosen project's structure against the list, and runs
        /// ETS4Import into _deviceList. It then writes a log next to the project file, shows the
        /// result window on errors, and rebuilds the rows.
        /// </summary>
        private void ImportFromETS4(ETSVersion etsVersion = ETSVersion.Unkown)
        {
            try
            {
                using (ETS4ImportForm form = new ETS4ImportForm(etsVersion))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The form is hidden but stays alive until the using block ends, because
                        // its properties are read during the import.
                        form.Hide();

                        ETSImportProjectInfo selProjInfo = form.SelectedProjectInfo;

                        OperationResult result = null;
                        ETS4Import ets4i = new ETS4Import();
                        bool bAddressStructureMatchForImport = true;
                        // An empty list accepts any structure; otherwise the project's structure
                        // string is checked with IsCorrectGAStructureCombination.
                        if (_deviceList.Count > 0)
                        {
                            // GAStructureFromString converts the project's structure text into the
                            // enum.
                            GroupAddressStructure grpAdrStructureForImport = ETSDef.GAStructureFromString(selProjInfo.GroupAddressStructure);
                            bAddressStructureMatchForImport = IsCorrectGAStructureCombination(_deviceList.AddressStructure, grpAdrStructureForImport);
                        }

                        if (bAddressStructureMatchForImport)
                        {
                            try
                            {
                                this.progressPanel1.Visible = true;
                                // The physical-address collection is built before the import and
                                // cleared after the rows are rebuilt.
                                _deviceList.RegeneratePhysAddrCollection();
                                // Each progress step pumps messages so the window keeps
                                // repainting. Removing the handler with a new delegate works
                                // because delegates with the same target and method compare equal.
                                ets4i.OnProgressBarStep += new ETS4Import.ProgressBarDelegate(ets4i_OnProgressBarStep);
                                // ImportProject receives the form's options and writes straight
                                // into _deviceList; result is passed by ref and read afterwards.
                                ets4i.ImportProject(form.ProjectFile, selProjInfo, form.ImportNotConnectedObjects, form.OverwriteManualChangedEisTypes, _deviceList, ref result);
                                ets4i.OnProgressBarStep -= new ETS4Import.ProgressBarDelegate(ets4i_OnProgressBarStep);
                                _deviceList.DPsImported = true;
                                this.SelectAddressStructure(_deviceList.AddressStructure, _deviceList.DPsImported);
                            }
                            finally
                            {
                                this.progressPanel1.Visible = false;
                            }
                            try
                            {
                                // The log is named project file + "." + timestamp + ".log", with
                                // the timestamp in the CommonRes filename format. If writing it
                                // fails, the failure is traced and the import still stands.
                                string sAutoFn = form.ProjectFile + "." + DateTime.Now.ToString(CommonRes.FILENAME_DATETIME_FORMAT) + ".log";
                                OperationResultFileWriter.Write(sAutoFn, result);
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error(ex.ToString());
                            }
                            // The result window appears only when the import reported errors.
                            if (result.Errors > 0)
                            {
                                using (OperationResultForm resultForm = new OperationResultForm())
                                {
                                    resultForm.SetResult(result);
                                    resultForm.ShowDialog();
                                }
                            }
                            this.UpdateListView();
                            _deviceList.ClearPhysAddrCollection();
                        }
                        else
                        {
                            MsgBoxes.Error(ComponentsEIBRes.MSG_INCORRECT_GA_STRUCTURE_COMBINATION);
                        }
                    }
                }
                // Forces a garbage collection after the import form has been disposed.
                GC.Collect();
            }
            catch (Exception ex)
            {
                // Failures are only traced.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void ets4i_OnProgressBarStep()
        {
            // Application.DoEvents processes queued messages, so user input can reach other
            // handlers of this form while the import runs.
            Application.DoEvents();
        }
        /// <summary>
        /// Prueft die zugewiesenen Werte ob sie den aktuellen Import verwenden duerfen.
        /// </summary>
        /// <returns></returns>
        private bool IsCorrectGAStructureCombination(GroupAddressStructure gasProject, GroupAddressStructure gasImportFile)
        {
            // An unknown project structure accepts any file, a free project accepts only a free
            // file, and a two- or three-level project accepts any file that is not free, so a
            // two-level project accepts a three-level file.
            bool bStructResult = false;
            switch (gasProject)
            {
                case GroupAddressStructure.eUnknown:
                    {
                        bStructResult = true;
                    }
                    break;
                case GroupAddressStructure.eFree:
                    {
                        bStructResult = gasImportFile == GroupAddressStructure.eFree ? true : false;
                    }
                    break;
                default:
                    {
                        bStructResult = gasImportFile == GroupAddressStructure.eFree ? false : true;
                    }
                    break;
            }
            return bStructResult;
        }
        /// <summary>
        /// Rules for changing the structure in the combo: unknown accepts anything, free converts
        /// only to free, and two- or three-level can convert to any structure, including free.
        /// </summary>
        private bool IsCorrectGAStructureCombinationForConversion(ETSDef.GroupAddressStructure gasProject, ETSDef.GroupAddressStructure gasImportFile)
        {
            bool bStructResult = false;
            switch (gasProject)
            {
                case GroupAddressStructure.eUnknown:
                    {
                        bStructResult = true;
                    }
                    break;
                case GroupAddressStructure.eFree:
                    {
                        bStructResult = gasImportFile == GroupAddressStructure.eFree ? true : false;
                    }
                    break;
                default:
                    {
                        bStructResult = true;
                    }
                    break;
            }
            return bStructResult;
        }

        /// <summary>
        /// Acts only on user changes, when the flag is not raised, that really alter the value. It
        /// stores the new structure on the list and re-renders every row's addresses.
        /// </summary>
        private void barEditItem2_EditValueChanged(object sender, EventArgs e)
        {
            if (!_InitGAStructureCB && (_LastGAStructureValue != barEditItem2.EditValue.ToString()))
            {
                // The combo text is mapped back to an enum value with
                // GetGroupAddressStructureFromLocalizedString.
                ETSDef.GroupAddressStructure gas = GetGroupAddressStructureFromLocalizedString(barEditItem2.EditValue.ToString());
                _deviceList.AddressStructure = gas;
                this.ChangeDeviceAddressEntriesInTreeAndDeviceList(gas);
            }
        }

        /// <summary>
        /// Clears the list's group-address nodes, then for each row re-renders its address text in
        /// the new structure and parses it back into the device through GroupAddressChanged. That
        /// call reads the combo value, which already holds the new structure.
        /// </summary>
        private void ChangeDeviceAddressEntriesInTreeAndDeviceList(ETSDef.GroupAddressStructure gas)
        {
            _deviceList.GroupAddrNodes.Clear();
            treeList1.BeginUnboundLoad();
            foreach (TreeListNode node in treeList1.Nodes)
            {
                try
                {
                    object o = node.GetValue(ColGroupAddr.AbsoluteIndex);
                    if (o is not null)
                    {
                        StringBuilder sb = new StringBuilder();
                        string sAdr = Convert.ToString(o);
                        var adrs = sAdr.Split(ListDividerChar);
                        foreach (var a in adrs)
                        {
                            var ga = GAUtils.StringToGroupAddr(a);
                            // Pieces that do not parse are dropped from the rewritten text.
                            if (ga is not null)
                            {
                                var sGa = GAUtils.GroupAddressToString(ga, gas);
                                sb.Append(sGa);
                                sb.Append(" ");
                            }
                        }
                        // The rebuilt text is written into the cell before it is parsed, so cell
                        // and device end up with the same addresses.
                        node.SetValue(ColGroupAddr.AbsoluteIndex, sb.ToString().TrimEnd());
                        // Prüfe wieder NodeGA und die entsprechenden Slot Verweise.
                        EIBDevice dev = (EIBDevice)node.Tag;
                        if (dev is not null)
                        {
                            this.GroupAddressChanged(dev, sb.ToString().TrimEnd());
                        }
                        else
                        {
                            SimpleTrace.Warning("Device is null");
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failing row is traced, and the loop continues with the next row.
                    SimpleTrace.Warning(ex.ToString());
                }

            }
            treeList1.EndUnboundLoad();
        }

        /// <summary>
        /// Any text other than the free and two-level strings maps to eThreeLevel.
        /// </summary>
        private ETSDef.GroupAddressStructure GetGroupAddressStructureFromLocalizedString(string sValue)
        {
            if (sValue == ComponentsEIBRes.GA_STRUCTURE_FREE)
                return ETSDef.GroupAddressStructure.eFree;
            else if (sValue == ComponentsEIBRes.GA_STRUCTURE_TWOLEVEL)
                return ETSDef.GroupAddressStructure.eTwoLevel;
            else
                return ETSDef.GroupAddressStructure.eThreeLevel;
        }
        /// <summary>
        /// True while code fills or sets the structure combo, so both combo handlers leave that
        /// change alone.
        /// </summary>
        private bool _InitGAStructureCB = false;
        private void repositoryItemComboBox2_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // The old value is recorded before the flag check, so EditValueChanged can compare
            // even after programmatic changes.
            this._LastGAStructureValue = e.OldValue.ToString();
            if (!_InitGAStructureCB)
            {
                // After an import, any user change is cancelled without a message. With an empty
                // list every change is allowed; otherwise
                // IsCorrectGAStructureCombinationForConversion decides, and a refusal shows an
                // error.
                if (!_deviceList.DPsImported)
                {
                    if (_deviceList.Count > 0)
                    {
                        string newValue = e.NewValue.ToString();
                        ETSDef.GroupAddressStructure gas = GetGroupAddressStructureFromLocalizedString(newValue);
                        if (this.IsCorrectGAStructureCombinationForConversion(_deviceList.AddressStructure, gas))
                        {
                            e.Cancel = false;
                        }
                        else
                        {
                            e.Cancel = true;
                            MsgBoxes.Error(ComponentsEIBRes.MSG_INCOMPATIBLE_GA_STRUCTURE_COMBINATION);
                        }
                    }
                    else
                    {
                        e.Cancel = false;
                    }
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Exports the tree as shown to an xlsx file; failures are traced and shown.
        /// </summary>
        private void bbiExportToExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = Sydefen.Resources.FileFilter.EXPORT_FROM_DEV_EXPRESS_CONTROL;
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        treeList1.ExportToXlsx(sfd.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.ToString());
            }
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                ExportII();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Writes a header line "ga", then one line per group address of every in-use device, in
        /// the list's structure. A device with "1/2/3 1/2/4" adds two lines, and an address shared
        /// by several devices appears once per device.
        /// </summary>
        private void ExportII()
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string fileContent = $"ga{Environment.NewLine}";
                    foreach (EIBDevice dev in _deviceList.Values)
                    {
                        if (dev.GetInUse())
                        {
                            string sAddrStruc = dev.GroupAddr.GetGroupAddressesAsString(this._deviceList.AddressStructure);
                            var strAddr = sAddrStruc.Split(' ');
                            var oneLine = string.Empty;
                            foreach (var g in strAddr)
                            {
                                oneLine = $"{g}{Environment.NewLine}";
                                fileContent += oneLine;
                            }
                        }
                    }
                    // Encoding.Unicode writes the file as UTF-16 text.
                    File.WriteAllText(sfd.FileName, fileContent, Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Tab-separated device export. The header is written with ";" and every ";" is then
        /// replaced by a tab. Each in-use device adds a line that begins with a newline and ends
        /// with a tab.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string sep = "\t";
                string fileContent = "Name/Phys. Address;Object Name;Function;Group addr.;R;Read priority;Data point type;Type locked;GA Name".Replace(";", sep);

                foreach (EIBDevice dev in this._deviceList.Values)
                {
                    if (dev.GetInUse())
                    {
                        string pa = dev.PhysAddr.AsString;
                        string building = dev.Building;
                        string function = dev.ObjectFunction;
                        string devName = dev.Name;
                        string ga = dev.GroupAddr.GetGroupAddressesAsString(this._deviceList.AddressStructure);
                        string typelocked = dev.TypeLocked.ToString();
                        string obt = dev.DatapointType.ToString();
                        bool readable = dev.Readable;
                        string readprio = dev.ReadPriority.ToString();
                        string lineContent = $"{Environment.NewLine}{pa}{sep}{building}{sep}{function}{sep}{ga}{sep}{readable}{sep}{readprio}{sep}{obt}{sep}{typelocked}{sep}{this._deviceList.GetGroupAddressName(dev)}{sep}";
                        fileContent += lineContent;
                    }
                }
                try
                {
                    // Write failures are shown and traced.
                    File.WriteAllText(sfd.FileName, fileContent, Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("CYTEZA Channel Editor: Error exporting channels." + ex.ToString());
                }
            }
        }

        private void EIBConnectionMenu_Load(object sender, EventArgs e)
        {
            // Focuses the first row once the form has loaded.
            this.treeList1.MoveFirst();
        }

        /// <summary>
        /// Opens the same import form with ETSVersion.ETS6 preset.
        /// </summary>
        private void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ImportFromETS4(ETSVersion.ETS6);
        }

        /// <summary>
        /// Exports the tree as text to a file chosen with the CSV filter; failures are traced and
        /// shown.
        /// </summary>
        private void barButtonItem6_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = Sydefen.Resources.FileFilter.CSV_FILE_FILTER;
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        treeList1.ExportToText(sfd.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.ToString());
            }
        }
    }
}
