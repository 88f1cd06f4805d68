/*
 * Provides a property-grid editor for IRTransChannelList values that shows only a button and edits
 * the list in a modal IRTransEntryListEditorForm. Initialize builds the button editor and hooks
 * its click and value-change events. A click opens the form and writes any OK result back into the
 * grid. A value change posts the editor at once, and Dispose unhooks both handlers.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Sydefen.Definitions.IRTrans;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;

namespace Sydefen.Editors.IRTrans
{
    public class IRTransEntryListEditorDescriptor : EditorDescriptor
	{
        #region descriptor methods
        public IRTransEntryListEditorDescriptor() { }

        /// <summary>
        /// The text box is hidden and the default buttons are replaced by one Close-style button,
        /// so the value can only change through the dialog. ImmediateChange lets EditValueChanged
        /// post each change to the grid straight away.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit LEditor = new RepositoryItemButtonEdit();
            EditorButton LButton = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close);
            LEditor.TextEditStyle = TextEditStyles.HideTextEditor;
            LEditor.Buttons.Clear();
            LEditor.Buttons.Add(LButton);
            LEditor.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            base.Editor = LEditor;
            Editor.EditValueChanged += EditValueChanged;
		}

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Anything that is not an IRTransChannelList becomes null here and is passed to the
            // form as is.
            IRTransChannelList LValue = (sender as BaseEdit).EditValue as IRTransChannelList;
            IRTransEntryListEditorForm LForm = new IRTransEntryListEditorForm();
            // The saved form position is restored before showing and stored after closing, whether
            // the dialog ended with OK or not.
            base.ReadUcPosition(LForm);
            LForm.EditValue = LValue;
            if (LForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SetEditValue(sender as BaseEdit, LForm.EditValue);
            }
            base.WriteUcPosition(LForm);
            LForm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

		private void SetEditValue(BaseEdit sender, Object value)
		{
			try
			{
				VGridControl LContainer 			= this.EditorContainer as VGridControl;
				// With an in-place editor open, the value goes through that editor so its change
				// event fires. Otherwise it is written straight into the focused cell. A container
				// that is not a VGridControl ends up in the trace.
				if (LContainer.ActiveEditor != null)
				{
					sender.EditValue  = value;
				}
				else
				{
					LContainer.SetCellValue(	LContainer.FocusedRow,
												LContainer.FocusedRecord,
												value);
				}
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Without a container there is nothing to post to, so the change stays in the
				// editor.
				if((this.EditorContainer != null)&&(this.ImmediateChange))
				{
                    this.EditorContainer.PostEditor();
                }
			}
			catch (Exception ee)
			{
				SimpleTrace.Warning(ee.ToString());
			}
		}

        /// <summary>
        /// Unlike the button path, this skips the saved form position and stores the result through
        /// the base class.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            IRTransChannelList LValue = PropertyValue as IRTransChannelList;
            IRTransEntryListEditorForm LForm = new IRTransEntryListEditorForm();
            LForm.EditValue = LValue;
            if (LForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                base.SetEditValue(LForm.EditValue);
            }
            LForm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Removes the handlers added in Initialize, but only when the editor is still a
            // RepositoryItemButtonEdit.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
        #endregion
	}
}
