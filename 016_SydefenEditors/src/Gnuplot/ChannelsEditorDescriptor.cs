/*
 * Supplies a property-grid editor for ChannelList values: a button edit with typing disabled, so
 * the value changes only through a modal ChannelListEditorForm. Initialize builds the repository
 * item and hooks its button-click and value-change events. When the dialog returns OK, the new
 * list is written back to the grid, and EditValueChanged then posts it at once because
 * ImmediateChange is set. Dispose detaches both handlers before base disposal.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Helpers;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;
using System;
using Sydefen.Utils;
using System.ComponentModel;
using Sydefen.Editors.Common;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Gnuplot
{
    public class ChannelsEditorDescriptor : EditorDescriptor
    {
        public ChannelsEditorDescriptor() : base()
        {

        }

        /// <summary>
        /// The default buttons are cleared so the single glyph button is the only control. With the
        /// text editor disabled, that button is the only way to change the value.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit item = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);

            item.TextEditStyle = TextEditStyles.DisableTextEditor;
            item.Buttons.Clear();
            item.Buttons.Add(button);

            item.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = item;

            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The sender is the in-place editor; a value that is not a ChannelList becomes null
            // and is handed to the form as is.
            ChannelList objectValue = ((BaseEdit)sender).EditValue as ChannelList;

            ChannelListEditorForm propertyGridForm = new ChannelListEditorForm();
            // ReadUcPosition before showing and WriteUcPosition after closing restore and store
            // the dialog placement, whether the user confirms or cancels.
            this.ReadUcPosition(propertyGridForm);
            propertyGridForm.EditValue = objectValue;

            if (propertyGridForm.ShowDialog() == DialogResult.OK)
            {
                // Only OK changes the value; Cancel leaves the cell untouched.
                this.GetEditValue((BaseEdit)sender, propertyGridForm.EditValue);
            }

            this.WriteUcPosition(propertyGridForm);
            propertyGridForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Opens the same dialog for callers that hold only the property value. It does not read or
        /// write the dialog position, and on OK it writes through SetEditValue instead of
        /// GetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            ChannelList objectValue = PropertyValue as ChannelList;

            ChannelListEditorForm propertyGridForm = new ChannelListEditorForm();
            propertyGridForm.EditValue = objectValue;

            if (propertyGridForm.ShowDialog() == DialogResult.OK)
            {
                this.SetEditValue(propertyGridForm.EditValue);
            }

            propertyGridForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Despite its name it stores a value. With an active in-place editor it sets that editor's
        /// EditValue, which raises EditValueChanged and so posts it; otherwise it writes straight
        /// into the focused row and record of the VGridControl. If EditorContainer is not a
        /// VGridControl, ctrl is null and the resulting exception is logged as an error, so the
        /// value is not applied.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl ctrl = (EditorContainer as DevExpress.XtraVerticalGrid.VGridControl);

                if (ctrl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    ctrl.SetCellValue(ctrl.FocusedRow, ctrl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Commits the editor's value to the grid on each change while ImmediateChange is true.
        /// Without a container nothing happens, and failures are logged as warnings instead of
        /// thrown.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// New delegate instances remove the earlier subscriptions because delegates compare equal
        /// by target and method. The type check skips removal if Editor holds another kind of
        /// repository item.
        /// </summary>
        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler(this.EditValueChanged);
            }

            base.Dispose();
        }
    }
}
