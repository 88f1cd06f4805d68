using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.JsonXmlNodes
{
    /// <summary>
    /// Dialog in den der Benutzer den zu zerlegenden JSON/XML-Text einfügt (NodeParserForm, Quelle "Textbox").
    /// OK übernimmt den Text aus memoEdit_Text.
    /// </summary>

    public class InputTextForm : XtraForm
    {
        public MemoEdit memoEdit_Text;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        public InputTextForm()
        {
            this.memoEdit_Text = new MemoEdit { Dock = DockStyle.Fill };
            this.btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            this.btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(this.btnOk);
            buttons.Controls.Add(this.btnCancel);

            this.Text = "JSON / XML";
            this.ClientSize = new System.Drawing.Size(500, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.memoEdit_Text);
            this.Controls.Add(buttons);
            this.CancelButton = this.btnCancel;
        }
    }
}
