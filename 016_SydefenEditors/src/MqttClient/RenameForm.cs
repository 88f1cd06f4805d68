using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// Asks how to change the topics of the selected MQTT channels: a prefix to put before each topic,
    /// a text to replace (Old) and its replacement (New), and whether to swap publish and subscribe
    /// (Invert). The fields keep their defaults (nothing changes) unless OK is clicked.
    /// </summary>
    public class RenameForm : XtraForm
    {
        public string Prefix = "";
        public string Old = "";
        public string New = "";
        public bool Invert;

        private readonly TextEdit textEdit_Prefix = new TextEdit { Name = "textEdit_Prefix" };
        private readonly TextEdit textEdit_Replace = new TextEdit { Name = "textEdit_Replace" };
        private readonly TextEdit textEdit_With = new TextEdit { Name = "textEdit_With" };
        private readonly CheckEdit checkEdit_Invert = new CheckEdit { Name = "checkEdit_Invert", Text = "Swap publish and subscribe" };

        public RenameForm()
        {
            int y = 10;
            foreach (Tuple<string, Control> row in new[] { Tuple.Create("Prefix", (Control)textEdit_Prefix), Tuple.Create("Replace", (Control)textEdit_Replace), Tuple.Create("With", (Control)textEdit_With) })
            {
                Controls.Add(new LabelControl { Text = row.Item1, Left = 10, Top = y + 3 });
                row.Item2.SetBounds(90, y, 240, 20);
                Controls.Add(row.Item2);
                y += 26;
            }
            checkEdit_Invert.SetBounds(90, y, 240, 20);
            Controls.Add(checkEdit_Invert);
            y += 30;
            SimpleButton button_Ok = new SimpleButton { Name = "button_Ok", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton button_Cancel = new SimpleButton { Name = "button_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            button_Ok.SetBounds(160, y, 80, 24);
            button_Cancel.SetBounds(250, y, 80, 24);
            button_Ok.Click += button_Ok_Click;
            Controls.Add(button_Ok);
            Controls.Add(button_Cancel);
            AcceptButton = button_Ok;
            CancelButton = button_Cancel;
            Text = "Rename";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(345, y + 34);
        }

        private void button_Ok_Click(object sender, EventArgs e)
        {
            Prefix = textEdit_Prefix.Text;
            Old = textEdit_Replace.Text;
            New = textEdit_With.Text;
            Invert = checkEdit_Invert.Checked;
        }
    }
}
