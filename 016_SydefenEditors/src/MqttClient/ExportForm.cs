using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// Asks which export of the MQTT channels to write: plain CSV, CSV with names and base topic, or
    /// the detail list. The channel editor reads the check boxes after OK.
    /// </summary>
    public class ExportForm : XtraForm
    {
        public readonly CheckEdit checkEdit_CSV = new CheckEdit { Name = "checkEdit_CSV", Text = "CSV (topics)", Checked = true };
        public readonly CheckEdit checkEdit_CSVBase = new CheckEdit { Name = "checkEdit_CSVBase", Text = "CSV with name and base topic" };
        public readonly CheckEdit checkEdit_Details = new CheckEdit { Name = "checkEdit_Details", Text = "Detail list" };

        public ExportForm()
        {
            int y = 10;
            foreach (CheckEdit check in new[] { checkEdit_CSV, checkEdit_CSVBase, checkEdit_Details })
            {
                check.SetBounds(10, y, 300, 20);
                check.CheckedChanged += (s, e) =>
                {
                    // one choice at a time, like a radio group
                    if (((CheckEdit)s).Checked)
                    {
                        foreach (CheckEdit other in new[] { checkEdit_CSV, checkEdit_CSVBase, checkEdit_Details })
                        {
                            if (other != s) other.Checked = false;
                        }
                    }
                };
                Controls.Add(check);
                y += 26;
            }
            y += 4;
            SimpleButton button_Ok = new SimpleButton { Name = "button_Ok", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            button_Ok.SetBounds(140, y, 80, 24);
            button_Cancel.SetBounds(230, y, 80, 24);
            Controls.Add(button_Ok);
            Controls.Add(button_Cancel);
            AcceptButton = button_Ok;
            CancelButton = button_Cancel;
            Text = "Export";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(325, y + 34);
        }
    }
}
