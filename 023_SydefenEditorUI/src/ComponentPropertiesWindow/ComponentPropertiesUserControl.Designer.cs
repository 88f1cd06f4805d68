namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
    using Sydefen.Definitions.Property;
    using Sydefen.Editor.Definitions;
    using Sydefen.Editor.UI.CustomizedDevExpress;
    using Sydefen.Utils;
    using System;
    using DevExpress.XtraBars;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using DevExpress.XtraBars.Ribbon.Additional;
    using DevExpress.XtraEditors.ButtonPanel;
    using DevExpress.Xpf.Core;
	using DevExpress.XtraVerticalGrid;
	using Sydefen.Editors.Definitions;
	using DevExpress.XtraVerticalGrid.Rows;
	using Sydefen.UI;

	public partial class ComponentPropertiesUserControl : NonTransparentXtraUserControl
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private Sydefen.UI.SydefenVerticalGridControl vgProperties;
		private DevExpress.XtraEditors.LabelControl lblDescription;
		private System.Windows.Forms.Splitter splitter1;
		private DevExpress.XtraBars.Alerter.AlertControl alertControl1;
		private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
  
		public ComponentPropertiesUserControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			vgProperties.IndentWidth = 0;
            this.vgProperties.AllowDrop = true;
            this.vgProperties.DragOver += new System.Windows.Forms.DragEventHandler(this.VgProperties_DragOver);
            this.vgProperties.DragDrop +=new System.Windows.Forms.DragEventHandler(this.VgProperties_DragDrop);
		}

        private void VgProperties_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                BaseRow bRow = vgProperties.FocusedRow;

                string bCaption = bRow.Properties.Caption;
                object value = bRow.Properties.Value;
                Type t = bRow.Properties.RowType;

                string[] pictureList = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                string epd = pictureList[0];

                Sydefen.Editors.Graphic.EditorDescriptorImage edImage = (bRow.Tag as Sydefen.Definitions.Property.PropertyDescription).EditorDesc as Sydefen.Editors.Graphic.EditorDescriptorImage;
                if (edImage != null)
                {
                    Sydefen.Definitions.Graphic.GraphicInfo gi = edImage.DropImage(epd);
                    if (gi != null)
                    {
                        bRow.Properties.Value = gi;

                        if (bRow != null && bRow.Tag != null && OnNotifyPropertyValueChanged != null)
                        {
                            Sydefen.Definitions.Property.PropertyDescription pd = (Sydefen.Definitions.Property.PropertyDescription)bRow.Tag;
                            OnNotifyPropertyValueChanged(pd, bRow.Properties.Value);
                        }
                    }
                    Sydefen.Definitions.SimpleTrace.DebugError(epd);
                }
            }
            catch (Exception err)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(err.ToString());
            }
        }

        private void VgProperties_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            BaseRow bRow = vgProperties.FocusedRow;

            Sydefen.Definitions.Property.PropertyDescription pd = bRow != null ? bRow.Tag as Sydefen.Definitions.Property.PropertyDescription : null;
            Sydefen.Editors.Graphic.EditorDescriptorImage edImage = pd != null ? pd.EditorDesc as Sydefen.Editors.Graphic.EditorDescriptorImage : null;
            if (edImage != null)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }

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
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.vgProperties = new Sydefen.UI.SydefenVerticalGridControl();
            this.lblDescription = new DevExpress.XtraEditors.LabelControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.alertControl1 = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vgProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem1});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.Text = "Tools";
            this.bar1.Visible = false;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableClose = true;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(227, 49);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 515);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(227, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 49);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 466);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(227, 49);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 466);
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = null;
            this.barEditItem1.Id = 0;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // vgProperties
            // 
            this.vgProperties.ActiveFilterEnabled = false;
            this.vgProperties.AllowDrop = true;
            this.vgProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vgProperties.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vgProperties.Location = new System.Drawing.Point(0, 49);
            this.vgProperties.Name = "vgProperties";
            this.vgProperties.OptionsBehavior.ResizeHeaderPanel = false;
            this.vgProperties.OptionsBehavior.ResizeRowHeaders = false;
            this.vgProperties.OptionsBehavior.ResizeRowValues = false;
            this.vgProperties.OptionsFilter.AllowFilter = false;
            this.vgProperties.OptionsFilter.AllowFilterEditor = false;
            this.vgProperties.OptionsMenu.EnableContextMenu = false;
            this.vgProperties.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
            this.vgProperties.Size = new System.Drawing.Size(227, 384);
            this.vgProperties.TabIndex = 4;
            this.vgProperties.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.vgProperties_FocusedRowChanged);
            this.vgProperties.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(this.vgProperties_CellValueChanged);
            this.vgProperties.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.vgProperties_ValidatingEditor);
            // 
            // lblDescription
            // 
            this.lblDescription.Appearance.Options.UseTextOptions = true;
            this.lblDescription.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lblDescription.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblDescription.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblDescription.Location = new System.Drawing.Point(0, 433);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(227, 82);
            this.lblDescription.TabIndex = 5;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 430);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(227, 3);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // alertControl1
            // 
            this.alertControl1.FormLocation = DevExpress.XtraBars.Alerter.AlertFormLocation.TopRight;
            this.alertControl1.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControl1_BeforeFormShow);
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.BarAnimationElementThickness = 2;
            this.progressPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressPanel1.Location = new System.Drawing.Point(0, 49);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Size = new System.Drawing.Size(227, 66);
            this.progressPanel1.TabIndex = 11;
            this.progressPanel1.Text = "progressPanel1";
            this.progressPanel1.Visible = false;
            // 
            // ComponentPropertiesUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressPanel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.vgProperties);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ComponentPropertiesUserControl";
            this.Size = new System.Drawing.Size(227, 538);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vgProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
