namespace Sydefen.Editors.OcppClient
{
    partial class StopTransactionConfigurationUC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StopTransactionConfigurationUC ));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.spinEdit_StartTxRegisterValue = new DevExpress.XtraEditors.SpinEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.spinEdit_StopTxRegisterValue = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_StopTransactionRegister = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ZeroCurrent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Disable = new DevExpress.XtraEditors.CheckEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEdit_StopTxTrigger_Reserved = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_StopTxTrigger_Unavailable = new DevExpress.XtraEditors.CheckEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.checkEdit_StopTxTrigger_Faulted = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_StopTxTrigger_Available = new DevExpress.XtraEditors.CheckEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.checkEdit_StartTxTrigger_Prepare = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_StartTxTrigger_Charging = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StartTxRegisterValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StopTxRegisterValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTransactionRegister.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ZeroCurrent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Disable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Reserved.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Unavailable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Faulted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Available.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StartTxTrigger_Prepare.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StartTxTrigger_Charging.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.spinEdit_StartTxRegisterValue);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.spinEdit_StopTxRegisterValue);
            this.groupBox1.Controls.Add(this.checkEdit_StopTransactionRegister);
            this.groupBox1.Controls.Add(this.checkEdit_ZeroCurrent);
            this.groupBox1.Controls.Add(this.checkEdit_Disable);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Name = "groupBox1";
            // 
            // spinEdit_StartTxRegisterValue
            // 
            resources.ApplyResources(this.spinEdit_StartTxRegisterValue, "spinEdit_StartTxRegisterValue");
            this.spinEdit_StartTxRegisterValue.Name = "spinEdit_StartTxRegisterValue";
            this.spinEdit_StartTxRegisterValue.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // spinEdit_StopTxRegisterValue
            // 
            resources.ApplyResources(this.spinEdit_StopTxRegisterValue, "spinEdit_StopTxRegisterValue");
            this.spinEdit_StopTxRegisterValue.Name = "spinEdit_StopTxRegisterValue";
            this.spinEdit_StopTxRegisterValue.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // checkEdit_StopTransactionRegister
            // 
            resources.ApplyResources(this.checkEdit_StopTransactionRegister, "checkEdit_StopTransactionRegister");
            this.checkEdit_StopTransactionRegister.Name = "checkEdit_StopTransactionRegister";
            this.checkEdit_StopTransactionRegister.Properties.Caption = resources.GetString("checkEdit_StopTransactionRegister.Properties.Caption");
            this.checkEdit_StopTransactionRegister.Properties.DisplayValueChecked = resources.GetString("checkEdit_StopTransactionRegister.Properties.DisplayValueChecked");
            this.checkEdit_StopTransactionRegister.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StopTransactionRegister.Properties.DisplayValueGrayed");
            this.checkEdit_StopTransactionRegister.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StopTransactionRegister.Properties.DisplayValueUnchecked");
            this.checkEdit_StopTransactionRegister.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StopTransactionRegister.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_ZeroCurrent
            // 
            resources.ApplyResources(this.checkEdit_ZeroCurrent, "checkEdit_ZeroCurrent");
            this.checkEdit_ZeroCurrent.Name = "checkEdit_ZeroCurrent";
            this.checkEdit_ZeroCurrent.Properties.Caption = resources.GetString("checkEdit_ZeroCurrent.Properties.Caption");
            this.checkEdit_ZeroCurrent.Properties.DisplayValueChecked = resources.GetString("checkEdit_ZeroCurrent.Properties.DisplayValueChecked");
            this.checkEdit_ZeroCurrent.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ZeroCurrent.Properties.DisplayValueGrayed");
            this.checkEdit_ZeroCurrent.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ZeroCurrent.Properties.DisplayValueUnchecked");
            this.checkEdit_ZeroCurrent.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ZeroCurrent.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_Disable
            // 
            resources.ApplyResources(this.checkEdit_Disable, "checkEdit_Disable");
            this.checkEdit_Disable.Name = "checkEdit_Disable";
            this.checkEdit_Disable.Properties.Caption = resources.GetString("checkEdit_Disable.Properties.Caption");
            this.checkEdit_Disable.Properties.DisplayValueChecked = resources.GetString("checkEdit_Disable.Properties.DisplayValueChecked");
            this.checkEdit_Disable.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Disable.Properties.DisplayValueGrayed");
            this.checkEdit_Disable.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Disable.Properties.DisplayValueUnchecked");
            this.checkEdit_Disable.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Disable.Properties.GlyphVerticalAlignment")));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupControl1
            // 
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.checkEdit_StopTxTrigger_Reserved);
            this.groupControl1.Controls.Add(this.checkEdit_StopTxTrigger_Unavailable);
            this.groupControl1.Controls.Add(this.label4);
            this.groupControl1.Controls.Add(this.checkEdit_StopTxTrigger_Faulted);
            this.groupControl1.Controls.Add(this.checkEdit_StopTxTrigger_Available);
            this.groupControl1.Controls.Add(this.label3);
            this.groupControl1.Controls.Add(this.checkEdit_StartTxTrigger_Prepare);
            this.groupControl1.Controls.Add(this.checkEdit_StartTxTrigger_Charging);
            this.groupControl1.Name = "groupControl1";
            // 
            // checkEdit_StopTxTrigger_Reserved
            // 
            resources.ApplyResources(this.checkEdit_StopTxTrigger_Reserved, "checkEdit_StopTxTrigger_Reserved");
            this.checkEdit_StopTxTrigger_Reserved.Name = "checkEdit_StopTxTrigger_Reserved";
            this.checkEdit_StopTxTrigger_Reserved.Properties.Caption = resources.GetString("checkEdit_StopTxTrigger_Reserved.Properties.Caption");
            this.checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueChecked = resources.GetString("checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueChecked");
            this.checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueGrayed");
            this.checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StopTxTrigger_Reserved.Properties.DisplayValueUnchecked");
            this.checkEdit_StopTxTrigger_Reserved.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StopTxTrigger_Reserved.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_StopTxTrigger_Unavailable
            // 
            resources.ApplyResources(this.checkEdit_StopTxTrigger_Unavailable, "checkEdit_StopTxTrigger_Unavailable");
            this.checkEdit_StopTxTrigger_Unavailable.Name = "checkEdit_StopTxTrigger_Unavailable";
            this.checkEdit_StopTxTrigger_Unavailable.Properties.Caption = resources.GetString("checkEdit_StopTxTrigger_Unavailable.Properties.Caption");
            this.checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueChecked = resources.GetString("checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueChecked");
            this.checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueGrayed");
            this.checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StopTxTrigger_Unavailable.Properties.DisplayValueUnchecked");
            this.checkEdit_StopTxTrigger_Unavailable.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StopTxTrigger_Unavailable.Properties.GlyphVerticalAlignment")));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkEdit_StopTxTrigger_Faulted
            // 
            resources.ApplyResources(this.checkEdit_StopTxTrigger_Faulted, "checkEdit_StopTxTrigger_Faulted");
            this.checkEdit_StopTxTrigger_Faulted.Name = "checkEdit_StopTxTrigger_Faulted";
            this.checkEdit_StopTxTrigger_Faulted.Properties.Caption = resources.GetString("checkEdit_StopTxTrigger_Faulted.Properties.Caption");
            this.checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueChecked = resources.GetString("checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueChecked");
            this.checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueGrayed");
            this.checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StopTxTrigger_Faulted.Properties.DisplayValueUnchecked");
            this.checkEdit_StopTxTrigger_Faulted.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StopTxTrigger_Faulted.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_StopTxTrigger_Available
            // 
            resources.ApplyResources(this.checkEdit_StopTxTrigger_Available, "checkEdit_StopTxTrigger_Available");
            this.checkEdit_StopTxTrigger_Available.Name = "checkEdit_StopTxTrigger_Available";
            this.checkEdit_StopTxTrigger_Available.Properties.Caption = resources.GetString("checkEdit_StopTxTrigger_Available.Properties.Caption");
            this.checkEdit_StopTxTrigger_Available.Properties.DisplayValueChecked = resources.GetString("checkEdit_StopTxTrigger_Available.Properties.DisplayValueChecked");
            this.checkEdit_StopTxTrigger_Available.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StopTxTrigger_Available.Properties.DisplayValueGrayed");
            this.checkEdit_StopTxTrigger_Available.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StopTxTrigger_Available.Properties.DisplayValueUnchecked");
            this.checkEdit_StopTxTrigger_Available.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StopTxTrigger_Available.Properties.GlyphVerticalAlignment")));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkEdit_StartTxTrigger_Prepare
            // 
            resources.ApplyResources(this.checkEdit_StartTxTrigger_Prepare, "checkEdit_StartTxTrigger_Prepare");
            this.checkEdit_StartTxTrigger_Prepare.Name = "checkEdit_StartTxTrigger_Prepare";
            this.checkEdit_StartTxTrigger_Prepare.Properties.Caption = resources.GetString("checkEdit_StartTxTrigger_Prepare.Properties.Caption");
            this.checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueChecked = resources.GetString("checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueChecked");
            this.checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueGrayed");
            this.checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StartTxTrigger_Prepare.Properties.DisplayValueUnchecked");
            this.checkEdit_StartTxTrigger_Prepare.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StartTxTrigger_Prepare.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_StartTxTrigger_Charging
            // 
            resources.ApplyResources(this.checkEdit_StartTxTrigger_Charging, "checkEdit_StartTxTrigger_Charging");
            this.checkEdit_StartTxTrigger_Charging.Name = "checkEdit_StartTxTrigger_Charging";
            this.checkEdit_StartTxTrigger_Charging.Properties.Caption = resources.GetString("checkEdit_StartTxTrigger_Charging.Properties.Caption");
            this.checkEdit_StartTxTrigger_Charging.Properties.DisplayValueChecked = resources.GetString("checkEdit_StartTxTrigger_Charging.Properties.DisplayValueChecked");
            this.checkEdit_StartTxTrigger_Charging.Properties.DisplayValueGrayed = resources.GetString("checkEdit_StartTxTrigger_Charging.Properties.DisplayValueGrayed");
            this.checkEdit_StartTxTrigger_Charging.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_StartTxTrigger_Charging.Properties.DisplayValueUnchecked");
            this.checkEdit_StartTxTrigger_Charging.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_StartTxTrigger_Charging.Properties.GlyphVerticalAlignment")));
            // 
            // StopTransactionConfigurationUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "StopTransactionConfigurationUC";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StartTxRegisterValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_StopTxRegisterValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTransactionRegister.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ZeroCurrent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Disable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Reserved.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Unavailable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Faulted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StopTxTrigger_Available.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StartTxTrigger_Prepare.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_StartTxTrigger_Charging.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ZeroCurrent;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Disable;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StopTransactionRegister;
        private DevExpress.XtraEditors.SpinEdit spinEdit_StopTxRegisterValue;
        private DevExpress.XtraEditors.SpinEdit spinEdit_StartTxRegisterValue;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StopTxTrigger_Unavailable;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StopTxTrigger_Faulted;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StopTxTrigger_Available;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StartTxTrigger_Prepare;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StartTxTrigger_Charging;
        private DevExpress.XtraEditors.CheckEdit checkEdit_StopTxTrigger_Reserved;
    }
}
