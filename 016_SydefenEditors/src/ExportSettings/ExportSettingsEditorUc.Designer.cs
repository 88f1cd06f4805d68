#region Imports
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Resources;
using System.Resources;
#endregion

namespace Sydefen.Editors.ExportSettings
{
    partial class ExportSettingsEditorUc
    {
        private IContainer components = null;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportSettingsEditorUc));
            this.lblIncomingMailServer = new DevExpress.XtraEditors.LabelControl();
            this.chkActivate = new DevExpress.XtraEditors.CheckEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.txtFilePath = new DevExpress.XtraEditors.TextEdit();
            this.btnFileDialog = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditDays = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditHours = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditMinutes = new DevExpress.XtraEditors.SpinEdit();
            this.lblDays = new DevExpress.XtraEditors.LabelControl();
            this.lblMinutes = new DevExpress.XtraEditors.LabelControl();
            this.lblHours = new DevExpress.XtraEditors.LabelControl();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.chkActivate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHours.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMinutes.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIncomingMailServer
            // 
            resources.ApplyResources(this.lblIncomingMailServer, "lblIncomingMailServer");
            this.lblIncomingMailServer.Name = "lblIncomingMailServer";
            // 
            // chkActivate
            // 
            resources.ApplyResources(this.chkActivate, "chkActivate");
            this.chkActivate.Name = "chkActivate";
            this.chkActivate.Properties.Caption = resources.GetString("chkActivate.Properties.Caption");
            this.chkActivate.CheckedChanged += new System.EventHandler(this.chkActivate_CheckedChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // txtFilePath
            // 
            resources.ApplyResources(this.txtFilePath, "txtFilePath");
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.EditValueChanged += new System.EventHandler(this.txtFilePath_EditValueChanged);
            // 
            // btnFileDialog
            // 
            resources.ApplyResources(this.btnFileDialog, "btnFileDialog");
            this.btnFileDialog.Name = "btnFileDialog";
            this.btnFileDialog.Click += new System.EventHandler(this.btnFileDialog_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEditDays
            // 
            this.spinEditDays.Cursor = System.Windows.Forms.Cursors.No;
            resources.ApplyResources(this.spinEditDays, "spinEditDays");
            this.spinEditDays.Name = "spinEditDays";
            this.spinEditDays.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDays.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDays.Properties.IsFloatValue = false;
            this.spinEditDays.Properties.MaskSettings.Set("mask", "N00");
            this.spinEditDays.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEditDays.EditValueChanged += new System.EventHandler(this.spinEditDays_EditValueChanged);
            // 
            // spinEditHours
            // 
            this.spinEditHours.Cursor = System.Windows.Forms.Cursors.No;
            resources.ApplyResources(this.spinEditHours, "spinEditHours");
            this.spinEditHours.Name = "spinEditHours";
            this.spinEditHours.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditHours.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditHours.Properties.IsFloatValue = false;
            this.spinEditHours.Properties.MaskSettings.Set("mask", "N00");
            this.spinEditHours.Properties.MaxValue = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.spinEditHours.EditValueChanged += new System.EventHandler(this.spinEditHours_EditValueChanged);
            // 
            // spinEditMinutes
            // 
            resources.ApplyResources(this.spinEditMinutes, "spinEditMinutes");
            this.spinEditMinutes.Name = "spinEditMinutes";
            this.spinEditMinutes.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMinutes.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMinutes.Properties.IsFloatValue = false;
            this.spinEditMinutes.Properties.MaskSettings.Set("mask", "N00");
            this.spinEditMinutes.Properties.MaxValue = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.spinEditMinutes.EditValueChanged += new System.EventHandler(this.spinEditMinutes_EditValueChanged);
            // 
            // lblDays
            // 
            resources.ApplyResources(this.lblDays, "lblDays");
            this.lblDays.Name = "lblDays";
            // 
            // lblMinutes
            // 
            resources.ApplyResources(this.lblMinutes, "lblMinutes");
            this.lblMinutes.Name = "lblMinutes";
            // 
            // lblHours
            // 
            resources.ApplyResources(this.lblHours, "lblHours");
            this.lblHours.Name = "lblHours";
            // 
            // lblTitle
            // 
            this.lblTitle.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblTitle.Appearance.Font")));
            this.lblTitle.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // ExportSettingsEditorUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblHours);
            this.Controls.Add(this.lblMinutes);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.spinEditMinutes);
            this.Controls.Add(this.spinEditHours);
            this.Controls.Add(this.spinEditDays);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnFileDialog);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.chkActivate);
            this.Controls.Add(this.lblIncomingMailServer);
            this.Name = "ExportSettingsEditorUc";
            ((System.ComponentModel.ISupportInitialize)(this.chkActivate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHours.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMinutes.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private LabelControl lblIncomingMailServer;

        private CheckEdit chkActivate;
        private SimpleButton btnCancel;
        private SimpleButton btnApply;
        private TextEdit txtFilePath;
        private SimpleButton btnFileDialog;
        private LabelControl labelControl1;
        private SpinEdit spinEditDays;
        private SpinEdit spinEditHours;
        private SpinEdit spinEditMinutes;
        private LabelControl lblDays;
        private LabelControl lblMinutes;
        private LabelControl lblHours;
        private LabelControl lblTitle;



    }
}
