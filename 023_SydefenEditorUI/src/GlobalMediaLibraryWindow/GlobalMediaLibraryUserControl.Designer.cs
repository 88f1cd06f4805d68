namespace Sydefen.Editor.UI.GlobalMediaLibraryWindow
{
    partial class GlobalMediaLibraryUserControl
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControlMediaLibrary = new DevExpress.XtraTab.XtraTabControl();
            this.tabImages = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlImages = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomImages = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomImages = new System.Windows.Forms.ListView();
            this.tpDefaultImages = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultImages = new System.Windows.Forms.ListView();
            this.tabColors = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlColors = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomColors = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomColors = new System.Windows.Forms.ListView();
            this.tpDefaultColors = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultColors = new System.Windows.Forms.ListView();
            this.tabGradients = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlGradients = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomGradients = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomGradients = new System.Windows.Forms.ListView();
            this.tpDefaultGradients = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultGradients = new System.Windows.Forms.ListView();
            this.tpFonts = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlFonts = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomFonts = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomFonts = new System.Windows.Forms.ListView();
            this.tpDefaultFonts = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultFonts = new System.Windows.Forms.ListView();
            this.tpAudio = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlAudio = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomAudio = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomAudio = new System.Windows.Forms.ListView();
            this.tpDefaultAudio = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultAudio = new System.Windows.Forms.ListView();
            this.tpVideo = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlVideo = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomVideo = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomVideo = new System.Windows.Forms.ListView();
            this.tpDefaultVideo = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultVideo = new System.Windows.Forms.ListView();
            this.tbCamera = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlCamera = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomCamera = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomCamera = new System.Windows.Forms.ListView();
            this.tpDefaultCamera = new DevExpress.XtraTab.XtraTabPage();
            this.lvDefaultCamera = new System.Windows.Forms.ListView();
            this.tpFiles = new DevExpress.XtraTab.XtraTabPage();
            this.tabControlFiles = new DevExpress.XtraTab.XtraTabControl();
            this.tpCustomFiles = new DevExpress.XtraTab.XtraTabPage();
            this.lvCustomFiles = new System.Windows.Forms.ListView();
            this.tpFileSystem = new DevExpress.XtraTab.XtraTabPage();
            this.lvFileSystem = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMediaLibrary)).BeginInit();
            this.tabControlMediaLibrary.SuspendLayout();
            this.tabImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlImages)).BeginInit();
            this.tabControlImages.SuspendLayout();
            this.tpCustomImages.SuspendLayout();
            this.tpDefaultImages.SuspendLayout();
            this.tabColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlColors)).BeginInit();
            this.tabControlColors.SuspendLayout();
            this.tpCustomColors.SuspendLayout();
            this.tpDefaultColors.SuspendLayout();
            this.tabGradients.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGradients)).BeginInit();
            this.tabControlGradients.SuspendLayout();
            this.tpCustomGradients.SuspendLayout();
            this.tpDefaultGradients.SuspendLayout();
            this.tpFonts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlFonts)).BeginInit();
            this.tabControlFonts.SuspendLayout();
            this.tpCustomFonts.SuspendLayout();
            this.tpDefaultFonts.SuspendLayout();
            this.tpAudio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAudio)).BeginInit();
            this.tabControlAudio.SuspendLayout();
            this.tpCustomAudio.SuspendLayout();
            this.tpDefaultAudio.SuspendLayout();
            this.tpVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlVideo)).BeginInit();
            this.tabControlVideo.SuspendLayout();
            this.tpCustomVideo.SuspendLayout();
            this.tpDefaultVideo.SuspendLayout();
            this.tbCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlCamera)).BeginInit();
            this.tabControlCamera.SuspendLayout();
            this.tpCustomCamera.SuspendLayout();
            this.tpDefaultCamera.SuspendLayout();
            this.tpFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlFiles)).BeginInit();
            this.tabControlFiles.SuspendLayout();
            this.tpCustomFiles.SuspendLayout();
            this.tpFileSystem.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlMediaLibrary
            // 
            this.tabControlMediaLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMediaLibrary.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.tabControlMediaLibrary.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlMediaLibrary.Location = new System.Drawing.Point(0, 0);
            this.tabControlMediaLibrary.Name = "tabControlMediaLibrary";
            this.tabControlMediaLibrary.SelectedTabPage = this.tabImages;
            this.tabControlMediaLibrary.Size = new System.Drawing.Size(1220, 419);
            this.tabControlMediaLibrary.TabIndex = 2;
            this.tabControlMediaLibrary.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabImages,
            this.tabColors,
            this.tabGradients,
            this.tpFonts,
            this.tpAudio,
            this.tpVideo,
            this.tbCamera,
            this.tpFiles});
            // 
            // tabImages
            // 
            this.tabImages.Controls.Add(this.tabControlImages);
            this.tabImages.Name = "tabImages";
            this.tabImages.Size = new System.Drawing.Size(1154, 413);
            this.tabImages.Text = "Images";
            // 
            // tabControlImages
            // 
            this.tabControlImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlImages.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlImages.Location = new System.Drawing.Point(0, 0);
            this.tabControlImages.Name = "tabControlImages";
            this.tabControlImages.SelectedTabPage = this.tpCustomImages;
            this.tabControlImages.Size = new System.Drawing.Size(1154, 413);
            this.tabControlImages.TabIndex = 4;
            this.tabControlImages.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomImages,
            this.tpDefaultImages});
            // 
            // tpCustomImages
            // 
            this.tpCustomImages.Controls.Add(this.lvCustomImages);
            this.tpCustomImages.Name = "tpCustomImages";
            this.tpCustomImages.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomImages.Text = "Custom Images";
            // 
            // lvCustomImages
            // 
            this.lvCustomImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomImages.HideSelection = false;
            this.lvCustomImages.Location = new System.Drawing.Point(0, 0);
            this.lvCustomImages.MultiSelect = false;
            this.lvCustomImages.Name = "lvCustomImages";
            this.lvCustomImages.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomImages.TabIndex = 5;
            this.lvCustomImages.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultImages
            // 
            this.tpDefaultImages.Controls.Add(this.lvDefaultImages);
            this.tpDefaultImages.Name = "tpDefaultImages";
            this.tpDefaultImages.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultImages.Text = "Default Images";
            // 
            // lvDefaultImages
            // 
            this.lvDefaultImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultImages.HideSelection = false;
            this.lvDefaultImages.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultImages.MultiSelect = false;
            this.lvDefaultImages.Name = "lvDefaultImages";
            this.lvDefaultImages.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultImages.TabIndex = 6;
            this.lvDefaultImages.UseCompatibleStateImageBehavior = false;
            // 
            // tabColors
            // 
            this.tabColors.Controls.Add(this.tabControlColors);
            this.tabColors.Name = "tabColors";
            this.tabColors.Size = new System.Drawing.Size(1154, 413);
            this.tabColors.Text = "Colors";
            // 
            // tabControlColors
            // 
            this.tabControlColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlColors.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlColors.Location = new System.Drawing.Point(0, 0);
            this.tabControlColors.Name = "tabControlColors";
            this.tabControlColors.SelectedTabPage = this.tpCustomColors;
            this.tabControlColors.Size = new System.Drawing.Size(1154, 413);
            this.tabControlColors.TabIndex = 3;
            this.tabControlColors.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomColors,
            this.tpDefaultColors});
            // 
            // tpCustomColors
            // 
            this.tpCustomColors.Controls.Add(this.lvCustomColors);
            this.tpCustomColors.Name = "tpCustomColors";
            this.tpCustomColors.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomColors.Text = "Custom Colors";
            // 
            // lvCustomColors
            // 
            this.lvCustomColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomColors.HideSelection = false;
            this.lvCustomColors.Location = new System.Drawing.Point(0, 0);
            this.lvCustomColors.MultiSelect = false;
            this.lvCustomColors.Name = "lvCustomColors";
            this.lvCustomColors.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomColors.TabIndex = 5;
            this.lvCustomColors.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultColors
            // 
            this.tpDefaultColors.Controls.Add(this.lvDefaultColors);
            this.tpDefaultColors.Name = "tpDefaultColors";
            this.tpDefaultColors.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultColors.Text = "Default Colors";
            // 
            // lvDefaultColors
            // 
            this.lvDefaultColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultColors.HideSelection = false;
            this.lvDefaultColors.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultColors.MultiSelect = false;
            this.lvDefaultColors.Name = "lvDefaultColors";
            this.lvDefaultColors.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultColors.TabIndex = 6;
            this.lvDefaultColors.UseCompatibleStateImageBehavior = false;
            // 
            // tabGradients
            // 
            this.tabGradients.Controls.Add(this.tabControlGradients);
            this.tabGradients.Name = "tabGradients";
            this.tabGradients.Size = new System.Drawing.Size(1154, 413);
            this.tabGradients.Text = "Gradients";
            // 
            // tabControlGradients
            // 
            this.tabControlGradients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlGradients.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlGradients.Location = new System.Drawing.Point(0, 0);
            this.tabControlGradients.Name = "tabControlGradients";
            this.tabControlGradients.SelectedTabPage = this.tpCustomGradients;
            this.tabControlGradients.Size = new System.Drawing.Size(1154, 413);
            this.tabControlGradients.TabIndex = 4;
            this.tabControlGradients.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomGradients,
            this.tpDefaultGradients});
            // 
            // tpCustomGradients
            // 
            this.tpCustomGradients.Controls.Add(this.lvCustomGradients);
            this.tpCustomGradients.Name = "tpCustomGradients";
            this.tpCustomGradients.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomGradients.Text = "Custom Gradients";
            // 
            // lvCustomGradients
            // 
            this.lvCustomGradients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomGradients.HideSelection = false;
            this.lvCustomGradients.Location = new System.Drawing.Point(0, 0);
            this.lvCustomGradients.MultiSelect = false;
            this.lvCustomGradients.Name = "lvCustomGradients";
            this.lvCustomGradients.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomGradients.TabIndex = 5;
            this.lvCustomGradients.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultGradients
            // 
            this.tpDefaultGradients.Controls.Add(this.lvDefaultGradients);
            this.tpDefaultGradients.Name = "tpDefaultGradients";
            this.tpDefaultGradients.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultGradients.Text = "Default Gradients";
            // 
            // lvDefaultGradients
            // 
            this.lvDefaultGradients.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultGradients.HideSelection = false;
            this.lvDefaultGradients.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultGradients.MultiSelect = false;
            this.lvDefaultGradients.Name = "lvDefaultGradients";
            this.lvDefaultGradients.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultGradients.TabIndex = 6;
            this.lvDefaultGradients.UseCompatibleStateImageBehavior = false;
            // 
            // tpFonts
            // 
            this.tpFonts.Controls.Add(this.tabControlFonts);
            this.tpFonts.Name = "tpFonts";
            this.tpFonts.Size = new System.Drawing.Size(1154, 413);
            this.tpFonts.Text = "Fonts";
            // 
            // tabControlFonts
            // 
            this.tabControlFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlFonts.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlFonts.Location = new System.Drawing.Point(0, 0);
            this.tabControlFonts.Name = "tabControlFonts";
            this.tabControlFonts.SelectedTabPage = this.tpCustomFonts;
            this.tabControlFonts.Size = new System.Drawing.Size(1154, 413);
            this.tabControlFonts.TabIndex = 5;
            this.tabControlFonts.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomFonts,
            this.tpDefaultFonts});
            // 
            // tpCustomFonts
            // 
            this.tpCustomFonts.Controls.Add(this.lvCustomFonts);
            this.tpCustomFonts.Name = "tpCustomFonts";
            this.tpCustomFonts.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomFonts.Text = "Custom Fonts";
            // 
            // lvCustomFonts
            // 
            this.lvCustomFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomFonts.HideSelection = false;
            this.lvCustomFonts.Location = new System.Drawing.Point(0, 0);
            this.lvCustomFonts.MultiSelect = false;
            this.lvCustomFonts.Name = "lvCustomFonts";
            this.lvCustomFonts.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomFonts.TabIndex = 5;
            this.lvCustomFonts.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultFonts
            // 
            this.tpDefaultFonts.Controls.Add(this.lvDefaultFonts);
            this.tpDefaultFonts.Name = "tpDefaultFonts";
            this.tpDefaultFonts.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultFonts.Text = "Default Fonts";
            // 
            // lvDefaultFonts
            // 
            this.lvDefaultFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultFonts.HideSelection = false;
            this.lvDefaultFonts.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultFonts.MultiSelect = false;
            this.lvDefaultFonts.Name = "lvDefaultFonts";
            this.lvDefaultFonts.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultFonts.TabIndex = 6;
            this.lvDefaultFonts.UseCompatibleStateImageBehavior = false;
            // 
            // tpAudio
            // 
            this.tpAudio.Controls.Add(this.tabControlAudio);
            this.tpAudio.Name = "tpAudio";
            this.tpAudio.Size = new System.Drawing.Size(1154, 413);
            this.tpAudio.Text = "Audio";
            // 
            // tabControlAudio
            // 
            this.tabControlAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlAudio.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlAudio.Location = new System.Drawing.Point(0, 0);
            this.tabControlAudio.Name = "tabControlAudio";
            this.tabControlAudio.SelectedTabPage = this.tpCustomAudio;
            this.tabControlAudio.Size = new System.Drawing.Size(1154, 413);
            this.tabControlAudio.TabIndex = 4;
            this.tabControlAudio.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomAudio,
            this.tpDefaultAudio});
            // 
            // tpCustomAudio
            // 
            this.tpCustomAudio.Controls.Add(this.lvCustomAudio);
            this.tpCustomAudio.Name = "tpCustomAudio";
            this.tpCustomAudio.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomAudio.Text = "Custom Audio";
            // 
            // lvCustomAudio
            // 
            this.lvCustomAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomAudio.HideSelection = false;
            this.lvCustomAudio.Location = new System.Drawing.Point(0, 0);
            this.lvCustomAudio.MultiSelect = false;
            this.lvCustomAudio.Name = "lvCustomAudio";
            this.lvCustomAudio.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomAudio.TabIndex = 5;
            this.lvCustomAudio.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultAudio
            // 
            this.tpDefaultAudio.Controls.Add(this.lvDefaultAudio);
            this.tpDefaultAudio.Name = "tpDefaultAudio";
            this.tpDefaultAudio.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultAudio.Text = "Default Audio";
            // 
            // lvDefaultAudio
            // 
            this.lvDefaultAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultAudio.HideSelection = false;
            this.lvDefaultAudio.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultAudio.MultiSelect = false;
            this.lvDefaultAudio.Name = "lvDefaultAudio";
            this.lvDefaultAudio.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultAudio.TabIndex = 6;
            this.lvDefaultAudio.UseCompatibleStateImageBehavior = false;
            // 
            // tpVideo
            // 
            this.tpVideo.Controls.Add(this.tabControlVideo);
            this.tpVideo.Name = "tpVideo";
            this.tpVideo.Size = new System.Drawing.Size(1154, 413);
            this.tpVideo.Text = "Video";
            // 
            // tabControlVideo
            // 
            this.tabControlVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlVideo.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlVideo.Location = new System.Drawing.Point(0, 0);
            this.tabControlVideo.Name = "tabControlVideo";
            this.tabControlVideo.SelectedTabPage = this.tpCustomVideo;
            this.tabControlVideo.Size = new System.Drawing.Size(1154, 413);
            this.tabControlVideo.TabIndex = 4;
            this.tabControlVideo.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomVideo,
            this.tpDefaultVideo});
            // 
            // tpCustomVideo
            // 
            this.tpCustomVideo.Controls.Add(this.lvCustomVideo);
            this.tpCustomVideo.Name = "tpCustomVideo";
            this.tpCustomVideo.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomVideo.Text = "Custom Video";
            // 
            // lvCustomVideo
            // 
            this.lvCustomVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomVideo.HideSelection = false;
            this.lvCustomVideo.Location = new System.Drawing.Point(0, 0);
            this.lvCustomVideo.MultiSelect = false;
            this.lvCustomVideo.Name = "lvCustomVideo";
            this.lvCustomVideo.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomVideo.TabIndex = 5;
            this.lvCustomVideo.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultVideo
            // 
            this.tpDefaultVideo.Controls.Add(this.lvDefaultVideo);
            this.tpDefaultVideo.Name = "tpDefaultVideo";
            this.tpDefaultVideo.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultVideo.Text = "Default Video";
            // 
            // lvDefaultVideo
            // 
            this.lvDefaultVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultVideo.HideSelection = false;
            this.lvDefaultVideo.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultVideo.MultiSelect = false;
            this.lvDefaultVideo.Name = "lvDefaultVideo";
            this.lvDefaultVideo.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultVideo.TabIndex = 6;
            this.lvDefaultVideo.UseCompatibleStateImageBehavior = false;
            // 
            // tbCamera
            // 
            this.tbCamera.Controls.Add(this.tabControlCamera);
            this.tbCamera.Name = "tbCamera";
            this.tbCamera.Size = new System.Drawing.Size(1154, 413);
            this.tbCamera.Text = "Camera";
            // 
            // tabControlCamera
            // 
            this.tabControlCamera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlCamera.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlCamera.Location = new System.Drawing.Point(0, 0);
            this.tabControlCamera.Name = "tabControlCamera";
            this.tabControlCamera.SelectedTabPage = this.tpDefaultCamera;
            this.tabControlCamera.Size = new System.Drawing.Size(1154, 413);
            this.tabControlCamera.TabIndex = 4;
            this.tabControlCamera.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomCamera,
            this.tpDefaultCamera});
            // 
            // tpCustomCamera
            // 
            this.tpCustomCamera.Controls.Add(this.lvCustomCamera);
            this.tpCustomCamera.Name = "tpCustomCamera";
            this.tpCustomCamera.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomCamera.Text = "Custom Camera";
            // 
            // lvCustomCamera
            // 
            this.lvCustomCamera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomCamera.HideSelection = false;
            this.lvCustomCamera.Location = new System.Drawing.Point(0, 0);
            this.lvCustomCamera.MultiSelect = false;
            this.lvCustomCamera.Name = "lvCustomCamera";
            this.lvCustomCamera.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomCamera.TabIndex = 5;
            this.lvCustomCamera.UseCompatibleStateImageBehavior = false;
            // 
            // tpDefaultCamera
            // 
            this.tpDefaultCamera.Controls.Add(this.lvDefaultCamera);
            this.tpDefaultCamera.Name = "tpDefaultCamera";
            this.tpDefaultCamera.Size = new System.Drawing.Size(1148, 385);
            this.tpDefaultCamera.Text = "Default Camera";
            // 
            // lvDefaultCamera
            // 
            this.lvDefaultCamera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefaultCamera.HideSelection = false;
            this.lvDefaultCamera.Location = new System.Drawing.Point(0, 0);
            this.lvDefaultCamera.MultiSelect = false;
            this.lvDefaultCamera.Name = "lvDefaultCamera";
            this.lvDefaultCamera.Size = new System.Drawing.Size(1148, 385);
            this.lvDefaultCamera.TabIndex = 6;
            this.lvDefaultCamera.UseCompatibleStateImageBehavior = false;
            // 
            // tpFiles
            // 
            this.tpFiles.Controls.Add(this.tabControlFiles);
            this.tpFiles.Name = "tpFiles";
            this.tpFiles.Size = new System.Drawing.Size(1154, 413);
            this.tpFiles.Text = "Files";
            // 
            // tabControlFiles
            // 
            this.tabControlFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlFiles.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabControlFiles.Location = new System.Drawing.Point(0, 0);
            this.tabControlFiles.Name = "tabControlFiles";
            this.tabControlFiles.SelectedTabPage = this.tpCustomFiles;
            this.tabControlFiles.Size = new System.Drawing.Size(1154, 413);
            this.tabControlFiles.TabIndex = 5;
            this.tabControlFiles.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCustomFiles,
            this.tpFileSystem});
            // 
            // tpCustomFiles
            // 
            this.tpCustomFiles.Controls.Add(this.lvCustomFiles);
            this.tpCustomFiles.Name = "tpCustomFiles";
            this.tpCustomFiles.Size = new System.Drawing.Size(1148, 385);
            this.tpCustomFiles.Text = "Custom Files";
            // 
            // lvCustomFiles
            // 
            this.lvCustomFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCustomFiles.HideSelection = false;
            this.lvCustomFiles.Location = new System.Drawing.Point(0, 0);
            this.lvCustomFiles.MultiSelect = false;
            this.lvCustomFiles.Name = "lvCustomFiles";
            this.lvCustomFiles.Size = new System.Drawing.Size(1148, 385);
            this.lvCustomFiles.TabIndex = 5;
            this.lvCustomFiles.UseCompatibleStateImageBehavior = false;
            // 
            // tpFileSystem
            // 
            this.tpFileSystem.Controls.Add(this.lvFileSystem);
            this.tpFileSystem.Name = "tpFileSystem";
            this.tpFileSystem.Size = new System.Drawing.Size(1148, 385);
            this.tpFileSystem.Text = "File System";
            // 
            // lvFileSystem
            // 
            this.lvFileSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFileSystem.HideSelection = false;
            this.lvFileSystem.Location = new System.Drawing.Point(0, 0);
            this.lvFileSystem.MultiSelect = false;
            this.lvFileSystem.Name = "lvFileSystem";
            this.lvFileSystem.Size = new System.Drawing.Size(1148, 385);
            this.lvFileSystem.TabIndex = 6;
            this.lvFileSystem.UseCompatibleStateImageBehavior = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControlMediaLibrary);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1220, 419);
            this.panel1.TabIndex = 3;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 2;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Add";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Remove";
            this.barButtonItem2.Id = 1;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1220, 22);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 441);
            this.barDockControlBottom.Size = new System.Drawing.Size(1220, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 22);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 419);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1220, 22);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 419);
            // 
            // GlobalMediaLibraryUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "GlobalMediaLibraryUserControl";
            this.Size = new System.Drawing.Size(1220, 441);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMediaLibrary)).EndInit();
            this.tabControlMediaLibrary.ResumeLayout(false);
            this.tabImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlImages)).EndInit();
            this.tabControlImages.ResumeLayout(false);
            this.tpCustomImages.ResumeLayout(false);
            this.tpDefaultImages.ResumeLayout(false);
            this.tabColors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlColors)).EndInit();
            this.tabControlColors.ResumeLayout(false);
            this.tpCustomColors.ResumeLayout(false);
            this.tpDefaultColors.ResumeLayout(false);
            this.tabGradients.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGradients)).EndInit();
            this.tabControlGradients.ResumeLayout(false);
            this.tpCustomGradients.ResumeLayout(false);
            this.tpDefaultGradients.ResumeLayout(false);
            this.tpFonts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlFonts)).EndInit();
            this.tabControlFonts.ResumeLayout(false);
            this.tpCustomFonts.ResumeLayout(false);
            this.tpDefaultFonts.ResumeLayout(false);
            this.tpAudio.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAudio)).EndInit();
            this.tabControlAudio.ResumeLayout(false);
            this.tpCustomAudio.ResumeLayout(false);
            this.tpDefaultAudio.ResumeLayout(false);
            this.tpVideo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlVideo)).EndInit();
            this.tabControlVideo.ResumeLayout(false);
            this.tpCustomVideo.ResumeLayout(false);
            this.tpDefaultVideo.ResumeLayout(false);
            this.tbCamera.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlCamera)).EndInit();
            this.tabControlCamera.ResumeLayout(false);
            this.tpCustomCamera.ResumeLayout(false);
            this.tpDefaultCamera.ResumeLayout(false);
            this.tpFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlFiles)).EndInit();
            this.tabControlFiles.ResumeLayout(false);
            this.tpCustomFiles.ResumeLayout(false);
            this.tpFileSystem.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tabControlMediaLibrary;
        private DevExpress.XtraTab.XtraTabPage tabImages;
        private DevExpress.XtraTab.XtraTabPage tabColors;
        private DevExpress.XtraTab.XtraTabPage tabGradients;
        private DevExpress.XtraTab.XtraTabPage tpAudio;
        private DevExpress.XtraTab.XtraTabPage tpVideo;
        private DevExpress.XtraTab.XtraTabPage tbCamera;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTab.XtraTabControl tabControlImages;
        private DevExpress.XtraTab.XtraTabPage tpCustomImages;
        private System.Windows.Forms.ListView lvCustomImages;
        private DevExpress.XtraTab.XtraTabPage tpDefaultImages;
        private System.Windows.Forms.ListView lvDefaultImages;
        private DevExpress.XtraTab.XtraTabControl tabControlColors;
        private DevExpress.XtraTab.XtraTabPage tpCustomColors;
        private System.Windows.Forms.ListView lvCustomColors;
        private DevExpress.XtraTab.XtraTabPage tpDefaultColors;
        private System.Windows.Forms.ListView lvDefaultColors;
        private DevExpress.XtraTab.XtraTabControl tabControlGradients;
        private DevExpress.XtraTab.XtraTabPage tpCustomGradients;
        private System.Windows.Forms.ListView lvCustomGradients;
        private DevExpress.XtraTab.XtraTabPage tpDefaultGradients;
        private System.Windows.Forms.ListView lvDefaultGradients;
        private DevExpress.XtraTab.XtraTabPage tpFonts;
        private DevExpress.XtraTab.XtraTabControl tabControlFonts;
        private DevExpress.XtraTab.XtraTabPage tpCustomFonts;
        private System.Windows.Forms.ListView lvCustomFonts;
        private DevExpress.XtraTab.XtraTabPage tpDefaultFonts;
        private System.Windows.Forms.ListView lvDefaultFonts;
        private DevExpress.XtraTab.XtraTabControl tabControlAudio;
        private DevExpress.XtraTab.XtraTabPage tpCustomAudio;
        private System.Windows.Forms.ListView lvCustomAudio;
        private DevExpress.XtraTab.XtraTabPage tpDefaultAudio;
        private System.Windows.Forms.ListView lvDefaultAudio;
        private DevExpress.XtraTab.XtraTabControl tabControlVideo;
        private DevExpress.XtraTab.XtraTabPage tpCustomVideo;
        private System.Windows.Forms.ListView lvCustomVideo;
        private DevExpress.XtraTab.XtraTabPage tpDefaultVideo;
        private System.Windows.Forms.ListView lvDefaultVideo;
        private DevExpress.XtraTab.XtraTabControl tabControlCamera;
        private DevExpress.XtraTab.XtraTabPage tpCustomCamera;
        private System.Windows.Forms.ListView lvCustomCamera;
        private DevExpress.XtraTab.XtraTabPage tpDefaultCamera;
        private System.Windows.Forms.ListView lvDefaultCamera;
        private DevExpress.XtraTab.XtraTabPage tpFiles;
        private DevExpress.XtraTab.XtraTabControl tabControlFiles;
        private DevExpress.XtraTab.XtraTabPage tpCustomFiles;
        private System.Windows.Forms.ListView lvCustomFiles;
        private DevExpress.XtraTab.XtraTabPage tpFileSystem;
        private System.Windows.Forms.ListView lvFileSystem;

    }
}
