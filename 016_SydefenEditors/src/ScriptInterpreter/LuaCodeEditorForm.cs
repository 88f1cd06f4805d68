using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Lua;

namespace Sydefen.Editors.ScriptInterpreter
{
    /// <summary>
    /// Dialog of a script's source text. CodeData gives a new value with the edited code and the
    /// password it came with, so the value is only taken on OK.
    /// </summary>
    public class LuaCodeEditorForm : XtraForm
    {
        private readonly TextBox memoCode = new TextBox { Name = "memoCode", Dock = DockStyle.Fill, Multiline = true, AcceptsTab = true, AcceptsReturn = true, WordWrap = false, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 10f) };
        private string _Pwd = string.Empty;

        public LuaCodeEditorForm()
        {
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });

            Text = "Script";
            ClientSize = new Size(800, 550);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(memoCode);
            Controls.Add(buttons);
            CancelButton = btnCancel;
        }

        public LuaCodeData CodeData
        {
            get { return new LuaCodeData { Code = memoCode.Text, Pwd = _Pwd }; }
            set
            {
                memoCode.Text = value != null ? value.Code : string.Empty;
                _Pwd = value != null ? value.Pwd : string.Empty;
            }
        }
    }
}
