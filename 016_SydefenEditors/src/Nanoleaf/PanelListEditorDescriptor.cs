/*
 * Provides a property-grid cell editor for PanelList values that opens a PanelListEditorForm
 * dialog from an ellipsis button. Initialize creates the button-only editor and subscribes to its
 * click and value-change events. ButtonPressed shows the dialog and, on OK, passes the edited list
 * to GetEditValue, which routes it through the open in-place editor or directly into the focused
 * grid cell. The editor route raises EditValueChanged, which posts the change to the container
 * immediately while ImmediateChange is true. Dispose unhooks both handlers, then calls the base
 * cleanup.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Nanoleaf;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Nanoleaf
{
    public class PanelListEditorDescriptor:EditorDescriptor
    {
        public PanelListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rie = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text part hidden, the cell offers only the button, and all edits go through
            // the dialog.
            rie.TextEditStyle = TextEditStyles.HideTextEditor;
            rie.Buttons.Clear();
            rie.Buttons.Add(eb);

            rie.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = rie;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);


        }

        private void ButtonPressed(
            object sender,
            ButtonPressedEventArgs e)
        {
            // If the cell holds something other than a PanelList, the form receives null.
            PanelList clist = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as PanelList;
            PanelListEditorForm edf = new PanelListEditorForm();
            ReadUcPosition(edf);
            edf.EditValue = clist;


            // A cancelled dialog leaves the cell untouched. The position is written in either
            // case, and that must happen before Dispose.
            if (edf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, edf.EditValue);
            }
            WriteUcPosition(edf);
            edf.Dispose();
            GC.Collect(GC.MaxGeneration);

        }

        /// <summary>
        /// This entry point skips the position read and write and commits the result with
        /// SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            PanelList clist = PropertyValue as PanelList;
            PanelListEditorForm edf = new PanelListEditorForm();
            edf.EditValue = clist;

            if (edf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(edf.EditValue);
            }
            edf.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl comp = EditorContainer as VGridControl;
                // An active editor gets the value assigned, so EditValueChanged fires and posts
                // it. Otherwise SetCellValue writes the focused row and record cell.
                if (comp.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    comp.SetCellValue(comp.FocusedRow, comp.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as errors and swallowed, so the grid keeps its previous
                // value.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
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
            // Removing freshly built delegates works because equal target and method make them
            // match the subscribed ones.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
