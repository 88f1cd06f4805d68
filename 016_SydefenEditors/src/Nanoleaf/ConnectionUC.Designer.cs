namespace Sydefen.Editors.Nanoleaf
{
    partial class ConnectionUC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_UpdateInterval = new DevExpress.XtraEditors.SpinEdit();
            this.simpleButton_Authorize = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_IpAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_Result = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_UpdateInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.spinEdit_UpdateInterval);
            this.groupBox1.Controls.Add(this.simpleButton_Authorize);
            this.groupBox1.Controls.Add(this.textEdit_IpAddress);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.spinEditTimeout);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // spinEdit_UpdateInterval
            // 
            resources.ApplyResources(this.spinEdit_UpdateInterval, "spinEdit_UpdateInterval");
            this.spinEdit_UpdateInterval.Name = "spinEdit_UpdateInterval";
            this.spinEdit_UpdateInterval.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_UpdateInterval.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // simpleButton_Authorize
            // 
            resources.ApplyResources(this.simpleButton_Authorize, "simpleButton_Authorize");
            this.simpleButton_Authorize.Name = "simpleButton_Authorize";
            this.simpleButton_Authorize.Click += new System.EventHandler(this.simpleButton_Authorize_Click);
            // 
            // textEdit_IpAddress
            // 
            resources.ApplyResources(this.textEdit_IpAddress, "textEdit_IpAddress");
            this.textEdit_IpAddress.Name = "textEdit_IpAddress";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl_Result
            // 
            resources.ApplyResources(this.labelControl_Result, "labelControl_Result");
            this.labelControl_Result.Name = "labelControl_Result";
            // 
            // ConnectionUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl_Result);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUC";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_UpdateInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_IpAddress;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Authorize;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEdit_UpdateInterval;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl_Result;
    }
}
