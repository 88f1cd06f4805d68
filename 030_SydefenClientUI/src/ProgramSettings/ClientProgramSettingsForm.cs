/*
 * Shows a settings dialog with five configuration pages in one panel, switched from a navigation
 * bar so that only one page is visible at a time. _Pages maps a fixed name to each page, and
 * Activate, the click handlers and GetCachingSettings all look pages up by those names. Callers
 * push one shared hashtable of values into every page with SetPageValues and read the merged edits
 * back with GetPageValueChanges. Pressing OK runs Apply, which builds caching parameters from the
 * optimization page and raises OnUpdateUI with UPD_CLIENT_SETTINGS before the form closes.
 */
using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraNavBar;

using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Definitions;
using Sydefen.Definitions.Settings;
using Sydefen.UI.ProgramSettings;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Client.UI.ProgramSettings
{
    public class ClientProgramSettingsForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Maps page names to page controls; each value is cast both to IConfigurationSettingsPage
        /// and to a user control, so every entry must be both.
        /// </summary>
        private Hashtable _Pages = new Hashtable();
        private ArrayList settingsPages = new ArrayList();
        private DiagnosticsPage _DiagnosticsPage = new DiagnosticsPage();
        private LanguagePage _LanguagePage = new LanguagePage();
        private AutostartPage _AutostartPage = new AutostartPage();
        private OptimizationPage _OptimizationPage = new OptimizationPage();
        private ClientExtrasPage _ClientExtraPage = new ClientExtrasPage();

        private System.Windows.Forms.Panel ControlArea;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.Panel panel1;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private NavBarControl NavBar;
        private NavBarGroup nbgDesigner;
        private NavBarItem nbiLanguage;
        private NavBarItem nbiDiagnostics;
        private NavBarItem nbiAutostart;
        private NavBarItem nbiOptimization;
        private NavBarItem nbiClientExtraSettings;
        private string ActivePage;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private string _SolutionBasePath = String.Empty;

        public event UICommandDelegate OnUpdateUI;
        /// <summary>
        /// Write-only; the value is also passed on to the autostart page.
        /// </summary>
        public string SolutionBasePath
        {
            set
            {
                _SolutionBasePath = value;
                _AutostartPage.SolutionBasePath = _SolutionBasePath;
            }
        }

        /// <summary>
        /// Hands the same table to every page, and each page picks out the keys it reads, so the
        /// table must hold every key any page casts.
        /// </summary>
        public void SetPageValues(Hashtable ht)
        {
            foreach (IConfigurationSettingsPage isp in _Pages.Values)
            {
                isp.SetPageValues(ht);
            }
        }

        /// <summary>
        /// If two pages report the same key, the page Hashtable enumerates last wins, and that
        /// order is not defined.
        /// </summary>
        public Hashtable GetPageValueChanges()
        {
            Hashtable htReturn = new Hashtable();
            foreach (IConfigurationSettingsPage isp in _Pages.Values)
            {
                Hashtable htTemp = isp.GetPageChanges();
                foreach (string strKey in htTemp.Keys)
                {
                    htReturn[strKey] = htTemp[strKey];
                }
            }
            return htReturn;
        }

        public ClientProgramSettingsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // InitializeComponent must run first because LoadPages adds the pages to ControlArea
            // and selects a link in NavBar, and both are created there.
            LoadPages();
        }

        private void _LanguagePage_OnApply(Hashtable htValues)
        {
            ProgramSettingsForm_OnUpdateUI(UIUpdateCommand.UPD_CLIENT_LANGUAGE, htValues["UserInterface/Language"]);
        }

        /// <summary>
        /// Docks each page to fill ControlArea and hides it, then shows the autostart page; the
        /// first link of the group is the autostart item, so the selected link matches the visible
        /// page.
        /// </summary>
        private void LoadPages()
        {
            _Pages["LanguagePage"] = _LanguagePage;
            _Pages["DiagnosticsPage"] = _DiagnosticsPage;
            _Pages["AutostartPage"] = _AutostartPage;
            _Pages["OptimizationPage"] = _OptimizationPage;
            _Pages["ClientExtraPage"] = _ClientExtraPage;
            foreach (string strPageKey in _Pages.Keys)
            {
                DevExpress.XtraEditors.XtraUserControl uc = (DevExpress.XtraEditors.XtraUserControl)_Pages[strPageKey];
                uc.Dock = DockStyle.Fill;
                uc.Hide();
                ControlArea.Controls.Add(uc);
            }
            Activate("AutostartPage");
            NavBar.SelectedLink = NavBar.Groups[0].ItemLinks[0];
        }

        /// <summary>
        /// Returns when nobody is subscribed; whatever command arrives, the event is raised as
        /// UPD_CLIENT_SETTINGS with the given value.
        /// </summary>
        public void ProgramSettingsForm_OnUpdateUI(UIUpdateCommand uuc, object Value)
        {
            if (this.OnUpdateUI == null)
                return;

            Hashtable htTemp = (_Pages["OptimizationPage"] as IConfigurationSettingsPage).GetPageChanges();
            uuc = UIUpdateCommand.UPD_CLIENT_SETTINGS;

            this.OnUpdateUI(uuc, Value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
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
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientProgramSettingsForm));
            NavBar = new DevExpress.XtraNavBar.NavBarControl();
            nbgDesigner = new DevExpress.XtraNavBar.NavBarGroup();
            nbiAutostart = new DevExpress.XtraNavBar.NavBarItem();
            nbiLanguage = new DevExpress.XtraNavBar.NavBarItem();
            nbiDiagnostics = new DevExpress.XtraNavBar.NavBarItem();
            nbiOptimization = new DevExpress.XtraNavBar.NavBarItem();
            nbiClientExtraSettings = new DevExpress.XtraNavBar.NavBarItem();
            imageList1 = new System.Windows.Forms.ImageList(components);
            ControlArea = new System.Windows.Forms.Panel();
            panel1 = new System.Windows.Forms.Panel();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            statusBar1 = new System.Windows.Forms.StatusBar();
            ((System.ComponentModel.ISupportInitialize)NavBar).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // NavBar
            // 
            resources.ApplyResources(NavBar, "NavBar");
            NavBar.ActiveGroup = nbgDesigner;
            NavBar.ContentButtonHint = null;
            NavBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] { nbgDesigner });
            NavBar.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] { nbiLanguage, nbiDiagnostics, nbiAutostart, nbiOptimization, nbiClientExtraSettings });
            NavBar.LargeImages = imageList1;
            NavBar.LinkSelectionMode = DevExpress.XtraNavBar.LinkSelectionModeType.OneInControl;
            NavBar.Name = "NavBar";
            NavBar.OptionsNavPane.ExpandedWidth = (int)resources.GetObject("resource.ExpandedWidth");
            NavBar.StoreDefaultPaintStyleName = true;
            NavBar.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(NavBar_LinkClicked);
            // 
            // nbgDesigner
            // 
            resources.ApplyResources(nbgDesigner, "nbgDesigner");
            nbgDesigner.Expanded = true;
            nbgDesigner.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.Default;
            nbgDesigner.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] { new DevExpress.XtraNavBar.NavBarItemLink(nbiAutostart), new DevExpress.XtraNavBar.NavBarItemLink(nbiLanguage), new DevExpress.XtraNavBar.NavBarItemLink(nbiDiagnostics), new DevExpress.XtraNavBar.NavBarItemLink(nbiOptimization), new DevExpress.XtraNavBar.NavBarItemLink(nbiClientExtraSettings) });
            nbgDesigner.Name = "nbgDesigner";
            nbgDesigner.SelectedLinkIndex = 4;
            // 
            // nbiAutostart
            // 
            resources.ApplyResources(nbiAutostart, "nbiAutostart");
            nbiAutostart.Name = "nbiAutostart";
            nbiAutostart.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiAutostart_LinkClicked);
            // 
            // nbiLanguage
            // 
            resources.ApplyResources(nbiLanguage, "nbiLanguage");
            nbiLanguage.Name = "nbiLanguage";
            nbiLanguage.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiLanguage_LinkClicked);
            // 
            // nbiDiagnostics
            // 
            resources.ApplyResources(nbiDiagnostics, "nbiDiagnostics");
            nbiDiagnostics.Name = "nbiDiagnostics";
            nbiDiagnostics.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiDiagnostics_LinkClicked);
            // 
            // nbiOptimization
            // 
            resources.ApplyResources(nbiOptimization, "nbiOptimization");
            nbiOptimization.Name = "nbiOptimization";
            nbiOptimization.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiOptimization_LinkClicked);
            // 
            // nbiClientExtraSettings
            // 
            resources.ApplyResources(nbiClientExtraSettings, "nbiClientExtraSettings");
            nbiClientExtraSettings.Name = "nbiClientExtraSettings";
            nbiClientExtraSettings.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(nbiClientExtraSettings_LinkClicked);
            // 
            // imageList1
            // 
            imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.White;
            imageList1.Images.SetKeyName(0, "BundledAttributes.gif");
            imageList1.Images.SetKeyName(1, "editor_css.ico");
            imageList1.Images.SetKeyName(2, "Projects.bmp");
            imageList1.Images.SetKeyName(3, "ascx.ico");
            // 
            // ControlArea
            // 
            resources.ApplyResources(ControlArea, "ControlArea");
            ControlArea.Name = "ControlArea";
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOk);
            panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // statusBar1
            // 
            resources.ApplyResources(statusBar1, "statusBar1");
            statusBar1.Name = "statusBar1";
            statusBar1.Tag = "";
            // 
            // ClientProgramSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(ControlArea);
            Controls.Add(panel1);
            Controls.Add(NavBar);
            Controls.Add(statusBar1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "ClientProgramSettingsForm";
            Load += new System.EventHandler(ProgramSettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)NavBar).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

	    /// <summary>
	    /// A null name or the already active page returns early; a name not in _Pages leaves every
	    /// page hidden and ActivePage unchanged.
	    /// </summary>
	    public void Activate(string PageName)
	    {
            if (PageName == null || PageName == ActivePage)
                return;
                
            foreach (UserControl uc in _Pages.Values)
                uc.Hide();

            UserControl ucToActivate = (UserControl)_Pages[PageName];
            if(ucToActivate != null)
            {
                ucToActivate.Show();
                ActivePage = PageName;
            }
	    }

        /// <summary>
        /// The event carries a PageCachingParams read from the optimization page's current controls
        /// and is raised only when there are subscribers.
        /// </summary>
        public void Apply()
        {
            SaveSettingsToUserWindowsFile();

            int i = (int)ClientConfigSettingsManager.Singleton.GetConfigValue("UserInterface/Language");

            if (this.OnUpdateUI != null)
            {
                PageCachingParams pcp = GetCachingSettings();
                this.OnUpdateUI(UIUpdateCommand.UPD_CLIENT_SETTINGS, pcp);
            }
        }

        /// <summary>
        /// The casts hold because the optimization page always writes both keys, the size through
        /// Convert.ToInt32; a checked box and a spinner value of 50 give (true, 50).
        /// </summary>
        private PageCachingParams GetCachingSettings()
        {
            Hashtable ht = (_Pages["OptimizationPage"] as IConfigurationSettingsPage).GetPageChanges();

            return new PageCachingParams((bool)ht["PerformanceOptimization/PageCaching"], (int)ht["PerformanceOptimization/CacheSize"]);
        }

        #region UIStuff
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Apply runs before Close, so listeners are notified before the form goes away.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            Apply();
            this.Close();
        }

        /// <summary>
        /// Acts only when the clicked item's Tag is a string, which is used as the page name.
        /// </summary>
        private void NavBar_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if(e.Link.Item.Tag is string)
            {
                Activate(e.Link.Item.Tag as string);
                NavBar.SelectedLink = e.Link;
            }
        }

        private void nbiCommonSettings_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            this.Activate("CommonSettingsPage");
        }

        private void nbiLanguage_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            this.Activate("LanguagePage");
        }

        private void nbiDiagnostics_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            this.Activate("DiagnosticsPage");
        }

        private void ProgramSettingsForm_Load(object sender, System.EventArgs e)
        {
            LoadSettingsFromUserWindowsFile();
        }

        #endregion // UIStuff

        private void LoadSettingsFromUserWindowsFile()
        {
        }

        private void SaveSettingsToUserWindowsFile()
        {
        }

        /// <summary>
        /// new hides Form.Show only for calls made through a ClientProgramSettingsForm reference;
        /// calls through Form or Control still reach the base method.
        /// </summary>
        public new void Show()
        {
        }

        /// <summary>
        /// Each item handler activates its page by a fixed key that must match a key added in
        /// LoadPages.
        /// </summary>
        private void nbiAutostart_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            this.Activate("AutostartPage");
        }

        private void nbiInformation_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            this.Activate("InformationPage");
        }

        private void nbiOptimization_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            this.Activate("OptimizationPage");
        }

        private void nbiClientExtraSettings_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            this.Activate("ClientExtraPage");
        }
    }
}
