/*
 * Provides a button-only cell editor for WagoPfcChannelList values in a vertical grid. Initialize
 * builds a RepositoryItemButtonEdit with one Plus button and a disabled text box. Pressing the
 * button opens WagoPfcChannelListEditorForm modally, and on OK the result is written back either
 * through the active editor or straight into the focused grid cell. With ImmediateChange set, each
 * change is posted to the grid at once, and Dispose detaches both handlers before the base
 * cleanup.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Definitions.Wago750;
using Sydefen.Definitions.Wago760;
using Sydefen.Definitions.Wago767;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
    public class WagoPfcChannelListEditorDescriptor:EditorDescriptor
    {
        #region konstruktoren
        public WagoPfcChannelListEditorDescriptor()
            : base()
        { }
        #endregion
        #region methoden
        /// <summary>
        /// Runs the base setup, then sets the flags and installs the button editor. The
        /// EditValueChanged handler is attached to this.Editor, so it has to come after the Editor
        /// assignment.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rbtabCellEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton tmpLookup = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus);
            // With text editing disabled, the Plus button is the only way to change the value.
            rbtabCellEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clear removes any default button so that the Plus button stands alone.
            rbtabCellEditor.Buttons.Clear();
            rbtabCellEditor.Buttons.Add(tmpLookup);
            rbtabCellEditor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            this.Editor = rbtabCellEditor;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {

            // Takes the list from the editor that raised the click, so the form starts from that
            // cell's value; the list is null if the cell holds no WagoPfcChannelList.
            WagoPfcChannelList obj = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as WagoPfcChannelList;
            WagoPfcChannelListEditorForm frm = new WagoPfcChannelListEditorForm();
            // Restores the saved form position before the form opens. WriteUcPosition stores it
            // again after the form closes, whether the user chose OK or cancelled.
            ReadUcPosition(frm);
            frm.EditValue = obj;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue((sender as DevExpress.XtraEditors.BaseEdit), frm.EditValue);

            WriteUcPosition(frm);
            frm.Dispose();
            frm = null;
            GC.Collect(GC.MaxGeneration);

        }

        /// <summary>
        /// While a cell editor is active, the value goes into that editor, whose EditValueChanged
        /// then posts it. Otherwise it is written directly to the focused row and record. If
        /// EditorContainer is not a VGridControl, the resulting exception is only logged and the
        /// value is dropped.
        /// </summary>
        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            DevExpress.XtraVerticalGrid.VGridControl control = null;
            try
            {
                control = (this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl);
                if (control.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    control.SetCellValue(control.FocusedRow, control.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // PostEditor pushes each change into the grid without waiting for focus to leave
                // the cell. Failures are only traced as warnings.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the same form for a value passed in directly, not from a grid cell, and hands an
        /// OK result to the one-argument SetEditValue. Unlike ButtonPressed, it neither restores
        /// nor saves the form position.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            WagoPfcChannelList obj = PropertyValue as WagoPfcChannelList;
            WagoPfcChannelListEditorForm frm = new WagoPfcChannelListEditorForm();
            frm.EditValue = obj;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue(frm.EditValue);
            frm.Dispose();
            frm = null;
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
        // Removing the handlers with new delegates works because delegates compare equal by target
        // and method. Both are removed from the repository item that Initialize created.
        if ((this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit))
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);

            }
            base.Dispose();
        }
        #endregion

    }
}
