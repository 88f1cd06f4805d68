/*
 * Supplies a property-grid editor for a ChannelList value: a button edit with a read-only text box
 * and one ellipsis button that opens a modal ChannelListEditorForm. Initialize must run before any
 * button click, because it builds the editor and hooks ButtonClick and EditValueChanged, which
 * Dispose later unhooks. A result confirmed with OK reaches the grid through GetEditValue when the
 * button is clicked, or through SetEditValue when InvokeEditorForm is called directly. Any other
 * dialog result leaves the value unchanged.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.RestClient;
using System.Windows.Forms;
using Sydefen.Definitions;

namespace Sydefen.Editors.RestClient
{
    public class ChannelsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public ChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType,value,AData);

            // With ImmediateChange true, EditValueChanged posts each change to the container at
            // once rather than waiting for the editor to close.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton b = new EditorButton(ButtonPredefines.Ellipsis);
            // DisableTextEditor blocks typing, so edits in the cell come from the dialog rather
            // than from typed text.
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(b);
            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            this.Editor = editor;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            // If the cell holds something other than a ChannelList, the as-cast yields null and
            // the form opens with a null EditValue.
            ChannelList p = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ChannelList;
            ChannelListEditorForm ApplicationLoggerForm = new ChannelListEditorForm();

            ReadUcPosition(ApplicationLoggerForm);
            ApplicationLoggerForm.EditValue = p;

            if (ApplicationLoggerForm.ShowDialog() == DialogResult.OK)
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, ApplicationLoggerForm.EditValue);

            WriteUcPosition(ApplicationLoggerForm);
            ApplicationLoggerForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }
        
        public override void InvokeEditorForm(Object PropertyValue)
        {
            ChannelList p = PropertyValue as ChannelList;
            ChannelListEditorForm ApplicationLoggerForm = new ChannelListEditorForm();

            ApplicationLoggerForm.EditValue = p;

            if (ApplicationLoggerForm.ShowDialog() == DialogResult.OK)
                SetEditValue(ApplicationLoggerForm.EditValue);

            ApplicationLoggerForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, Object value)
        {
            try
            {
                VGridControl vGridControl = EditorContainer as VGridControl;

                // An open in-place editor takes the value directly; otherwise the value is written
                // into the grid's focused row and record. If EditorContainer is not a
                // VGridControl, the cast gives null, and the exception that follows is caught here
                // and only traced as an error.
                if (vGridControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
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
                if ((EditorContainer != null) && (ImmediateChange == true))
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
               (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
               this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
    
            base.Dispose();
        }
    }
}
