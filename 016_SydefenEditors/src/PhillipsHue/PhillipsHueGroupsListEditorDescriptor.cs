/*
 * Provides a grid editor for a PhillipsHueGroupList value. Initialize builds a button edit that
 * cannot be typed into and whose only button, an ellipsis, opens PhillipsHueGroupListEditorForm.
 * When the dialog closes with OK, GetEditValue writes the list back through the open in-place
 * editor or straight into the focused VGridControl cell. Because ImmediateChange is set,
 * EditValueChanged posts each change to the container at once. Dispose detaches both handlers that
 * Initialize attached.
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
    public class PhillipsHueGroupsListEditorDescriptor : EditorDescriptor
    {
        #region Methods

        public PhillipsHueGroupsListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged reads this flag; while it is true, each value change is posted
            // without waiting for focus to leave the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ButtonEditor = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            // Typing is disabled, so the value can change only through the dialog.
            ButtonEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default button is removed so that the ellipsis added next is the only one.
            ButtonEditor.Buttons.Clear();
            ButtonEditor.Buttons.Add(button);
            ButtonEditor.ButtonClick += ButtonPressed;
            
            Editor = ButtonEditor;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the current value is not a PhillipsHueGroupList, the as-cast yields null and the
            // form receives null.
            PhillipsHueGroupList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as PhillipsHueGroupList;

            PhillipsHueGroupListEditorForm frmTableEditor = new PhillipsHueGroupListEditorForm();
            // The stored form position is applied before showing, and WriteUcPosition saves it
            // again after the dialog closes, whatever the result.
            ReadUcPosition(frmTableEditor);

            frmTableEditor.EditValue = list;
            // Only OK writes the edited list back; any other result leaves the property unchanged.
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
                // If EditorContainer is not a VGridControl, this cast gives null, and the
                // exception from the next line is caught and logged below.
                DevExpress.XtraVerticalGrid.VGridControl vGridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // While an in-place editor is open, the value is set on that editor; otherwise it
                // is written into the focused row and record of the grid.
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
            // Both handlers attached in Initialize are removed before base cleanup, so the
            // repository item no longer refers to this descriptor.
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
