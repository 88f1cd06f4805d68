/*
 * Supplies a property-grid editor for PlazaShadingChannelList values: a read-only button edit
 * whose ellipsis button opens PlazaShadingChannelListEditorForm. Initialize builds the repository
 * item and wires its button-click and value-change handlers, and Dispose unhooks them. When the
 * dialog returns OK, the new value goes either into the active in-place editor or directly into
 * the focused VGridControl cell. Each value change posts the editor back to its container while
 * ImmediateChange is set. InvokeEditorForm opens the same dialog for a plain property value and
 * hands the result to SetEditValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Sydefen.Definitions;
using Sydefen.Definitions.PlazaShading;

namespace Sydefen.Editors.PlazaShading
{
    public class PlazaShadingChannelsEditorDescriptor : EditorDescriptor
    {
        public PlazaShadingChannelsEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            
            
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton b = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so the list can only be changed through the dialog.
            ed.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are cleared so the ellipsis is the only button.
            ed.Buttons.Clear();
            ed.Buttons.Add(b);
            ed.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            this.Editor = ed;
            // This subscribes on the same repository item that Dispose later unhooks.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);                        
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            PlazaShadingChannelList pc = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as PlazaShadingChannelList;
            PlazaShadingChannelListEditorForm form = new PlazaShadingChannelListEditorForm();
            // The dialog position is restored before showing and saved after closing, whatever the
            // result.
            ReadUcPosition(form);

            form.EditValue = pc;
            // On Cancel the cell keeps its old value.
            if (form.ShowDialog() == DialogResult.OK)
            {                
                GetEditValue(sender as BaseEdit, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            // A full collection is forced once the dialog has been disposed.
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            PlazaShadingChannelList c = PropertyValue as PlazaShadingChannelList;
            PlazaShadingChannelListEditorForm form = new PlazaShadingChannelListEditorForm();
            form.EditValue = c;
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.SetEditValue(form.EditValue);
            }

            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            // Failures are traced as errors, and the new value is then dropped.
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl ed = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // With an open in-place editor, the value goes into that editor so it posts
                // normally. Otherwise it is written straight to the focused row and record.
                if (ed.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                    ed.SetCellValue(ed.FocusedRow, ed.FocusedRecord, value);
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
                // Posting pushes the editor's value into the container at once rather than when
                // focus leaves. Failures only log a warning.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The type check guards the casts. Removing with new delegate instances works because
            // delegate equality compares target and method.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);                               
            }
            // The base cleanup runs only after both handlers are removed.
            base.Dispose();
        }
    }
}
