namespace Sydefen.UI.InputDialogs
{
    partial class NewSolutionWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSolutionWizard));
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.btnCreateDefaultSolution = new DevExpress.XtraEditors.SimpleButton();
            this.wizardSolutionPage = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.lblSolutionPath = new DevExpress.XtraEditors.LabelControl();
            this.txtFolderName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.wizardProjectPage = new DevExpress.XtraWizard.WizardPage();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.lbProjects = new DevExpress.XtraEditors.ListBoxControl();
            this.btnDeleteProject = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddProject = new DevExpress.XtraEditors.SimpleButton();
            this.txtProjectName = new DevExpress.XtraEditors.TextEdit();
            this.wizardFinishPage = new DevExpress.XtraWizard.CompletionWizardPage();
            this.wizardPagesPage = new DevExpress.XtraWizard.WizardPage();
            this.tlPages = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.spinVerticalResolution = new DevExpress.XtraEditors.SpinEdit();
            this.spinHorizontalResolution = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cbMasterPage = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtPageName = new DevExpress.XtraEditors.TextEdit();
            this.btnDeletePage = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddPage = new DevExpress.XtraEditors.SimpleButton();
            this.cbProjects = new DevExpress.XtraEditors.ComboBoxEdit();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.wizardSolutionPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFolderName.Properties)).BeginInit();
            this.wizardProjectPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectName.Properties)).BeginInit();
            this.wizardPagesPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlPages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinVerticalResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHorizontalResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMasterPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPageName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbProjects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.btnCreateDefaultSolution);
            this.wizardControl1.Controls.Add(this.wizardSolutionPage);
            this.wizardControl1.Controls.Add(this.wizardProjectPage);
            this.wizardControl1.Controls.Add(this.wizardFinishPage);
            this.wizardControl1.Controls.Add(this.wizardPagesPage);
            resources.ApplyResources(this.wizardControl1, "wizardControl1");
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.wizardSolutionPage,
            this.wizardProjectPage,
            this.wizardPagesPage,
            this.wizardFinishPage});
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            // 
            // btnCreateDefaultSolution
            // 
            this.btnCreateDefaultSolution.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnCreateDefaultSolution, "btnCreateDefaultSolution");
            this.btnCreateDefaultSolution.Name = "btnCreateDefaultSolution";
            this.btnCreateDefaultSolution.Click += new System.EventHandler(this.btnCreateDefaultSolution_Click);
            // 
            // wizardSolutionPage
            // 
            this.wizardSolutionPage.Controls.Add(this.lblSolutionPath);
            this.wizardSolutionPage.Controls.Add(this.txtFolderName);
            this.wizardSolutionPage.Controls.Add(this.labelControl8);
            this.wizardSolutionPage.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.wizardSolutionPage, "wizardSolutionPage");
            this.wizardSolutionPage.Name = "wizardSolutionPage";
            // 
            // lblSolutionPath
            // 
            resources.ApplyResources(this.lblSolutionPath, "lblSolutionPath");
            this.lblSolutionPath.Name = "lblSolutionPath";
            // 
            // txtFolderName
            // 
            resources.ApplyResources(this.txtFolderName, "txtFolderName");
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFolderName_KeyPress);
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // wizardProjectPage
            // 
            this.wizardProjectPage.Controls.Add(this.labelControl7);
            this.wizardProjectPage.Controls.Add(this.lbProjects);
            this.wizardProjectPage.Controls.Add(this.btnDeleteProject);
            this.wizardProjectPage.Controls.Add(this.btnAddProject);
            this.wizardProjectPage.Controls.Add(this.txtProjectName);
            resources.ApplyResources(this.wizardProjectPage, "wizardProjectPage");
            this.wizardProjectPage.Name = "wizardProjectPage";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // lbProjects
            // 
            resources.ApplyResources(this.lbProjects, "lbProjects");
            this.lbProjects.Name = "lbProjects";
            // 
            // btnDeleteProject
            // 
            resources.ApplyResources(this.btnDeleteProject, "btnDeleteProject");
            this.btnDeleteProject.Name = "btnDeleteProject";
            this.btnDeleteProject.Click += new System.EventHandler(this.btnDeleteProject_Click);
            // 
            // btnAddProject
            // 
            resources.ApplyResources(this.btnAddProject, "btnAddProject");
            this.btnAddProject.Name = "btnAddProject";
            this.btnAddProject.Click += new System.EventHandler(this.btnAddProject_Click);
            // 
            // txtProjectName
            // 
            resources.ApplyResources(this.txtProjectName, "txtProjectName");
            this.txtProjectName.Name = "txtProjectName";
            // 
            // wizardFinishPage
            // 
            resources.ApplyResources(this.wizardFinishPage, "wizardFinishPage");
            this.wizardFinishPage.Name = "wizardFinishPage";
            // 
            // wizardPagesPage
            // 
            this.wizardPagesPage.Controls.Add(this.tlPages);
            this.wizardPagesPage.Controls.Add(this.spinVerticalResolution);
            this.wizardPagesPage.Controls.Add(this.spinHorizontalResolution);
            this.wizardPagesPage.Controls.Add(this.labelControl5);
            this.wizardPagesPage.Controls.Add(this.labelControl6);
            this.wizardPagesPage.Controls.Add(this.labelControl4);
            this.wizardPagesPage.Controls.Add(this.labelControl3);
            this.wizardPagesPage.Controls.Add(this.labelControl2);
            this.wizardPagesPage.Controls.Add(this.cbMasterPage);
            this.wizardPagesPage.Controls.Add(this.txtPageName);
            this.wizardPagesPage.Controls.Add(this.btnDeletePage);
            this.wizardPagesPage.Controls.Add(this.btnAddPage);
            this.wizardPagesPage.Controls.Add(this.cbProjects);
            resources.ApplyResources(this.wizardPagesPage, "wizardPagesPage");
            this.wizardPagesPage.Name = "wizardPagesPage";
            // 
            // tlPages
            // 
            this.tlPages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            resources.ApplyResources(this.tlPages, "tlPages");
            this.tlPages.Name = "tlPages";
            this.tlPages.OptionsBehavior.Editable = false;
            this.tlPages.OptionsDragAndDrop.ExpandNodeOnDrag = false;
            this.tlPages.OptionsLayout.AddNewColumns = false;
            this.tlPages.OptionsMenu.EnableColumnMenu = false;
            this.tlPages.OptionsMenu.EnableFooterMenu = false;
            this.tlPages.OptionsNavigation.AutoFocusNewNode = true;
            this.tlPages.OptionsView.ShowVertLines = false;
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "Pages";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // spinVerticalResolution
            // 
            resources.ApplyResources(this.spinVerticalResolution, "spinVerticalResolution");
            this.spinVerticalResolution.Name = "spinVerticalResolution";
            this.spinVerticalResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // spinHorizontalResolution
            // 
            resources.ApplyResources(this.spinHorizontalResolution, "spinHorizontalResolution");
            this.spinHorizontalResolution.Name = "spinHorizontalResolution";
            this.spinHorizontalResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // cbMasterPage
            // 
            resources.ApplyResources(this.cbMasterPage, "cbMasterPage");
            this.cbMasterPage.Name = "cbMasterPage";
            this.cbMasterPage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbMasterPage.Properties.Buttons"))))});
            // 
            // txtPageName
            // 
            resources.ApplyResources(this.txtPageName, "txtPageName");
            this.txtPageName.Name = "txtPageName";
            // 
            // btnDeletePage
            // 
            resources.ApplyResources(this.btnDeletePage, "btnDeletePage");
            this.btnDeletePage.Name = "btnDeletePage";
            this.btnDeletePage.Click += new System.EventHandler(this.btnDeletePage_Click);
            // 
            // btnAddPage
            // 
            resources.ApplyResources(this.btnAddPage, "btnAddPage");
            this.btnAddPage.Name = "btnAddPage";
            this.btnAddPage.Click += new System.EventHandler(this.btnAddPage_Click);
            // 
            // cbProjects
            // 
            resources.ApplyResources(this.cbProjects, "cbProjects");
            this.cbProjects.Name = "cbProjects";
            this.cbProjects.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbProjects.Properties.Buttons"))))});
            this.cbProjects.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbProjects.SelectedValueChanged += new System.EventHandler(this.cbProjects_SelectedValueChanged);
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // NewSolutionWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NewSolutionWizard";
            this.Load += new System.EventHandler(this.NewSolutionWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardSolutionPage.ResumeLayout(false);
            this.wizardSolutionPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFolderName.Properties)).EndInit();
            this.wizardProjectPage.ResumeLayout(false);
            this.wizardProjectPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectName.Properties)).EndInit();
            this.wizardPagesPage.ResumeLayout(false);
            this.wizardPagesPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlPages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinVerticalResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHorizontalResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMasterPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPageName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbProjects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage wizardSolutionPage;
        private DevExpress.XtraWizard.WizardPage wizardProjectPage;
        private DevExpress.XtraWizard.CompletionWizardPage wizardFinishPage;
        private DevExpress.XtraEditors.TextEdit txtFolderName;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ListBoxControl lbProjects;
        private DevExpress.XtraEditors.SimpleButton btnAddProject;
        private DevExpress.XtraEditors.TextEdit txtProjectName;
        private DevExpress.XtraWizard.WizardPage wizardPagesPage;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit cbMasterPage;
        private DevExpress.XtraEditors.TextEdit txtPageName;
        private DevExpress.XtraEditors.SimpleButton btnAddPage;
        private DevExpress.XtraEditors.ComboBoxEdit cbProjects;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinVerticalResolution;
        private DevExpress.XtraEditors.SpinEdit spinHorizontalResolution;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton btnDeletePage;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.SimpleButton btnDeleteProject;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private DevExpress.XtraEditors.SimpleButton btnCreateDefaultSolution;
        private DevExpress.XtraTreeList.TreeList tlPages;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl lblSolutionPath;
    }
}
