namespace Sydefen.Editors.MultiIO {
    partial class MultiIOTcpUdpSettingsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIOTcpUdpSettingsForm));
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.shadowPanel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._tbSrcIpPort = new System.Windows.Forms.TextBox();
            this._cbUseIp = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._tbMulticastIp = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this._cbMulticast = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._tbDestIpPort = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // shadowPanel2
            // 
            resources.ApplyResources(this.shadowPanel2, "shadowPanel2");
            this.shadowPanel2.Name = "shadowPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _tbSrcIpPort
            // 
            resources.ApplyResources(this._tbSrcIpPort, "_tbSrcIpPort");
            this._tbSrcIpPort.Name = "_tbSrcIpPort";
            // 
            // _cbUseIp
            // 
            resources.ApplyResources(this._cbUseIp, "_cbUseIp");
            this._cbUseIp.Name = "_cbUseIp";
            this._cbUseIp.CheckedChanged += new System.EventHandler(this._cbUseIp_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._tbMulticastIp);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this._cbMulticast);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this._tbDestIpPort);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this._cbUseIp);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this._tbSrcIpPort);
            this.panel1.Name = "panel1";
            // 
            // _tbMulticastIp
            // 
            resources.ApplyResources(this._tbMulticastIp, "_tbMulticastIp");
            this._tbMulticastIp.Name = "_tbMulticastIp";
            this._tbMulticastIp.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _cbMulticast
            // 
            resources.ApplyResources(this._cbMulticast, "_cbMulticast");
            this._cbMulticast.Name = "_cbMulticast";
            this._cbMulticast.CheckedChanged += new System.EventHandler(this._cbMulticast_CheckedChanged);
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
            // _tbDestIpPort
            // 
            resources.ApplyResources(this._tbDestIpPort, "_tbDestIpPort");
            this._tbDestIpPort.Name = "_tbDestIpPort";
            // 
            // MultiIOTcpUdpSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.shadowPanel2);
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MultiIOTcpUdpSettingsForm";
            this.Load += new System.EventHandler(this.TcpUdpPreferencesEditorForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.Windows.Forms.Panel shadowPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _tbSrcIpPort;
        private System.Windows.Forms.CheckBox _cbUseIp;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _tbDestIpPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox _cbMulticast;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox _tbMulticastIp;
    }
}
