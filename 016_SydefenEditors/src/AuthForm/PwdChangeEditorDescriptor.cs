/*
 * Supplies a vertical-grid editor for an AuthPwd value: a button-only editor whose ellipsis opens
 * ChangePasswordForm with the current value. When the form returns OK, the new value goes into the
 * active editor if there is one, or straight into the focused cell of the VGridControl. Any change
 * to the edit value posts the editor to its container at once. Dispose detaches both handlers that
 * Initialize attached.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Multiconverter;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.AuthForm
{
    /// <summary>
    /// EditorDescriptor for Editing Auth.Pwd
    /// </summary>
    public class PwdChangeEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, this.Data);
            // EditValueChanged posts each change immediately only while ImmediateChange is true.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
            EditorButton edBtn = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
			// Hides the text box, so the value can be changed only through the button.
			ed.TextEditStyle = TextEditStyles.HideTextEditor;
            ed.Buttons.Clear();
            ed.Buttons.Add(edBtn);
            ed.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            this.Editor = ed;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // This is null when the editor's value is not an AuthPwd, and the form then starts
            // from null.
            AuthPwd oldpwd =( (BaseEdit)sender).EditValue as AuthPwd;
            ChangePasswordForm cpf = new ChangePasswordForm();
            cpf.EditValue = oldpwd;
            if (cpf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(((BaseEdit)sender), cpf.EditValue);
            }

            // The form is disposed whatever the result, and then a collection of all generations
            // is forced.
            cpf.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }
        
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange == true)
                {
                    // Using dynamic lets any container with a PostEditor method work. A container
                    // without one throws at run time, which is only logged as a warning.
                    dynamic cont = EditorContainer;
                    cont.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl ctrl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // With an editor open, setting its EditValue raises EditValueChanged and so
                // triggers the post. Otherwise the value is written to the focused row and record
                // directly. A container that is not a VGridControl ends in the catch and is logged
                // as an error.
                if (ctrl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    ctrl.SetCellValue(ctrl.FocusedRow, ctrl.FocusedRecord, value);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #region IDisposable

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // The new delegate instances still detach the handlers, because delegates compare
            // equal by target and method.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }

        #endregion
    }
}
