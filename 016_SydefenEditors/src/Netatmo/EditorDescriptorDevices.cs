/*
 * Supplies property-grid editors for a Netatmo device list and for an update-interval integer
 * limited to a fixed range. The device-list descriptor builds a DevExpress button edit whose text
 * box is disabled, so the value changes only through the ellipsis button, which opens a modal
 * list-editor form. An accepted result goes into the active in-place editor or straight into the
 * focused vertical-grid cell, and each value change is posted back to the container at once.
 * InvokeEditorForm opens the same dialog outside the grid, and Dispose detaches the handlers that
 * Initialize attaches.
 */
using System;

namespace Sydefen.Editors.Netatmo
{
    public class EditorDescriptorDevices : Definitions.EditorDescriptor
    {
        #region ctor
        public EditorDescriptorDevices() { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag to decide whether each change is posted to the
            // container immediately.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepoEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton B = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // With the text part disabled, the cell cannot be typed into, so every change has to
            // come from the dialog.
            RepoEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            RepoEditor.Buttons.Clear();
            RepoEditor.Buttons.Add(B);
            RepoEditor.ButtonClick += ButtonPressed;

            Editor = RepoEditor;

            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            Definitions.Netatmo.NetatmoDeviceList edValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as Definitions.Netatmo.NetatmoDeviceList;

            using( NetatmoDeviceListEditorForm form = new NetatmoDeviceListEditorForm())
            {
                // The form position is read before the dialog opens and written back after it
                // closes, whether or not the user accepted.
                ReadUcPosition(form);
                form.EditValue = edValue;

                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
                }
                WriteUcPosition(form);
            }
            GC.Collect(GC.MaxGeneration);

        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, this cast yields null and the resulting
                // exception is traced instead of thrown.
                DevExpress.XtraVerticalGrid.VGridControl g = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // An open in-place editor takes the value directly; without one, the value is
                // written into the focused row and record of the grid.
                if (g.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    g.SetCellValue(g.FocusedRow, g.FocusedRecord, value);
                }
            }
            catch (System.Exception ex) { Definitions.SimpleTrace.Error(ex.ToString()); }
        }


        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    PostEditor(EditorContainer);
            }
            catch (System.Exception ex) { Definitions.SimpleTrace.Warning(ex.ToString()); }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            Definitions.Netatmo.NetatmoDeviceList edValue = null;
            // Values of any other type become null here, so the form opens with no value.
            Definitions.Netatmo.NetatmoDeviceList OldValues = PropertyValue as Definitions.Netatmo.NetatmoDeviceList;

            using (NetatmoDeviceListEditorForm mf = new NetatmoDeviceListEditorForm())
            {
                mf.EditValue = OldValues;

                if (mf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetEditValue(mf.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The handlers are removed only while Editor is still the button edit that Initialize
            // attached them to.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                Editor.EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }


        #endregion
    }

    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The range is set before base.Initialize runs, so the base setup already uses the 5
            // to 60 limits.
            m_MinValue = 5;
            m_MaxValue = 60;

            base.Initialize(AType, value, data);
        }

    }
}
