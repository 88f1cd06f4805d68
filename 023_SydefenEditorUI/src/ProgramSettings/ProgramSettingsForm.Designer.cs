using System;
using System.Collections;

namespace Sydefen.Editor.UI.ProgramSettings
{
    public class ProgramSettingsForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        string ActivePage = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
     
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettingsForm));
            this.NavBar = new DevExpress.XtraNavBar.NavBarControl();
            this.nbgDesigner = new DevExpress.XtraNavBar.NavBarGroup();
            this.nbiAppearance = new DevExpress.XtraNavBar.NavBarItem();
            this.nbiCommonSettings = new DevExpress.XtraNavBar.NavBarItem();
            this.nbiPageDesignerSettings = new DevExpress.XtraNavBar.NavBarItem();
            this.nbiLanguage = new DevExpress.XtraNavBar.NavBarItem();
            this.nbiDiagnostics = new DevExpress.XtraNavBar.NavBarItem();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.ControlArea = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NavBar
            // 
            this.NavBar.ActiveGroup = this.nbgDesigner;
            this.NavBar.ContentButtonHint = null;
            resources.ApplyResources(this.NavBar, "NavBar");
            this.NavBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.nbgDesigner});
            this.NavBar.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.nbiAppearance,
            this.nbiCommonSettings,
            this.nbiPageDesignerSettings,
            this.nbiLanguage,
            this.nbiDiagnostics});
            this.NavBar.LargeImages = this.imageList1;
            this.NavBar.LinkSelectionMode = DevExpress.XtraNavBar.LinkSelectionModeType.OneInGroup;
            this.NavBar.Name = "NavBar";
            this.NavBar.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.NavBar.StoreDefaultPaintStyleName = true;
            this.NavBar.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.NavBar_LinkClicked);
            // 
            // nbgDesigner
            // 
            resources.ApplyResources(this.nbgDesigner, "nbgDesigner");
            this.nbgDesigner.Expanded = true;
            this.nbgDesigner.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsText;
            this.nbgDesigner.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(this.nbiAppearance),
            new DevExpress.XtraNavBar.NavBarItemLink(this.nbiCommonSettings),
            new DevExpress.XtraNavBar.NavBarItemLink(this.nbiPageDesignerSettings),
            new DevExpress.XtraNavBar.NavBarItemLink(this.nbiLanguage),
            new DevExpress.XtraNavBar.NavBarItemLink(this.nbiDiagnostics)});
            this.nbgDesigner.Name = "nbgDesigner";
            this.nbgDesigner.SelectedLinkIndex = 4;
            // 
            // nbiAppearance
            // 
            resources.ApplyResources(this.nbiAppearance, "nbiAppearance");
            this.nbiAppearance.Name = "nbiAppearance";
            this.nbiAppearance.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nbiAppearance_LinkClicked);
            // 
            // nbiCommonSettings
            // 
            resources.ApplyResources(this.nbiCommonSettings, "nbiCommonSettings");
            this.nbiCommonSettings.Name = "nbiCommonSettings";
            this.nbiCommonSettings.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nbiCommonSettings_LinkClicked);
            // 
            // nbiPageDesignerSettings
            // 
            resources.ApplyResources(this.nbiPageDesignerSettings, "nbiPageDesignerSettings");
            this.nbiPageDesignerSettings.Name = "nbiPageDesignerSettings";
            this.nbiPageDesignerSettings.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nbiPageDesignerSettings_LinkClicked);
            // 
            // nbiLanguage
            // 
            resources.ApplyResources(this.nbiLanguage, "nbiLanguage");
            this.nbiLanguage.Name = "nbiLanguage";
            this.nbiLanguage.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nbiLanguage_LinkClicked);
            // 
            // nbiDiagnostics
            // 
            resources.ApplyResources(this.nbiDiagnostics, "nbiDiagnostics");
            this.nbiDiagnostics.Name = "nbiDiagnostics";
            this.nbiDiagnostics.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nbiDiagnostics_LinkClicked);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            // The list's image stream is not in the resources (the images are missing): four blank
            // placeholders stand for the navigation bar's images that the keys below name.
            for (int i = this.imageList1.Images.Count; i < 4; i++)
            {
                this.imageList1.Images.Add(new System.Drawing.Bitmap(32, 32));
            }
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            // 
            // ControlArea
            // 
            resources.ApplyResources(this.ControlArea, "ControlArea");
            this.ControlArea.Name = "ControlArea";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += btnCancel_Click;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += btnApply_Click;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += btnOk_Click;
            // 
            // statusBar1
            // 
            resources.ApplyResources(this.statusBar1, "statusBar1");
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Tag = "";
            // 
            // ProgramSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.ControlArea);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.NavBar);
            this.Controls.Add(this.statusBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ProgramSettingsForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PreferencesForm_Closing);
            this.Load += new System.EventHandler(this.ProgramSettingsForm_Load);
            this.Resize += new System.EventHandler(this.ProgramSettingsForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraNavBar.NavBarControl NavBar;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel ControlArea;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.StatusBar statusBar1;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraNavBar.NavBarGroup nbgDesigner;
        private DevExpress.XtraNavBar.NavBarItem nbiAppearance;
        private DevExpress.XtraNavBar.NavBarItem nbiCommonSettings;
        private DevExpress.XtraNavBar.NavBarItem nbiPageDesignerSettings;
        private DevExpress.XtraNavBar.NavBarItem nbiLanguage;
        private DevExpress.XtraNavBar.NavBarItem nbiDiagnostics;

        void LoadPages()
        {
            _AppearancePage.OnUpdateUI += new Sydefen.Definitions.UICommandDelegate(ProgramSettingsForm_OnUpdateUI);
            _Pages["AppearancePage"] = _AppearancePage;
            _Pages["CommonSettingsPage"] = _CommonSettingsPage;
            _Pages["PageDesignerSettings"] = _PageDesignerSettings;
            _Pages["LanguagePage"] = _LanguagePage;
            _Pages["DiagnosticsPage"] = _DiagnosticsPage;
            
            foreach (string sName in _Pages.Keys)
            {
                DevExpress.XtraEditors.XtraUserControl upg = (DevExpress.XtraEditors.XtraUserControl)_Pages[sName];
                upg.Dock = System.Windows.Forms.DockStyle.Fill;
                upg.Hide();
                ControlArea.Controls.Add(upg);
            }
            Activate("AppearancePage");
             NavBar.SelectedLink = NavBar.Groups[0].ItemLinks[0];
        }

        void ProgramSettingsForm_OnUpdateUI(Sydefen.Definitions.UIUpdateCommand uuc, object Value)
        {
            if (OnUpdateUI != null)
            {
                OnUpdateUI(uuc, Value);
            }
        }

        Hashtable _Pages = new Hashtable();
        ArrayList settingsPages = new ArrayList();
        AppearancePage _AppearancePage = new AppearancePage();
        CommonSettingsPage _CommonSettingsPage = new CommonSettingsPage();

        PageDesignerSettings _PageDesignerSettings = new PageDesignerSettings();
        Sydefen.UI.ProgramSettings.DiagnosticsPage _DiagnosticsPage = new Sydefen.UI.ProgramSettings.DiagnosticsPage();
        LanguagePage _LanguagePage = new LanguagePage();
        #endregion

        public ProgramSettingsForm()
        {
            InitializeComponent();
            LoadPages();
       }

        void LoadSettingsFromUserWindowsFile()
        {
            Sydefen.Utils.Persistence.DevExpressPersistenceHelper.ApplyDialogSettingsFromPersistence(Sydefen.Editor.Definitions.UIDefinitions.PROGRAMSETTINGSFORM_GUID.ToString(), this);
            
        }

        void SaveSettingsToUserWindowsFile()
        {
            Sydefen.Utils.Persistence.DevExpressPersistenceHelper.PersistDialog(Sydefen.Editor.Definitions.UIDefinitions.PROGRAMSETTINGSFORM_GUID.ToString(), this);
        }

        public void Show()
        {

        }

        public void Activate(string PageName)
        {
            if ((PageName != null) && (PageName != ActivePage))
            {
                System.Windows.Forms.UserControl spg;
                foreach (object o in this._Pages.Values)
                {
                    System.Windows.Forms.UserControl upg;
                    upg = (System.Windows.Forms.UserControl)o;
                    upg.Hide();
                }
                
                spg = (System.Windows.Forms.UserControl)this._Pages[PageName];
                if (spg != null)
                {
                    spg.Show();
                    ActivePage = PageName;
                }
            }
                
        }

        public void Apply()
        {
        }

        void btnApply_Click(object sender, EventArgs e)
        {
            if (OnPersistSettings != null) OnPersistSettings(this, e);
            Apply();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void btnOk_Click(object sender, EventArgs e)
        {
            if (OnPersistSettings != null) OnPersistSettings(this, e);
            Apply();
            this.Close();
        }

        private void NavBar_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            if (e.Link.Item.Tag is System.String)
            {
               Activate((string)e.Link.Item.Tag);
                NavBar.SelectedLink = e.Link;
            }
        }

        void PreferencesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        public event EventHandler OnPersistSettings;

        private void nbiAppearance_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            Activate("AppearancePage");
        }

        private void nbiCommonSettings_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            Activate("CommonSettingsPage");
        }

        private void nbiPageDesignerSettings_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            Activate("PageDesignerSettings");
        }

        private void nbiLanguage_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            Activate("LanguagePage");
        }

        private void nbiDiagnostics_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            Activate("DiagnosticsPage");
        }

        public event Sydefen.Definitions.UICommandDelegate OnUpdateUI;

        public void SetPageValues(System.Collections.Hashtable ht)
        {
            foreach (Sydefen.Definitions.Settings.IConfigurationSettingsPage isp in _Pages.Values)
            {
                isp.SetPageValues(ht);
            }
        }

        public System.Collections.Hashtable GetPageValueChanges()
        {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            foreach (Sydefen.Definitions.Settings.IConfigurationSettingsPage isp in _Pages.Values)
            {
                System.Collections.Hashtable htCange = isp.GetPageChanges();
                foreach (string s in htCange.Keys)
                {
                    ht[s] = htCange[s];
                }
            }
            return ht;
        }

        private void ProgramSettingsForm_Load(object sender, EventArgs e)
        {

        }

        private void ProgramSettingsForm_Resize(object sender, EventArgs e)
        {

        }
    }
}
