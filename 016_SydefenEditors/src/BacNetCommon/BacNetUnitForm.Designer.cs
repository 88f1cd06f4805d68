namespace Sydefen.Editors.BacNetCommon
{
    partial class BacNetUnitForm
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacNetUnitForm));
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl5 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl6 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl7 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl8 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl9 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl10 = new DevExpress.XtraBars.BarDockControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
            this.barButton_Import = new DevExpress.XtraBars.BarButtonItem();
            this.barButton_Export = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControl11 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl12 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl13 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl14 = new DevExpress.XtraBars.BarDockControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditUnitId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditUnitId)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Id = 0;
            this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            this.btnNew.Name = "btnNew";
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlTop.Appearance.FontSizeDelta")));
            this.barDockControlTop.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlTop.Appearance.FontStyleDelta")));
            this.barDockControlTop.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlTop.Appearance.GradientMode")));
            this.barDockControlTop.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlTop.Appearance.Image")));
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = null;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlBottom.Appearance.FontSizeDelta")));
            this.barDockControlBottom.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlBottom.Appearance.FontStyleDelta")));
            this.barDockControlBottom.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlBottom.Appearance.GradientMode")));
            this.barDockControlBottom.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlBottom.Appearance.Image")));
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = null;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlLeft.Appearance.FontSizeDelta")));
            this.barDockControlLeft.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlLeft.Appearance.FontStyleDelta")));
            this.barDockControlLeft.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlLeft.Appearance.GradientMode")));
            this.barDockControlLeft.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlLeft.Appearance.Image")));
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = null;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlRight.Appearance.FontSizeDelta")));
            this.barDockControlRight.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlRight.Appearance.FontStyleDelta")));
            this.barDockControlRight.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlRight.Appearance.GradientMode")));
            this.barDockControlRight.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlRight.Appearance.Image")));
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = null;
            // 
            // barDockControl1
            // 
            resources.ApplyResources(this.barDockControl1, "barDockControl1");
            this.barDockControl1.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl1.Appearance.FontSizeDelta")));
            this.barDockControl1.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl1.Appearance.FontStyleDelta")));
            this.barDockControl1.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl1.Appearance.GradientMode")));
            this.barDockControl1.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl1.Appearance.Image")));
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Manager = null;
            // 
            // barDockControl2
            // 
            resources.ApplyResources(this.barDockControl2, "barDockControl2");
            this.barDockControl2.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl2.Appearance.FontSizeDelta")));
            this.barDockControl2.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl2.Appearance.FontStyleDelta")));
            this.barDockControl2.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl2.Appearance.GradientMode")));
            this.barDockControl2.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl2.Appearance.Image")));
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Manager = null;
            // 
            // barDockControl3
            // 
            resources.ApplyResources(this.barDockControl3, "barDockControl3");
            this.barDockControl3.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl3.Appearance.FontSizeDelta")));
            this.barDockControl3.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl3.Appearance.FontStyleDelta")));
            this.barDockControl3.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl3.Appearance.GradientMode")));
            this.barDockControl3.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl3.Appearance.Image")));
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Manager = null;
            // 
            // barDockControl4
            // 
            resources.ApplyResources(this.barDockControl4, "barDockControl4");
            this.barDockControl4.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl4.Appearance.FontSizeDelta")));
            this.barDockControl4.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl4.Appearance.FontStyleDelta")));
            this.barDockControl4.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl4.Appearance.GradientMode")));
            this.barDockControl4.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl4.Appearance.Image")));
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Manager = null;
            // 
            // barDockControl5
            // 
            resources.ApplyResources(this.barDockControl5, "barDockControl5");
            this.barDockControl5.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl5.Appearance.FontSizeDelta")));
            this.barDockControl5.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl5.Appearance.FontStyleDelta")));
            this.barDockControl5.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl5.Appearance.GradientMode")));
            this.barDockControl5.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl5.Appearance.Image")));
            this.barDockControl5.CausesValidation = false;
            this.barDockControl5.Manager = null;
            // 
            // barDockControl6
            // 
            resources.ApplyResources(this.barDockControl6, "barDockControl6");
            this.barDockControl6.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl6.Appearance.FontSizeDelta")));
            this.barDockControl6.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl6.Appearance.FontStyleDelta")));
            this.barDockControl6.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl6.Appearance.GradientMode")));
            this.barDockControl6.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl6.Appearance.Image")));
            this.barDockControl6.CausesValidation = false;
            this.barDockControl6.Manager = null;
            // 
            // barDockControl7
            // 
            resources.ApplyResources(this.barDockControl7, "barDockControl7");
            this.barDockControl7.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl7.Appearance.FontSizeDelta")));
            this.barDockControl7.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl7.Appearance.FontStyleDelta")));
            this.barDockControl7.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl7.Appearance.GradientMode")));
            this.barDockControl7.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl7.Appearance.Image")));
            this.barDockControl7.CausesValidation = false;
            this.barDockControl7.Manager = null;
            // 
            // barDockControl8
            // 
            resources.ApplyResources(this.barDockControl8, "barDockControl8");
            this.barDockControl8.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl8.Appearance.FontSizeDelta")));
            this.barDockControl8.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl8.Appearance.FontStyleDelta")));
            this.barDockControl8.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl8.Appearance.GradientMode")));
            this.barDockControl8.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl8.Appearance.Image")));
            this.barDockControl8.CausesValidation = false;
            this.barDockControl8.Manager = null;
            // 
            // barDockControl9
            // 
            resources.ApplyResources(this.barDockControl9, "barDockControl9");
            this.barDockControl9.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl9.Appearance.FontSizeDelta")));
            this.barDockControl9.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl9.Appearance.FontStyleDelta")));
            this.barDockControl9.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl9.Appearance.GradientMode")));
            this.barDockControl9.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl9.Appearance.Image")));
            this.barDockControl9.CausesValidation = false;
            this.barDockControl9.Manager = null;
            // 
            // barDockControl10
            // 
            resources.ApplyResources(this.barDockControl10, "barDockControl10");
            this.barDockControl10.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl10.Appearance.FontSizeDelta")));
            this.barDockControl10.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl10.Appearance.FontStyleDelta")));
            this.barDockControl10.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl10.Appearance.GradientMode")));
            this.barDockControl10.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl10.Appearance.Image")));
            this.barDockControl10.CausesValidation = false;
            this.barDockControl10.Manager = null;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControl11);
            this.barManager1.DockControls.Add(this.barDockControl12);
            this.barManager1.DockControls.Add(this.barDockControl13);
            this.barManager1.DockControls.Add(this.barDockControl14);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.btnDelete,
            this.btnHelp,
            this.barButton_Import,
            this.barButton_Export,
            this.barListItem_Seperator});
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 10;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barListItem_Seperator),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButton_Import),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButton_Export)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.Image")));
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barListItem_Seperator
            // 
            resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
            this.barListItem_Seperator.Id = 9;
            this.barListItem_Seperator.ImageOptions.ImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.ImageIndex")));
            this.barListItem_Seperator.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.LargeImageIndex")));
            this.barListItem_Seperator.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barListItem_Seperator.ImageOptions.SvgImage")));
            this.barListItem_Seperator.MenuAppearance.HeaderItemAppearance.FontSizeDelta = ((int)(resources.GetObject("barListItem_Seperator.MenuAppearance.HeaderItemAppearance.FontSizeDelta")));
            this.barListItem_Seperator.MenuAppearance.HeaderItemAppearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barListItem_Seperator.MenuAppearance.HeaderItemAppearance.FontStyleDelta")));
            this.barListItem_Seperator.MenuAppearance.HeaderItemAppearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barListItem_Seperator.MenuAppearance.HeaderItemAppearance.GradientMode")));
            this.barListItem_Seperator.MenuAppearance.HeaderItemAppearance.Image = ((System.Drawing.Image)(resources.GetObject("barListItem_Seperator.MenuAppearance.HeaderItemAppearance.Image")));
            this.barListItem_Seperator.Name = "barListItem_Seperator";
            this.barListItem_Seperator.ShowChecks = true;
            // 
            // barButton_Import
            // 
            resources.ApplyResources(this.barButton_Import, "barButton_Import");
            this.barButton_Import.Id = 5;
            this.barButton_Import.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButton_Import.ImageOptions.ImageIndex")));
            this.barButton_Import.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButton_Import.ImageOptions.LargeImageIndex")));
            this.barButton_Import.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButton_Import.ImageOptions.SvgImage")));
            this.barButton_Import.Name = "barButton_Import";
            this.barButton_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_Import_ItemClick);
            // 
            // barButton_Export
            // 
            resources.ApplyResources(this.barButton_Export, "barButton_Export");
            this.barButton_Export.Id = 6;
            this.barButton_Export.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButton_Export.ImageOptions.ImageIndex")));
            this.barButton_Export.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButton_Export.ImageOptions.LargeImageIndex")));
            this.barButton_Export.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButton_Export.ImageOptions.SvgImage")));
            this.barButton_Export.Name = "barButton_Export";
            this.barButton_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_Export_ItemClick);
            // 
            // barDockControl11
            // 
            resources.ApplyResources(this.barDockControl11, "barDockControl11");
            this.barDockControl11.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl11.Appearance.FontSizeDelta")));
            this.barDockControl11.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl11.Appearance.FontStyleDelta")));
            this.barDockControl11.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl11.Appearance.GradientMode")));
            this.barDockControl11.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl11.Appearance.Image")));
            this.barDockControl11.CausesValidation = false;
            this.barDockControl11.Manager = this.barManager1;
            // 
            // barDockControl12
            // 
            resources.ApplyResources(this.barDockControl12, "barDockControl12");
            this.barDockControl12.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl12.Appearance.FontSizeDelta")));
            this.barDockControl12.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl12.Appearance.FontStyleDelta")));
            this.barDockControl12.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl12.Appearance.GradientMode")));
            this.barDockControl12.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl12.Appearance.Image")));
            this.barDockControl12.CausesValidation = false;
            this.barDockControl12.Manager = this.barManager1;
            // 
            // barDockControl13
            // 
            resources.ApplyResources(this.barDockControl13, "barDockControl13");
            this.barDockControl13.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl13.Appearance.FontSizeDelta")));
            this.barDockControl13.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl13.Appearance.FontStyleDelta")));
            this.barDockControl13.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl13.Appearance.GradientMode")));
            this.barDockControl13.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl13.Appearance.Image")));
            this.barDockControl13.CausesValidation = false;
            this.barDockControl13.Manager = this.barManager1;
            // 
            // barDockControl14
            // 
            resources.ApplyResources(this.barDockControl14, "barDockControl14");
            this.barDockControl14.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControl14.Appearance.FontSizeDelta")));
            this.barDockControl14.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControl14.Appearance.FontStyleDelta")));
            this.barDockControl14.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControl14.Appearance.GradientMode")));
            this.barDockControl14.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControl14.Appearance.Image")));
            this.barDockControl14.CausesValidation = false;
            this.barDockControl14.Manager = this.barManager1;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcId});
            this.treeList1.MinWidth = 17;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTextEditUnit,
            this.repItemSpinEditUnitId});
            this.treeList1.TreeLevelWidth = 15;
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repItemTextEditUnit;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcName.ImageOptions.ImageIndex")));
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repItemTextEditUnit
            // 
            resources.ApplyResources(this.repItemTextEditUnit, "repItemTextEditUnit");
            this.repItemTextEditUnit.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repItemTextEditUnit.Mask.AutoComplete")));
            this.repItemTextEditUnit.Mask.BeepOnError = ((bool)(resources.GetObject("repItemTextEditUnit.Mask.BeepOnError")));
            this.repItemTextEditUnit.Mask.EditMask = resources.GetString("repItemTextEditUnit.Mask.EditMask");
            this.repItemTextEditUnit.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemTextEditUnit.Mask.IgnoreMaskBlank")));
            this.repItemTextEditUnit.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemTextEditUnit.Mask.MaskType")));
            this.repItemTextEditUnit.Mask.PlaceHolder = ((char)(resources.GetObject("repItemTextEditUnit.Mask.PlaceHolder")));
            this.repItemTextEditUnit.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemTextEditUnit.Mask.SaveLiteral")));
            this.repItemTextEditUnit.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemTextEditUnit.Mask.ShowPlaceHolders")));
            this.repItemTextEditUnit.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repItemTextEditUnit.Mask.UseMaskAsDisplayFormat")));
            this.repItemTextEditUnit.Name = "repItemTextEditUnit";
            this.repItemTextEditUnit.ValidateOnEnterKey = true;
            this.repItemTextEditUnit.EditValueChanged += new System.EventHandler(this.repItemTextEditUnit_EditValueChanged);
            // 
            // tcId
            // 
            resources.ApplyResources(this.tcId, "tcId");
            this.tcId.ColumnEdit = this.repItemSpinEditUnitId;
            this.tcId.FieldName = "Unit ID";
            this.tcId.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcId.ImageOptions.ImageIndex")));
            this.tcId.Name = "tcId";
            // 
            // repItemSpinEditUnitId
            // 
            resources.ApplyResources(this.repItemSpinEditUnitId, "repItemSpinEditUnitId");
            this.repItemSpinEditUnitId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditUnitId.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repItemSpinEditUnitId.Mask.AutoComplete")));
            this.repItemSpinEditUnitId.Mask.BeepOnError = ((bool)(resources.GetObject("repItemSpinEditUnitId.Mask.BeepOnError")));
            this.repItemSpinEditUnitId.Mask.EditMask = resources.GetString("repItemSpinEditUnitId.Mask.EditMask");
            this.repItemSpinEditUnitId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemSpinEditUnitId.Mask.IgnoreMaskBlank")));
            this.repItemSpinEditUnitId.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemSpinEditUnitId.Mask.MaskType")));
            this.repItemSpinEditUnitId.Mask.PlaceHolder = ((char)(resources.GetObject("repItemSpinEditUnitId.Mask.PlaceHolder")));
            this.repItemSpinEditUnitId.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemSpinEditUnitId.Mask.SaveLiteral")));
            this.repItemSpinEditUnitId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemSpinEditUnitId.Mask.ShowPlaceHolders")));
            this.repItemSpinEditUnitId.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repItemSpinEditUnitId.Mask.UseMaskAsDisplayFormat")));
            this.repItemSpinEditUnitId.Name = "repItemSpinEditUnitId";
            this.repItemSpinEditUnitId.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditObjectId_Validating);
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnOkay.ImageOptions.ImageIndex")));
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageOptions.ImageIndex")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // BacNetUnitForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl13);
            this.Controls.Add(this.barDockControl14);
            this.Controls.Add(this.barDockControl12);
            this.Controls.Add(this.barDockControl11);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "BacNetUnitForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditUnitId)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl5;
        private DevExpress.XtraBars.BarDockControl barDockControl6;
        private DevExpress.XtraBars.BarDockControl barDockControl7;
        private DevExpress.XtraBars.BarDockControl barDockControl8;
        private DevExpress.XtraBars.BarDockControl barDockControl9;
        private DevExpress.XtraBars.BarDockControl barDockControl10;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem barButton_Import;
        private DevExpress.XtraBars.BarButtonItem barButton_Export;
        private DevExpress.XtraBars.BarDockControl barDockControl11;
        private DevExpress.XtraBars.BarDockControl barDockControl12;
        private DevExpress.XtraBars.BarDockControl barDockControl13;
        private DevExpress.XtraBars.BarDockControl barDockControl14;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditUnit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditUnitId;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraBars.BarListItem barListItem_Seperator;
    }
}
