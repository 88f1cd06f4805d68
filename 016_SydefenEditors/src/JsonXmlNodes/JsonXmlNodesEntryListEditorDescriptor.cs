/*
 * Supplies a property-grid editor for a JsonXmlNodesChannelList value: a button edit with a
 * disabled text box and a single ellipsis button that opens a NodeParserForm dialog. The current
 * value is passed into the form, and on OK the form's value is written back, either into the open
 * in-place editor or directly into the focused grid cell. While ImmediateChange is set, each value
 * change is posted to the container at once. InvokeEditorForm runs the same dialog outside the
 * grid and stores its result through SetEditValue. Dispose detaches both handlers that Initialize
 * attaches.
 */
namespace Sydefen.Editors.JsonXmlNodes
{
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraVerticalGrid;
    using Sydefen.Definitions;
    using Sydefen.Definitions.JsonXmlNodes;
    using System;
    using System.Windows.Forms;

    public class JsonXmlNodesEntryListEditorDescriptor : EditorDescriptor
    {
        public JsonXmlNodesEntryListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true; //avoid: Unable to combine metadata of multiple editors [error]

            // A new repository item is built on each call, so each call wires its handlers to that
            // fresh item.
            RepositoryItemButtonEdit repositoryItemButtonEdit = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value is chosen through the ellipsis dialog rather than
            // entered as text.
            repositoryItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are removed so that only the ellipsis button remains.
            repositoryItemButtonEdit.Buttons.Clear();
            repositoryItemButtonEdit.Buttons.Add(button);
            repositoryItemButtonEdit.ButtonClick += ButtonPressed;
            Editor = repositoryItemButtonEdit;
            Editor.EditValueChanged += EditValueChanged;
        }
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The cast yields null when the cell holds another type, and the form then starts from
            // a null value.
            JsonXmlNodesChannelList jsonXmlNodesChannelList = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as JsonXmlNodesChannelList;

            NodeParserForm form = new NodeParserForm();
            form.EditValue = jsonXmlNodesChannelList;

            ReadUcPosition(form);
            DialogResult r = form.ShowDialog();
            // On Cancel nothing is written back, but WriteUcPosition still runs afterwards.
            if (r == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose(); GC.Collect(GC.MaxGeneration);
        }
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGridControl = EditorContainer as VGridControl;
                // Setting the open editor's value raises EditValueChanged, which posts it; with no
                // editor open, the value goes straight into the focused row and record.
                if (vGridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting pushes the edited value into the grid's data at once instead of waiting
                // for focus to leave the cell.
                if (EditorContainer != null && ImmediateChange) { EditorContainer.PostEditor(); }
            }
            catch (Exception ex) { SimpleTrace.Warning(ex.ToString()); }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            JsonXmlNodesChannelList jsonXmlNodesChannelList = PropertyValue as JsonXmlNodesChannelList;

            NodeParserForm form = new NodeParserForm();
            form.EditValue = jsonXmlNodesChannelList;

            // Unlike ButtonPressed, this path neither reads nor writes a form position.
            DialogResult r = form.ShowDialog();
            if (r == DialogResult.OK)
            {
                base.SetEditValue((object)form.EditValue);
            }
            form.Dispose(); GC.Collect(GC.MaxGeneration);
        }
        public override void Dispose()
        {
            // The type test is false for a null Editor, so unhooking is skipped in that case.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
