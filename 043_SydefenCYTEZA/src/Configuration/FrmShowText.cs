using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.CYTEZA.Configuration
{
    /// <summary>
    /// Shows a text read only (the keyring XML of an interface).
    /// </summary>
    public class FrmShowText : Form
    {
        private readonly TextBox _Text;

        public FrmShowText()
        {
            Text = "Keyring";
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            _Text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
            Controls.Add(_Text);
        }

        public void SetContent(string content)
        {
            _Text.Text = content ?? string.Empty;
            _Text.Select(0, 0);
        }
    }
}
