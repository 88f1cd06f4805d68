/*
 * Edits a LuaChannelList property in a vertical grid through a read-only button edit whose
 * ellipsis button opens LuaChannelsEditorForm. Initialize builds the repository item and wires its
 * ButtonClick to ButtonPressed and its EditValueChanged to a handler that posts the value to the
 * container. The result of an OK dialog goes back through GetEditValue, either into the active
 * in-place editor or straight into the focused grid cell. InvokeEditorForm runs the same dialog
 * from a supplied property value and reports the result through SetEditValue instead. Dispose
 * detaches both handlers before the base cleanup.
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


namespace Sydefen.Editors.ScriptInterpreter
{

    public class LuaChannelsEditorDescriptor : EditorDescriptor

    {

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged reads this flag, so each change is posted to the container at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit Ed = new RepositoryItemButtonEdit();
            EditorButton EB = new EditorButton(ButtonPredefines.Ellipsis);

            // With typing disabled, the value only changes through the ellipsis dialog.
            Ed.TextEditStyle = TextEditStyles.DisableTextEditor;

            // Clearing first leaves the ellipsis as the only button.
            Ed.Buttons.Clear();
            Ed.Buttons.Add(EB);
            Ed.ButtonClick += ButtonPressed;

            Editor = Ed;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast gives null when the cell holds anything other than a LuaChannelList, and
            // the form then receives null.
            LuaChannelList dataChannelList = ((BaseEdit)sender).EditValue as LuaChannelList;

            LuaChannelsEditorForm luaChannelsEditor = new LuaChannelsEditorForm();
            // This is paired with WriteUcPosition, which runs after the dialog closes whatever its
            // result.
            ReadUcPosition(luaChannelsEditor);

            luaChannelsEditor.EditValue = dataChannelList;

            if (luaChannelsEditor.ShowDialog() == DialogResult.OK)
            {
                // The value is written back only on OK, so Cancel leaves the cell unchanged.
                GetEditValue((BaseEdit)sender, luaChannelsEditor.EditValue);
            }

            WriteUcPosition(luaChannelsEditor);
            luaChannelsEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Unlike ButtonPressed, this path skips the position calls and reports through
        /// SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            LuaChannelList dataChannelList = PropertyValue as LuaChannelList;

            LuaChannelsEditorForm luaChannelsEditor = new LuaChannelsEditorForm();
            luaChannelsEditor.EditValue = dataChannelList;

            if (luaChannelsEditor.ShowDialog() == DialogResult.OK)
                SetEditValue(luaChannelsEditor.EditValue);

            luaChannelsEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// When the grid has an active editor, setting its value raises EditValueChanged, which
        /// posts it. Otherwise the value goes into the focused row and record directly. Any
        /// exception is logged as an error instead of being thrown.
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

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // With no container there is nothing to post to, so the change stays in the
                // editor.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {

                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The type check guards the cast, and removing both handlers stops the repository item
            // from keeping a reference to this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                Editor.EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }

    }
}
