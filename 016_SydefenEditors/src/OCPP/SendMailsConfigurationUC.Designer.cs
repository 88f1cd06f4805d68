namespace Sydefen.Editors.OCPP
{
    partial class SendMailsConfigurationUC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendMailsConfigurationUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEdit_Service_StationErrors = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Admin_MeterSummary = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_Service_Connection = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_User_TXSummary = new DevExpress.XtraEditors.CheckEdit();
            this.textBox_AlternativeAddress = new DevExpress.XtraEditors.TextEdit();
            this.textBox_ServiceAddress = new DevExpress.XtraEditors.TextEdit();
            this.textBox_AdminAddress = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.combobox_AutoSummaryInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEdit_Admin_TXSummary = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Admin_UsersSummary = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Admin_StationsSummary = new DevExpress.XtraEditors.CheckEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_User_Suspend = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_User_TxDone = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Service_StationErrors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_MeterSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Service_Connection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_TXSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_AlternativeAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ServiceAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_AdminAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.combobox_AutoSummaryInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_TXSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_UsersSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_StationsSummary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_Suspend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_TxDone.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.checkEdit_Service_StationErrors);
            this.groupBox1.Controls.Add(this.checkEdit_Admin_MeterSummary);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.checkEdit_Service_Connection);
            this.groupBox1.Controls.Add(this.checkEdit_User_TXSummary);
            this.groupBox1.Controls.Add(this.textBox_AlternativeAddress);
            this.groupBox1.Controls.Add(this.textBox_ServiceAddress);
            this.groupBox1.Controls.Add(this.textBox_AdminAddress);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.combobox_AutoSummaryInterval);
            this.groupBox1.Controls.Add(this.checkEdit_Admin_TXSummary);
            this.groupBox1.Controls.Add(this.checkEdit_Admin_UsersSummary);
            this.groupBox1.Controls.Add(this.checkEdit_Admin_StationsSummary);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkEdit_User_Suspend);
            this.groupBox1.Controls.Add(this.checkEdit_User_TxDone);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEdit_Service_StationErrors
            // 
            resources.ApplyResources(this.checkEdit_Service_StationErrors, "checkEdit_Service_StationErrors");
            this.checkEdit_Service_StationErrors.Name = "checkEdit_Service_StationErrors";
            this.checkEdit_Service_StationErrors.Properties.Caption = resources.GetString("checkEdit_StationErrors.Properties.Caption");
            // 
            // checkEdit_Admin_MeterSummary
            // 
            resources.ApplyResources(this.checkEdit_Admin_MeterSummary, "checkEdit_Admin_MeterSummary");
            this.checkEdit_Admin_MeterSummary.Name = "checkEdit_Admin_MeterSummary";
            this.checkEdit_Admin_MeterSummary.Properties.Caption = resources.GetString("checkEdit_Admin_MeterSummary.Properties.Caption");
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // checkEdit_Service_Connection
            // 
            resources.ApplyResources(this.checkEdit_Service_Connection, "checkEdit_Service_Connection");
            this.checkEdit_Service_Connection.Name = "checkEdit_Service_Connection";
            this.checkEdit_Service_Connection.Properties.Caption = resources.GetString("checkEdit_Service_Connection.Properties.Caption");
            // 
            // checkEdit_User_TXSummary
            // 
            resources.ApplyResources(this.checkEdit_User_TXSummary, "checkEdit_User_TXSummary");
            this.checkEdit_User_TXSummary.Name = "checkEdit_User_TXSummary";
            this.checkEdit_User_TXSummary.Properties.Caption = resources.GetString("checkEdit_User_TXSummary.Properties.Caption");
            // 
            // textBox_AlternativeAddress
            // 
            resources.ApplyResources(this.textBox_AlternativeAddress, "textBox_AlternativeAddress");
            this.textBox_AlternativeAddress.Name = "textBox_AlternativeAddress";
            // 
            // textBox_ServiceAddress
            // 
            resources.ApplyResources(this.textBox_ServiceAddress, "textBox_ServiceAddress");
            this.textBox_ServiceAddress.Name = "textBox_ServiceAddress";
            // 
            // textBox_AdminAddress
            // 
            resources.ApplyResources(this.textBox_AdminAddress, "textBox_AdminAddress");
            this.textBox_AdminAddress.Name = "textBox_AdminAddress";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // combobox_AutoSummaryInterval
            // 
            resources.ApplyResources(this.combobox_AutoSummaryInterval, "combobox_AutoSummaryInterval");
            this.combobox_AutoSummaryInterval.Name = "combobox_AutoSummaryInterval";
            this.combobox_AutoSummaryInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("combobox_AutoSummaryInterval.Properties.Buttons"))))});
            // 
            // checkEdit_Admin_TXSummary
            // 
            resources.ApplyResources(this.checkEdit_Admin_TXSummary, "checkEdit_Admin_TXSummary");
            this.checkEdit_Admin_TXSummary.Name = "checkEdit_Admin_TXSummary";
            this.checkEdit_Admin_TXSummary.Properties.Caption = resources.GetString("checkEdit_Admin_TXSummary.Properties.Caption");
            // 
            // checkEdit_Admin_UsersSummary
            // 
            resources.ApplyResources(this.checkEdit_Admin_UsersSummary, "checkEdit_Admin_UsersSummary");
            this.checkEdit_Admin_UsersSummary.Name = "checkEdit_Admin_UsersSummary";
            this.checkEdit_Admin_UsersSummary.Properties.Caption = resources.GetString("checkEdit_Admin_UsersSummary.Properties.Caption");
            // 
            // checkEdit_Admin_StationsSummary
            // 
            resources.ApplyResources(this.checkEdit_Admin_StationsSummary, "checkEdit_Admin_StationsSummary");
            this.checkEdit_Admin_StationsSummary.Name = "checkEdit_Admin_StationsSummary";
            this.checkEdit_Admin_StationsSummary.Properties.Caption = resources.GetString("checkEdit_Admin_StationsSummary.Properties.Caption");
            // 
            // label2
            // 
            this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
            this.label2.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            this.label1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkEdit_User_Suspend
            // 
            resources.ApplyResources(this.checkEdit_User_Suspend, "checkEdit_User_Suspend");
            this.checkEdit_User_Suspend.Name = "checkEdit_User_Suspend";
            this.checkEdit_User_Suspend.Properties.Caption = resources.GetString("checkEdit_User_Suspend.Properties.Caption");
            // 
            // checkEdit_User_TxDone
            // 
            resources.ApplyResources(this.checkEdit_User_TxDone, "checkEdit_User_TxDone");
            this.checkEdit_User_TxDone.Name = "checkEdit_User_TxDone";
            this.checkEdit_User_TxDone.Properties.Caption = resources.GetString("checkEdit_User_TxDone.Properties.Caption");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "SendMailsConfigurationUC";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Service_StationErrors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_MeterSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Service_Connection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_TXSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_AlternativeAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ServiceAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_AdminAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.combobox_AutoSummaryInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_TXSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_UsersSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Admin_StationsSummary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_Suspend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_User_TxDone.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_User_TxDone;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_User_Suspend;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Admin_StationsSummary;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Admin_UsersSummary;
        private DevExpress.XtraEditors.ComboBoxEdit combobox_AutoSummaryInterval;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit textBox_AlternativeAddress;
        private DevExpress.XtraEditors.TextEdit textBox_ServiceAddress;
        private DevExpress.XtraEditors.TextEdit textBox_AdminAddress;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.CheckEdit checkEdit_User_TXSummary;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Service_Connection;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Admin_TXSummary;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Admin_MeterSummary;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Service_StationErrors;

    }
}
