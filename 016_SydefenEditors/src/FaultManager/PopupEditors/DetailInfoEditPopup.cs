using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FaultManager;

namespace Sydefen.Editors.FaultManager.PopupEditors
{
    /// <summary>
    /// The popup of the detailed info cell: a rich text box with the message's detailed info (RTF)
    /// and OK/Cancel, which hand the text to the cell's repository item like the other popups.
    /// </summary>
    public class DetailInfoEditPopup : XtraUserControl
    {
        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);
        public event EventDelegate ButtonClicked;

        private readonly RichTextBox rtbDetailedInfo = new RichTextBox();
        private readonly SimpleButton btnOk = new SimpleButton();
        private readonly SimpleButton btnCancel = new SimpleButton();

        public DetailInfoEditPopup()
        {
            Size = new System.Drawing.Size(480, 300);
            rtbDetailedInfo.Name = "rtbDetailedInfo";
            rtbDetailedInfo.Dock = DockStyle.Fill;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Dock = DockStyle.Right;
            btnOk.Click += btnOK_Click;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Dock = DockStyle.Right;
            btnCancel.Click += btnCancel_Click;
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Controls.Add(rtbDetailedInfo);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The text edited, handed in and out as a new container so the cell's value changes only
        /// on OK.
        /// </summary>
        public FaultManagerDetailedInfoContainerDefinition EditValue
        {
            get { return new FaultManagerDetailedInfoContainerDefinition(rtbDetailedInfo.Rtf); }
            set
            {
                if (value == null) return;
                if (value.RTFText.StartsWith(@"{\rtf", StringComparison.Ordinal))
                    rtbDetailedInfo.Rtf = value.RTFText;
                else
                    rtbDetailedInfo.Text = value.RTFText;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ButtonClicked?.Invoke(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Normal));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ButtonClicked?.Invoke(this, new CloseUpEventArgs(EditValue, false, PopupCloseMode.Cancel));
        }
    }
}
