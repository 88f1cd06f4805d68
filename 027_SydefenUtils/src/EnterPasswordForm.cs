/*
 * Modal password prompt on a DevExpress form: callers set MessageText for the label, show the
 * dialog, and read Password after it closes. OK and Cancel produce DialogResult.OK and
 * DialogResult.Cancel through the buttons' DialogResult settings. Layout and texts come from the
 * form's resources.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Utils
{
    public class EnterPasswordForm : XtraForm
   {
      private SimpleButton sibtnOK;
      private SimpleButton siBtnCancel;
      private LabelControl lblText;
      private TextEdit tbPassword;
      private LabelControl lblPassword;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      public EnterPasswordForm()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }

      /// <summary>
      /// Write-only, and it changes only the label's text.
      /// </summary>
      public string MessageText
      {
         set
         {
            lblText.Text = value;
         }
      }

      /// <summary>
      /// Reads the editor's current text, so it reflects whatever was typed before the dialog
      /// closed.
      /// </summary>
      public string Password
      {
         get
         {
            return tbPassword.Text;
         }
      }
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Only the designer container is disposed here; the base call disposes the controls added
         // to the form.
         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterPasswordForm));
         sibtnOK = new DevExpress.XtraEditors.SimpleButton();
         siBtnCancel = new DevExpress.XtraEditors.SimpleButton();
         lblText = new DevExpress.XtraEditors.LabelControl();
         tbPassword = new DevExpress.XtraEditors.TextEdit();
         lblPassword = new DevExpress.XtraEditors.LabelControl();
         ((System.ComponentModel.ISupportInitialize)(tbPassword.Properties)).BeginInit();
         SuspendLayout();
         // 
         // sibtnOK
         // 
         resources.ApplyResources(sibtnOK, "sibtnOK");
         sibtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
         sibtnOK.Name = "sibtnOK";
         sibtnOK.Click += new EventHandler(sibtnOK_Click);
         // 
         // siBtnCancel
         // 
         resources.ApplyResources(siBtnCancel, "siBtnCancel");
         siBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         siBtnCancel.Name = "siBtnCancel";
         // 
         // lblText
         // 
         resources.ApplyResources(lblText, "lblText");
         lblText.Name = "lblText";
         // 
         // tbPassword
         // 
         resources.ApplyResources(tbPassword, "tbPassword");
         tbPassword.Name = "tbPassword";
         //
         // lblPassword
         //
         resources.ApplyResources(lblPassword, "lblPassword");
         lblPassword.Name = "lblPassword";
         //
         // EnterPasswordForm
         //
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.lblPassword);
         this.Controls.Add(this.tbPassword);
         this.Controls.Add(this.lblText);
         this.Controls.Add(this.siBtnCancel);
         this.Controls.Add(this.sibtnOK);
         FormBorderStyle = FormBorderStyle.FixedToolWindow;
         Name = "EnterPasswordForm";
         ((System.ComponentModel.ISupportInitialize)(tbPassword.Properties)).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }
      #endregion

      /// <summary>
      /// Close keeps the OK result that the button's DialogResult already set, so ShowDialog
      /// returns OK.
      /// </summary>
      private void sibtnOK_Click(object sender, EventArgs e)
      {
          this.Close();
      }
   }
}
