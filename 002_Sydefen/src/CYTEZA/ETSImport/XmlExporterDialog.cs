/*
 * Lets the user open an ETS database file through a DomHost, pick one of its projects and choose
 * an export file, and contains writers that render a project as tab-separated text or as XML. The
 * open _host is the shared state: OpenDatabase creates it and fills the project list, and
 * CloseDatabase or closing the form releases it; IsOpen simply tests it for null, and that result
 * enables or disables the project list and export button. Group addresses are 16-bit values split
 * into main/middle/sub numbers, and _use3LevelExport chooses between three-level and two-level
 * text. A transfer file in the temp folder carries settings in on load and results out on close.
 */
using System;
using EIBA.Interop.EtecDOM;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.IO;
using CYTEZA.EtecDomHost;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.ETS3Importer.Application;

namespace Sydefen.CYTEZA.ETSImport {
  public partial class XmlExporterDialog : DevExpress.XtraEditors.XtraForm {
    /// <summary>
    /// Column separator for the text export; every field, including the last on a line, is followed
    /// by one.
    /// </summary>
    const string TAB = "\t";
    private DevExpress.XtraEditors.GroupControl groupBox1;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private DevExpress.XtraEditors.SimpleButton btnOpenFileBrowser;
    private System.Windows.Forms.TextBox databaseFilename;
    private DevExpress.XtraEditors.GroupControl groupBox2;
    private DevExpress.XtraEditors.SimpleButton btnExport;
    private ComboBox cbProjects;
    private DevExpress.XtraEditors.GroupControl groupBox3;
    private TextBox exportFilename;
    private DevExpress.XtraEditors.SimpleButton btnExportFileBrowser;
    private SaveFileDialog saveFileDialog1;
    private DevExpress.XtraEditors.GroupControl gbExport;
    private DevExpress.XtraEditors.GroupControl gbCommands;
    private DevExpress.XtraEditors.SimpleButton btnClose;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.PictureBox pictureBox4;
    private DevExpress.XtraEditors.SimpleButton btnHelp;
    private DevExpress.XtraEditors.PanelControl panel1;
    private DevExpress.XtraEditors.PanelControl panel2;
    private DevExpress.XtraEditors.PanelControl panel3;
    private DevExpress.XtraEditors.PanelControl panel4;
    private System.ComponentModel.Container components = null;
    private RadioButton radioButtonLevel2;
    private RadioButton radioButtonLevel3;
    /// <summary>
    /// Stored through the write-only CloseAfterExport property, which Form1_Load sets from the
    /// transfer file.
    /// </summary>
    private bool _CloseAfterExport = false;
    /// <summary>
    /// Only when true does Form1_Close write the export results to the transfer file.
    /// </summary>
    private bool _Exported = false;
    /// <summary>
    /// Used as the open dialog's starting folder; Form1_Load may overwrite it from the transfer
    /// file.
    /// </summary>
    public string EtsDatabasePath;

    public XmlExporterDialog() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Clears whatever text the designer resources put in, so the dialog starts with no database,
      // no export file and no projects.
      databaseFilename.Text = string.Empty;
      exportFilename.Text   = string.Empty;
      cbProjects.Items.Clear();
    }

    /// <summary>
    /// Write-only; nothing shown reads the value back except through _CloseAfterExport.
    /// </summary>
    public bool CloseAfterExport {
      set {
        this._CloseAfterExport = value;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      btnHelp = new DevExpress.XtraEditors.SimpleButton();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XmlExporterDialog));
      this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
      this.btnOpenFileBrowser = new DevExpress.XtraEditors.SimpleButton();
      this.databaseFilename = new System.Windows.Forms.TextBox();
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
      this.cbProjects = new System.Windows.Forms.ComboBox();
      this.btnExport = new DevExpress.XtraEditors.SimpleButton();
      this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
      this.exportFilename = new System.Windows.Forms.TextBox();
      this.btnExportFileBrowser = new DevExpress.XtraEditors.SimpleButton();
      this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
      this.gbExport = new DevExpress.XtraEditors.GroupControl();
      this.gbCommands = new DevExpress.XtraEditors.GroupControl();
      this.btnClose = new DevExpress.XtraEditors.SimpleButton();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.pictureBox4 = new System.Windows.Forms.PictureBox();
      this.radioButtonLevel3 = new System.Windows.Forms.RadioButton();
      this.radioButtonLevel2 = new System.Windows.Forms.RadioButton();
      this.panel1 = new DevExpress.XtraEditors.PanelControl();
      this.panel2 = new DevExpress.XtraEditors.PanelControl();
      this.panel3 = new DevExpress.XtraEditors.PanelControl();
      this.panel4 = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
      this.groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gbExport)).BeginInit();
      this.gbExport.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gbCommands)).BeginInit();
      this.gbCommands.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panel3)).BeginInit();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panel4)).BeginInit();
      this.panel4.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnOpenFileBrowser);
      this.groupBox1.Controls.Add(this.databaseFilename);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      // 
      // btnOpenFileBrowser
      // 
      resources.ApplyResources(this.btnOpenFileBrowser, "btnOpenFileBrowser");
      this.btnOpenFileBrowser.Name = "btnOpenFileBrowser";
      this.btnOpenFileBrowser.Click += new System.EventHandler(this.btnOpenFileBrowser_Click);
      // 
      // databaseFilename
      // 
      resources.ApplyResources(this.databaseFilename, "databaseFilename");
      this.databaseFilename.Name = "databaseFilename";
      this.databaseFilename.ReadOnly = true;
      // 
      // openFileDialog1
      // 
      resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.cbProjects);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      // 
      // cbProjects
      // 
      this.cbProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbProjects, "cbProjects");
      this.cbProjects.Name = "cbProjects";
      this.cbProjects.SelectedIndexChanged += new System.EventHandler(this.cbProjects_SelectedIndexChanged);
      // 
      // btnExport
      // 
      resources.ApplyResources(this.btnExport, "btnExport");
      this.btnExport.Name = "btnExport";
      this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.radioButtonLevel3);
      this.groupBox3.Controls.Add(this.radioButtonLevel2);
      this.groupBox3.Controls.Add(this.exportFilename);
      this.groupBox3.Controls.Add(this.btnExportFileBrowser);
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      // 
      // exportFilename
      // 
      resources.ApplyResources(this.exportFilename, "exportFilename");
      this.exportFilename.Name = "exportFilename";
      this.exportFilename.ReadOnly = true;
      // 
      // btnExportFileBrowser
      // 
      resources.ApplyResources(this.btnExportFileBrowser, "btnExportFileBrowser");
      this.btnExportFileBrowser.Name = "btnExportFileBrowser";
      this.btnExportFileBrowser.Click += new System.EventHandler(this.btnExportFileBrowser_Click);
      // 
      // gbExport
      // 
      this.gbExport.Controls.Add(this.btnExport);
      resources.ApplyResources(this.gbExport, "gbExport");
      this.gbExport.Name = "gbExport";
      // 
      // gbCommands
      // 
      this.gbCommands.Controls.Add(this.btnHelp);
      this.gbCommands.Controls.Add(this.btnClose);
      resources.ApplyResources(this.gbCommands, "gbCommands");
      this.gbCommands.Name = "gbCommands";
      this.gbCommands.Enter += new System.EventHandler(this.gbCommands_Enter);
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.Name = "btnClose";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // pictureBox2
      // 
      resources.ApplyResources(this.pictureBox2, "pictureBox2");
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.TabStop = false;
      // 
      // pictureBox3
      // 
      resources.ApplyResources(this.pictureBox3, "pictureBox3");
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.TabStop = false;
      // 
      // pictureBox4
      // 
      resources.ApplyResources(this.pictureBox4, "pictureBox4");
      this.pictureBox4.Name = "pictureBox4";
      this.pictureBox4.TabStop = false;
      // 
      // radioButtonLevel3
      // 
      this.radioButtonLevel3.Checked = true;
      resources.ApplyResources(this.radioButtonLevel3, "radioButtonLevel3");
      this.radioButtonLevel3.Name = "radioButtonLevel3";
      this.radioButtonLevel3.TabStop = true;
      // 
      // radioButtonLevel2
      // 
      resources.ApplyResources(this.radioButtonLevel2, "radioButtonLevel2");
      this.radioButtonLevel2.Name = "radioButtonLevel2";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.pictureBox3);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.pictureBox4);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.pictureBox2);
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.pictureBox1);
      resources.ApplyResources(this.panel4, "panel4");
      this.panel4.Name = "panel4";
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // XmlExporterDialog
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.panel4);
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.gbCommands);
      this.Controls.Add(this.gbExport);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "XmlExporterDialog";
      this.Closed += new System.EventHandler(this.Form1_Close);
      this.Load += new System.EventHandler(this.Form1_Load);
      ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
      this.groupBox2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gbExport)).EndInit();
      this.gbExport.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gbCommands)).EndInit();
      this.gbCommands.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panel3)).EndInit();
      this.panel3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panel4)).EndInit();
      this.panel4.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    static string _eagleUserName = "Manufacturer";
    /// <summary>
    /// These credentials and the feature prefix below are passed unchanged to DomHost.Startup and
    /// DomHost.OpenDatabase.
    /// </summary>
    static string _eaglePwd = "<ETS_LICENSE_KEY>";
    static string _appBaseFeatureName = "EtsNg_";

    static bool _useXML = false;

    /// <summary>
    /// Folder of the chosen database with its trailing backslash, or empty;
    /// cbProjects_SelectedIndexChanged prefixes it to the suggested export name.
    /// </summary>
    private string DatabaseFilename = String.Empty;

    private DomHost _host = null;

    /// <summary>
    /// True gives "main/middle/sub" addresses in the text export, false gives "main/sub"; the XML
    /// export always uses three levels.
    /// </summary>
    bool _use3LevelExport = true;

    /// <summary>
    /// Indexed by CommunicationObjectLength: 0 gives "1 bit", 7 gives "1 Byte", 15 gives "4-14
    /// Byte"; any value outside 0 to 15 is written as "-".
    /// </summary>
    private static readonly string[] rgObjectLenTexts =
    {  "1 bit", "2 bit", "3 bit", "4 bit", "5 bit", "6 bit", "7 bit",
         "1 Byte", "2 Byte", "3 Byte", "4 Byte", "6 Byte", "8 Byte",
         "10 Byte", "14 Byte", "4-14 Byte"
    };
    
    private void btnOpenFileBrowser_Click(object sender, System.EventArgs e)
    {
      try
      {
        // The old database is closed before the dialog opens, so it stays closed even if the user
        // then cancels.
        if (this.IsOpen() == true)
        {
          // Close old database...
          this.CloseDatabase();
        }
        this.openFileDialog1.InitialDirectory = EtsDatabasePath;
        this.openFileDialog1.Filter = "db files (*.db)|*.db|All files (*.*)|*.*";
        this.openFileDialog1.ShowDialog();
        this.databaseFilename.Text = this.openFileDialog1.FileName;
        if (this.databaseFilename.Text != null &&
            this.databaseFilename.Text != string.Empty)
        {
          // Example: "C:\db\proj.db" has its last backslash at 5, so lastIndex is 6, length 13
          // exceeds it, and DatabaseFilename becomes "C:\db\". With no backslash lastIndex is 0
          // and the folder is empty.
          int lastIndex = this.databaseFilename.Text.LastIndexOf(@"\") + 1;
          int sl = this.databaseFilename.Text.Length;
          if (this.databaseFilename.Text.Length > lastIndex)
          {
            this.DatabaseFilename = this.databaseFilename.Text.Substring(0, lastIndex);
          } else
          {
            this.DatabaseFilename = String.Empty;
          }
        }
        // Does nothing when the chosen name is empty, so the controls keep the disabled state
        // CloseDatabase left.
        this.OpenDatabase();
      } catch (Exception ex)
      {
        SimpleTrace.Error(CommonRes.ERR_MSG_OPEN_DATABASE + ex.ToString());
        Utils.MsgBoxes.Error(CommonRes.ERR_MSG_OPEN_DATABASE + ex.ToString());
      }
    }

    /// <summary>
    /// Requires that no host is open, because it overwrites _host with a new one.
    /// </summary>
    private void OpenDatabase() {
      if (this.databaseFilename.Text != null &&
          this.databaseFilename.Text != string.Empty)
      {
        try {
          // Startup must precede OpenDatabase on the new host.
          _host = new DomHost(true);
          _host.Startup(_appBaseFeatureName);
          _host.OpenDatabase(this.databaseFilename.Text, _eagleUserName, _eaglePwd);
          // Fill Combobox:
          this.cbProjects.Items.Clear();
          IDomRoot root = _host.DomRoot;
          IProjects projects = root.Projects;
          foreach(IProject p in projects) {
            this.cbProjects.Items.Add(p.Name);
          }
          if (this.cbProjects.Items.Count > 0) {
            // Selecting the first project raises cbProjects_SelectedIndexChanged, which fills in a
            // default export file name.
            this.cbProjects.SelectedIndex = 0;
          }

        } catch (Exception ex)
        {
          SimpleTrace.Error(CommonRes.ERR_MSG_OPEN_DATABASE + ex.ToString());
          Utils.MsgBoxes.Error(CommonRes.ERR_MSG_OPEN_DATABASE + ex.Message);
          // On any failure the half-opened host is released and nulled, so IsOpen returns false
          // and the two lines below disable the project list and export button.
          if (_host != null) {
            _host.CloseDatabase();
            _host.Dispose();
            _host = null;
          }
        } 

        this.cbProjects.Enabled = this.IsOpen();
        this.btnExport.Enabled = this.IsOpen();
      }
    }

    /// <summary>
    /// Precondition: _host must not be null, so callers check IsOpen first; afterwards the project
    /// list and export button are disabled.
    /// </summary>
    private void CloseDatabase() {
      _host.CloseDatabase();
      _host.Dispose();
      _host = null;
      this.cbProjects.Enabled = this.IsOpen();
      this.btnExport.Enabled = this.IsOpen();
    }

    private bool IsOpen() {
      return (_host != null);
    }

    /// <summary>
    /// Return the Export filename
    /// </summary>
    public string GetExportFileName() {
      return this.exportFilename.Text;
    }
    /// <summary>
    /// Return whether the three-level group address structure is selected
    /// </summary>
    public bool GetThreeLevelGAStructure() {
      return this.radioButtonLevel3.Checked;
    }

    // EXPORT STREAM FORMAT
    private void ExportProjectToStream(IProject prj, StreamWriter writer) {
      // Header row with German column titles; its fourteen columns match the fields
      // ExportDeviceToStream and ExportCommunicationObjectToStream write per object, including
      // five separate flag columns.
      writer.WriteLine(
                                "Übergeordnet" + 
                        TAB + "Nummer" +
                        TAB + "Name" +
                        TAB + "Funktion" +
                        TAB + "Beschreibung" +
                        TAB + "Gruppenadressen" +
                        TAB + "Länge" +
                        TAB + "K" +
                        TAB + "L" +
                        TAB + "S" +
                        TAB + "Ü" +
                        TAB + "A" +
                        TAB + "Datentyp" +
                        TAB + "Priorität" +
                        TAB );

      foreach (IDevice dev in prj.Devices) {
        this.ExportDeviceToStream(dev, writer);
      }
    }
    
    /// <summary>
    /// Writes a two-column quoted header, then one line per main group, middle group and group
    /// address, walking the hierarchy depth first.
    /// </summary>
    private void ExportGroupsToStream(IProject prj, StreamWriter writer) {
      writer.WriteLine("\"" + 
                            "Group name" + "\"" +
                TAB + "\"" + 
                            "Address" + 
                "\"");

      foreach (IMainGroup main in prj.MainGroups) {
        this.ExportMainGroupToStream(main, writer);
      }
    }
    
    private void ExportMainGroupToStream(IMainGroup main, StreamWriter writer) {
      int mainaddress = (int)main.GroupAddress;
      // Main group 1 (address 0x0800) is written as "1/-/-" in three-level mode or "1/-" in
      // two-level mode.
      writer.WriteLine(main.Name + TAB +
                       (mainaddress >> 11).ToString() + (_use3LevelExport ? (@"/-/-"): @"/-"));
      foreach (IMiddleGroup middle in main.MiddleGroups) {
        this.ExportMiddleGroupToStream(middle, writer);
      }
    }
    
    private void ExportMiddleGroupToStream(IMiddleGroup middle, StreamWriter writer) {
      int middleaddress = (int)middle.GroupAddress;
      // Middle groups have no line of their own in two-level mode; their addresses follow the main
      // group directly.
      if (_use3LevelExport) {
        writer.WriteLine(middle.Name + TAB +
                         (middleaddress >> 11).ToString() + @"/" +
                         ((middleaddress >> 8) & 0x07).ToString() + @"/-");
      }
      foreach (IGroupAddress grp in middle.GroupAddresses) {
        this.ExportSubGroupToStream(grp, writer);
      }
    }

    private void ExportSubGroupToStream(IGroupAddress grp, StreamWriter writer) {
      int address = (int)grp.GroupAddress;
      if (_use3LevelExport) {
        // Example: address 0x0A05 (2565) gives 2565>>11 = 1, (2565>>8)&7 = 2 and 2565&0xFF = 5, so
        // "1/2/5".
        writer.WriteLine(grp.Name +
                         TAB +
                         (address >> 11).ToString() + "/" +
                         ((address >> 8) & 0x07).ToString() + "/" +
                         (address & 0xFF).ToString() );
      } else {
        // The same 0x0A05 in two-level form keeps the low 11 bits together: 2565 & 0x7FF = 517, so
        // "1/517".
        writer.WriteLine(grp.Name +
                         TAB +
                         (address >> 11).ToString() + "/" +
                         (address & 0x07FF).ToString() );
      }
    }

    private void ExportDeviceToStream(IDevice dev, StreamWriter writer) {
      // Write, not WriteLine: the first communication object continues this line, and each later
      // one starts a new line with an empty first column.
      writer.Write(dev.IndividualAddressText + " " + dev.Name);
      if( dev.VisibleDeviceCommunicationObjects.Count > 0 ) {
        foreach( IDeviceCommunicationObject co in dev.VisibleDeviceCommunicationObjects ) {
          this.ExportCommunicationObjectToStream(co, writer);
        }
      } else {
        // A device with no visible objects still ends its line, so the next device begins on a
        // fresh row.
        writer.WriteLine("");
      }
    }


    private void ExportCommunicationObjectToStream(IDeviceCommunicationObject co, StreamWriter writer) {
      writer.Write(TAB + 
                          co.CommunicationObjectNumber.ToString() + TAB);
      writer.Write(co.CommunicationObjectName + TAB);
      if (co.CommunicationObjectFunction != null) {
        writer.Write(co.CommunicationObjectFunction.ToString());
      }
      writer.Write(TAB);
      writer.Write(co.Description + TAB);

      bool firstGA = true;
      // -1 means no sending association was seen; if several associations send, the last one read
      // is kept.
      int senderGA = -1;

      ArrayList grpaList = new ArrayList();
  
      // Iterate group addresses in ascending order
      foreach (IAssociation assoc in co.Associations) {
      
        int iGroupAddr = (int) assoc.GroupAddress.GroupAddress;
        if (assoc.Send == true) {
          senderGA = iGroupAddr;
        } else {
          grpaList.Add(iGroupAddr);
        }
      }
      // Listening addresses are sorted as integers, which orders them by main, middle and sub
      // number.
      grpaList.Sort();

      // The sending address is written first, ahead of the sorted list; firstGA then makes every
      // later address begin with ", ".
      if (senderGA != -1) {
        firstGA = false;
        if (_use3LevelExport)
          writer.Write((senderGA >> 11).ToString() + "/" +
                       ((senderGA >> 8) & 0x07).ToString() + "/" +
                       (senderGA & 0xFF).ToString());
        else
          writer.Write((senderGA >> 11).ToString() + "/" +
                       (senderGA & 0x07FF).ToString());

      }
      foreach (int ga in grpaList) {
        if (firstGA == false) {
          writer.Write(", ") ;
        }
        if (_use3LevelExport)
          writer.Write((ga >> 11).ToString() + "/" +
                        ((ga >> 8) & 0x07).ToString() + "/" +
                         (ga & 0xFF).ToString());
        else
          writer.Write((ga >> 11).ToString() + "/" +
                        (ga & 0x07FF).ToString());
        firstGA = false;
      }
      writer.Write(TAB);

      if (co.CommunicationObjectLength >= 0 &&
          co.CommunicationObjectLength < rgObjectLenTexts.Length) {
        writer.Write(rgObjectLenTexts[co.CommunicationObjectLength] + TAB);
      } else {
        writer.Write("-" + TAB);
      }

      string coflags = "";
      // Each flag fills one tab-terminated column: with only communication enabled the result is
      // "K\t-\t-\t-\t-\t".
      this.AddFlagForStream(ref coflags, "K",
        co.CommunicationEnabled);
      this.AddFlagForStream(ref coflags, "L",
        co.ReadEnabled);
      this.AddFlagForStream(ref coflags, "S",
        co.WriteEnabled);
      this.AddFlagForStream(ref coflags, "Ü",
        co.TransmissionEnabled);
      this.AddFlagForStream(ref coflags, "A",
        co.UpdateEnabled);
      writer.Write(coflags);

      // Parse Datatype subtype
      IEibDataType dt = co.EibDataType;
      IEibDataSubtype st = co.EibDataSubtype;
      string dttext = "";
      // Datatype text is the type key, a dot and the subtype key, or "*" when the subtype is
      // missing; with no type the column stays empty.
      if (dt != null) {
        dttext = dt._Key + ".";
        if (st != null) {
          dttext += st._Key;
        } else {
          dttext += "*";
        }
      }
      writer.Write(dttext + TAB);

      // Priority
      string priority;
      // Maps the enum to German labels: etMiddle becomes "Hoch", etHigh becomes "Alarm", and any
      // value not listed falls to "Niedrig".
      switch(co.TransmissionPriority) {
        case EtecTransmissionPriority.etSystem: priority = "System"; break;
        case EtecTransmissionPriority.etMiddle: priority = "Hoch"; break;
        case EtecTransmissionPriority.etHigh: priority ="Alarm"; break;
        default: priority = "Niedrig"; break;
      }
      writer.WriteLine(priority + TAB);
    }

    private void AddFlagForStream(ref string coflags, string s,
                           bool enabled) {
      if (enabled == true) {
        coflags += s;
      } else {
        coflags = coflags + "-";
      }
      coflags = coflags + TAB;
    }

    // END:  EXPORT STREAM FORMAT

    // EXPORT XML FORMAT
    private void ExportProjectToXml(IProject prj, XmlTextWriter writer) {
      // Produces a single project element holding a devices element and a group-addresses element;
      // each start call is paired with an end call in the same order.
      writer.WriteStartDocument();

      //
      // <Project>
      // 
      writer.WriteStartElement("project");
      writer.WriteAttributeString("name", prj.Name);

      // 
      // <Devices>
      //
      writer.WriteStartElement("devices");
      
      foreach (IDevice dev in prj.Devices) {
        this.ExportDeviceToXml(dev, writer);
      }
      
      // 
      // </Devices>
      // 
      writer.WriteEndElement();

      // 
      // <GroupAddresses>
      // 
      writer.WriteStartElement("group-addresses");

      // Uses the project's flat GroupAddresses collection rather than walking main and middle
      // groups.
      foreach (IGroupAddress grp in prj.GroupAddresses) {
        this.ExportGroupToXml(grp, writer);
      }
      
      // 
      // </GroupAddresses>
      // 
      writer.WriteEndElement();

      // 
      // </Project>
      // 
      writer.WriteEndElement();

      writer.WriteEndDocument();
    }
    
    private void ExportGroupToXml(IGroupAddress grp, XmlTextWriter writer) {
      // 
      // <GroupAddress>
      // 
      writer.WriteStartElement("group-address");

      int address = (int) grp.GroupAddress;
      // Always three-level, ignoring _use3LevelExport; 0x0A05 becomes "1/2/5".
      writer.WriteAttributeString("address",
        (address >> 11).ToString() + "/" +
        ((address >> 8) & 0x07).ToString() + "/" +
        (address & 0xFF).ToString() );
      writer.WriteAttributeString("name", grp.Name);
      
      // 
      // </GroupAddress>
      // 
      writer.WriteEndElement();
    }

    private void ExportDeviceToXml(IDevice dev, XmlTextWriter writer) {
      // 
      // <device>
      // 
      writer.WriteStartElement("device");
      writer.WriteAttributeString("name", dev.Name);
      writer.WriteAttributeString("address", dev.IndividualAddressText);

      foreach (IDeviceCommunicationObject co in dev.VisibleDeviceCommunicationObjects) {
        this.ExportCommunicationObjectToXml(co, writer);
      }

      // 
      // </device>
      // 
      writer.WriteEndElement();
    }


    private void ExportCommunicationObjectToXml(IDeviceCommunicationObject co, XmlTextWriter writer) {
      // 
      // <CommunicationObject>
      // 
      writer.WriteStartElement("communication-object");
      writer.WriteAttributeString("name", co.CommunicationObjectName);
      writer.WriteAttributeString("number", co.CommunicationObjectNumber.ToString());
      writer.WriteAttributeString("function", co.CommunicationObjectFunction == null ? string.Empty : co.CommunicationObjectFunction.ToString());
      writer.WriteAttributeString("description", co.Description);
      // Unlike the text export, length is written as the raw number and priority below as the enum
      // name.
      writer.WriteAttributeString("length", co.CommunicationObjectLength.ToString());

      // Datatype subtype
      IEibDataType dt = co.EibDataType;
      IEibDataSubtype st = co.EibDataSubtype;
      string dttext = "";
      if (dt != null) {
        dttext = dt._Key + ".";
        if (st != null) {
          dttext += st._Key;
        } else {
          dttext += "*";
        }
      }
      writer.WriteAttributeString("datatype", dttext);

      // Priority
      writer.WriteAttributeString("priority", co.TransmissionPriority.ToString());

      // Flags
      string coflags = "";
      // Only enabled flags appear, joined by "/": with communication and write enabled the
      // attribute is "C/W", and with none it is empty.
      this.AddFlag(ref coflags, "C", co.CommunicationEnabled);
      this.AddFlag(ref coflags, "R", co.ReadEnabled);
      this.AddFlag(ref coflags, "W", co.WriteEnabled);
      this.AddFlag(ref coflags, "T", co.TransmissionEnabled);
      this.AddFlag(ref coflags, "U", co.UpdateEnabled);
      writer.WriteAttributeString("flags", coflags);

      // 
      // <Associations>
      // 
      writer.WriteStartElement("associations");

      // Every association is listed in collection order, with no split between sending and
      // listening addresses and no sorting.
      foreach (IAssociation assoc in co.Associations) {
        writer.WriteStartElement("association");
        int address = (int) assoc.GroupAddress.GroupAddress;
        writer.WriteAttributeString("group",
          (address >> 11).ToString() + "/" +
          ((address >> 8) & 0x07).ToString() + "/" +
          (address & 0xFF).ToString() );

        // 
        // </Association>
        // 
        writer.WriteEndElement();
      }
      
      // 
      // </Associations>
      // 
      writer.WriteEndElement();

      // 
      // </CO>
      // 
      writer.WriteEndElement();
    }

    private void AddFlag(ref string coflags, string s,
                           bool enabled) {
      if (enabled == true) {
        if (coflags.Length > 0) {
          coflags += "/";
        }
        coflags += s;
      }
    }

    // END:  EXPORT XML FORMAT

    private void btnExportFileBrowser_Click(object sender, System.EventArgs e) {
      try {
        saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*"; //csv
        saveFileDialog1.DefaultExt = "csv";
        // The suggested name carries no extension; DefaultExt is "csv" but AddExtension is false.
        saveFileDialog1.AddExtension = false;
        // Suggests the project name, a dash and the current time in FILENAME_DATETIME_FORMAT,
        // passed through GetValidFileName; the export text box changes only when the user confirms
        // with OK.
        string fn = Sydefen.Utils.Files.FileFunctions.GetValidFileName(this.cbProjects.Text + 
                                                                       '-' + System.DateTime.Now.ToString(CommonRes.FILENAME_DATETIME_FORMAT));
        saveFileDialog1.FileName = fn;
        if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
          this.exportFilename.Text = saveFileDialog1.FileName;
        }
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
        Utils.MsgBoxes.Error(ex.ToString());
      }
    }

    private void Form1_Load(object sender, System.EventArgs e) {
      try {
        string pathTransfer = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ETS3Import.Transfer");
        if (File.Exists(pathTransfer)) {
          StringList _lsAttribs = Utils.Files.FileReader.ReadLines(pathTransfer);
          if (_lsAttribs.Count >= 2) {
            this.EtsDatabasePath = _lsAttribs[1];
            this.CloseAfterExport = bool.Parse(_lsAttribs[2]);
          }
        }
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void Form1_Close(object sender, System.EventArgs e) {
      try {
        // The database is released before the transfer file is written, whether or not anything
        // was exported.
        if (_host != null) {
          _host.CloseDatabase();
          _host.Dispose();
          _host = null;
        }
        // Save settings to tempfile
        string pathTransfer = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ETS3Import.Transfer");
        if (_Exported) {
          // Writes three lines in order: "true", the export file path and whether three-level
          // addresses were selected.
          Utils.Files.FileWriter.WriteLine(pathTransfer, "true");
          Utils.Files.FileWriter.AppendLine(pathTransfer, exportFilename.Text);
          Utils.Files.FileWriter.AppendLine(pathTransfer, this.GetThreeLevelGAStructure().ToString());
        }
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void btnClose_Click(object sender, System.EventArgs e) {
      try {
        if (this.IsOpen() == true) {
          this.CloseDatabase();
        }
        // Close runs after the try block, so the form closes even when closing the database
        // throws.
        this.DialogResult = DialogResult.OK;
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
        Utils.MsgBoxes.Error(ex.ToString());
      }
      this.Close();
    }

    private void btnHelp_Click(object sender, System.EventArgs e) {

    }

    private void gbCommands_Enter(object sender, System.EventArgs e) {
      // No funktion moved to btnHelp_Click
      // to call application help from panel
    }

    private void cbProjects_SelectedIndexChanged(object sender, System.EventArgs e) {
      try {
        // Each project change replaces the export name with the database folder plus project name
        // and timestamp, discarding any name picked earlier with the save dialog.
        string fn = this.DatabaseFilename + Sydefen.Utils.Files.FileFunctions.GetValidFileName(this.cbProjects.Text + 
          '-' + System.DateTime.Now.ToString(CommonRes.FILENAME_DATETIME_FORMAT));
        this.exportFilename.Text = fn;
      } catch (Exception ex) {
        SimpleTrace.Error(ex.ToString());
      }
    }
  }
}
