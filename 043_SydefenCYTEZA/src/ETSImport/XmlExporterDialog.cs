/*
 * Lets the user pick a database file, opens it through a DomHost wrapper, lists its projects in a
 * combo box and exports the selected project. The default CSV path writes two tab-separated UTF-8
 * files: a device file with one row per visible communication object, and a companion group file
 * listing main, middle and sub groups. Group addresses come out in three-level or two-level form,
 * depending on a checkbox. A static flag switches to an XML path that writes the same project as
 * nested elements. The open host lives in one field, and closing the form also saves the last
 * database and export paths to the user registry.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.IO;

// reference the com-object created by this dll
using CYTEZA.EtecDomHost;

using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.Files;

// localization
using Sydefen.Resources;
using System.Resources;
using ResUtil = Sydefen.Resources.ResUtil;
using System.Text;

namespace Sydefen.CYTEZA.ETSImport
{
	public partial class XmlExporterDialog : DevExpress.XtraEditors.XtraForm
	{
        #region Definitions

        /// <summary>
        /// Display texts indexed directly by the communication object's length code, 0 through 15.
        /// For example, code 7 gives "1 Byte". Any code outside this range is written as "-"
        /// instead.
        /// </summary>
        private static readonly string[] rgObjectLenTexts = new [] {
                                                                       "1 bit",
                                                                       "2 bit",
                                                                       "3 bit",
                                                                       "4 bit",
                                                                       "5 bit",
                                                                       "6 bit",
                                                                       "7 bit",
                                                                       "1 Byte",
                                                                       "2 Byte",
                                                                       "3 Byte",
                                                                       "4 Byte",
                                                                       "6 Byte",
                                                                       "8 Byte",
                                                                       "10 Byte",
                                                                       "14 Byte",
                                                                       "4-14 Byte"
                                                                   };

        #endregion // Definitions

		private DevExpress.XtraEditors.GroupControl groupBox1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private DevExpress.XtraEditors.SimpleButton btnOpenFileBrowser;
		private DevExpress.XtraEditors.TextEdit databaseFilename;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.SimpleButton btnExport;
		private System.Windows.Forms.ComboBox cbProjects;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private DevExpress.XtraEditors.TextEdit exportFilename;
		private DevExpress.XtraEditors.SimpleButton btnExportFileBrowser;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Separator written in front of each communication object's row in the CSV device file.
		/// </summary>
		private const string TAB = "\t";

        private static string _eagleUserName = "Manufacturer";
        private static string _eaglePwd = "<ETS_LICENSE_KEY>";
        /// <summary>
        /// The open database session. A non-null value is what IsOpen treats as "database open", so
        /// every path that closes it also sets it back to null.
        /// </summary>
        private DomHost _host;
        
        private DevExpress.XtraEditors.GroupControl gbExport;
        private DevExpress.XtraEditors.GroupControl gbCommands;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnHelp;

        /// <summary>
        /// Folder the open-file dialog starts in. It is set from outside before the dialog is
        /// shown.
        /// </summary>
        public string EtsDatabasePath;
        /// <summary>
        /// Only read in the CSV branch of btnExport_Click, where a true value closes the form with
        /// DialogResult.OK after a successful export.
        /// </summary>
        private bool _CloseAfterExport;
        /// <summary>
        /// Set to true after a successful export and reported through IsExported.
        /// </summary>
        private bool _Exported;
        /// <summary>
        /// Despite its name, this holds the folder part of the chosen database path, including the
        /// trailing backslash. cbProjects_SelectedIndexChanged prefixes it to the suggested export
        /// name.
        /// </summary>
        private string DatabaseFilename = string.Empty;

        private PictureBox pictureBox1;
        /// <summary>
        /// Static and false by default, so btnExport_Click takes the CSV branch unless this is
        /// changed.
        /// </summary>
        private static bool _useXML = false;   // default is export ga-list
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private DevExpress.XtraEditors.PanelControl panel1;
        private DevExpress.XtraEditors.PanelControl panel2;
        private DevExpress.XtraEditors.PanelControl panel3;
        private DevExpress.XtraEditors.PanelControl panel4;
        private DevExpress.XtraEditors.CheckEdit checkEditLevel3;
        private DevExpress.XtraEditors.CheckEdit checkEditLevel2;
        /// <summary>
        /// Copied from the level-3 checkbox at the start of each CSV export. All stream writers
        /// read it to choose between "main/middle/sub" and "main/sub" address text.
        /// </summary>
        private bool _use3LevelExport = true;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clears the designer-provided texts and project list, so the dialog starts with no
		/// database, no export target and nothing to select.
		/// </summary>
		public XmlExporterDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            databaseFilename.Text = string.Empty;
            exportFilename.Text = string.Empty;
            this.cbProjects.Items.Clear();
		}

		/// <summary>
		/// Write-only switch, read only after a CSV export.
		/// </summary>
		public bool CloseAfterExport
		{
			set { _CloseAfterExport = value; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer component container only on an explicit Dispose. The DomHost
			// is released separately, in Form1_Close and CloseDatabase.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sydefen.CYTEZA.ETSImport.XmlExporterDialog));
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.btnOpenFileBrowser = new DevExpress.XtraEditors.SimpleButton();
            this.databaseFilename = new DevExpress.XtraEditors.TextEdit();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.cbProjects = new System.Windows.Forms.ComboBox();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditLevel3 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditLevel2 = new DevExpress.XtraEditors.CheckEdit();
            this.exportFilename = new DevExpress.XtraEditors.TextEdit();
            this.btnExportFileBrowser = new DevExpress.XtraEditors.SimpleButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gbExport = new DevExpress.XtraEditors.GroupControl();
            this.gbCommands = new DevExpress.XtraEditors.GroupControl();
            this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.panel2 = new DevExpress.XtraEditors.PanelControl();
            this.panel3 = new DevExpress.XtraEditors.PanelControl();
            this.panel4 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.databaseFilename.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLevel3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLevel2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportFilename.Properties)).BeginInit();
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
            this.databaseFilename.Properties.ReadOnly = true;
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
            this.groupBox3.Controls.Add(this.checkEditLevel3);
            this.groupBox3.Controls.Add(this.checkEditLevel2);
            this.groupBox3.Controls.Add(this.exportFilename);
            this.groupBox3.Controls.Add(this.btnExportFileBrowser);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            // 
            // checkEditLevel3
            // 
            resources.ApplyResources(this.checkEditLevel3, "checkEditLevel3");
            this.checkEditLevel3.Name = "checkEditLevel3";
            this.checkEditLevel3.Properties.Caption = resources.GetString("checkEditLevel3.Properties.Caption");
            this.checkEditLevel3.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            // 
            // checkEditLevel2
            // 
            resources.ApplyResources(this.checkEditLevel2, "checkEditLevel2");
            this.checkEditLevel2.Name = "checkEditLevel2";
            this.checkEditLevel2.Properties.Caption = resources.GetString("checkEditLevel2.Properties.Caption");
            this.checkEditLevel2.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            // 
            // exportFilename
            // 
            resources.ApplyResources(this.exportFilename, "exportFilename");
            this.exportFilename.Name = "exportFilename";
            this.exportFilename.Properties.ReadOnly = true;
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
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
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
            ((System.ComponentModel.ISupportInitialize)(this.databaseFilename.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLevel3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLevel2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exportFilename.Properties)).EndInit();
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

		/// <summary>
		/// Any database already open is closed first, so that OpenDatabase can replace _host
		/// without leaving the previous session open.
		/// </summary>
		private void btnOpenFileBrowser_Click(object sender, System.EventArgs e)
		{
			if (IsOpen())
			{
				CloseDatabase();
			}

            openFileDialog1.InitialDirectory = EtsDatabasePath;
            openFileDialog1.Filter = "db files (*.db)|*.db|All files (*.*)|*.*";

			openFileDialog1.ShowDialog();
			// The dialog's FileName is copied whatever the dialog result. OpenDatabase then skips
			// the open only when this text is empty.
			databaseFilename.Text = openFileDialog1.FileName;

			if (databaseFilename.Text != null && databaseFilename.Text != string.Empty)
			{
				// suche letzen "\"
				int iPos = databaseFilename.Text.LastIndexOf("\\") + 1;
                int iLength = databaseFilename.Text.Length;

                // If the text ends with a backslash, so that no file name follows, no folder is
                // stored.
                if (databaseFilename.Text.Length > iPos)
                    DatabaseFilename = databaseFilename.Text.Substring(0, iPos);
                else
                    DatabaseFilename = string.Empty;
            }

			OpenDatabase();
		}

		/// <summary>
		/// Opens the file named in the text box, then fills cbProjects with the name of every
		/// project in the database and selects the first one. That selection fires
		/// cbProjects_SelectedIndexChanged, which proposes an export file name.
		/// </summary>
		private void OpenDatabase()
		{
			if (databaseFilename.Text != null && databaseFilename.Text != string.Empty)
			{
				try
				{
					// A fresh host is created on each open. The previous one was closed and
					// disposed by btnOpenFileBrowser_Click.
					_host = new DomHost(true);
                    _host.OpenDatabase(databaseFilename.Text, _eagleUserName, _eaglePwd);

					cbProjects.Items.Clear();

					EIBA.Interop.EtecDOM.IDomRoot domRoot = _host.DomRoot as EIBA.Interop.EtecDOM.IDomRoot;
                    EIBA.Interop.EtecDOM.IProjects prjs = domRoot.Projects;
                    foreach (EIBA.Interop.EtecDOM.IProject prj in prjs)
                    {
                        cbProjects.Items.Add(prj.Name);
                    }

                    if (cbProjects.Items.Count > 0)
                        cbProjects.SelectedIndex = 0;
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
					MsgBoxes.Error(ex.Message);

                    // On failure the partly opened host is closed, disposed and nulled, so IsOpen
                    // reports false and the controls below are disabled.
                    if( _host != null )
                    {
                        _host.CloseDatabase();
                        _host.Dispose();
                        _host = null;
                    }
				}
                
                // The project list and the Export button are only usable while a host is open.
                cbProjects.Enabled = IsOpen();
                btnExport.Enabled = IsOpen();
            }
		}

		/// <summary>
		/// Requires _host to be non-null. Callers check IsOpen before calling it.
		/// </summary>
		private void CloseDatabase()
		{
			_host.CloseDatabase();
			_host.Dispose();
			_host = null;

            cbProjects.Enabled = IsOpen();
            btnExport.Enabled = IsOpen();
		}

		private bool IsOpen()
		{
			return (_host != null);
		}

		/// <summary>
		/// Nothing happens unless an export name is set, its folder exists, a database is open and
		/// a project is selected. These checks fail silently, with no message.
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			if (exportFilename.Text != null
				&& exportFilename.Text != string.Empty
				&& Directory.Exists(Path.GetDirectoryName(exportFilename.Text)))
			{
                string sFilename = exportFilename.Text;
                // Forces the ".devs.csv" suffix, which is 9 characters long. For example,
                // "C:\out\proj" becomes "C:\out\proj.devs.csv", while a name already ending in
                // ".devs.csv" is kept as is. The text box is updated so that GetExportFileName
                // returns the real path.
                if( sFilename.Length < 10 || sFilename.Substring( sFilename.Length - 9 ) != ".devs.csv")
                {
                    sFilename += ".devs.csv";
                    exportFilename.Text = sFilename;
                }

				if (IsOpen())
				{
					if (cbProjects.SelectedIndex >= 0)
					{
                        // XML branch: the whole project goes into the one file named above.
                        if (_useXML)
                        {
                            XmlTextWriter textWriter = new XmlTextWriter(sFilename, Encoding.UTF8);

                            EIBA.Interop.EtecDOM.IProjects prjs = (_host.DomRoot as EIBA.Interop.EtecDOM.DomRoot).Projects;
                            foreach (EIBA.Interop.EtecDOM.IProject prj in prjs)
                            {
                                // The project is found again by matching its name against the
                                // selected combo text. If several projects share that name, each
                                // of them is exported into the same writer.
                                if (prj.Name == (string)cbProjects.SelectedItem)
                                {
                                    this.Cursor = Cursors.WaitCursor;
                                    ExportProjectToXml(prj, textWriter);
                                    // close the XmlTextWriter
                                    textWriter.Close();
                                    _Exported = true;

                                    // The success message text comes from a shared resource table
                                    // looked up by key.
                                    ResourceManager rm = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Tools", ResUtil.GetAssembly());
                                    MsgBoxes.Info(rm.GetString("EXPORTSUCCEEDED"));
                                    this.Cursor = Cursors.Default;
                                }
                            }
                        }
                        else
                        {
                            // The checkbox is read once here, before any writing starts, so every
                            // line in both files uses the same address format.
                            _use3LevelExport = checkEditLevel3.Checked;
                            StreamWriter writer = new StreamWriter(sFilename, false, Encoding.UTF8);

                            EIBA.Interop.EtecDOM.IProjects prjs = (_host.DomRoot as EIBA.Interop.EtecDOM.DomRoot).Projects;
                            foreach (EIBA.Interop.EtecDOM.IProject prj in prjs)
                            {
                                if (prj.Name == (string)cbProjects.SelectedItem)
                                {
                                    this.Cursor = Cursors.WaitCursor;
                                    ExportProjectToStream(prj, writer);
                                    // close the StreamWriter
                                    writer.Close();

                                    // parallel group file
                                    sFilename = sFilename.Substring(0, sFilename.Length - 9) + ".grps.csv";
                                    writer = new StreamWriter(sFilename, false, Encoding.UTF8);
                                    ExportGroupsToStream(prj, writer);
                                    // close the StreamWriter
                                    writer.Close();
                                    _Exported = true;

                                    ResourceManager rm = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Tools", ResUtil.GetAssembly());
                                    MsgBoxes.Info(rm.GetString("EXPORTSUCCEEDED"));
                                    this.Cursor = Cursors.Default;
                                }
                            }
                            // This check runs after the project loop, even when no project
                            // matched.
                            if ( _CloseAfterExport)
                            {
                                DialogResult = DialogResult.OK;
                                this.Close();
                            }
                        }
					}
				}
			}
		}

        /// <summary>
        /// Returns the export path as shown in the text box, including the suffix appended by
        /// btnExport_Click.
        /// </summary>
        public string GetExportFileName()
        {
            return exportFilename.Text;
        }

        public bool IsExported()
        {
            return _Exported;
        }

        /// <summary>
        /// Reads the checkbox directly, so it reflects the current state rather than the state used
        /// for the last export.
        /// </summary>
        public bool GetThreeLevelGAStructure()
        {
            return checkEditLevel3.Checked;
        }
        #region Export to Stream

        /// <summary>
        /// Writes a header of 14 tab-terminated column names, then one block per device. Column
        /// order must match what ExportDeviceToStream and ExportCommunicationObjectToStream write.
        /// </summary>
        private void ExportProjectToStream(EIBA.Interop.EtecDOM.IProject prj, StreamWriter writer)
        {
            writer.WriteLine( "Übergeordnet" + "\t"
                            + "Nummer" + "\t"
                            + "Name" + "\t"
                            + "Funktion" + "\t"
                            + "Beschreibung" + "\t"
                            + "Gruppenadressen" + "\t"
                            + "Länge" + "\t"
                            + "K" + "\t"
                            + "L" + "\t"
                            + "S" + "\t"
                            + "Ü" + "\t"
                            + "A" + "\t"
                            + "Datentyp" + "\t"
                            + "Priorität" + "\t"
                            );

            EIBA.Interop.EtecDOM.IDevices devs = prj.Devices;

            foreach (EIBA.Interop.EtecDOM.IDevice dev in devs)
            {
                ExportDeviceToStream(dev, writer);
            }
        }

        /// <summary>
        /// Writes a two-column header, quoted names, then walks the group tree from main groups
        /// down, one line per group.
        /// </summary>
        private void ExportGroupsToStream(EIBA.Interop.EtecDOM.IProject prj, StreamWriter writer)
        {
            writer.WriteLine("\"Group name\"" + "\t"
                            + "\"Address\"" 
                            );

            EIBA.Interop.EtecDOM.IMainGroups mains = prj.MainGroups;
            foreach (EIBA.Interop.EtecDOM.IMainGroup main in mains)
            {
                ExportMainGroupToStream(main, writer);
            }
        }

        private void ExportMainGroupToStream(EIBA.Interop.EtecDOM.IMainGroup main, StreamWriter writer)
        {
            // Bits above 11 hold the main group, so an address of 2305 (0x0901) gives main group
            // 1. Lower levels are written as "-": "1/-/-" in three-level mode, or "1/-" in
            // two-level mode.
            int value = (int)main.GroupAddress;
            writer.WriteLine(main.Name + "\t" + (value >> 11).ToString() + (_use3LevelExport ? "/-/-" : "/-"));

            EIBA.Interop.EtecDOM.IMiddleGroups middles = main.MiddleGroups;
            foreach (EIBA.Interop.EtecDOM.IMiddleGroup middle in middles)
            {
                ExportMiddleGroupToStream(middle, writer);
            }
        }

        private void ExportMiddleGroupToStream(EIBA.Interop.EtecDOM.IMiddleGroup middle, StreamWriter writer)
        {
            int value = (int)middle.GroupAddress;

            // Middle groups get a line only in three-level mode. Their sub groups are still
            // visited either way, so in two-level mode they appear directly under the main group.
            // For 2305, (2305 >> 8) & 7 is 1, which gives "1/1/-".
            if( _use3LevelExport)
                writer.WriteLine(middle.Name + "\t" + (value >> 11).ToString() + "/" + ((value >> 8) & 0x0007).ToString() + "/-" );

            EIBA.Interop.EtecDOM.IGroupAddresses grps = middle.GroupAddresses;
            foreach (EIBA.Interop.EtecDOM.IGroupAddress grp in grps)
            {
                ExportSubGroupToStream(grp, writer);
            }
        }

        private void ExportSubGroupToStream(EIBA.Interop.EtecDOM.IGroupAddress grp, StreamWriter writer)
        {
            int value = (int)grp.GroupAddress;

            // Three-level output splits the 16-bit value into 5/3/8 bits, so 2305 becomes "1/1/1".
            // Two-level output keeps the low 11 bits together, so 2305 becomes "1/257".
            if (_use3LevelExport)
                writer.WriteLine(grp.Name + "\t" + (value >> 11).ToString() + "/" + ((value >> 8) & 0x0007).ToString() + "/" + (value & 0x00ff).ToString());
            else
                writer.WriteLine(grp.Name + "\t" + (value >> 11).ToString() + "/" + (value & 0x07ff).ToString());
        }

        /// <summary>
        /// Writes the device's address and name with no line break. The first communication object
        /// therefore continues on the device's line.
        /// </summary>
        private void ExportDeviceToStream(EIBA.Interop.EtecDOM.IDevice dev, StreamWriter writer)
        {
            writer.Write(dev.IndividualAddressText + " " + dev.Name);

            EIBA.Interop.EtecDOM.IDeviceCommunicationObjects cos = dev.VisibleDeviceCommunicationObjects;
            // Each communication object ends its own line, but a device without visible objects
            // must end the line here. Otherwise the next device would run onto the same line.
            if (cos.Count > 0)
            {
                foreach (EIBA.Interop.EtecDOM.IDeviceCommunicationObject co in cos)
                {
                    ExportCommunicationObjectToStream(co, writer);
                }
            }
            else
                writer.WriteLine("");
        }

        private void ExportCommunicationObjectToStream(EIBA.Interop.EtecDOM.IDeviceCommunicationObject co, StreamWriter writer)
        {
            // The leading TAB leaves the first column empty for every object after the first, and
            // follows the device text for the first one.
            writer.Write(TAB + co.CommunicationObjectNumber.ToString() + "\t");

            writer.Write(co.CommunicationObjectName + "\t");

            if( co.CommunicationObjectFunction != null )
                writer.Write(co.CommunicationObjectFunction.ToString());      // Function
            writer.Write("\t");
            
            writer.Write(co.Description + "\t");

            // Splits the associations into one sending address and a list of other addresses. If
            // several associations are marked Send, the last one seen is kept.
            bool first = true; int send = -1; ArrayList recv = new ArrayList();
            EIBA.Interop.EtecDOM.IAssociations assocs = co.Associations;
            foreach (EIBA.Interop.EtecDOM.IAssociation a in assocs)
            {
                int value = (int)a.GroupAddress.GroupAddress;
                if (a.Send)
                    send = value;
                else
                    recv.Add(value);
            }

            // Sortiere alle Rueckmeldeadressen
            recv.Sort();

            // erst das Senden vor dem Rueckmelde-GA ausgeben
            if (send != -1)
            {
                // Clearing "first" here makes the loop below put ", " before the first sorted
                // address, so the sending address always leads the list.
                first = false;
                if (_use3LevelExport)
                    writer.Write((send >> 11).ToString() + "/" + ((send >> 8) & 0x0007).ToString() + "/" + (send & 0x00ff).ToString());
                else
                    writer.Write((send >> 11).ToString() + "/" + (send & 0x07ff).ToString());
            }

            // Addresses are sorted by their raw numeric value, so 1/0/5 comes before 1/1/0 in
            // either format.
            foreach (int value in recv)
            {
                if (!first) writer.Write(", ");
                if (_use3LevelExport)
                    writer.Write((value >> 11).ToString() + "/" + ((value >> 8) & 0x0007).ToString() + "/" + (value & 0x00ff).ToString());
                else
                    writer.Write((value >> 11).ToString() + "/" + (value & 0x07ff).ToString());
                first = false;
            }

            writer.Write("\t");

            // The length code is used as an index into rgObjectLenTexts, and codes outside it fall
            // back to "-". Each branch adds a tab to close the column.
            if (co.CommunicationObjectLength >= 0 && co.CommunicationObjectLength < rgObjectLenTexts.Length)
            {
                writer.Write(rgObjectLenTexts[(int)co.CommunicationObjectLength] + "\t");
            }
            else
            {
                writer.Write("-" + "\t");
            }

            // The five flags fill five columns, each holding the letter when set and "-" when not.
            // For example, all set except L gives "K\t-\tS\tÜ\tA\t".
            string coflags = "";
            AddFlagForStream(ref coflags, "K", co.CommunicationEnabled);
            AddFlagForStream(ref coflags, "L", co.ReadEnabled);
            AddFlagForStream(ref coflags, "S", co.WriteEnabled);
            AddFlagForStream(ref coflags, "Ü", co.TransmissionEnabled);
            AddFlagForStream(ref coflags, "A", co.UpdateEnabled);

            writer.Write(coflags);

            EIBA.Interop.EtecDOM.EibDataType cotype = co.EibDataType;
            EIBA.Interop.EtecDOM.EibDataSubtype coSubtype = co.EibDataSubtype;
            // The data type is written as "type.subtype", as "type.*" when only the main type is
            // known, or as an empty column when no type is set.
            string datatype = "";
            if (cotype != null)
            {
                datatype = cotype._Key + ".";
                if (coSubtype != null)
                    datatype += coSubtype._Key;
                else
                    datatype += "*";
            }
            writer.Write(datatype + "\t");

            // WriteLine here ends the row. Low and any unlisted priority share the last branch.
            switch (co.TransmissionPriority)
            {
                case EIBA.Interop.EtecDOM.EtecTransmissionPriority.etecTPSystem:    // System
                    {
                        writer.WriteLine("System" + "\t");
                        break;
                    }
                case EIBA.Interop.EtecDOM.EtecTransmissionPriority.etecTPHigh:  // High
                    {
                        writer.WriteLine("Hoch" + "\t");
                        break;
                    }
                case EIBA.Interop.EtecDOM.EtecTransmissionPriority.etecTPAlarm: // Alarm
                    {
                        writer.WriteLine("Alarm" + "\t");
                        break;
                    }
                case EIBA.Interop.EtecDOM.EtecTransmissionPriority.etecTPLow:   // Low
                default:
                    {
                        writer.WriteLine("Niedrig" + "\t");
                        break;
                    }
            }
        }

        /// <summary>
        /// Appends either the flag letter or "-", always followed by a tab, so the number of
        /// columns does not depend on which flags are set.
        /// </summary>
        private void AddFlagForStream(ref string coflags, string s, bool enabled)
        {
            if (enabled)
                coflags += s;
            else coflags += "-";

            coflags += "\t";
        }

        #endregion

        #region Export to XML

        /// <summary>
        /// Builds a single "project" element with a "devices" child and a "group-addresses" child.
        /// This takes the project's own GroupAddresses collection, not the main/middle tree that
        /// the CSV group file walks.
        /// </summary>
        private void ExportProjectToXml(EIBA.Interop.EtecDOM.IProject prj, XmlTextWriter writer)
        {
            // Opens the document
            writer.WriteStartDocument();

            writer.WriteStartElement("project");
            writer.WriteAttributeString("name", prj.Name);

            writer.WriteStartElement("devices");

            EIBA.Interop.EtecDOM.IDevices devs = prj.Devices;

            foreach (EIBA.Interop.EtecDOM.IDevice dev in devs)
            {
                ExportDeviceToXml(dev, writer);
            }

            writer.WriteEndElement();

            writer.WriteStartElement("group-addresses");

            EIBA.Interop.EtecDOM.IGroupAddresses grps = prj.GroupAddresses;

            foreach (EIBA.Interop.EtecDOM.IGroupAddress grp in grps)
            {
                ExportGroupToXml(grp, writer);
            }

            writer.WriteEndElement();

            writer.WriteEndElement();

            // Ends the document.
            writer.WriteEndDocument();
        }

        private void ExportGroupToXml(EIBA.Interop.EtecDOM.IGroupAddress grp, XmlTextWriter writer)
        {
            writer.WriteStartElement("group-address");

            int addr = (int)grp.GroupAddress;
            // The XML always uses the three-level 5/3/8 split, whatever the checkbox says. For
            // 2305 it writes "1/1/1".
            writer.WriteAttributeString("address", (addr >> 11).ToString() + "/" + ((addr >> 8) & 0x0007).ToString() + "/" + (addr & 0x00ff).ToString());
            writer.WriteAttributeString("name", grp.Name);

            writer.WriteEndElement();
        }

        /// <summary>
        /// One "device" element per device, holding one child per visible communication object.
        /// Unlike the stream path, a device without objects still produces an empty element.
        /// </summary>
        private void ExportDeviceToXml(EIBA.Interop.EtecDOM.IDevice dev, XmlTextWriter writer)
        {
            writer.WriteStartElement("device");
            writer.WriteAttributeString("name", dev.Name);
            writer.WriteAttributeString("address", dev.IndividualAddressText);

            EIBA.Interop.EtecDOM.IDeviceCommunicationObjects cos = dev.VisibleDeviceCommunicationObjects;
            foreach (EIBA.Interop.EtecDOM.IDeviceCommunicationObject co in cos)
            {
                ExportCommunicationObjectToXml(co, writer);
            }

            writer.WriteEndElement();
        }

        private void ExportCommunicationObjectToXml(EIBA.Interop.EtecDOM.IDeviceCommunicationObject co, XmlTextWriter writer)
        {
            writer.WriteStartElement("communication-object");
            writer.WriteAttributeString("name", co.CommunicationObjectName);
            writer.WriteAttributeString("number", co.CommunicationObjectNumber.ToString());
            // Function, length and priority are written with ToString, so they are not mapped to
            // the display texts used in the CSV.
            writer.WriteAttributeString("function", co.CommunicationObjectFunction.ToString());      // Funktion
            writer.WriteAttributeString("description", co.Description);
            writer.WriteAttributeString("length", co.CommunicationObjectLength.ToString());

            EIBA.Interop.EtecDOM.EibDataType cotype = co.EibDataType;
            EIBA.Interop.EtecDOM.EibDataSubtype coSubtype = co.EibDataSubtype;
            string datatype = "";
            if (cotype != null)
            {
                datatype = cotype._Key + ".";
                if (coSubtype != null)
                    datatype += coSubtype._Key;
                else
                    datatype += "*";
            }

            writer.WriteAttributeString("datatype", datatype);
            writer.WriteAttributeString("priority", co.TransmissionPriority.ToString());

            // Only the enabled flags are listed, joined by "/". For example, C, W and T give
            // "C/W/T", and no flags gives an empty attribute.
            string coflags = "";
            AddFlag(ref coflags, "C", co.CommunicationEnabled);
            AddFlag(ref coflags, "R", co.ReadEnabled);
            AddFlag(ref coflags, "W", co.WriteEnabled);
            AddFlag(ref coflags, "T", co.TransmissionEnabled);
            AddFlag(ref coflags, "U", co.UpdateEnabled);
            writer.WriteAttributeString("flags", coflags);

            // One "association" child per association, with no send/receive distinction and no
            // sorting, unlike the CSV output.
            writer.WriteStartElement("associations");

            EIBA.Interop.EtecDOM.IAssociations assocs = co.Associations;
            foreach (EIBA.Interop.EtecDOM.IAssociation a in assocs)
            {
                writer.WriteStartElement("association");

                int value = (int)a.GroupAddress.GroupAddress;
                writer.WriteAttributeString("group", (value >> 11).ToString() + "/" + ((value >> 8) & 0x0007).ToString() + "/" + (value & 0x00ff).ToString());

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Adds a "/" only when something is already present, so the result has no leading or
        /// trailing slash.
        /// </summary>
        private void AddFlag(ref string coflags, string s, bool enabled)
        {
            if (enabled)
            {
                if (coflags.Length > 0)
                    coflags += "/";
                coflags += s;
            }
        }

        #endregion // // XML Export

		private void btnExportFileBrowser_Click(object sender, System.EventArgs e)
		{
            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "csv";
            // The dialog does not append an extension. btnExport_Click adds the ".devs.csv" suffix
            // later.
            saveFileDialog1.AddExtension = false;

			// The proposed name is the current project name, a dash and a timestamp, passed
			// through GetValidFileName. Unlike the automatic suggestion, it has no folder prefix.
			string sFilename = FileFunctions.GetValidFileName(cbProjects.Text + "-" + DateTime.Now.ToString(CommonRes.FILENAME_DATETIME_FORMAT));
			saveFileDialog1.FileName = sFilename;

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				exportFilename.Text = saveFileDialog1.FileName;
			}
        }

		private void Form1_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Runs on every close path, so the host is released even when the dialog is closed without
		/// using the Close button.
		/// </summary>
		private void Form1_Close(object sender, System.EventArgs e)
		{
			if (_host != null)
			{
				_host.CloseDatabase();
				_host.Dispose();
				_host = null;
			}
            // The last database and export paths are stored in the user registry, even when they
            // are empty.
            Application.UserAppDataRegistry.SetValue("databaseFile", databaseFilename.Text);
            Application.UserAppDataRegistry.SetValue("exportFilename", exportFilename.Text);
        }

        /// <summary>
        /// Ends the dialog with OK whether or not an export was made. Callers can tell the
        /// difference by calling IsExported.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            if (IsOpen())
            {
                CloseDatabase();
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {

        }

        private void gbCommands_Enter(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Fires when OpenDatabase selects the first project and on every later selection. Each
        /// time it overwrites any export path the user picked with the database folder plus the
        /// project name and a timestamp.
        /// </summary>
        private void cbProjects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            exportFilename.Text = DatabaseFilename
                + FileFunctions.GetValidFileName(cbProjects.Text + "-" + DateTime.Now.ToString(CommonRes.FILENAME_DATETIME_FORMAT));
        }
	}
}
