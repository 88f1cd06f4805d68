namespace Sydefen.Editors.Gardena
{
    partial class ConnectionUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_AppKey = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.simpleButton_deConzGetUserKey = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.ImageOptions.ImageIndex = ((int)(resources.GetObject("button_OK.ImageOptions.ImageIndex")));
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("button_Cancel.ImageOptions.ImageIndex")));
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textEdit_Password);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.textEdit_Server);
            this.groupBox1.Controls.Add(this.textEdit_User);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.textEdit_AppKey);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.spinEditTimeout);
            this.groupBox1.Controls.Add(this.simpleButton_deConzGetUserKey);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textEdit_Password
            // 
            resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
            this.textEdit_Password.Name = "textEdit_Password";
            this.textEdit_Password.Properties.AccessibleDescription = resources.GetString("textEdit_Password.Properties.AccessibleDescription");
            this.textEdit_Password.Properties.AccessibleName = resources.GetString("textEdit_Password.Properties.AccessibleName");
            this.textEdit_Password.Properties.AutoHeight = ((bool)(resources.GetObject("textEdit_Password.Properties.AutoHeight")));
            this.textEdit_Password.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEdit_Password.Properties.Mask.AutoComplete")));
            this.textEdit_Password.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEdit_Password.Properties.Mask.BeepOnError")));
            this.textEdit_Password.Properties.Mask.EditMask = resources.GetString("textEdit_Password.Properties.Mask.EditMask");
            this.textEdit_Password.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEdit_Password.Properties.Mask.IgnoreMaskBlank")));
            this.textEdit_Password.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit_Password.Properties.Mask.MaskType")));
            this.textEdit_Password.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEdit_Password.Properties.Mask.PlaceHolder")));
            this.textEdit_Password.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEdit_Password.Properties.Mask.SaveLiteral")));
            this.textEdit_Password.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEdit_Password.Properties.Mask.ShowPlaceHolders")));
            this.textEdit_Password.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEdit_Password.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEdit_Password.Properties.NullValuePrompt = resources.GetString("textEdit_Password.Properties.NullValuePrompt");
            this.textEdit_Password.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("textEdit_Password.Properties.NullValuePromptShowForEmptyValue")));
            this.textEdit_Password.Properties.PasswordChar = '*';
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // textEdit_Server
            // 
            resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
            this.textEdit_Server.Name = "textEdit_Server";
            this.textEdit_Server.Properties.AccessibleDescription = resources.GetString("textEdit_Server.Properties.AccessibleDescription");
            this.textEdit_Server.Properties.AccessibleName = resources.GetString("textEdit_Server.Properties.AccessibleName");
            this.textEdit_Server.Properties.AutoHeight = ((bool)(resources.GetObject("textEdit_Server.Properties.AutoHeight")));
            this.textEdit_Server.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEdit_Server.Properties.Mask.AutoComplete")));
            this.textEdit_Server.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEdit_Server.Properties.Mask.BeepOnError")));
            this.textEdit_Server.Properties.Mask.EditMask = resources.GetString("textEdit_Server.Properties.Mask.EditMask");
            this.textEdit_Server.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEdit_Server.Properties.Mask.IgnoreMaskBlank")));
            this.textEdit_Server.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit_Server.Properties.Mask.MaskType")));
            this.textEdit_Server.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEdit_Server.Properties.Mask.PlaceHolder")));
            this.textEdit_Server.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEdit_Server.Properties.Mask.SaveLiteral")));
            this.textEdit_Server.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEdit_Server.Properties.Mask.ShowPlaceHolders")));
            this.textEdit_Server.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEdit_Server.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEdit_Server.Properties.NullValuePrompt = resources.GetString("textEdit_Server.Properties.NullValuePrompt");
            this.textEdit_Server.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("textEdit_Server.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // textEdit_User
            // 
            resources.ApplyResources(this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            this.textEdit_User.Properties.AccessibleDescription = resources.GetString("textEdit_User.Properties.AccessibleDescription");
            this.textEdit_User.Properties.AccessibleName = resources.GetString("textEdit_User.Properties.AccessibleName");
            this.textEdit_User.Properties.AutoHeight = ((bool)(resources.GetObject("textEdit_User.Properties.AutoHeight")));
            this.textEdit_User.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEdit_User.Properties.Mask.AutoComplete")));
            this.textEdit_User.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEdit_User.Properties.Mask.BeepOnError")));
            this.textEdit_User.Properties.Mask.EditMask = resources.GetString("textEdit_User.Properties.Mask.EditMask");
            this.textEdit_User.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEdit_User.Properties.Mask.IgnoreMaskBlank")));
            this.textEdit_User.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit_User.Properties.Mask.MaskType")));
            this.textEdit_User.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEdit_User.Properties.Mask.PlaceHolder")));
            this.textEdit_User.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEdit_User.Properties.Mask.SaveLiteral")));
            this.textEdit_User.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEdit_User.Properties.Mask.ShowPlaceHolders")));
            this.textEdit_User.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEdit_User.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEdit_User.Properties.NullValuePrompt = resources.GetString("textEdit_User.Properties.NullValuePrompt");
            this.textEdit_User.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("textEdit_User.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // textEdit_AppKey
            // 
            resources.ApplyResources(this.textEdit_AppKey, "textEdit_AppKey");
            this.textEdit_AppKey.Name = "textEdit_AppKey";
            this.textEdit_AppKey.Properties.AccessibleDescription = resources.GetString("textEdit_AppKey.Properties.AccessibleDescription");
            this.textEdit_AppKey.Properties.AccessibleName = resources.GetString("textEdit_AppKey.Properties.AccessibleName");
            this.textEdit_AppKey.Properties.AutoHeight = ((bool)(resources.GetObject("textEdit_AppKey.Properties.AutoHeight")));
            this.textEdit_AppKey.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEdit_AppKey.Properties.Mask.AutoComplete")));
            this.textEdit_AppKey.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEdit_AppKey.Properties.Mask.BeepOnError")));
            this.textEdit_AppKey.Properties.Mask.EditMask = resources.GetString("textEdit_AppKey.Properties.Mask.EditMask");
            this.textEdit_AppKey.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEdit_AppKey.Properties.Mask.IgnoreMaskBlank")));
            this.textEdit_AppKey.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit_AppKey.Properties.Mask.MaskType")));
            this.textEdit_AppKey.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEdit_AppKey.Properties.Mask.PlaceHolder")));
            this.textEdit_AppKey.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEdit_AppKey.Properties.Mask.SaveLiteral")));
            this.textEdit_AppKey.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEdit_AppKey.Properties.Mask.ShowPlaceHolders")));
            this.textEdit_AppKey.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEdit_AppKey.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEdit_AppKey.Properties.NullValuePrompt = resources.GetString("textEdit_AppKey.Properties.NullValuePrompt");
            this.textEdit_AppKey.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("textEdit_AppKey.Properties.NullValuePromptShowForEmptyValue")));
            this.textEdit_AppKey.Properties.ReadOnly = true;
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
            this.spinEditTimeout.Properties.AccessibleDescription = resources.GetString("spinEditTimeout.Properties.AccessibleDescription");
            this.spinEditTimeout.Properties.AccessibleName = resources.GetString("spinEditTimeout.Properties.AccessibleName");
            this.spinEditTimeout.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditTimeout.Properties.AutoHeight")));
            this.spinEditTimeout.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinEditTimeout.Properties.Mask.AutoComplete")));
            this.spinEditTimeout.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spinEditTimeout.Properties.Mask.BeepOnError")));
            this.spinEditTimeout.Properties.Mask.EditMask = resources.GetString("spinEditTimeout.Properties.Mask.EditMask");
            this.spinEditTimeout.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditTimeout.Properties.Mask.IgnoreMaskBlank")));
            this.spinEditTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditTimeout.Properties.Mask.MaskType")));
            this.spinEditTimeout.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spinEditTimeout.Properties.Mask.PlaceHolder")));
            this.spinEditTimeout.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEditTimeout.Properties.Mask.SaveLiteral")));
            this.spinEditTimeout.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditTimeout.Properties.Mask.ShowPlaceHolders")));
            this.spinEditTimeout.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditTimeout.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.NullValuePrompt = resources.GetString("spinEditTimeout.Properties.NullValuePrompt");
            this.spinEditTimeout.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("spinEditTimeout.Properties.NullValuePromptShowForEmptyValue")));
            // 
            // simpleButton_deConzGetUserKey
            // 
            resources.ApplyResources(this.simpleButton_deConzGetUserKey, "simpleButton_deConzGetUserKey");
            this.simpleButton_deConzGetUserKey.ImageOptions.ImageIndex = ((int)(resources.GetObject("simpleButton_deConzGetUserKey.ImageOptions.ImageIndex")));
            this.simpleButton_deConzGetUserKey.Name = "simpleButton_deConzGetUserKey";
            this.simpleButton_deConzGetUserKey.Click += new System.EventHandler(this.simpleButton_deConzGetUserKey_Click);
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEdit_AppKey;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton_deConzGetUserKey;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_User;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit_Server;
    }
}
