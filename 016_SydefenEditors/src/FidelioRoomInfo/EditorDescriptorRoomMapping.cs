/*
 * Provides a property-grid editor for a room-mapping list. It is a DevExpress button edit with its
 * text box hidden and a single ellipsis button. Clicking that button opens a modal mapping form
 * seeded with the cell's current value. On OK, the result is written back either through the open
 * in-place editor or straight into the focused grid cell. Every value change is posted to the
 * container at once, and Dispose detaches the two handlers that Initialize attached.
 */
using System;
using System.Windows.Forms;
using Sydefen.Editors;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FidelioRoomInfo;

namespace Sydefen.Editors.FidelioRoomInfo
{
    public class EditorDescriptorRoomMapping : EditorDescriptor
    {
        public EditorDescriptorRoomMapping()
        {
        }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit b = new RepositoryItemButtonEdit();
            EditorButton bu = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            b.TextEditStyle = TextEditStyles.HideTextEditor;
            // Clearing the default buttons leaves the ellipsis as the only button, so every
            // ButtonClick comes from it.
            b.Buttons.Clear();
            b.Buttons.Add(bu);
            b.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonPressed);

            this.Editor = b;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The sender is the in-place editor that raised the click, so its EditValue is the
            // cell's current value.
            object value = (sender as BaseEdit).EditValue;

            // Any value of another type becomes null here, and the form then opens with null.
            FidelioRoomInfoMappingList roomMappings = value as FidelioRoomInfoMappingList;


            FidelioRoomInfoRoomMappingEditorForm f = new FidelioRoomInfoRoomMappingEditorForm();

            // The position read before the dialog and the write after it both run whether the user
            // confirms or cancels.
            ReadUcPosition(f);
            f.EditValue = roomMappings;
            // Only OK writes a value back; cancelling leaves the cell untouched.
            if (f.ShowDialog() == DialogResult.OK)
                GetEditValue(sender as BaseEdit, f.EditValue);
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Opens the same form for a value passed in directly, without touching a grid cell, and
        /// hands an OK result to SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            FidelioRoomInfoMappingList roomMappings = PropertyValue as FidelioRoomInfoMappingList;
            FidelioRoomInfoRoomMappingEditorForm f = new FidelioRoomInfoRoomMappingEditorForm();

            f.EditValue = roomMappings;
            if (f.ShowDialog() == DialogResult.OK)
                SetEditValue(f.EditValue);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);

        }
        void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // With an editor open, setting its EditValue raises EditValueChanged, which posts
                // it; with none open, the value goes into the focused row and record directly. Any
                // failure, including a container that is not a VGridControl, is logged as an
                // error.
                VGridControl g = EditorContainer as VGridControl;
                if (g.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    g.SetCellValue(g.FocusedRow, g.FocusedRecord, value);
            }
            catch (Exception x)
            {
                SimpleTrace.Error(x.ToString());
            }
        }
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting commits each change to the grid immediately instead of waiting for the
                // editor to lose focus.
                if (EditorContainer != null)
                    if (ImmediateChange == true)
                        EditorContainer.PostEditor();
            }
            catch (Exception c)
            {
                SimpleTrace.Warning(c.ToString());
            }
        }
        public override void Dispose()
        {
            // Only the handlers added in Initialize are removed, so the repository item stops
            // referencing this descriptor.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= this.ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= this.EditValueChanged;
            }
            base.Dispose();

        }
    }
}
