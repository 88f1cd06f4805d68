namespace Sydefen.Editors.AuthForm
{
    partial class ChangePasswordForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            this.txtPwdOld = new DevExpress.XtraEditors.TextEdit();
            this.lblPwd = new DevExpress.XtraEditors.LabelControl();
            this.txtPwdNew = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtRetype = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdOld.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdNew.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRetype.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPwdOld
            // 
            resources.ApplyResources(this.txtPwdOld, "txtPwdOld");
            this.txtPwdOld.Name = "txtPwdOld";
            this.txtPwdOld.Properties.AccessibleDescription = resources.GetString("txtPwdOld.Properties.AccessibleDescription");
            this.txtPwdOld.Properties.AccessibleName = resources.GetString("txtPwdOld.Properties.AccessibleName");
            this.txtPwdOld.Properties.AutoHeight = ((bool)(resources.GetObject("txtPwdOld.Properties.AutoHeight")));
            this.txtPwdOld.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtPwdOld.Properties.Mask.AutoComplete")));
            this.txtPwdOld.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtPwdOld.Properties.Mask.BeepOnError")));
            this.txtPwdOld.Properties.Mask.EditMask = resources.GetString("txtPwdOld.Properties.Mask.EditMask");
            this.txtPwdOld.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtPwdOld.Properties.Mask.IgnoreMaskBlank")));
            this.txtPwdOld.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtPwdOld.Properties.Mask.MaskType")));
            this.txtPwdOld.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtPwdOld.Properties.Mask.PlaceHolder")));
            this.txtPwdOld.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtPwdOld.Properties.Mask.SaveLiteral")));
            this.txtPwdOld.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtPwdOld.Properties.Mask.ShowPlaceHolders")));
            this.txtPwdOld.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtPwdOld.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtPwdOld.Properties.NullValuePrompt = resources.GetString("txtPwdOld.Properties.NullValuePrompt");
            this.txtPwdOld.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtPwdOld.Properties.NullValuePromptShowForEmptyValue")));
            this.txtPwdOld.Properties.PasswordChar = '*';
            this.txtPwdOld.TextChanged += new System.EventHandler(this.txtPwdOld_TextChanged);
            // 
            // lblPwd
            // 
            resources.ApplyResources(this.lblPwd, "lblPwd");
            this.lblPwd.Name = "lblPwd";
            // 
            // txtPwdNew
            // 
            resources.ApplyResources(this.txtPwdNew, "txtPwdNew");
            this.txtPwdNew.Name = "txtPwdNew";
            this.txtPwdNew.Properties.AccessibleDescription = resources.GetString("txtPwdNew.Properties.AccessibleDescription");
            this.txtPwdNew.Properties.AccessibleName = resources.GetString("txtPwdNew.Properties.AccessibleName");
            this.txtPwdNew.Properties.AutoHeight = ((bool)(resources.GetObject("txtPwdNew.Properties.AutoHeight")));
            this.txtPwdNew.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtPwdNew.Properties.Mask.AutoComplete")));
            this.txtPwdNew.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtPwdNew.Properties.Mask.BeepOnError")));
            this.txtPwdNew.Properties.Mask.EditMask = resources.GetString("txtPwdNew.Properties.Mask.EditMask");
            this.txtPwdNew.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtPwdNew.Properties.Mask.IgnoreMaskBlank")));
            this.txtPwdNew.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtPwdNew.Properties.Mask.MaskType")));
            this.txtPwdNew.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtPwdNew.Properties.Mask.PlaceHolder")));
            this.txtPwdNew.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtPwdNew.Properties.Mask.SaveLiteral")));
            this.txtPwdNew.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtPwdNew.Properties.Mask.ShowPlaceHolders")));
            this.txtPwdNew.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtPwdNew.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtPwdNew.Properties.NullValuePrompt = resources.GetString("txtPwdNew.Properties.NullValuePrompt");
            this.txtPwdNew.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtPwdNew.Properties.NullValuePromptShowForEmptyValue")));
            this.txtPwdNew.Properties.PasswordChar = '*';
            this.txtPwdNew.EditValueChanged += new System.EventHandler(this.txtPwdNew_EditValueChanged);
            this.txtPwdNew.TextChanged += new System.EventHandler(this.txtPwdNew_TextChanged);
            this.txtPwdNew.Leave += new System.EventHandler(this.txtPwdNew_Leave);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtRetype
            // 
            resources.ApplyResources(this.txtRetype, "txtRetype");
            this.txtRetype.Name = "txtRetype";
            this.txtRetype.Properties.AccessibleDescription = resources.GetString("txtRetype.Properties.AccessibleDescription");
            this.txtRetype.Properties.AccessibleName = resources.GetString("txtRetype.Properties.AccessibleName");
            this.txtRetype.Properties.AutoHeight = ((bool)(resources.GetObject("txtRetype.Properties.AutoHeight")));
            this.txtRetype.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("txtRetype.Properties.Mask.AutoComplete")));
            this.txtRetype.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("txtRetype.Properties.Mask.BeepOnError")));
            this.txtRetype.Properties.Mask.EditMask = resources.GetString("txtRetype.Properties.Mask.EditMask");
            this.txtRetype.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtRetype.Properties.Mask.IgnoreMaskBlank")));
            this.txtRetype.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtRetype.Properties.Mask.MaskType")));
            this.txtRetype.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("txtRetype.Properties.Mask.PlaceHolder")));
            this.txtRetype.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("txtRetype.Properties.Mask.SaveLiteral")));
            this.txtRetype.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtRetype.Properties.Mask.ShowPlaceHolders")));
            this.txtRetype.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("txtRetype.Properties.Mask.UseMaskAsDisplayFormat")));
            this.txtRetype.Properties.NullValuePrompt = resources.GetString("txtRetype.Properties.NullValuePrompt");
            this.txtRetype.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("txtRetype.Properties.NullValuePromptShowForEmptyValue")));
            this.txtRetype.Properties.PasswordChar = '*';
            this.txtRetype.TextChanged += new System.EventHandler(this.txtRetype_TextChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // ChangePasswordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtRetype);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtPwdNew);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtPwdOld);
            this.Controls.Add(this.lblPwd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ChangePasswordForm";
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdOld.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdNew.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRetype.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtPwdOld;
        private DevExpress.XtraEditors.LabelControl lblPwd;
        private DevExpress.XtraEditors.TextEdit txtPwdNew;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraEditors.TextEdit txtRetype;
        private DevExpress.XtraEditors.LabelControl labelControl2;
    }
}
