/*
 * Edits a LuaCodeData property in a vertical grid through a read-only button edit whose ellipsis
 * button opens LuaCodeEditorForm. When the data carries a non-empty Pwd, an AuthPropertyChangeForm
 * dialog must return OK before the code editor appears. An OK from the code editor sends CodeData
 * back through GetEditValue, into the active editor or the focused cell. EditValueChanged then
 * posts the editor to the container.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Lua;
using Sydefen.Editors.AuthForm;
using Sydefen.Editors.CodeEditor;

namespace Sydefen.Editors.ScriptInterpreter
{

    public class LuaCodeEditorDescriptor : EditorDescriptor

    {

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit Ed = new RepositoryItemButtonEdit();
            EditorButton EB = new EditorButton(ButtonPredefines.Ellipsis);

            Ed.TextEditStyle = TextEditStyles.DisableTextEditor;

            Ed.Buttons.Clear();
            Ed.Buttons.Add(EB);
            Ed.ButtonClick += ButtonPressed;

            Editor = Ed;
            Editor.EditValueChanged += EditValueChanged;
        }
        /// <summary>
        /// Unlike the channels descriptor, this posts whenever a container exists and does not
        /// check ImmediateChange.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            LuaCodeData dataLuaCode = ((BaseEdit)sender).EditValue as LuaCodeData;

            // A null or empty Pwd skips the authentication dialog entirely.
            if (!string.IsNullOrEmpty(dataLuaCode.Pwd))
            {
                if (!CheckAuthentication(dataLuaCode.Pwd))
                {
                    // A failed or cancelled authentication returns without opening the code
                    // editor.
                    return;
                }
            }

            // call Dialog
            using (LuaCodeEditorForm editor = new LuaCodeEditorForm())
            {
                editor.CodeData = dataLuaCode;
                DialogResult dlgResult = editor.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    GetEditValue((BaseEdit)sender, editor.CodeData);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Returns true only when the dialog, given Pwd, closes with OK. Every other result,
        /// including Cancel, gives false.
        /// </summary>
        private bool CheckAuthentication(string Pwd)
        {
            bool ret = false;

            using (AuthPropertyChangeForm authForm = new AuthPropertyChangeForm())
            {
                authForm.Pwd = Pwd;
                DialogResult dlgResult = authForm.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Sets the active editor's value so its change event posts it, or writes into the focused
        /// row and record when no editor is active. Exceptions are logged as errors.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGrid = EditorContainer as VGridControl;
                if (vGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
