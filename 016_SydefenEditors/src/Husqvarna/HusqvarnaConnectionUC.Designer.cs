namespace Sydefen.Editors.Husqvarna
{
    partial class HusqvarnaConnectionUC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HusqvarnaConnectionUC));
            button_OK = new DevExpress.XtraEditors.SimpleButton();
            button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            groupBox1 = new DevExpress.XtraEditors.GroupControl();
            textEditSecret = new DevExpress.XtraEditors.TextEdit();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            textEdit_AppKey = new DevExpress.XtraEditors.TextEdit();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            textEdit_Password = new DevExpress.XtraEditors.TextEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            textEdit_User = new DevExpress.XtraEditors.TextEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)groupBox1).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEditSecret.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_AppKey.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_Password.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_User.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinEditTimeout.Properties).BeginInit();
            SuspendLayout();
            // 
            // button_OK
            // 
            button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(button_OK, "button_OK");
            button_OK.Name = "button_OK";
            button_OK.Click += button_OK_Click;
            // 
            // button_Cancel
            // 
            button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(button_Cancel, "button_Cancel");
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Click += button_Cancel_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(textEditSecret);
            groupBox1.Controls.Add(labelControl5);
            groupBox1.Controls.Add(textEdit_AppKey);
            groupBox1.Controls.Add(labelControl2);
            groupBox1.Controls.Add(textEdit_Password);
            groupBox1.Controls.Add(labelControl4);
            groupBox1.Controls.Add(textEdit_User);
            groupBox1.Controls.Add(labelControl1);
            groupBox1.Controls.Add(labelControl3);
            groupBox1.Controls.Add(spinEditTimeout);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            // 
            // textEditSecret
            // 
            resources.ApplyResources(textEditSecret, "textEditSecret");
            textEditSecret.Name = "textEditSecret";
            // 
            // labelControl5
            // 
            resources.ApplyResources(labelControl5, "labelControl5");
            labelControl5.Name = "labelControl5";
            // 
            // textEdit_AppKey
            // 
            resources.ApplyResources(textEdit_AppKey, "textEdit_AppKey");
            textEdit_AppKey.Name = "textEdit_AppKey";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // textEdit_Password
            // 
            resources.ApplyResources(textEdit_Password, "textEdit_Password");
            textEdit_Password.Name = "textEdit_Password";
            textEdit_Password.Properties.PasswordChar = '*';
            // 
            // labelControl4
            // 
            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // textEdit_User
            // 
            resources.ApplyResources(textEdit_User, "textEdit_User");
            textEdit_User.Name = "textEdit_User";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(spinEditTimeout, "spinEditTimeout");
            spinEditTimeout.Name = "spinEditTimeout";
            spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            spinEditTimeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // HusqvarnaConnectionUC
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Name = "HusqvarnaConnectionUC";
            ((System.ComponentModel.ISupportInitialize)groupBox1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)textEditSecret.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_AppKey.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_Password.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEdit_User.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinEditTimeout.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_User;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit_AppKey;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEditSecret;
        private DevExpress.XtraEditors.LabelControl labelControl5;
    }
}
