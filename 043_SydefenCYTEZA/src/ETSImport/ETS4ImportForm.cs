/*
 * Lets the user choose a packed project file, lists the projects found in it in a combo box, and
 * exposes the chosen project and the import options through read-only properties. Choosing a file
 * copies it, scans the zip's entries and fills the combo box. A project.xml entry is extracted
 * into its own folder under the temp root and parsed. An entry ending in ".zip" becomes a
 * placeholder that holds only its entry name. Selecting a placeholder extracts the inner zip, asks
 * for a password, parses the unpacked project.xml and replaces the placeholder with the filled
 * entry. _RootTempDir is set while the file is scanned and is read again on every later selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.IO;
using System.Collections;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Utils.Files;
using Sydefen.Utils.ZipTools;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.ETSImport
{
    /// <summary>
    /// btnImport is both the AcceptButton and carries DialogResult.OK, so pressing it closes the
    /// dialog with OK. The caller then reads ProjectFile, SelectedProjectInfo and the two option
    /// properties.
    /// </summary>
    public class ETS4ImportForm : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.PanelControl panel4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevExpress.XtraEditors.PanelControl panel3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private DevExpress.XtraEditors.PanelControl panel1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private DevExpress.XtraEditors.GroupControl groupBox3;
        /// <summary>
        /// These three CheckEdits behave as radio buttons only through code. ResetRadioButtons
        /// clears all three, and cbProjects_SelectedValueChanged checks exactly one, so a new level
        /// must be handled in both places.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit radioButtonLevel3;
        private DevExpress.XtraEditors.CheckEdit radioButtonLevel2;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        /// <summary>
        /// Holds ETSImportProjectInfo objects in zip-entry order, and its DropDownList style stops
        /// free text from being typed.
        /// </summary>
        private System.Windows.Forms.ComboBox cbProjects;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.TextEdit tbProjectFile;
        private DevExpress.XtraEditors.SimpleButton btnGetETS4ProjecFile;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.CheckEdit chkOverwriteManualChangedEisTypes;
        private DevExpress.XtraEditors.CheckEdit chkImportNotConnectedObjects;
        private DevExpress.XtraEditors.CheckEdit radioButtonLevelN;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Variable indicated, that initializing of this form is in processing
        /// </summary>
        private bool _Initializing = false;

        /// <summary>
        /// Decides how UnpackProjectInfo turns the typed password into the zip password. ETS6 gets
        /// a hash from ETSImportHelper.GetETS6PasswordHash; any other value uses the raw text.
        /// </summary>
        private ETSVersion EtsVersion = ETSVersion.Unkown;

        /// <summary>
        /// Path for temp extracted ETS data
        /// </summary>
		private String _RootTempDir = String.Empty;
		
        public ETS4ImportForm(ETSVersion etsVersion = ETSVersion.Unkown)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            EtsVersion = etsVersion;
            // Must come after InitializeComponent, because it writes to check boxes that
            // InitializeComponent creates.
            ResetRadioButtons();
        }

        /// <summary>
        /// Called again after each new file is chosen, so the previous project's address level is
        /// not left checked while the combo box is refilled.
        /// </summary>
        private void ResetRadioButtons()
        {
            radioButtonLevel2.Checked = false;
            radioButtonLevel3.Checked = false;
            radioButtonLevelN.Checked = false;
        }

        #region Properties
        #region Project
        /// <summary>
        /// Path to exported ets-project-file
        /// </summary>
        public String ProjectFile
        {
            get
            {
                // The text box is read-only, so this is either empty or the last path chosen in
                // the file dialog.
                return tbProjectFile.Text;
            }
        }
        #endregion Project

        #region ImportOptions
        /// <summary>
        /// The form itself never reads either option; only the caller uses them once the dialog has
        /// closed.
        /// </summary>
        public bool ImportNotConnectedObjects
        {
            get
            {
                return chkImportNotConnectedObjects.Checked;
            }
        }

        public bool OverwriteManualChangedEisTypes
        {
            get
            {
                return chkOverwriteManualChangedEisTypes.Checked;
            }
        }
        #endregion ImportOptions

        /// <summary>
        /// Selected project information
        /// </summary>
        public ETSImportProjectInfo SelectedProjectInfo
        {
            get
            {
                // Null while nothing is selected. For a protected entry this is the filled
                // replacement once unlocking succeeded, and otherwise the placeholder, which
                // carries only ProjectName.
                return (ETSImportProjectInfo)cbProjects.SelectedItem;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Click-method form "getETSProjekt"-button for choosing ets knxproj-file
        /// </summary>
        /// <param name="sender">Calling object</param>
        /// <param name="e">Click event arguments</param>
        private void btnGetETS4ProjecFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofFileSelector = new OpenFileDialog())
            {
                //Define mulitselection of files as false
                ofFileSelector.Multiselect = false;

                //Set filter for knxproj-files
                ofFileSelector.Filter = InvisibleRes.KNXPROJ_FILE_FILTER;

                //Show form at dialog
                if (ofFileSelector.ShowDialog() == DialogResult.OK)
                {
                    // Set before scanning, because cbProjects_SelectedValueChanged checks
                    // File.Exists on this text and extracts protected zips from it.
                    tbProjectFile.Text = ofFileSelector.FileName;

                    //Save backup of selected project file in folder
                    FileFunctions.CopyImportedFiles(tbProjectFile.Text);
                    
                    //Reset radio buttons
                    ResetRadioButtons();

                    // An exception from opening or scanning the file propagates out of this
                    // handler, and the combo box is then left with its previous content.
                    ArrayList alProjects = new ArrayList();
                    //Collect identifiers for all projects
                    CollectProjectInfo(tbProjectFile.Text, alProjects);

                    //Initialize selection of projects
                    LoadProjectInfoToControls(alProjects);
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Determine all project-identifiers from given ets-project file
        /// </summary>
        /// <param name="sProjFile">Path to knxproj-file</param>
        /// <param name="alProjects">Determined projects</param>
        private void CollectProjectInfo(String sProjFile, ArrayList alProjects)
        {
            //Prove existing of specified knxproj-file
            if (File.Exists(sProjFile))
            {
                // When the file does not exist the list stays empty, and LoadProjectInfoToControls
                // clears the combo box and selects nothing. The finally block closes the archive
                // even when extraction throws.
                ZipFile zf = null;
                try
                {
                    //Open zip-file stream
                    zf = new ZipFile(sProjFile);

                    //Setup root temp directory
                    _RootTempDir = Path.Combine(Path.GetTempPath(), ETSDef.SYDEFEN_TEMP_ROOT_DIR);

                    //Create place holder for extracting ets-project files
                    if (!Directory.Exists(_RootTempDir))
                    {
                        // The folder is created but never emptied here, so earlier extractions
                        // remain. cbProjects_SelectedValueChanged relies on this when it skips
                        // extracting a protected zip that already exists.
                        Directory.CreateDirectory(_RootTempDir);
                    }

                    //Fill projects collection
                    FillProjectInfo(_RootTempDir, alProjects, zf);
                }
                finally
                {
                    //Cleanup zip-file
                    if (zf != null)
                    {
                        zf.Close();
                        zf = null;
                    }
                }
            }
        }

        /// <summary>
        /// Fill project information
        /// </summary>
        /// <param name="sRootTempDir">Temp dir, where to extract temporary data</param>
        /// <param name="alProjects">Extracted project-information</param>
        /// <param name="zf">Current zip-file</param>
        private void FillProjectInfo(string sRootTempDir, ArrayList alProjects, ZipFile zf)
        {
            // Walks every entry in archive order, so the combo box later shows projects in the
            // order the archive stores them.
            IEnumerator ie = zf.GetEnumerator();
            while (ie.MoveNext())
            {
                ZipEntry ze = (ZipEntry)ie.Current;

                //skip directory entries
                if (!ze.IsDirectory)
                {
                    // Only entries whose name starts with "P-" count. For example
                    // "P-0123/project.xml" is extracted and parsed, "P-0123.zip" becomes a
                    // placeholder, and "M-0001/x.xml" is ignored.
                    String zipEntryName = ze.Name;

                    //Current zip-entry defines project-entry
                    //Such entries with prefix "P-"
                    if (zipEntryName.StartsWith("P-"))
                    {
                        //Protected Zip-entry
                        if (zipEntryName.ToLower().EndsWith(".zip"))
                        {
                            //Project zip file
                            ETSImportProjectInfo projInfo =
                                new ETSImportProjectInfo();
                            projInfo.Initialize();

                            // The entry name, with its ".zip" suffix, is kept as ProjectName.
                            // cbProjects_SelectedValueChanged uses this name to spot the protected
                            // entry and to find it inside the archive.
                            projInfo.ProjectName = zipEntryName;
                            alProjects.Add(projInfo);
                        }
                            //Unprotected project zip-file containing project description
                        else if (zipEntryName.ToLower().EndsWith(ETSDef.ETS_PROJECT_FILE_XML))
                        {
							// ETS_PROJECT_FILE_XML is lower case and the name was lowered first,
							// so "Project.XML" matches too.
							ExtractProjectInfoFromProjectXml(sRootTempDir, alProjects, zf, ze);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ExtractProjectXml returns an empty path when it refuses an entry. File.Exists is then
        /// false, and the exception below stops the whole scan, so no project from this file
        /// reaches the combo box.
        /// </summary>
        private void ExtractProjectInfoFromProjectXml(string sRootTempDir, ArrayList alProjects, ZipFile zf, ZipEntry ze)
        {
            //Current ze coressponds to project.xml, extract and analyse it
            String extractedPath = ExtractProjectXml(sRootTempDir, zf, ze);

            if (File.Exists(extractedPath))
            {
                //Analyse file and get project info
                ETSImportProjectInfo projInfo =
                    ExtractProjectInfo(extractedPath);

                //Add package to list
                alProjects.Add(projInfo);
            }
            else
            {
                throw new Exception("Extracted file doesnt exist so something went wrong during decompress. File: " + extractedPath);
            }
        }

        /// <summary>
        /// Extract project information from given extracted project-file
        /// </summary>
        /// <param name="sExtractedFile">Extracted project-file</param>
        /// <returns>Filled project-information</returns>
        private ETSImportProjectInfo ExtractProjectInfo(string sExtractedFile)
        {
            //Load document in memory
            XmlDocument xmlProj = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file
            // references.
            xmlProj.XmlResolver = null;
            xmlProj.Load(sExtractedFile);

            //Create place for project info
            ETSImportProjectInfo projInfo =
                new ETSImportProjectInfo();
            // Initialize runs before any field is set. Fields whose element is missing from the
            // document keep whatever Initialize gave them.
            projInfo.Initialize();

            //Setup directory
            projInfo.Directory = Path.GetDirectoryName(sExtractedFile);

            //Determine root node
            XmlNode xnRoot = xmlProj.DocumentElement;

            //Extract default XML-element-namespace
            projInfo.DefaultNamespace
                = xnRoot.Attributes["xmlns"]?.InnerText;

            //Fallback if no namespace is declared
            if ((projInfo.DefaultNamespace == null) || (projInfo.DefaultNamespace == string.Empty))
            {
                //try to use fallback namespace
                projInfo.DefaultNamespace = ETSDef.NAMESPACE_SCHEMA_1_0;
            }

            //Setup namespace management for querying
            XmlNamespaceManager mgr =
                new XmlNamespaceManager(xmlProj.NameTable);
            // XPath without a prefix matches only elements in no namespace, so the default
            // namespace is bound to "ab" and every query below must use "ab:".
            mgr.AddNamespace("ab", projInfo.DefaultNamespace);

            //Check information of currenty used project
            XmlNode xnNodeProject = xnRoot.SelectSingleNode("//ab:Project", mgr);
            // Both queries search the whole document and take the first match. A found Project
            // must carry Id, and a found ProjectInformation must carry Name and GroupAddressStyle;
            // a missing attribute makes the indexer return null and InnerText throw.
            if (xnNodeProject != null)
            {
                projInfo.ProjectID =
                    xnNodeProject.Attributes["Id"].InnerText;
            }

            //Query for project information
            xnNodeProject =
                xnRoot.SelectSingleNode("//ab:ProjectInformation", mgr);
            if (xnNodeProject != null)
            {
                projInfo.ProjectName =
                    xnNodeProject.Attributes["Name"].InnerText;
                // Stored as the raw attribute text. cbProjects_SelectedValueChanged compares it
                // with "TwoLevel" and "ThreeLevel".
                projInfo.GroupAddressStructure =
                    xnNodeProject.Attributes["GroupAddressStyle"].InnerText;
            }

            return projInfo;
        }

        /// <summary>
        /// Extract and save project-xml-file - file contains project description
        /// </summary>
        /// <param name="zf">Zip object</param>
        /// <param name="ze">Currenty processed entry</param>
		private String ExtractProjectXml(string sRootTempDir, ZipFile zf, ZipEntry ze)
        {
            // An empty result tells ExtractProjectInfoFromProjectXml that nothing was written.
            String extractedFile = String.Empty;

            //Check file format - project c-folder separation
            int iFolderDelimiter = ze.Name.IndexOf('/');
            // Only the first path segment is used. For "P-0123/project.xml" the index is 6, so the
            // folder is "P-0123". An entry without '/' is logged and gives an empty path.
            if (iFolderDelimiter != -1)
            {
                //Get directory name
                String extractedFilePath =
					Path.Combine(sRootTempDir, ze.Name.Substring(0, iFolderDelimiter));

                // A folder part whose full path does not resolve to somewhere below the temp root
                // is logged, and nothing is extracted.
                if (!IsInsideDirectory(sRootTempDir, extractedFilePath))
                {
                    SimpleTrace.Error("Entry directory outside of extraction folder: " + ze.Name);
                    return String.Empty;
                }

                //Create place holder for extracting project-file
                if (!Directory.Exists(extractedFilePath))
                {
                    Directory.CreateDirectory(extractedFilePath);
                }

                //Create file path
                extractedFile =
                    Path.Combine(extractedFilePath, ETSDef.ETS_PROJECT_FILE_XML);

                //Finally extract project descriptionfile
                ZipTools.ExtractFile(zf, ze, extractedFile);
            }
            else
            {
                SimpleTrace.Error("Directory delimiter not found: " + ze.Name);
            }

            return extractedFile;
        }

        /// <summary>
        /// Check whether the given path lies below the given base directory
        /// </summary>
        /// <param name="sBaseDir">Base directory</param>
        /// <param name="sPath">Path to check</param>
        /// <returns>True, if path lies below base directory</returns>
        private static bool IsInsideDirectory(string sBaseDir, string sPath)
        {
            // A separator is appended so that a sibling is not matched. With base "C:\Tmp\Root",
            // the path "C:\Tmp\RootX\a" fails against "C:\Tmp\Root\", and the base itself also
            // returns false.
            string sFullBase = Path.GetFullPath(sBaseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string sFullPath = Path.GetFullPath(sPath);
            // GetFullPath has already resolved any ".." segments. The comparison ignores case.
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Initialize UI-controls to adapt control layout
        /// </summary>
        /// <param name="alProjects">List of project informations</param>
        private void LoadProjectInfoToControls(ArrayList alProjects)
        {
            Boolean bInPrefSelectSetted = false;
            // Stays -1 when every item's text contains ".zip", and then nothing is preselected.
            Int32 iPrefProjectIndex = -1;

            //Remove all projects from combobox
            cbProjects.Items.Clear();

            //Insert all projects to combobox
            foreach (ETSImportProjectInfo projInfo in alProjects)
            {
                //Add current File/Project/Package
                Int32 iCurrentIndex = cbProjects.Items.Add(projInfo);

                // Preselects the first item whose ToString() lacks ".zip". For items [P-1.zip,
                // House] the index becomes 1.
                if (!bInPrefSelectSetted)
                {
                    String sTest = projInfo.ToString().ToLower();
                    if (sTest.IndexOf(".zip") == -1)
                    {
                        iPrefProjectIndex = iCurrentIndex;
                        bInPrefSelectSetted = true;
                    }
                }
            }

            // Assigning SelectedIndex raises SelectedValueChanged, so the preselected project's
            // address level is applied at once.
            cbProjects.SelectedIndex = iPrefProjectIndex;
        }


        private void cbProjects_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Replacing an item in cbProjects can raise this event again. The flag makes a
                // nested call do nothing, and the finally block clears the flag even after an
                // exception.
                if (!this._Initializing)
                {
                    this._Initializing = true;

                    // Both a still-existing project file and non-empty combo text are needed. Only
                    // here is btnImport ever enabled.
                    if ((File.Exists(tbProjectFile.Text)) &&
                        ((cbProjects.Text != null) && (cbProjects.Text != string.Empty)))
                    {
                        btnImport.Enabled = true;

                        // The entry counts as protected only when its name ends in ".zip" and the
                        // combined path stays under the temp root.
                        ETSImportProjectInfo projInfo =
                            (ETSImportProjectInfo)cbProjects.SelectedItem;

                        //Check for protected file
                        if (projInfo.ProjectName.EndsWith(".zip") &&
                            IsInsideDirectory(_RootTempDir, Path.Combine(_RootTempDir, projInfo.ProjectName)))
                        {
                            //Generate path for zip-entry
                            string sPathExtractedFile = Path.Combine(_RootTempDir, projInfo.ProjectName);

                            //We have to extract and asking for password
                            String sNewPWD = null;

                            // An inner zip that is already present is reused from earlier
                            // selections or earlier runs.
                            if (!File.Exists(sPathExtractedFile))
                            {
                                ZipTools.ExtractFile(tbProjectFile.Text, projInfo.ProjectName, sPathExtractedFile);
                            }

                            //Unpack file with already given pwd
                            if (projInfo.PWD == null || projInfo.PWD == string.Empty)
                            {

                                // A filled entry already has PWD set and skips unlocking. A
                                // placeholder whose three tries failed or were cancelled keeps an
                                // empty PWD, so selecting it again asks again.
                                if (UnpackProjectInfo(sPathExtractedFile, ref sNewPWD))
                                {
                                    //Analyse file and get project info
                                    ETSImportProjectInfo projInfo4ETS =
                                        ExtractProjectInfo(Path.Combine(_RootTempDir, ETSDef.ETS_PROJECT_FILE_XML));

                                    //Save protected project name
                                    projInfo4ETS.ProjectName = projInfo.ProjectName;

                                    //Save password in project info
                                    projInfo4ETS.PWD = sNewPWD;

                                    //Replace old unfilled project
                                    int iIndex = cbProjects.Items.IndexOf(cbProjects.SelectedItem);
                                    // ProjectName is set back to the zip entry name and PWD is
                                    // stored, so later selections recognise the entry and skip the
                                    // prompt. The unpacked project.xml sits directly in the temp
                                    // root, and each unlock overwrites it.
                                    cbProjects.Items[iIndex] = projInfo4ETS;

                                    projInfo = projInfo4ETS;
                                }
                            }

                        }

                        // "TwoLevel" and "ThreeLevel" map to their boxes. Any other value,
                        // including "Free" or null, checks the N-level box, whereas
                        // ETSDef.GAStructureFromString defaults to three levels.
                        switch (projInfo.GroupAddressStructure)
                        {
                            case "TwoLevel":
                                radioButtonLevel2.Checked = true;
                                radioButtonLevel3.Checked = false;
                                radioButtonLevelN.Checked = false;
                                break;
                            case "ThreeLevel":
                                radioButtonLevel2.Checked = false;
                                radioButtonLevel3.Checked = true;
                                radioButtonLevelN.Checked = false;
                                break;
                            default:
                                radioButtonLevel2.Checked = false;
                                radioButtonLevel3.Checked = false;
                                radioButtonLevelN.Checked = true;
                                break;
                        }
                    }
                }
            }
            finally
            {
                this._Initializing = false;
            }
        }


        /// <summary>
        /// Unpack a already extracted file with asking user for password
        /// </summary>
        /// <param name="sPathExtractedFile">Path to already extracted file/would be some zip file</param>
        /// <returns>Successfull unpacked</returns>
        private Boolean UnpackProjectInfo(string sPathExtractedFile, ref string s)
        {
            Boolean bRes = false;

            // Allows at most three tries, and cancelling the dialog stops at once. A wrong
            // password either makes ExtractFileWithPWD return false or raises a ZipException, and
            // both lead to the next try.
            for (Int32 i = 0; i < 3; i++)
            {
                EnterPasswordForm passwordForm = new EnterPasswordForm();
                passwordForm.MessageText = VisualRes.MSG_PLEASE_ENTER_PWD_FOR_PROJECT;
                if (passwordForm.ShowDialog() != DialogResult.OK)
                {
                    break;
                }

                try
                {
                    if (EtsVersion == ETSVersion.ETS6)
                    {
                        // The same hash is stored in PWD by the caller, so for ETS6 the saved
                        // value is the hash and not the typed text.
                        s = ETSImportHelper.GetETS6PasswordHash(passwordForm.Password);
                    }
                    else
                    {
                        s = passwordForm.Password;
                    }

                    // Unpacks project.xml from the inner zip into the temp root itself, which is
                    // where cbProjects_SelectedValueChanged reads it from.
                    if (ZipTools.ExtractFileWithPWD(sPathExtractedFile, ETSDef.ETS_PROJECT_FILE_XML, Path.Combine(_RootTempDir, ETSDef.ETS_PROJECT_FILE_XML), s))
                    {
                        bRes = true;
                        break;
                    }

                }
                catch (ICSharpCode.SharpZipLib.Zip.ZipException exc)
                {
                    // Only ZipException is caught and shown, after which the loop goes on. Any
                    // other exception leaves the method.
                    MsgBoxes.Error(VisualRes.MSG_ERROR_DURING_UNPACK_FILE + " " + exc.ToString());
                }
            }

            // On false, s still holds the last value tried, and the caller ignores it.
            return bRes;
        }
        #endregion Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container only when called from Dispose(), not
            // from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETS4ImportForm));
            this.panel4 = new DevExpress.XtraEditors.PanelControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel3 = new DevExpress.XtraEditors.PanelControl();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
            this.radioButtonLevelN = new DevExpress.XtraEditors.CheckEdit();
            this.chkOverwriteManualChangedEisTypes = new DevExpress.XtraEditors.CheckEdit();
            this.chkImportNotConnectedObjects = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonLevel3 = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonLevel2 = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.cbProjects = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.btnGetETS4ProjecFile = new DevExpress.XtraEditors.SimpleButton();
            this.tbProjectFile = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panel4)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevelN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwriteManualChangedEisTypes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImportNotConnectedObjects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevel3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevel2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbProjectFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnImport.Name = "btnImport";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.radioButtonLevelN);
            this.groupBox3.Controls.Add(this.chkOverwriteManualChangedEisTypes);
            this.groupBox3.Controls.Add(this.chkImportNotConnectedObjects);
            this.groupBox3.Controls.Add(this.radioButtonLevel3);
            this.groupBox3.Controls.Add(this.radioButtonLevel2);
            this.groupBox3.Name = "groupBox3";
            // 
            // radioButtonLevelN
            // 
            resources.ApplyResources(this.radioButtonLevelN, "radioButtonLevelN");
            this.radioButtonLevelN.Name = "radioButtonLevelN";
            this.radioButtonLevelN.Properties.Caption = resources.GetString("radioButtonLevelN.Properties.Caption");
            this.radioButtonLevelN.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UnChecked;
            // 
            // chkOverwriteManualChangedEisTypes
            // 
            resources.ApplyResources(this.chkOverwriteManualChangedEisTypes, "chkOverwriteManualChangedEisTypes");
            this.chkOverwriteManualChangedEisTypes.Name = "chkOverwriteManualChangedEisTypes";
            this.chkOverwriteManualChangedEisTypes.Properties.Caption = resources.GetString("chkOverwriteManualChangedEisTypes.Properties.Caption");
            // 
            // chkImportNotConnectedObjects
            // 
            resources.ApplyResources(this.chkImportNotConnectedObjects, "chkImportNotConnectedObjects");
            this.chkImportNotConnectedObjects.Name = "chkImportNotConnectedObjects";
            this.chkImportNotConnectedObjects.Properties.Caption = resources.GetString("chkImportNotConnectedObjects.Properties.Caption");
            // 
            // radioButtonLevel3
            // 
            resources.ApplyResources(this.radioButtonLevel3, "radioButtonLevel3");
            this.radioButtonLevel3.Name = "radioButtonLevel3";
            this.radioButtonLevel3.Properties.Caption = resources.GetString("radioButtonLevel3.Properties.Caption");
            this.radioButtonLevel3.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UnChecked;
            // 
            // radioButtonLevel2
            // 
            resources.ApplyResources(this.radioButtonLevel2, "radioButtonLevel2");
            this.radioButtonLevel2.Name = "radioButtonLevel2";
            this.radioButtonLevel2.Properties.Caption = resources.GetString("radioButtonLevel2.Properties.Caption");
            this.radioButtonLevel2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UnChecked;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.cbProjects);
            this.groupBox2.Name = "groupBox2";
            // 
            // cbProjects
            // 
            resources.ApplyResources(this.cbProjects, "cbProjects");
            this.cbProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProjects.Name = "cbProjects";
            this.cbProjects.SelectedValueChanged += new System.EventHandler(this.cbProjects_SelectedValueChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnGetETS4ProjecFile);
            this.groupBox1.Controls.Add(this.tbProjectFile);
            this.groupBox1.Name = "groupBox1";
            // 
            // btnGetETS4ProjecFile
            // 
            resources.ApplyResources(this.btnGetETS4ProjecFile, "btnGetETS4ProjecFile");
            this.btnGetETS4ProjecFile.Name = "btnGetETS4ProjecFile";
            this.btnGetETS4ProjecFile.Click += new System.EventHandler(this.btnGetETS4ProjecFile_Click);
            // 
            // tbProjectFile
            // 
            resources.ApplyResources(this.tbProjectFile, "tbProjectFile");
            this.tbProjectFile.Name = "tbProjectFile";
            this.tbProjectFile.Properties.ReadOnly = true;
            // 
            // ETS4ImportForm
            // 
            this.AcceptButton = this.btnImport;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnImport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ETS4ImportForm.IconOptions.Icon")));
            this.Name = "ETS4ImportForm";
            ((System.ComponentModel.ISupportInitialize)(this.panel4)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevelN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwriteManualChangedEisTypes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImportNotConnectedObjects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevel3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLevel2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbProjectFile.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
