using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.Nanoleaf;
using Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse;
using Sydefen.Definitions.Nanoleaf;

namespace Sydefen.Editors.Nanoleaf
{
    /// <summary>
    /// What the Nanoleaf effect and panel dialogs share: their list above a row with the button
    /// that reads the controller (and says how it went), OK and Cancel. Each dialog gives its
    /// list, what it reads and how it adds what the controller names.
    /// </summary>
    public abstract class NanoleafListEditorForm : XtraForm
    {
        private readonly LabelControl labelControl_Result;

        protected NanoleafListEditorForm(string title, string readText, Control list)
        {
            SimpleButton btnRead = new SimpleButton { Text = readText, Dock = DockStyle.Left, Width = 110 };
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            this.labelControl_Result = new LabelControl { Dock = DockStyle.Fill };
            btnRead.Click += btnRead_Click;

            System.Windows.Forms.Panel buttons = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(this.labelControl_Result);
            buttons.Controls.Add(btnRead);
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);

            this.Text = title;
            this.ClientSize = new System.Drawing.Size(400, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(list);
            this.Controls.Add(buttons);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Reads the controller and adds what the list does not hold yet; false with the error
        /// where the controller could not be read.
        /// </summary>
        protected abstract bool Read(out string error);

        /// <summary>
        /// The controller's information, read through the connection.
        /// </summary>
        protected static bool ReadController(ConnectionConfig connection, out ControllerInfoResponse info, out string error)
        {
            return new NanoleafWrapper(connection).Init(false, out info, out error);
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            string error;
            labelControl_Result.Text = Read(out error) ? "OK" : "Fail: " + error;
        }
    }
}
