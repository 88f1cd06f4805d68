/*
 * Shows Multiconverter code data in an editor as a bare button. Pressing it opens a modal code
 * editor form on the current value. On OK the result is written back, which raises
 * EditValueChanged and posts the editor to its container at once. Dispose detaches both handlers
 * wired in Initialize.
 */
using Sydefen.Definitions;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using System;

namespace Sydefen.Editors.CodeEditor
{
    public class LuaCodeEditorDescriptor : EditorDescriptor
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            var repository = new RepositoryItemButtonEdit();
            // Hiding the text box leaves only the button, so the value can change only through the
            // dialog.
            repository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repository.Buttons.Clear();
            repository.Buttons.Add(new EditorButton(ButtonPredefines.Close));
            repository.ButtonClick += ButtonPressed;
            this.Editor = repository;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Any exception while posting is logged as a warning and not rethrown.
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception exeption)
            {
                SimpleTrace.Warning(exeption.ToString());
            }
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // An EditValue of another type becomes null here, and the form receives null.
            var data = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as Sydefen.Definitions.Multiconverter.MulticonverterCodeData;
            using (var form = new MulticonverterCodeEditorForm())
            {
                form.CodeData = data;
                var d = form.ShowDialog();
                // Any other dialog result leaves EditValue unchanged, so nothing is posted.
                if (d == System.Windows.Forms.DialogResult.OK)
                    (sender as DevExpress.XtraEditors.BaseEdit).EditValue = form.CodeData;
            }
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
