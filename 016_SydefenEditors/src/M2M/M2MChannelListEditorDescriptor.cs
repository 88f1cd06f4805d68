using System;

using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using Sydefen.Definitions.M2M;

namespace Sydefen.Editors.M2M
{
    /// <summary>
    /// Property-grid editor for an M2MChannelList: a read-only button edit whose ellipsis opens
    /// M2MChannelListEditorForm, and the result is written back into the grid.
    /// </summary>
    public class M2MChannelListEditorDescriptor : EditorDescriptor
    {

        #region "Public"

        public M2MChannelListEditorDescriptor()
            : base()
        {
        }

        /// <summary>
        /// initialisiert den Editor
        /// </summary>
        /// <param name="value"></param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            this.ImmediateChange = true;
            // The repository item holds handlers bound to this instance, so each grid row needs
            // its own editor.
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit repEdit = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // The text box is disabled so the list can only change through the dialog; typed text
            // would never convert to an M2MChannelList.
            repEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default ButtonEdit comes with its own button; clearing first leaves exactly one
            // ellipsis.
            repEdit.Buttons.Clear();
            repEdit.Buttons.Add(button);

            repEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            this.Editor = (RepositoryItemButtonEdit)repEdit;
            // Wired after Editor is assigned so the handler goes onto the item actually used by
            // the grid.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);

        }

		/// <summary>
		/// öffnet den Editor
		/// </summary>
		/// <param name="PropertyValue"></param>
		public override void InvokeEditorForm(object PropertyValue)
		{
			// A value of another type becomes null, and the dialog then opens with no list.
			M2MChannelList ist = PropertyValue as M2MChannelList;

			M2MChannelListEditorForm dlg = new M2MChannelListEditorForm();
			dlg.EditValue = ist;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(dlg.EditValue);
			}
			// The dialog is disposed whether or not it was confirmed; with Cancel the grid value
			// stays untouched.
			dlg.Dispose();
			// alles was nun an Liste im Speicher ist aufräumen
			GC.Collect(GC.MaxGeneration);
		}

		public override void Dispose()
		{
			// Unsubscribing with new delegate instances works because delegate removal compares
			// target and method, not identity.
			if (this.Editor is RepositoryItemButtonEdit)
			{
				(this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				(this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
        #endregion

        #region "private"

        /// <summary>
        /// Eventhandler für den EditorBtn.
        /// Öffnet die Dialogbox für die Eingabe des Eintrags.
        /// </summary>
        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {

            M2MChannelList ist = ((BaseEdit)sender).EditValue as M2MChannelList;

            M2MChannelListEditorForm dlg = new M2MChannelListEditorForm();

			// Restores the saved dialog position before showing; WriteUcPosition afterwards stores
			// it for the next open.
			this.ReadUcPosition(dlg);
			dlg.EditValue = ist;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, dlg.EditValue);
            }
            this.WriteUcPosition(dlg);
			dlg.Dispose();
            // alles was nun an Liste im Speicher ist aufräumen
			GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Eintrag im Editorfeld
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void SetEditValue(BaseEdit sender, object value)
        {
            // Any failure, including a container that is not a VGridControl, is only traced, so a
            // failed write leaves the cell unchanged silently.
            try
            {
                VGridControl parentControl = this.EditorContainer as VGridControl;
                // if the vgrid has an active editor, set the value in the editor
                if (parentControl.ActiveEditor != null)
                {
                    // While the in-place editor is open, writing the cell directly would be
                    // overwritten when the editor closes, so the value goes to the editor.
                    sender.EditValue = value;
                }
                else
                {
                    // the editor is not active, call SetCellValue
                    parentControl.SetCellValue(parentControl.FocusedRow,
                        parentControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// abfangen des EditValueChanged Events und ggf. auslösen über EditorContainer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting only with ImmediateChange keeps the value in the editor until the user
                // leaves the cell.
                if ((this.EditorContainer != null) && (this.ImmediateChange))
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion

    }// class
}
