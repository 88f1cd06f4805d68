/*
 * Gives a PhillipsHueSceneList property a grid editor that is a read-only text box with a single
 * ellipsis button. Pressing the button opens PhillipsHueScenesListEditorForm on the current list.
 * An OK result is passed to GetEditValue, which stores it in the active editor or in the focused
 * VGridControl cell. EditValueChanged then posts the editor to its container right away while
 * ImmediateChange is true. Dispose unhooks both event handlers before the base cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Editors;
using Sydefen.Global;
using Sydefen.Resources;
using Sydefen.UI.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.PhillipsHue
{
    public class PhillipsHueScenesListEditorDescriptor : EditorDescriptor
    {
        #region Methods

        public PhillipsHueScenesListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this flag true, EditValueChanged posts every change to the container
            // immediately.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ButtonEditor = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            // The text part cannot be edited, so the list is only replaced by the dialog.
            ButtonEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first drops the default button, so the ellipsis is the only button shown.
            ButtonEditor.Buttons.Clear();
            ButtonEditor.Buttons.Add(button);
            ButtonEditor.ButtonClick += ButtonPressed;
                        
            Editor = ButtonEditor;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value of any other type, or none, makes the as-cast return null, and the form is
            // opened with null.
            PhillipsHueSceneList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as PhillipsHueSceneList;

            PhillipsHueScenesListEditorForm frmTableEditor = new PhillipsHueScenesListEditorForm();
            // The saved position is applied to the form, and WriteUcPosition records it again
            // after the dialog closes, on OK or cancel alike.
            ReadUcPosition(frmTableEditor);

            frmTableEditor.EditValue = list;
            // Any result other than OK discards the dialog's changes.
            if (frmTableEditor.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, frmTableEditor.EditValue);
            }
            WriteUcPosition(frmTableEditor);

            frmTableEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // When EditorContainer is not a VGridControl, the cast yields null, and the
                // resulting exception is caught and logged as an error.
                DevExpress.XtraVerticalGrid.VGridControl vGridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // An open in-place editor receives the value directly; with none open,
                // SetCellValue writes the focused row and record instead.
                if (!(vGridControl.ActiveEditor == null))
                {
                   sender.EditValue = value;
                }
                else
                {
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
                }
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception err)
            {
                SimpleTrace.Warning(err.ToString());
            }
        }

        public override void Dispose()
        {
            // The ButtonClick and EditValueChanged handlers are removed here so the repository
            // item stops referring to this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                ((Editor as RepositoryItemButtonEdit) as DevExpress.XtraEditors.Repository.RepositoryItem).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }

        #endregion
    }
}
