namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
    partial class TranslatorDictionaryControlUserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TranslatorDictionaryControlUserControl));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barMain = new DevExpress.XtraBars.Bar();
            this.beLanguages = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.bbiAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.tcLocalization = new DevExpress.XtraTab.XtraTabControl();
            this.tpUILanguage = new DevExpress.XtraTab.XtraTabPage();
            this.tlUILanguage = new DevExpress.XtraTreeList.TreeList();
            this.baseColumnEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcLocalization)).BeginInit();
            this.tcLocalization.SuspendLayout();
            this.tpUILanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlUILanguage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseColumnEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beLanguages,
            this.bbiAdd,
            this.bbiDelete});
            this.barManager1.MainMenu = this.barMain;
            this.barManager1.MaxItemId = 6;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEdit1});
            // 
            // barMain
            // 
            this.barMain.BarName = "barMain";
            this.barMain.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barMain.DockCol = 0;
            this.barMain.DockRow = 0;
            this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.beLanguages),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.KeyTip, this.bbiAdd, "", false, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard, "", ""),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.KeyTip, this.bbiDelete, "", false, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard, "", "")});
            this.barMain.OptionsBar.AllowQuickCustomization = false;
            this.barMain.OptionsBar.DrawDragBorder = false;
            this.barMain.OptionsBar.MultiLine = true;
            resources.ApplyResources(this.barMain, "barMain");
            // 
            // beLanguages
            // 
            resources.ApplyResources(this.beLanguages, "beLanguages");
            this.beLanguages.Edit = this.repositoryItemCheckedComboBoxEdit1;
            this.beLanguages.Enabled = false;
            this.beLanguages.Id = 0;
            this.beLanguages.Name = "beLanguages";
            this.beLanguages.EditValueChanged += new System.EventHandler(this.beLanguages_EditValueChanged);
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit1, "repositoryItemCheckedComboBoxEdit1");
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            this.repositoryItemCheckedComboBoxEdit1.SelectAllItemVisible = false;
            // 
            // bbiAdd
            // 
            resources.ApplyResources(this.bbiAdd, "bbiAdd");
            this.bbiAdd.Enabled = false;
            this.bbiAdd.Glyph = global::Sydefen.Editor.UI.Properties.Resources.Frontend_Datei1;
            this.bbiAdd.Id = 3;
            this.bbiAdd.Name = "bbiAdd";
            this.bbiAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAdd_ItemClick);
            // 
            // bbiDelete
            // 
            resources.ApplyResources(this.bbiDelete, "bbiDelete");
            this.bbiDelete.Enabled = false;
            this.bbiDelete.Glyph = global::Sydefen.Editor.UI.Properties.Resources.delete2_16x16;
            this.bbiDelete.Id = 4;
            this.bbiDelete.Name = "bbiDelete";
            this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.CausesValidation = false;
            resources.ApplyResources(this.standaloneBarDockControl1, "standaloneBarDockControl1");
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            // 
            // tcLocalization
            // 
            resources.ApplyResources(this.tcLocalization, "tcLocalization");
            this.tcLocalization.Name = "tcLocalization";
            this.tcLocalization.SelectedTabPage = this.tpUILanguage;
            this.tcLocalization.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpUILanguage});
            // 
            // tpUILanguage
            // 
            this.tpUILanguage.Controls.Add(this.tlUILanguage);
            this.tpUILanguage.Name = "tpUILanguage";
            resources.ApplyResources(this.tpUILanguage, "tpUILanguage");
            // 
            // tlUILanguage
            // 
            resources.ApplyResources(this.tlUILanguage, "tlUILanguage");
            this.tlUILanguage.Name = "tlUILanguage";
            this.tlUILanguage.OptionsSelection.MultiSelect = true;
            this.tlUILanguage.OptionsView.ShowIndicator = false;
            this.tlUILanguage.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.baseColumnEditor});
            this.tlUILanguage.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tlUILanguage_CellValueChanged);
            // 
            // baseColumnEditor
            // 
            this.baseColumnEditor.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.baseColumnEditor, "baseColumnEditor");
            this.baseColumnEditor.Name = "baseColumnEditor";
            // 
            // TranslatorDictionaryControlUserControl
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("TranslatorDictionaryControlUserControl.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcLocalization);
            this.Controls.Add(this.standaloneBarDockControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TranslatorDictionaryControlUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcLocalization)).EndInit();
            this.tcLocalization.ResumeLayout(false);
            this.tpUILanguage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlUILanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseColumnEditor)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barMain;
        private DevExpress.XtraBars.BarEditItem beLanguages;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraTab.XtraTabControl tcLocalization;
        private DevExpress.XtraTab.XtraTabPage tpUILanguage;
        private DevExpress.XtraTreeList.TreeList tlUILanguage;
        private DevExpress.XtraBars.BarButtonItem bbiAdd;
        private DevExpress.XtraBars.BarButtonItem bbiDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit baseColumnEditor;
    }
}
