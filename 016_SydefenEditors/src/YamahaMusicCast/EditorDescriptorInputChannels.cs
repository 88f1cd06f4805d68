/*
 * Edits a YamahaMusicCast InputChannelList property through a modal dialog opened from an ellipsis
 * button in a DevExpress vertical grid cell. Initialize builds a button editor with text entry
 * disabled and subscribes its click and value-change handlers, which Dispose unsubscribes. After
 * OK, the click path either sets the active editor's value or writes the focused grid cell. Each
 * value change then posts the editor while ImmediateChange is true. InvokeEditorForm opens the
 * dialog without the grid and hands the result to SetEditValue.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.Definitions.YamahaMusicCast;

namespace Sydefen.Editors.YamahaMusicCast
{
    public class EditorDescriptorInputChannels: EditorDescriptor
    {
        public EditorDescriptorInputChannels()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            // The flags and Editor below are assigned after the base call, so they are the values
            // in place once initialization returns.
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ertemp = new RepositoryItemButtonEdit();
            EditorButton ebtemp = new EditorButton(ButtonPredefines.Ellipsis);
            // With text entry disabled, the only way to change the value is the dialog behind the
            // single ellipsis button.
            ertemp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ertemp.Buttons.Clear();
            ertemp.Buttons.Add(ebtemp);
            ertemp.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = ertemp;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            // A cell value of any other type yields null, which is passed to the dialog as is.
            InputChannelList eil = (sender as BaseEdit).EditValue as InputChannelList;
            using (YamahaMusicCastInputChannelsEditorForm ELEditorForm = new YamahaMusicCastInputChannelsEditorForm())
            {
                // The stored position is applied before the dialog is shown, and it is stored
                // again after the dialog closes, whatever the result.
                ReadUcPosition(ELEditorForm);
                ELEditorForm.EditValue = eil;
                if (ELEditorForm.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue(sender as BaseEdit, ELEditorForm.EditValue);
                }
                WriteUcPosition(ELEditorForm);
            }
            // Requests a full collection of every generation after the dialog is disposed.
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(Object PropertyValue)
        {
            // No position is read or saved on this path, and an OK result goes through
            // SetEditValue rather than the grid.
            InputChannelList eil = PropertyValue as InputChannelList;
            using (YamahaMusicCastInputChannelsEditorForm ELEditorForm = new YamahaMusicCastInputChannelsEditorForm())
            {
                ELEditorForm.EditValue = eil;
                if (ELEditorForm.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(ELEditorForm.EditValue);
                };
            }
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl Grid = (EditorContainer as DevExpress.XtraVerticalGrid.VGridControl);
                // Assigning the active editor's value raises EditValueChanged and so posts it;
                // without an active editor, the focused cell is set instead.
                if (Grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                { // Delayed closing of editors! Missing event row or value change. 
                    Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // If the container is not a VGridControl, Grid is null, and the exception that
                // follows is logged as an error.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    };
                };
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            };
        }

        public override void Dispose()
        {
            // Each new delegate equals the one added in Initialize, because target and method are
            // the same, so the removal succeeds.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            };
            base.Dispose();
        }
    }
}
