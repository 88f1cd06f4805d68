/*
 * Dialog that confirms removal of a solution password. The caller puts the expected password in
 * Pwd, and the Remove button, which closes the form with DialogResult.OK, is enabled only while
 * the typed text equals it. Handlers are attached in the constructor and detached when the form
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraEditors;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
    /// User interface to enter a solution password in order to remove it.
	/// </summary>
	public class SolutionPwdRemove : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRemove;
        private string _Pwd;
        private DevExpress.XtraEditors.TextEdit txtPwd;
        private DevExpress.XtraEditors.LabelControl lblPwd;

        /// <summary>
        /// The solution password as plain text.
        /// </summary>
        public string Pwd
        {
            get
            {
                return this._Pwd;
            }
            set
            {
                this._Pwd = value;
            }
        }
        /// <summary>
        /// Constructor - creates instance of the class
        /// </summary>
        public SolutionPwdRemove()
        {
            this.InitializeComponent();
            // Removing the handler before adding it keeps it attached exactly once.
            this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(SolutionPwdRemove_FormClosing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(SolutionPwdRemove_FormClosing);

            this.txtPwd.TextChanged -= new EventHandler(TxtPwd_TextChanged);
            this.txtPwd.TextChanged += new EventHandler(TxtPwd_TextChanged);
            // Starts disabled, so removal can't be confirmed before a matching entry is typed.
            btnRemove.Enabled = false;
        }


        private void TxtPwd_TextChanged(Object sender, EventArgs e)
        {
            try
            {
                // Compares the editor value with Pwd exactly, including case. If EditValue is null
                // the call throws; the exception is logged and the button keeps its previous
                // state.
                if (((DevExpress.XtraEditors.TextEdit)sender).EditValue.Equals(_Pwd))
                {
                    btnRemove.Enabled = true;
                }
                else
                {
                    btnRemove.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void SolutionPwdRemove_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Detaches both handlers so the form holds no subscriptions after closing.
                this.txtPwd.TextChanged -= new EventHandler(TxtPwd_TextChanged);
                this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(SolutionPwdRemove_FormClosing);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Object disposal
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionPwdRemove));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.txtPwd = new DevExpress.XtraEditors.TextEdit();
            this.lblPwd = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwd.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            // 
            // txtPwd
            // 
            resources.ApplyResources(this.txtPwd, "txtPwd");
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Properties.MaskSettings.Set("showPlaceholders", false);
            this.txtPwd.Properties.MaskSettings.Set("ignoreMaskBlank", false);
            this.txtPwd.Properties.PasswordChar = '*';
            this.txtPwd.Properties.ShowNullValuePrompt = ((DevExpress.XtraEditors.ShowNullValuePromptOptions)((DevExpress.XtraEditors.ShowNullValuePromptOptions.EmptyValue | DevExpress.XtraEditors.ShowNullValuePromptOptions.EditorFocused)));
            // 
            // lblPwd
            // 
            resources.ApplyResources(this.lblPwd, "lblPwd");
            this.lblPwd.Name = "lblPwd";
            // 
            // SolutionPwdRemove
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.lblPwd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SolutionPwdRemove";
            ((System.ComponentModel.ISupportInitialize)(this.txtPwd.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
