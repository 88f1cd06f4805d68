/*
 * Gives a property grid row a non-typable ellipsis-button editor that opens
 * SunForecastChannelListEditorForm to edit a ChannelList. Initialize creates the button editor and
 * attaches ButtonPressed and EditValueChanged, and Dispose detaches both before calling the base
 * cleanup. When the button is clicked, the cell's value is handed to the form, which is shown
 * modally. An OK result is written by GetEditValue into the open in-place editor or the focused
 * grid cell, and EditValueChanged posts it to the container immediately. InvokeEditorForm opens
 * the same form without position handling and stores the result with the base SetEditValue.
 */
using System;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Это класс открывает окно редактирования списка каналов
    /// </summary>
    public class SunForecastChannelsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public SunForecastChannelsEditorDescriptor()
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
            // While ImmediateChange is true, EditValueChanged posts every change to
            // EditorContainer at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rei = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton but = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // The text box is read-only for typing; values arrive only through the channel list
            // form.
            rei.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // With the defaults removed, the single ellipsis button is what triggers
            // ButtonPressed.
            rei.Buttons.Clear();
            rei.Buttons.Add(but);
            rei.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = rei;
            // The handler is attached to the repository item assigned just above, which is the
            // item Dispose detaches it from.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The value is null when the cell does not hold a ChannelList, and the form starts
            // from null in that case.
            Sydefen.Definitions.SunForecast.ChannelList editorvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as Sydefen.Definitions.SunForecast.ChannelList;
            SunForecastChannelListEditorForm form = new SunForecastChannelListEditorForm();
            // The form's saved position is applied before it is shown and stored back by
            // WriteUcPosition after it closes, on OK and on Cancel alike.
            ReadUcPosition(form);
            form.EditValue = editorvalue;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A cancelled dialog leaves the cell unchanged; only OK passes the edited list on.
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Запустить окно редактирования списка каналов
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // The as cast turns any value that is not a ChannelList into null before it reaches
            // the form.
            Sydefen.Definitions.SunForecast.ChannelList editorvalue = PropertyValue as Sydefen.Definitions.SunForecast.ChannelList;
            SunForecastChannelListEditorForm form = new SunForecastChannelListEditorForm();
            form.EditValue = editorvalue;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// When the grid has an active editor, the value is assigned to it and flows on through its
        /// change event. Without one, the value is written straight into the focused row and
        /// record. Exceptions are logged as errors and the value is lost, for example when
        /// EditorContainer is not a VGridControl and gc stays null.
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
        /// PostEditor pushes the editor's value into the container; any failure is logged as a
        /// warning instead of propagating from the event.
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
            // The handlers are detached only when Editor is still a button edit item, so the item
            // stops calling into a disposed descriptor.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
