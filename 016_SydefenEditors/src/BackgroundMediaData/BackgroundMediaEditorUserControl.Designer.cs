namespace Sydefen.Editors.BackgroundMediaData {
    partial class BackgroundMediaEditorUserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundMediaEditorUserControl));
            this.tabColors = new DevExpress.XtraTab.XtraTabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tabControlColors = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomColors = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomColors = new System.Windows.Forms.ListView();
            this.ilColor = new System.Windows.Forms.ImageList();
            this.tpDefaultColors = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultColors = new System.Windows.Forms.ListView();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ehColorColorPickerControl = new System.Windows.Forms.Integration.ElementHost();
            this.colorPickerControl1 = new Sydefen.Editor.WpfControls.ColorPicker.ColorPickerControl();
            this.sbdcColors = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.tabGradients = new DevExpress.XtraTab.XtraTabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tabControlGradients = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomGradients = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomGradients = new System.Windows.Forms.ListView();
            this.ilGradient = new System.Windows.Forms.ImageList();
            this.tpDefaultGradients = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultGradients = new System.Windows.Forms.ListView();
            this.panel8 = new System.Windows.Forms.Panel();
            this.ehColorGradientControl = new System.Windows.Forms.Integration.ElementHost();
            this.colorGradientControl2 = new Sydefen.Editor.WpfControls.ColorGradient.ColorGradientControl();
            this.sbdcGradient = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.tabImages = new DevExpress.XtraTab.XtraTabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabControlImages = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomImages = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomImages = new System.Windows.Forms.ListView();
            this.ilImages = new System.Windows.Forms.ImageList();
            this.tpDefaultImages = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultImages = new System.Windows.Forms.ListView();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ehImageBrushControl = new System.Windows.Forms.Integration.ElementHost();
            this.imageBrushControl1 = new Sydefen.Editor.WpfControls.ImageBrushCntrl.ImageBrushControl();
            this.sbdcImages = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.tabBackgroundMedia = new DevExpress.XtraTab.XtraTabControl();
            this.tabNullBrush = new DevExpress.XtraTab.XtraTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barColor = new DevExpress.XtraBars.Bar();
            this.bbiColorsColorPicker = new DevExpress.XtraBars.BarButtonItem();
            this.beiColorDialoSolidColor = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemColorEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.bbiAddCustomColor = new DevExpress.XtraBars.BarButtonItem();
            this.barGradient = new DevExpress.XtraBars.Bar();
            this.bbiGradientsColorPicker = new DevExpress.XtraBars.BarButtonItem();
            this.beiColorDialoGradient = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.bbiVerticalGradient = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHorizontalGradient = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRadialGradient = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFlipGradient = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddCustomGradient = new DevExpress.XtraBars.BarButtonItem();
            this.barImage = new DevExpress.XtraBars.Bar();
            this.bbiImagesOpenFileDialog = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.tabColors.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlColors)).BeginInit();
            this.tabControlColors.SuspendLayout();
            this.tpCustomColors.SuspendLayout();
            this.tpDefaultColors.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabGradients.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGradients)).BeginInit();
            this.tabControlGradients.SuspendLayout();
            this.tpCustomGradients.SuspendLayout();
            this.tpDefaultGradients.SuspendLayout();
            this.panel8.SuspendLayout();
            this.tabImages.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlImages)).BeginInit();
            this.tabControlImages.SuspendLayout();
            this.tpCustomImages.SuspendLayout();
            this.tpDefaultImages.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabBackgroundMedia)).BeginInit();
            this.tabBackgroundMedia.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabColors
            // 
            this.tabColors.Controls.Add(this.panel4);
            this.tabColors.Name = "tabColors";
            resources.ApplyResources(this.tabColors, "tabColors");
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.tabControlColors);
            this.panel4.Controls.Add(this.panel6);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // tabControlColors
            // 
            resources.ApplyResources(this.tabControlColors, "tabControlColors");
            this.tabControlColors.Name = "tabControlColors";
            this.tabControlColors.SelectedTabPage = this.tpCustomColors;
            this.tabControlColors.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomColors,
            this.tpDefaultColors});
            // 
            // tpCustomColors
            // 
            this.tpCustomColors.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("tpCustomColors.Appearance.PageClient.BackColor")));
            this.tpCustomColors.Appearance.PageClient.Options.UseBackColor = true;
            this.tpCustomColors.Controls.Add(this.lvCustomColors);
            this.tpCustomColors.Name = "tpCustomColors";
            resources.ApplyResources(this.tpCustomColors, "tpCustomColors");
            // 
            // lvCustomColors
            // 
            resources.ApplyResources(this.lvCustomColors, "lvCustomColors");
            this.lvCustomColors.HideSelection = false;
            this.lvCustomColors.LargeImageList = this.ilColor;
            this.lvCustomColors.MultiSelect = false;
            this.lvCustomColors.Name = "lvCustomColors";
            this.lvCustomColors.UseCompatibleStateImageBehavior = false;
            // 
            // ilColor
            // 
            this.ilColor.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this.ilColor, "ilColor");
            this.ilColor.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tpDefaultColors
            // 
            this.tpDefaultColors.Controls.Add(this.lvDefaultColors);
            this.tpDefaultColors.Name = "tpDefaultColors";
            resources.ApplyResources(this.tpDefaultColors, "tpDefaultColors");
            // 
            // lvDefaultColors
            // 
            resources.ApplyResources(this.lvDefaultColors, "lvDefaultColors");
            this.lvDefaultColors.HideSelection = false;
            this.lvDefaultColors.MultiSelect = false;
            this.lvDefaultColors.Name = "lvDefaultColors";
            this.lvDefaultColors.UseCompatibleStateImageBehavior = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.ehColorColorPickerControl);
            this.panel6.Controls.Add(this.sbdcColors);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // ehColorColorPickerControl
            // 
            resources.ApplyResources(this.ehColorColorPickerControl, "ehColorColorPickerControl");
            this.ehColorColorPickerControl.Name = "ehColorColorPickerControl";
            this.ehColorColorPickerControl.Child = this.colorPickerControl1;
            // 
            // sbdcColors
            // 
            this.sbdcColors.CausesValidation = false;
            resources.ApplyResources(this.sbdcColors, "sbdcColors");
            this.sbdcColors.Name = "sbdcColors";
            // 
            // tabGradients
            // 
            this.tabGradients.Controls.Add(this.panel7);
            this.tabGradients.Name = "tabGradients";
            resources.ApplyResources(this.tabGradients, "tabGradients");
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.tabControlGradients);
            this.panel7.Controls.Add(this.panel8);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // tabControlGradients
            // 
            resources.ApplyResources(this.tabControlGradients, "tabControlGradients");
            this.tabControlGradients.Name = "tabControlGradients";
            this.tabControlGradients.SelectedTabPage = this.tpCustomGradients;
            this.tabControlGradients.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomGradients,
            this.tpDefaultGradients});
            // 
            // tpCustomGradients
            // 
            this.tpCustomGradients.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("tpCustomGradients.Appearance.PageClient.BackColor")));
            this.tpCustomGradients.Appearance.PageClient.Options.UseBackColor = true;
            this.tpCustomGradients.Controls.Add(this.lvCustomGradients);
            this.tpCustomGradients.Name = "tpCustomGradients";
            resources.ApplyResources(this.tpCustomGradients, "tpCustomGradients");
            // 
            // lvCustomGradients
            // 
            resources.ApplyResources(this.lvCustomGradients, "lvCustomGradients");
            this.lvCustomGradients.HideSelection = false;
            this.lvCustomGradients.LargeImageList = this.ilGradient;
            this.lvCustomGradients.MultiSelect = false;
            this.lvCustomGradients.Name = "lvCustomGradients";
            this.lvCustomGradients.UseCompatibleStateImageBehavior = false;
            // 
            // ilGradient
            // 
            this.ilGradient.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this.ilGradient, "ilGradient");
            this.ilGradient.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tpDefaultGradients
            // 
            this.tpDefaultGradients.Controls.Add(this.lvDefaultGradients);
            this.tpDefaultGradients.Name = "tpDefaultGradients";
            resources.ApplyResources(this.tpDefaultGradients, "tpDefaultGradients");
            // 
            // lvDefaultGradients
            // 
            resources.ApplyResources(this.lvDefaultGradients, "lvDefaultGradients");
            this.lvDefaultGradients.HideSelection = false;
            this.lvDefaultGradients.MultiSelect = false;
            this.lvDefaultGradients.Name = "lvDefaultGradients";
            this.lvDefaultGradients.UseCompatibleStateImageBehavior = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.ehColorGradientControl);
            this.panel8.Controls.Add(this.sbdcGradient);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // ehColorGradientControl
            // 
            resources.ApplyResources(this.ehColorGradientControl, "ehColorGradientControl");
            this.ehColorGradientControl.Name = "ehColorGradientControl";
            this.ehColorGradientControl.Child = this.colorGradientControl2;
            // 
            // sbdcGradient
            // 
            this.sbdcGradient.CausesValidation = false;
            resources.ApplyResources(this.sbdcGradient, "sbdcGradient");
            this.sbdcGradient.Name = "sbdcGradient";
            // 
            // tabImages
            // 
            this.tabImages.Controls.Add(this.panel3);
            this.tabImages.Name = "tabImages";
            resources.ApplyResources(this.tabImages, "tabImages");
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tabControlImages);
            this.panel3.Controls.Add(this.panel5);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tabControlImages
            // 
            resources.ApplyResources(this.tabControlImages, "tabControlImages");
            this.tabControlImages.Name = "tabControlImages";
            this.tabControlImages.SelectedTabPage = this.tpCustomImages;
            this.tabControlImages.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomImages,
            this.tpDefaultImages});
            // 
            // tpCustomImages
            // 
            this.tpCustomImages.Appearance.PageClient.BackColor = ((System.Drawing.Color)(resources.GetObject("tpCustomImages.Appearance.PageClient.BackColor")));
            this.tpCustomImages.Appearance.PageClient.Options.UseBackColor = true;
            this.tpCustomImages.Controls.Add(this.lvCustomImages);
            this.tpCustomImages.Name = "tpCustomImages";
            resources.ApplyResources(this.tpCustomImages, "tpCustomImages");
            // 
            // lvCustomImages
            // 
            resources.ApplyResources(this.lvCustomImages, "lvCustomImages");
            this.lvCustomImages.HideSelection = false;
            this.lvCustomImages.LargeImageList = this.ilImages;
            this.lvCustomImages.MultiSelect = false;
            this.lvCustomImages.Name = "lvCustomImages";
            this.lvCustomImages.UseCompatibleStateImageBehavior = false;
            this.lvCustomImages.VirtualListSize = 0;
            this.lvCustomImages.VirtualMode = true;
            this.lvCustomImages.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvCustomImages_RetrieveVirtualItem);
            // 
            // ilImages
            // 
            this.ilImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this.ilImages, "ilImages");
            this.ilImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tpDefaultImages
            // 
            this.tpDefaultImages.Controls.Add(this.lvDefaultImages);
            this.tpDefaultImages.Name = "tpDefaultImages";
            resources.ApplyResources(this.tpDefaultImages, "tpDefaultImages");
            // 
            // lvDefaultImages
            // 
            resources.ApplyResources(this.lvDefaultImages, "lvDefaultImages");
            this.lvDefaultImages.HideSelection = false;
            this.lvDefaultImages.MultiSelect = false;
            this.lvDefaultImages.Name = "lvDefaultImages";
            this.lvDefaultImages.UseCompatibleStateImageBehavior = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.ehImageBrushControl);
            this.panel5.Controls.Add(this.sbdcImages);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // ehImageBrushControl
            // 
            resources.ApplyResources(this.ehImageBrushControl, "ehImageBrushControl");
            this.ehImageBrushControl.Name = "ehImageBrushControl";
            this.ehImageBrushControl.Child = this.imageBrushControl1;
            // 
            // sbdcImages
            // 
            this.sbdcImages.CausesValidation = false;
            resources.ApplyResources(this.sbdcImages, "sbdcImages");
            this.sbdcImages.Name = "sbdcImages";
            // 
            // tabBackgroundMedia
            // 
            resources.ApplyResources(this.tabBackgroundMedia, "tabBackgroundMedia");
            this.tabBackgroundMedia.Name = "tabBackgroundMedia";
            this.tabBackgroundMedia.SelectedTabPage = this.tabImages;
            this.tabBackgroundMedia.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabImages,
            this.tabColors,
            this.tabGradients,
            this.tabNullBrush});
            this.tabBackgroundMedia.Selected += new DevExpress.XtraTab.TabPageEventHandler(this.tabBackgroundMedia_Selected);
            // 
            // tabNullBrush
            // 
            this.tabNullBrush.Name = "tabNullBrush";
            resources.ApplyResources(this.tabNullBrush, "tabNullBrush");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabBackgroundMedia);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barColor,
            this.barGradient,
            this.barImage});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.sbdcImages);
            this.barManager1.DockControls.Add(this.sbdcColors);
            this.barManager1.DockControls.Add(this.sbdcGradient);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiColorsColorPicker,
            this.bbiGradientsColorPicker,
            this.barButtonItem1,
            this.bbiImagesOpenFileDialog,
            this.bbiAddCustomColor,
            this.bbiAddCustomGradient,
            this.bbiHorizontalGradient,
            this.bbiVerticalGradient,
            this.bbiRadialGradient,
            this.bbiFlipGradient,
            this.beiColorDialoGradient,
            this.beiColorDialoSolidColor});
            this.barManager1.MaxItemId = 17;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemColorEdit1,
            this.repositoryItemColorEdit2,
            this.repositoryItemColorEdit3});
            // 
            // barColor
            // 
            this.barColor.BarName = "Color Bar";
            this.barColor.DockCol = 0;
            this.barColor.DockRow = 0;
            this.barColor.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barColor.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiColorsColorPicker),
            new DevExpress.XtraBars.LinkPersistInfo(this.beiColorDialoSolidColor),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddCustomColor)});
            this.barColor.OptionsBar.AllowQuickCustomization = false;
            this.barColor.OptionsBar.DrawDragBorder = false;
            this.barColor.StandaloneBarDockControl = this.sbdcColors;
            resources.ApplyResources(this.barColor, "barColor");
            // 
            // bbiColorsColorPicker
            // 
            resources.ApplyResources(this.bbiColorsColorPicker, "bbiColorsColorPicker");
            this.bbiColorsColorPicker.Glyph = global::Sydefen.Editors.Properties.Resources.Pipette_Add_16;
            this.bbiColorsColorPicker.Id = 3;
            this.bbiColorsColorPicker.Name = "bbiColorsColorPicker";
            this.bbiColorsColorPicker.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiColorsColorPicker_ItemPress);
            // 
            // beiColorDialoSolidColor
            // 
            resources.ApplyResources(this.beiColorDialoSolidColor, "beiColorDialoSolidColor");
            this.beiColorDialoSolidColor.Edit = this.repositoryItemColorEdit3;
            this.beiColorDialoSolidColor.Id = 16;
            this.beiColorDialoSolidColor.Name = "beiColorDialoSolidColor";
            this.beiColorDialoSolidColor.EditValueChanged += new System.EventHandler(this.beiColorDialoSolidColor_EditValueChanged);
            // 
            // repositoryItemColorEdit3
            // 
            resources.ApplyResources(this.repositoryItemColorEdit3, "repositoryItemColorEdit3");
            this.repositoryItemColorEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit3.Buttons")))),
            });
            this.repositoryItemColorEdit3.Name = "repositoryItemColorEdit3";
            // 
            // bbiAddCustomColor
            // 
            resources.ApplyResources(this.bbiAddCustomColor, "bbiAddCustomColor");
            this.bbiAddCustomColor.Glyph = global::Sydefen.Editors.Properties.Resources.AddFile_16;
            this.bbiAddCustomColor.Id = 8;
            this.bbiAddCustomColor.Name = "bbiAddCustomColor";
            this.bbiAddCustomColor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddCustomColor_ItemClick);
            // 
            // barGradient
            // 
            this.barGradient.BarName = "Gradient Bar";
            this.barGradient.DockCol = 0;
            this.barGradient.DockRow = 0;
            this.barGradient.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barGradient.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGradientsColorPicker),
            new DevExpress.XtraBars.LinkPersistInfo(this.beiColorDialoGradient),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiVerticalGradient),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiHorizontalGradient),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRadialGradient),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFlipGradient),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddCustomGradient)});
            this.barGradient.OptionsBar.AllowQuickCustomization = false;
            this.barGradient.OptionsBar.DrawDragBorder = false;
            this.barGradient.StandaloneBarDockControl = this.sbdcGradient;
            resources.ApplyResources(this.barGradient, "barGradient");
            // 
            // bbiGradientsColorPicker
            // 
            resources.ApplyResources(this.bbiGradientsColorPicker, "bbiGradientsColorPicker");
            this.bbiGradientsColorPicker.Glyph = global::Sydefen.Editors.Properties.Resources.Pipette_Add_16;
            this.bbiGradientsColorPicker.Id = 4;
            this.bbiGradientsColorPicker.Name = "bbiGradientsColorPicker";
            this.bbiGradientsColorPicker.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiGradientsColorPicker_ItemPress);
            // 
            // beiColorDialoGradient
            // 
            this.beiColorDialoGradient.Edit = this.repositoryItemColorEdit2;
            this.beiColorDialoGradient.Id = 15;
            this.beiColorDialoGradient.Name = "beiColorDialoGradient";
            this.beiColorDialoGradient.EditValueChanged += new System.EventHandler(this.beiColorDialog_EditValueChanged);
            // 
            // repositoryItemColorEdit2
            // 
            resources.ApplyResources(this.repositoryItemColorEdit2, "repositoryItemColorEdit2");
            this.repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit2.Buttons")))),
            });
            this.repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            // 
            // bbiVerticalGradient
            // 
            this.bbiVerticalGradient.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiVerticalGradient, "bbiVerticalGradient");
            this.bbiVerticalGradient.Down = true;
            this.bbiVerticalGradient.Glyph = global::Sydefen.Editors.Properties.Resources.HorizontalGradient_16;
            this.bbiVerticalGradient.GroupIndex = 1;
            this.bbiVerticalGradient.Id = 11;
            this.bbiVerticalGradient.Name = "bbiVerticalGradient";
            this.bbiVerticalGradient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiVerticalGradient_ItemClick);
            // 
            // bbiHorizontalGradient
            // 
            this.bbiHorizontalGradient.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiHorizontalGradient, "bbiHorizontalGradient");
            this.bbiHorizontalGradient.Glyph = global::Sydefen.Editors.Properties.Resources.VerticalGradient_16;
            this.bbiHorizontalGradient.GroupIndex = 1;
            this.bbiHorizontalGradient.Id = 10;
            this.bbiHorizontalGradient.Name = "bbiHorizontalGradient";
            this.bbiHorizontalGradient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHorizontalGradient_ItemClick);
            // 
            // bbiRadialGradient
            // 
            this.bbiRadialGradient.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiRadialGradient, "bbiRadialGradient");
            this.bbiRadialGradient.Glyph = global::Sydefen.Editors.Properties.Resources.RadialGradient_16;
            this.bbiRadialGradient.GroupIndex = 1;
            this.bbiRadialGradient.Id = 12;
            this.bbiRadialGradient.Name = "bbiRadialGradient";
            this.bbiRadialGradient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRadialGradient_ItemClick);
            // 
            // bbiFlipGradient
            // 
            resources.ApplyResources(this.bbiFlipGradient, "bbiFlipGradient");
            this.bbiFlipGradient.Glyph = global::Sydefen.Editors.Properties.Resources.arrow_16;
            this.bbiFlipGradient.Id = 13;
            this.bbiFlipGradient.Name = "bbiFlipGradient";
            this.bbiFlipGradient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFlipGradient_ItemClick);
            // 
            // bbiAddCustomGradient
            // 
            resources.ApplyResources(this.bbiAddCustomGradient, "bbiAddCustomGradient");
            this.bbiAddCustomGradient.Glyph = global::Sydefen.Editors.Properties.Resources.AddFile_16;
            this.bbiAddCustomGradient.Id = 9;
            this.bbiAddCustomGradient.Name = "bbiAddCustomGradient";
            this.bbiAddCustomGradient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddCustomGradient_ItemClick);
            // 
            // barImage
            // 
            this.barImage.BarName = "Image Bar";
            this.barImage.DockCol = 0;
            this.barImage.DockRow = 0;
            this.barImage.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barImage.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiImagesOpenFileDialog)});
            this.barImage.OptionsBar.AllowQuickCustomization = false;
            this.barImage.OptionsBar.DrawDragBorder = false;
            this.barImage.StandaloneBarDockControl = this.sbdcImages;
            resources.ApplyResources(this.barImage, "barImage");
            // 
            // bbiImagesOpenFileDialog
            // 
            resources.ApplyResources(this.bbiImagesOpenFileDialog, "bbiImagesOpenFileDialog");
            this.bbiImagesOpenFileDialog.Glyph = global::Sydefen.Editors.Properties.Resources.AddFile_16;
            this.bbiImagesOpenFileDialog.Id = 7;
            this.bbiImagesOpenFileDialog.Name = "bbiImagesOpenFileDialog";
            this.bbiImagesOpenFileDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiImagesOpenFileDialog_ItemClick);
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Glyph = global::Sydefen.Editors.Properties.Resources.folder_16;
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit1.Buttons")))),
            });
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // BackgroundMediaEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "BackgroundMediaEditorUserControl";
            this.tabColors.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlColors)).EndInit();
            this.tabControlColors.ResumeLayout(false);
            this.tpCustomColors.ResumeLayout(false);
            this.tpDefaultColors.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.tabGradients.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGradients)).EndInit();
            this.tabControlGradients.ResumeLayout(false);
            this.tpCustomGradients.ResumeLayout(false);
            this.tpDefaultGradients.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.tabImages.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlImages)).EndInit();
            this.tabControlImages.ResumeLayout(false);
            this.tpCustomImages.ResumeLayout(false);
            this.tpDefaultImages.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabBackgroundMedia)).EndInit();
            this.tabBackgroundMedia.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTab.XtraTabPage tabColors;
        private DevExpress.XtraTab.XtraTabPage tabGradients;
        private DevExpress.XtraTab.XtraTabPage tabImages;
        private DevExpress.XtraTab.XtraTabControl tabBackgroundMedia;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        private DevExpress.XtraTab.XtraTabControl tabControlImages;
        private DevExpress.XtraTab.XtraTabPage tpCustomImages;
        private DevExpress.XtraTab.XtraTabPage tpDefaultImages;
        private DevExpress.XtraBars.StandaloneBarDockControl sbdcImages;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.Panel panel4;
        private DevExpress.XtraTab.XtraTabControl tabControlColors;
        private DevExpress.XtraTab.XtraTabPage tpCustomColors;
        private DevExpress.XtraTab.XtraTabPage tpDefaultColors;
        private System.Windows.Forms.Panel panel6;
        private DevExpress.XtraBars.StandaloneBarDockControl sbdcColors;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraBars.Bar barColor;
        private DevExpress.XtraBars.Bar barGradient;
        private System.Windows.Forms.Panel panel7;
        private DevExpress.XtraTab.XtraTabControl tabControlGradients;
        private DevExpress.XtraTab.XtraTabPage tpCustomGradients;
        private DevExpress.XtraTab.XtraTabPage tpDefaultGradients;
        private System.Windows.Forms.Panel panel8;
        private DevExpress.XtraBars.StandaloneBarDockControl sbdcGradient;
        private System.Windows.Forms.ListView lvCustomColors;
        private System.Windows.Forms.ListView lvDefaultColors;
        private System.Windows.Forms.ListView lvCustomGradients;
        private System.Windows.Forms.ListView lvDefaultGradients;
        private System.Windows.Forms.ListView lvCustomImages;
        private System.Windows.Forms.ListView lvDefaultImages;
        private DevExpress.XtraBars.BarButtonItem bbiColorsColorPicker;
        private DevExpress.XtraBars.BarButtonItem bbiGradientsColorPicker;
        private System.Windows.Forms.Integration.ElementHost ehColorColorPickerControl;
        private Sydefen.Editor.WpfControls.ColorPicker.ColorPickerControl colorPickerControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Bar barImage;
        private DevExpress.XtraBars.BarButtonItem bbiImagesOpenFileDialog;
        private DevExpress.XtraBars.BarButtonItem bbiAddCustomColor;
        private DevExpress.XtraBars.BarButtonItem bbiAddCustomGradient;
        private DevExpress.XtraBars.BarButtonItem bbiHorizontalGradient;
        private DevExpress.XtraBars.BarButtonItem bbiVerticalGradient;
        private DevExpress.XtraBars.BarButtonItem bbiRadialGradient;
        private DevExpress.XtraBars.BarButtonItem bbiFlipGradient;
        private System.Windows.Forms.Integration.ElementHost ehColorGradientControl;
        private Sydefen.Editor.WpfControls.ColorGradient.ColorGradientControl colorGradientControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private Sydefen.Editor.WpfControls.ColorGradient.ColorGradientControl colorGradientControl2;
        private DevExpress.XtraBars.BarEditItem beiColorDialoGradient;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
        private System.Windows.Forms.Integration.ElementHost ehImageBrushControl;
        private Sydefen.Editor.WpfControls.ImageBrushCntrl.ImageBrushControl imageBrushControl1;
        private DevExpress.XtraTab.XtraTabPage tabNullBrush;
        private DevExpress.XtraBars.BarEditItem beiColorDialoSolidColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit3;
        private System.Windows.Forms.ImageList ilImages;
        private System.Windows.Forms.ImageList ilColor;
        private System.Windows.Forms.ImageList ilGradient;
    }
}
