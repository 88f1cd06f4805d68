using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Multiconverter;

namespace Sydefen.Editors.CodeEditor
{
    /// <summary>
    /// Dialog of the code a multiconverter (or script) runs: the C# and the Visual Basic text, and which
    /// of the two is used. CodeData gives a copy with the edits (the copy keeps the data's key, under
    /// which the component keeps its password), so the value is only taken on OK.
    /// </summary>
    public class MulticonverterCodeEditorForm : XtraForm
    {
        private readonly TextBox memoCSharp = NewCodeBox("memoCSharp");
        private readonly TextBox memoVB = NewCodeBox("memoVB");
        private readonly CheckBox checkVisualBasic = new CheckBox { Name = "checkVisualBasic", Text = "Visual Basic", Dock = DockStyle.Top };
        private MulticonverterCodeData _CodeData = new MulticonverterCodeData();

        public MulticonverterCodeEditorForm()
        {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            TabPage tabCSharp = new TabPage("C#");
            tabCSharp.Controls.Add(memoCSharp);
            TabPage tabVB = new TabPage("Visual Basic");
            tabVB.Controls.Add(memoVB);
            tabs.TabPages.Add(tabCSharp);
            tabs.TabPages.Add(tabVB);
            checkVisualBasic.CheckedChanged += (s, e) => tabs.SelectedIndex = checkVisualBasic.Checked ? 1 : 0;

            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });

            Text = "Code";
            ClientSize = new Size(800, 550);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(tabs);
            Controls.Add(checkVisualBasic);
            Controls.Add(buttons);
            CancelButton = btnCancel;
        }

        private static TextBox NewCodeBox(string sName)
        {
            return new TextBox { Name = sName, Dock = DockStyle.Fill, Multiline = true, AcceptsTab = true, AcceptsReturn = true, WordWrap = false, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 10f) };
        }

        public MulticonverterCodeData CodeData
        {
            get
            {
                MulticonverterCodeData data = (MulticonverterCodeData)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_CodeData, null);
                data.CSharpCode = memoCSharp.Text;
                data.VBCode = memoVB.Text;
                data.VisualBasic = checkVisualBasic.Checked;
                return data;
            }
            set
            {
                _CodeData = value ?? new MulticonverterCodeData();
                memoCSharp.Text = _CodeData.CSharpCode;
                memoVB.Text = _CodeData.VBCode;
                checkVisualBasic.Checked = _CodeData.VisualBasic;
            }
        }
    }
}
