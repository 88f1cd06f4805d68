namespace Sydefen.Editors.OCPP
{
    partial class DisableConfigurationUC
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisableConfigurationUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEdit_ChargingStopTransaction = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ChargingZeroCurrent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ChargingDisable = new DevExpress.XtraEditors.CheckEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkEdit_IdleZeroCurrent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_IdleDisable = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingStopTransaction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingZeroCurrent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingDisable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IdleZeroCurrent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IdleDisable.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkEdit_ChargingStopTransaction);
            this.groupBox1.Controls.Add(this.checkEdit_ChargingZeroCurrent);
            this.groupBox1.Controls.Add(this.checkEdit_ChargingDisable);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkEdit_IdleZeroCurrent);
            this.groupBox1.Controls.Add(this.checkEdit_IdleDisable);
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEdit_ChargingStopTransaction
            // 
            resources.ApplyResources(this.checkEdit_ChargingStopTransaction, "checkEdit_ChargingStopTransaction");
            this.checkEdit_ChargingStopTransaction.Name = "checkEdit_ChargingStopTransaction";
            this.checkEdit_ChargingStopTransaction.Properties.Caption = resources.GetString("checkEdit_ChargingStopTransaction.Properties.Caption");
            this.checkEdit_ChargingStopTransaction.Properties.DisplayValueChecked = resources.GetString("checkEdit_ChargingStopTransaction.Properties.DisplayValueChecked");
            this.checkEdit_ChargingStopTransaction.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ChargingStopTransaction.Properties.DisplayValueGrayed");
            this.checkEdit_ChargingStopTransaction.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ChargingStopTransaction.Properties.DisplayValueUnchecked");
            this.checkEdit_ChargingStopTransaction.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ChargingStopTransaction.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ChargingZeroCurrent
            // 
            resources.ApplyResources(this.checkEdit_ChargingZeroCurrent, "checkEdit_ChargingZeroCurrent");
            this.checkEdit_ChargingZeroCurrent.Name = "checkEdit_ChargingZeroCurrent";
            this.checkEdit_ChargingZeroCurrent.Properties.Caption = resources.GetString("checkEdit_ChargingZeroCurrent.Properties.Caption");
            this.checkEdit_ChargingZeroCurrent.Properties.DisplayValueChecked = resources.GetString("checkEdit_ChargingZeroCurrent.Properties.DisplayValueChecked");
            this.checkEdit_ChargingZeroCurrent.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ChargingZeroCurrent.Properties.DisplayValueGrayed");
            this.checkEdit_ChargingZeroCurrent.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ChargingZeroCurrent.Properties.DisplayValueUnchecked");
            this.checkEdit_ChargingZeroCurrent.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ChargingZeroCurrent.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ChargingDisable
            // 
            resources.ApplyResources(this.checkEdit_ChargingDisable, "checkEdit_ChargingDisable");
            this.checkEdit_ChargingDisable.Name = "checkEdit_ChargingDisable";
            this.checkEdit_ChargingDisable.Properties.Caption = resources.GetString("checkEdit_ChargingDisable.Properties.Caption");
            this.checkEdit_ChargingDisable.Properties.DisplayValueChecked = resources.GetString("checkEdit_ChargingDisable.Properties.DisplayValueChecked");
            this.checkEdit_ChargingDisable.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ChargingDisable.Properties.DisplayValueGrayed");
            this.checkEdit_ChargingDisable.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ChargingDisable.Properties.DisplayValueUnchecked");
            this.checkEdit_ChargingDisable.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ChargingDisable.Properties.GlyphVerticalAlignment")));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkEdit_IdleZeroCurrent
            // 
            resources.ApplyResources(this.checkEdit_IdleZeroCurrent, "checkEdit_IdleZeroCurrent");
            this.checkEdit_IdleZeroCurrent.Name = "checkEdit_IdleZeroCurrent";
            this.checkEdit_IdleZeroCurrent.Properties.Caption = resources.GetString("checkEdit_IdleZeroCurrent.Properties.Caption");
            this.checkEdit_IdleZeroCurrent.Properties.DisplayValueChecked = resources.GetString("checkEdit_IdleZeroCurrent.Properties.DisplayValueChecked");
            this.checkEdit_IdleZeroCurrent.Properties.DisplayValueGrayed = resources.GetString("checkEdit_IdleZeroCurrent.Properties.DisplayValueGrayed");
            this.checkEdit_IdleZeroCurrent.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_IdleZeroCurrent.Properties.DisplayValueUnchecked");
            this.checkEdit_IdleZeroCurrent.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_IdleZeroCurrent.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_IdleDisable
            // 
            resources.ApplyResources(this.checkEdit_IdleDisable, "checkEdit_IdleDisable");
            this.checkEdit_IdleDisable.Name = "checkEdit_IdleDisable";
            this.checkEdit_IdleDisable.Properties.Caption = resources.GetString("checkEdit_IdleDisable.Properties.Caption");
            this.checkEdit_IdleDisable.Properties.DisplayValueChecked = resources.GetString("checkEdit_IdleDisable.Properties.DisplayValueChecked");
            this.checkEdit_IdleDisable.Properties.DisplayValueGrayed = resources.GetString("checkEdit_IdleDisable.Properties.DisplayValueGrayed");
            this.checkEdit_IdleDisable.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_IdleDisable.Properties.DisplayValueUnchecked");
            this.checkEdit_IdleDisable.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_IdleDisable.Properties.GlyphVerticalAlignment")));
            // 
            // DisableConfigurationUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "DisableConfigurationUC";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingStopTransaction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingZeroCurrent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ChargingDisable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IdleZeroCurrent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_IdleDisable.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_IdleDisable;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_IdleZeroCurrent;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ChargingZeroCurrent;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ChargingDisable;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ChargingStopTransaction;
    }
}
