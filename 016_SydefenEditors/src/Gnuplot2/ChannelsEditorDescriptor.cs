/*
 * Edits a ChannelList grid property through a modal ChannelListEditorForm reached from an ellipsis
 * button, with the text box itself read-only. Initialize creates the button editor and attaches
 * the click and value-change handlers that Dispose later detaches. The click handler passes the
 * cell's current list to the form. On OK, GetEditValue puts the result either into the active
 * in-cell editor or into the focused cell, and EditValueChanged posts the editor to its container
 * while ImmediateChange is true. InvokeEditorForm runs the same form without a grid click.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot2;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Gnuplot2
{
    public class ChannelsEditorDescriptor : EditorDescriptor
    {
        public ChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;

            CreateMultipleTimes = true;

            RepositoryItemButtonEdit AEditor = new RepositoryItemButtonEdit();
            EditorButton AButton = new EditorButton(ButtonPredefines.Elipsis);
            // Users cannot type a list; clearing the default buttons before adding the ellipsis
            // leaves exactly one button.
            AEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            AEditor.Buttons.Clear();
            AEditor.Buttons.Add(AButton);
            AEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = AEditor;
                              
            // Attached to the repository item just stored in Editor, which is where Dispose
            // detaches it.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        
        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            ChannelList List = (sender as BaseEdit).EditValue as ChannelList;

            ChannelListEditorForm Form = new ChannelListEditorForm();
            // Position is restored before the dialog opens and written back after it closes, on
            // both OK and cancel.
            ReadUcPosition(Form);
            Form.EditValue = List;

            if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, Form.EditValue);
            }

            WriteUcPosition(Form);
            Form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        /// <summary>
        /// Takes the list from the caller instead of the edit control, skips position handling, and
        /// commits via the base SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            ChannelList List = PropertyValue as ChannelList;

            ChannelListEditorForm Form = new ChannelListEditorForm();
            Form.EditValue = List;

            if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(Form.EditValue);
            }

            Form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }
        
        /// <summary>
        /// An open in-cell editor receives the value as its EditValue, which fires EditValueChanged
        /// and so posts it; otherwise SetCellValue writes the focused row and record directly.
        /// Errors are logged and swallowed.
        /// </summary>
        private void GetEditValue(BaseEdit sender, Object value)
        {
           try
            {
                VGridControl sheet = (EditorContainer as VGridControl);
                
                if (sheet.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    sheet.SetCellValue(sheet.FocusedRow, sheet.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        public override void Dispose()
        {
            // The new delegates match the attached ones because delegate equality compares target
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
