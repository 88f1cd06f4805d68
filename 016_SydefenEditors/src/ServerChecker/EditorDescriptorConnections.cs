/*
 * Edits a ServerCheckerChannelList property through a modal ServerCheckerChannelListEditorForm,
 * reached either from an ellipsis button in a VGridControl cell or directly through
 * InvokeEditorForm. The button path calls ReadUcPosition and WriteUcPosition around the dialog and
 * writes an accepted result to the active in-place editor or to the focused cell. The direct path
 * skips the position calls and hands the result to the inherited single-argument SetEditValue.
 * Value changes are posted to the container immediately while ImmediateChange is set, and Dispose
 * unhooks both handlers before the base cleanup.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.Definitions.ServerChecker;

namespace Sydefen.Editors.ServerChecker
{
    public class EditorDescriptorConnections : EditorDescriptor
    {
        public EditorDescriptorConnections()
            : base()
        { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit repository = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Disabling the text editor and clearing the default buttons leaves the ellipsis as
            // the only way to change the value.
            repository.TextEditStyle = TextEditStyles.DisableTextEditor;
            repository.Buttons.Clear();
            repository.Buttons.Add(button);

            repository.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = repository;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ServerCheckerChannelList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as ServerCheckerChannelList;
            ServerCheckerChannelListEditorForm dialog = new ServerCheckerChannelListEditorForm();

            ReadUcPosition(dialog);

            dialog.EditValue = list;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // GetEditValue stores the accepted result in the grid; cancelling leaves the cell
                // as it was.
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, dialog.EditValue);
            }

            WriteUcPosition(dialog);
            dialog.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = this.EditorContainer as VGridControl;
                // An open in-place editor takes the value itself; without one, the value is
                // written into the focused row and record. A container that is not a VGridControl
                // leaves grid null, and the resulting exception is only traced as an error.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Error(Exc.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((this.EditorContainer != null) && (ImmediateChange))
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Warning(Exc.ToString());
            }
        }

        /// <summary>
        /// Unlike ButtonPressed, this takes the current value as a parameter and makes no
        /// ReadUcPosition or WriteUcPosition calls.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            ServerCheckerChannelList list = PropertyValue as ServerCheckerChannelList;
            ServerCheckerChannelListEditorForm dialog = new ServerCheckerChannelListEditorForm();

            dialog.EditValue = list;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(dialog.EditValue);
            }

            dialog.Dispose();

            // Forces a collection of all generations once the dialog has been disposed.
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Delegates built from the same instance method compare equal, so these removals
            // detach exactly the handlers added in Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
