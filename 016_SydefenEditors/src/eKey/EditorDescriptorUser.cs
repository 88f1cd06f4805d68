/*
 * Provides grid cell editors for eKey definitions: a user-list editor whose cell shows a single
 * glyph button that opens a modal dialog, and a port editor bounded to 0–65535. The dialog's
 * result is written back through the grid, and each value change is posted to the container at
 * once, so the grid receives it without the user leaving the cell.
 */
namespace Sydefen.Editors.eKey
{
    using Sydefen.Definitions.eKey;
    using Sydefen.Editors;
    using System;
    using System.Windows.Forms;
    using Sydefen.Definitions;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraVerticalGrid;
    using DevExpress.Data;
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Edits an eKeyUserList value; typing is disabled, so the list can only change through the
    /// dialog.
    /// </summary>
    public class EditorDescriptorUser : EditorDescriptor
    {
        public EditorDescriptorUser()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
            var editButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);
            edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing the default buttons before adding the glyph button leaves exactly one
            // button, so every click reaches ButtonPressed.
            edit.Buttons.Clear();
            edit.Buttons.Add(editButton);
            edit.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = edit;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            eKeyUserList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as eKeyUserList;
            eKeyUserEditorForm frm = new eKeyUserEditorForm();
            // The form's position is restored before it is shown and saved after it closes,
            // whether the user accepts or cancels.
            ReadUcPosition(frm);
            frm.EditValue = list;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
              // Only an OK result writes the edited list back; cancelling leaves the cell as it
              // was.
              GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, frm.EditValue);
            }
            WriteUcPosition(frm);
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
          try
          {
            // With an editor open in the cell, the value goes through that editor, so
            // EditValueChanged posts it; otherwise it is stored straight into the focused row and
            // record. Any exception is logged as an error rather than thrown.
            VGridControl grid = EditorContainer as VGridControl;
            if (grid.ActiveEditor != null)
            {
              sender.EditValue = value;
            }
            else
            {
              grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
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
            // Posting is skipped while no container is attached or immediate change is off.
            if (EditorContainer != null && ImmediateChange)
            {
              EditorContainer.PostEditor();
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
        }

        public override void Dispose()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, matching the handlers added in Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }

    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
      protected override void Initialize(Type AType, object value, object data)
      {
        // Assigned before base.Initialize, so the limits are already in place while the base setup
        // runs; 65535 is the largest 16-bit unsigned value.
        m_MinValue = 0;
        m_MaxValue = 65535;
        base.Initialize(AType, value, data);
      }

      public EditorDescriptorUIntRangePort() : base()
      {
      }
    }
}
