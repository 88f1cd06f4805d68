namespace Sydefen.Editors.AstroTimer
{
    partial class LocationUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationUserControl));
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Latitude = new DevExpress.XtraEditors.TextEdit();
            this.textBox_Longitude = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Latitude.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Longitude.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBox_Latitude
            // 
            resources.ApplyResources(this.textBox_Latitude, "textBox_Latitude");
            this.textBox_Latitude.Name = "textBox_Latitude";
            this.textBox_Latitude.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Latitude_Validating);
            // 
            // textBox_Longitude
            // 
            resources.ApplyResources(this.textBox_Longitude, "textBox_Longitude");
            this.textBox_Longitude.Name = "textBox_Longitude";
            this.textBox_Longitude.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Longitude_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LocationUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.textBox_Longitude);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_Latitude);
            this.Controls.Add(this.label4);
            this.Name = "LocationUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Latitude.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Longitude.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit textBox_Latitude;
        private DevExpress.XtraEditors.TextEdit textBox_Longitude;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
