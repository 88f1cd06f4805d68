/*
 * Gives a property grid row an ellipsis-button editor that does not accept typing, and uses
 * PanelGroupsEditorForm to edit a PanelGroupList. Initialize builds the button editor and hooks
 * ButtonPressed and EditValueChanged, and Dispose unhooks both before the base cleanup. A button
 * click reads the cell's current value and shows the form modally. On OK, GetEditValue writes the
 * result into the active in-place editor or the focused grid cell, and EditValueChanged then posts
 * it to the container at once. InvokeEditorForm opens the same form without restoring its position
 * and stores the result through the base SetEditValue.
 */
using System;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Это класс открывает окно редактирования списка групп панелей
    /// </summary>
    public class PanelGroupsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public PanelGroupsEditorDescriptor()
        {
            
        }
        #region EditorDescriptor

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="AType">тип свойства, для которого вызывается инициализация.</param>
        /// <param name="value">текущее значение свойства.</param>
        /// <param name="AData">дополнительные данные для инициализации.</param>
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads ImmediateChange: while it is true, each value change is
            // posted to EditorContainer straight away.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rei = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton but = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is disabled, so a new value can only come from the form opened by the
            // ellipsis button.
            rei.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // The default buttons are cleared, so the ellipsis is the only button and every click
            // reaches ButtonPressed through it.
            rei.Buttons.Clear();
            rei.Buttons.Add(but);
            rei.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = rei;
            // The handler is hooked after Editor is assigned, so it is attached to the same
            // repository item that Dispose later unhooks.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The as cast yields null when the cell holds anything other than a PanelGroupList,
            // and the form then starts with null as its value.
            Sydefen.Definitions.SunForecast.PanelGroupList editorvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Sydefen.Definitions.SunForecast.PanelGroupList;
            PanelGroupsEditorForm form = new PanelGroupsEditorForm();
            // Restores the stored form position before the form is shown; WriteUcPosition saves it
            // again after the dialog closes, whether or not it was accepted.
            ReadUcPosition(form);
            form.EditValue = editorvalue;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result is written back; on Cancel the cell keeps its old value.
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Запустить окно редактирования списка групп панелей
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // A PropertyValue that is not a PanelGroupList reaches the form as null.
            Sydefen.Definitions.SunForecast.PanelGroupList editorvalue = PropertyValue as Sydefen.Definitions.SunForecast.PanelGroupList;
            PanelGroupsEditorForm form = new PanelGroupsEditorForm();
            form.EditValue = editorvalue;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// With an in-place editor open, the value goes into that editor, whose change event then
        /// posts it. Otherwise the value is set directly into the cell of the focused row and
        /// record. Any exception is logged as an error and the value is dropped, including the one
        /// raised when EditorContainer is not a VGridControl and gc is null.
        /// </summary>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl gc = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (gc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gc.SetCellValue(gc.FocusedRow, gc.FocusedRecord, value);
                }
            }
            catch(Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// PostEditor commits the editor's pending value to the container; a failure is only logged
        /// as a warning, so the change event does not throw.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion EditorDescriptor

        /// <summary>
        /// Очистить объекты, запущенные в этом дескрипторе.
        /// </summary>
        public override void Dispose()
        {
            // The type check skips the unhooking when Editor holds a different kind of item.
            // Otherwise the handlers are removed so the repository item no longer calls into this
            // descriptor after disposal.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
