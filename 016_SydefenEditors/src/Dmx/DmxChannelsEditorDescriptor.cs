/*
 * Supplies a grid editor for channel lists: a button edit with typing disabled and one ellipsis
 * button that opens a modal channel form. An accepted form result is written back through the open
 * editor or straight into the focused grid cell. While ImmediateChange is set, each value change
 * is posted to the grid at once. Dispose detaches the two handlers that Initialize attaches.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Dmx;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Dmx
{
    public class DmxChannelsEditorDescriptor : EditorDescriptor
    {
        public DmxChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            var ed = new RepositoryItemButtonEdit();
            var btn = new EditorButton(ButtonPredefines.Ellipsis);
            ed.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing the default buttons first leaves the ellipsis as the editor's only button.
            ed.Buttons.Clear();
            ed.Buttons.Add(btn);
            ed.ButtonClick += ButtonPressed;
            Editor = ed;

            Editor.EditValueChanged += EditValueChanged;
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the edit value is not a DmxChannelList, data is null and the form starts with
            // null.
            var data = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as DmxChannelList;
            var frm = new DmxChannelForm();
            // This runs before the dialog opens and WriteUcPosition runs after it closes, whether
            // or not the result was OK.
            ReadUcPosition(frm);
            frm.EditValue = data;

            if (frm.ShowDialog() == DialogResult.OK)
                SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, frm.EditValue);
            WriteUcPosition(frm);
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try {
                var grid = EditorContainer as VGridControl;
                // With an editor open, setting its value raises EditValueChanged, which posts it.
                // Otherwise the value is written to the focused row and record.
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception ex) {
                // Any failure is traced as an error instead of being thrown to the button handler.
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try {
                if (EditorContainer != null) {
                    if (ImmediateChange) {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex) { SimpleTrace.Warning(ex.ToString()); }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit) {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

        /// <summary>
        /// Unlike ButtonPressed, this path skips both position calls and hands the result to the
        /// base single-argument SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            var data = PropertyValue as DmxChannelList;
            var frm = new DmxChannelForm();
            frm.EditValue = data;
            if (frm.ShowDialog() == DialogResult.OK)
                this.SetEditValue(frm.EditValue);
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

    }

}
