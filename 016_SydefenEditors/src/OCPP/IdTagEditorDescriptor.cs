/*
 * Hosts an IdTagChannelList value in a grid cell as a DevExpress button edit with its text box
 * hidden, so the value can only change through IdTagEditorForm. Initialize builds that repository
 * item and hooks ButtonPressed and EditValueChanged. ButtonPressed (from the cell) and
 * InvokeEditorForm (called from outside) both open the form, and only an OK result writes the list
 * back. From the cell, GetEditValue either feeds the open editor or writes straight into the
 * focused grid cell. Dispose removes both handlers before the base cleanup.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Editors.Common;
using Sydefen.UI;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.OCPP
{
    public class IdTagEditorDescriptor : EditorDescriptor
    {
        public IdTagEditorDescriptor()
        {
        }

        /// <summary>
        /// Runs the base initialization first, then replaces Editor with the ellipsis button edit
        /// built below.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Ein sofortiges ändern der Werte bewirkt ein Bestätigen seitens des Controls.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit Editor = new RepositoryItemButtonEdit();
            EditorButton EditButton = new EditorButton(ButtonPredefines.Ellipsis);

            // Hiding the text part means nothing can be typed in; the value changes only through
            // the dialog.
            Editor.TextEditStyle = TextEditStyles.HideTextEditor;
            // Removes the default buttons so the ellipsis is the only one.
            Editor.Buttons.Clear();
            Editor.Buttons.Add(EditButton);
            Editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            this.Editor = Editor;
            // Attached through the Editor property after the assignment, so Dispose can detach it
            // the same way.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the cell holds anything other than an IdTagChannelList, Ctrl is null and the form
            // gets null.
            IdTagChannelList Ctrl = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as IdTagChannelList;
            IdTagEditorForm Frm = new IdTagEditorForm(ComponentType.OCPP_Server);
            base.ReadUcPosition(Frm);

            Frm.EditValue = Ctrl;

            // Cancel or close leaves the cell untouched.
            if (Frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, Frm.EditValue);
            }

            // WriteUcPosition runs whatever the dialog result, after ReadUcPosition ran before
            // showing.
            base.WriteUcPosition(Frm);
            Frm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        /// <summary>
        /// Editor-Methode wird durch ParameterEditor aufgerufen
        /// </summary>
        /// <param name="PropertyValue"></param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, this path skips the position calls and writes back through the
            // base SetEditValue.
            IdTagChannelList Ctrl = PropertyValue as IdTagChannelList;
            IdTagEditorForm Frm = new IdTagEditorForm(ComponentType.OCPP_Server);
            Frm.EditValue = Ctrl;

            if (Frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(Frm.EditValue);
            }
            Frm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }


        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // Any other container type gives null here; the resulting exception is caught and
                // traced below.
                VGridControl Ctrl = base.EditorContainer as VGridControl;

                // With an open editor the value goes into that editor, which raises
                // EditValueChanged; otherwise it is set directly on the focused row and record.
                if (Ctrl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    Ctrl.SetCellValue(Ctrl.FocusedRow, Ctrl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// dynamic lets PostEditor be called on whatever container type is present; any failure is
        /// only logged as a warning.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Es ist keine Rückmeldung im ParameterGrid vorhanden, er sich auf das Ändere im Editor bezieht. 
                if ((base.EditorContainer as dynamic) != null && this.ImmediateChange == true)
                {
                    (base.EditorContainer as dynamic).PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Removing with new delegate instances works because delegates compare equal by target
            // and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
