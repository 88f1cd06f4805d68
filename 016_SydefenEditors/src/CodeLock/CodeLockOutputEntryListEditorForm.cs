using System.Windows.Forms;
using Sydefen.Definitions.CodeLock;

namespace Sydefen.Editors.CodeLock
{
    /// <summary>
    /// Dialog of the code lock's outputs: name, code and auto-lock delay (seconds) of each; Add appends an
    /// output, Delete removes the selected ones. EditValue gives copies, so the list is only taken on OK.
    /// </summary>
    public class CodeLockOutputEntryListEditorForm : RowGridEditorForm<CodeLockOutput>
    {
        public CodeLockOutputEntryListEditorForm() : base("Code lock outputs")
        {
            gridChannels.Name = "gridOutputs";
            foreach (string[] column in new[] { new[] { "Name", "Name" }, new[] { "Code", "Code" }, new[] { "AutoLockDelay", "Auto-lock delay (s)" } })
            {
                AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, column[0], column[1]);
            }
            ClientSize = new System.Drawing.Size(500, 300);
        }

        public CodeLockOutputList EditValue
        {
            get
            {
                gridChannels.EndEdit();
                CodeLockOutputList list = new CodeLockOutputList();
                foreach (CodeLockOutput output in Rows)
                    list.Add(Copy(output));
                return list;
            }
            set
            {
                Rows.Clear();
                if (value != null)
                    foreach (CodeLockOutput output in value)
                        Rows.Add(Copy(output));
            }
        }

        protected override CodeLockOutput CreateRow()
        {
            return new CodeLockOutput { Name = "Output " + (Rows.Count + 1) };
        }

        private static CodeLockOutput Copy(CodeLockOutput o)
        {
            return new CodeLockOutput { Name = o.Name, Code = o.Code, LockedValue = o.LockedValue, UnlockedValue = o.UnlockedValue, AutoLockDelay = o.AutoLockDelay };
        }
    }
}
