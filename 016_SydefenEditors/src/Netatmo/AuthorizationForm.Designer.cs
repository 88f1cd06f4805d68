namespace Sydefen.Editors.Netatmo
    {
    partial class AuthorizationForm
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }

        private void InitializeComponent ()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (AuthorizationForm));
            this.label1 = new DevExpress.XtraEditors.LabelControl ();
            this.button1 = new DevExpress.XtraEditors.SimpleButton ();
            this.button2 = new DevExpress.XtraEditors.SimpleButton ();
            this.simpleButton_CheckCode = new DevExpress.XtraEditors.SimpleButton ();
            this.textBox2 = new DevExpress.XtraEditors.MemoEdit ();
            this.textBox1 = new DevExpress.XtraEditors.TextEdit ();
            ((System.ComponentModel.ISupportInitialize) (this.textBox2.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textBox1.Properties)).BeginInit ();
            this.SuspendLayout ();
            // 
            // label1
            // 
            resources.ApplyResources (this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources (this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources (this.button2, "button2");
            this.button2.Name = "button2";
            // 
            // simpleButton_CheckCode
            // 
            resources.ApplyResources (this.simpleButton_CheckCode, "simpleButton_CheckCode");
            this.simpleButton_CheckCode.Name = "simpleButton_CheckCode";
            this.simpleButton_CheckCode.Click += new System.EventHandler (this.simpleButton_CheckCode_Click);
            // 
            // textBox2
            // 
            resources.ApplyResources (this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // textBox1
            // 
            resources.ApplyResources (this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Properties.ReadOnly = true;
            // 
            // AuthorizationForm
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.simpleButton_CheckCode);
            this.Controls.Add (this.textBox2);
            this.Controls.Add (this.textBox1);
            this.Controls.Add (this.button2);
            this.Controls.Add (this.button1);
            this.Controls.Add (this.label1);
            this.MaximizeBox = false;
            this.Name = "AuthorizationForm";
            ((System.ComponentModel.ISupportInitialize) (this.textBox2.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textBox1.Properties)).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();
            }

        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.SimpleButton button1;
        private DevExpress.XtraEditors.SimpleButton button2;
        public DevExpress.XtraEditors.TextEdit textBox1;
        public DevExpress.XtraEditors.MemoEdit textBox2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_CheckCode;
        }
    }
