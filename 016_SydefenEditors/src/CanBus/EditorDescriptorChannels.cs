/*
 * Lets a user edit a CanBusChannelList property in a vertical grid through an ellipsis button that
 * opens CanBusChannelListEditorForm. Initialize builds a button editor with a locked text box and
 * hooks ButtonPressed and EditValueChanged. An accepted dialog result goes through GetEditValue
 * into either the open editor or the focused grid cell, and EditValueChanged posts editor changes
 * to the container at once. InvokeEditorForm opens the same form without the grid and stores the
 * result through the base class, and Dispose unhooks both handlers.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.CanBus;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.CanBus
{
    public class EditorDescriptorChannels : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag, so setting it true makes each change post to the
            // container at once.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit btn = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box disabled, the list can only change through the dialog.
            btn.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clear drops the default button, so the ellipsis is the only one.
            btn.Buttons.Clear();
            btn.Buttons.Add(eb);
            btn.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = btn;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);

        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the editor value is not a CanBusChannelList, the form gets null.
            CanBusChannelList list = (sender as BaseEdit).EditValue as CanBusChannelList;

            CanBusChannelListEditorForm ef = new CanBusChannelListEditorForm();
            ef.EditValue = list;
            // Any result other than OK leaves the value as it was, and the form is disposed either
            // way.
            if (ef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, ef.EditValue);
            }
            ef.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, vg is null, and the exception from the
                // next line is caught and logged as an error.
                VGridControl vg = this.EditorContainer as VGridControl;
                // With an in-place editor open, the value goes into that editor. Otherwise it is
                // written straight into the focused row and record.
                if (vg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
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
                if(this.EditorContainer != null && this.ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        public override void InvokeEditorForm(object PropertyValue)
        {
            CanBusChannelList list = PropertyValue as CanBusChannelList;

            CanBusChannelListEditorForm ef = new CanBusChannelListEditorForm();
            ef.EditValue = list;
            if (ef.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // With no grid cell involved, the accepted value is stored through the base class.
                base.SetEditValue(ef.EditValue);
            }
            ef.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        #region IDisposable Member

        public override void Dispose()
        {
            // Removes the handlers that Initialize added before the base class cleans up.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= this.ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= this.EditValueChanged;
            }
            base.Dispose();
        }

        #endregion

    }
}
