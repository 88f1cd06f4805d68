using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.EnOcean
{
    /// <summary>
    /// Asks for the password of the gateway's administrator, with which the device list editor
    /// imports the gateway's devices (the user is "admin"). The layout is the plainest one.
    /// </summary>
    public class FormAdminPassword : XtraForm
    {
        private TextEdit textEdit_Password;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;

        public FormAdminPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The password entered.
        /// </summary>
        public string Password
        {
            get { return textEdit_Password.Text; }
        }

        private void InitializeComponent()
        {
            LabelControl label = new LabelControl();
            textEdit_Password = new TextEdit();
            btnOkay = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            label.Text = "Password of admin";
            label.SetBounds(8, 11, 110, 20);
            textEdit_Password.SetBounds(120, 8, 170, 22);
            textEdit_Password.Properties.PasswordChar = '*';
            btnOkay.Text = "OK";
            btnOkay.DialogResult = DialogResult.OK;
            btnOkay.SetBounds(120, 40, 80, 24);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(210, 40, 80, 24);
            Controls.Add(label);
            Controls.Add(textEdit_Password);
            Controls.Add(btnOkay);
            Controls.Add(btnCancel);
            AcceptButton = btnOkay;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(300, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormAdminPassword";
            ResumeLayout(false);
        }
    }
}
