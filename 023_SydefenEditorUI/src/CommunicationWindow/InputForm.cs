using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editor.UI.CommunicationWindow
{
    /// <summary>
    /// Asks for one text: the new name of a net, or (bNetAddress) the address of a net whose info
    /// is shown. OK takes the text (InputString), Cancel leaves it.
    /// </summary>
    public class InputForm : XtraForm
    {
        #region Attributes
        private readonly Label _Label = new Label();
        private readonly TextBox _Input = new TextBox();
        private readonly Button _Ok = new Button();
        private readonly Button _Cancel = new Button();
        #endregion Attributes

        #region Constructors
        public InputForm(bool bNetAddress)
        {
            Text = bNetAddress ? "Net info" : "Rename net";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 96);

            _Label.Text = bNetAddress ? "Net address:" : "Net name:";
            _Label.Location = new Point(12, 12);
            _Label.AutoSize = true;
            _Input.Location = new Point(12, 32);
            _Input.Width = 296;
            _Ok.Text = "OK";
            _Ok.DialogResult = DialogResult.OK;
            _Ok.Location = new Point(152, 62);
            _Cancel.Text = "Cancel";
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.Location = new Point(233, 62);
            Controls.AddRange(new Control[] { _Label, _Input, _Ok, _Cancel });
            AcceptButton = _Ok;
            CancelButton = _Cancel;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The text entered.
        /// </summary>
        public string InputString
        {
            get { return _Input.Text.Trim(); }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Shows the net's current name to edit.
        /// </summary>
        public void SetCurrentNetName(string sName)
        {
            _Input.Text = sName ?? string.Empty;
            _Input.SelectAll();
        }
        #endregion Methods
    }
}
