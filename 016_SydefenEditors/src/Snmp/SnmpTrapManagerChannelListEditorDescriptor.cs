/*
 * Supplies the property-grid editor for SnmpTrapReceiverChannelList values. Initialize builds a
 * button edit with a single ellipsis button and no text area, and clicking it opens
 * SnmpTrapManagerChannelListEditorForm on the current value. An OK result is written back into the
 * grid, and EditValueChanged then posts it at once. InvokeEditorForm offers the same dialog
 * without the button, and Dispose detaches both handlers.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;

namespace Sydefen.Editors.Snmp
{
    public class SnmpTrapManagerChannelListEditorDescriptor : EditorDescriptor
    {

        public SnmpTrapManagerChannelListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange is checked in EditValueChanged, so turning it off stops the
            // automatic PostEditor.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);

            // Hiding the text part leaves the dialog as the only way to change the value.
            editor.TextEditStyle = TextEditStyles.HideTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);

            editor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = editor;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            SnmpTrapReceiverChannelList value = ((BaseEdit)sender).EditValue as SnmpTrapReceiverChannelList;

            SnmpTrapManagerChannelListEditorForm f = new SnmpTrapManagerChannelListEditorForm();
            // The dialog position is restored before showing and saved after closing, whatever the
            // result.
            ReadUcPosition(f);
            f.EditValue = value;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, f.EditValue);
            }
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // With an active editor the value goes into it and EditValueChanged posts it;
                // otherwise it is written straight into the focused row and record. A container
                // that is not a VGridControl makes g null, and the exception is only traced.
                VGridControl g = this.EditorContainer as VGridControl;
                if (g.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    g.SetCellValue(g.FocusedRow, g.FocusedRecord, value);
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        /// <summary>
        /// Unlike ButtonPressed, this path keeps no dialog position and commits through the base
        /// SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(Object PropertyValue)
        {
            SnmpTrapReceiverChannelList value = PropertyValue as SnmpTrapReceiverChannelList;

            SnmpTrapManagerChannelListEditorForm f = new SnmpTrapManagerChannelListEditorForm();
            f.EditValue = value;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                base.SetEditValue(f.EditValue);
            }
            f.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Removal with newly built delegates works because delegates to the same method and target
        /// compare equal.
        /// </summary>
        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                Editor.EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
