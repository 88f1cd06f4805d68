/*
 * Edits a CBusChannelList property through a modal dialog opened from an ellipsis button in a
 * DevExpress vertical grid cell. Initialize builds a read-only button editor and wires its click
 * and value-change handlers, and Dispose removes them. On OK, the click path writes the result
 * into the live cell editor or the focused cell, and a value change is posted at once while
 * ImmediateChange is set. InvokeEditorForm shows the same dialog outside the grid.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.Definitions.CBus;

namespace Sydefen.Editors.CBus
{
    public class CBusEntryListEditorDescriptor : EditorDescriptor
    {
        public CBusEntryListEditorDescriptor()
            : base()
        { 
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            // Base initialization runs first, so the assignments below take effect after it.
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ertemp = new RepositoryItemButtonEdit();
            EditorButton ebtemp = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value can change only through the dialog behind the
            // ellipsis button.
            ertemp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ertemp.Buttons.Clear();
            ertemp.Buttons.Add(ebtemp);
            ertemp.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = ertemp;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            // This is null if the cell holds anything other than a CBusChannelList, and the dialog
            // then opens with that null.
            CBusChannelList cbcl = (sender as BaseEdit).EditValue as CBusChannelList;
            using (CBusChannelListEditorForm CLEditorForm = new CBusChannelListEditorForm())
            {
                ReadUcPosition(CLEditorForm);
                CLEditorForm.EditValue = cbcl;
                if (CLEditorForm.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue(sender as BaseEdit, CLEditorForm.EditValue);
                }
                // The dialog position is saved whether the dialog was confirmed or cancelled.
                WriteUcPosition(CLEditorForm);
            }
            // Forces a full collection across all generations once the dialog has been disposed.
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl Grid = (EditorContainer as DevExpress.XtraVerticalGrid.VGridControl);
                // Setting the active editor's value raises EditValueChanged, which posts it; with
                // no active editor, the cell is written directly.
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
                // A container that is not a VGridControl leaves Grid null, and the resulting
                // exception is logged here.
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

        /// <summary>
        /// Unlike the button path, this returns the result through SetEditValue and neither reads
        /// nor writes the dialog position.
        /// </summary>
        public override void InvokeEditorForm(Object PropertyValue)
        {
            CBusChannelList cbcl = null;
            using (CBusChannelListEditorForm CLEditorForm = new CBusChannelListEditorForm())
            {
                cbcl = PropertyValue as CBusChannelList;
                CLEditorForm.EditValue = cbcl;
                if (CLEditorForm.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(CLEditorForm.EditValue);
                };
            }
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The removals build new delegates, which compare equal to the ones added in
            // Initialize because their target and method match.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            };
            base.Dispose();
        }
    }
}
