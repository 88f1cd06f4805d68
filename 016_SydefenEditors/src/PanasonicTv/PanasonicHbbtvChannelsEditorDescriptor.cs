/*
 * Provides a property-grid editor for a Panasonic HbbTV channel list: a cell showing a read-only
 * button edit whose ellipsis button opens a modal editing form. Initialize builds the repository
 * item and hooks ButtonPressed and EditValueChanged, and Dispose unhooks them. ButtonPressed
 * passes the cell's current list to the form and, on OK, writes the result back through
 * GetEditValue. EditValueChanged then posts the editor to its container so the new value reaches
 * the grid at once. InvokeEditorForm opens the same form outside the grid and applies the result
 * through SetEditValue.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.PanasonicTv;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;


namespace Sydefen.Editors.PanasonicTv
{
    public class PanasonicHbbtvChannelsEditorDescriptor : EditorDescriptor
    {
        public PanasonicHbbtvChannelsEditorDescriptor () : base ()
        {

        }

        protected override void Initialize (Type AType, object value, object AData)
        {
            base.Initialize (AType, value, AData);

            // EditValueChanged checks ImmediateChange, so each value change is posted to the
            // container right away.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit ();
            EditorButton button = new EditorButton (ButtonPredefines.Ellipsis);
            // Typing in the cell is disabled, so the list can only be changed through the dialog.
            edit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Removes the default buttons so that the ellipsis is the only button.
            edit.Buttons.Clear ();
            edit.Buttons.Add (button);

            edit.ButtonClick += new ButtonPressedEventHandler (ButtonPressed);

            Editor = edit;

            Editor.EditValueChanged += new EventHandler (EditValueChanged);
        }

        private void ButtonPressed (object sender, ButtonPressedEventArgs e)
        {
            // If the cell value is not a channel list, the form receives null.
            PanasonicHbbtvChannelList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as PanasonicHbbtvChannelList;
            PanasonicHbbtvChannelsEditorForm form = new PanasonicHbbtvChannelsEditorForm ();

            // The position is read before the dialog opens and written after it closes, whether or
            // not it was accepted.
            ReadUcPosition (form);

            form.EditValue = list;
            if (form.ShowDialog () == DialogResult.OK)
            {
                // The result is written back only on OK, so cancelling leaves the cell unchanged.
                GetEditValue (sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
            }

            WriteUcPosition (form);


            form.Dispose ();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Invokes an editorForm this editor is responsible for.
        /// </summary>
        public override void InvokeEditorForm (object PropertyValue)
        {
            PanasonicHbbtvChannelList list = PropertyValue as PanasonicHbbtvChannelList;
            PanasonicHbbtvChannelsEditorForm form = new PanasonicHbbtvChannelsEditorForm ();

            form.EditValue = list;
            if (form.ShowDialog () == DialogResult.OK)
            {
                SetEditValue (form.EditValue);
            }

            form.Dispose ();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue (DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, VGrid is null and the resulting
                // exception is traced as an error.
                VGridControl VGrid = EditorContainer as VGridControl;

                if (VGrid.ActiveEditor != null)      // When editing a particular cell (when not, this property returns null).
                {
                    sender.EditValue = value;
                }
                else
                {
                    // With no in-place editor open, the value goes straight into the focused row
                    // and record.
                    VGrid.SetCellValue(VGrid.FocusedRow, VGrid.FocusedRecord, value);
                }
            }
            catch (System.Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void EditValueChanged (object sender, EventArgs e)
        {
            try
            {
                // update editor, when the propery value is set to the grid
                //
                if ((EditorContainer != null) && (ImmediateChange))
                {
                    // PostEditor is bound at run time, so a container without it throws, and that
                    // is logged as a warning.
                    dynamic container = EditorContainer as dynamic;
                    container.PostEditor();
                }
            }
            catch (System.Exception exc)
            {
                SimpleTrace.Warning(exc.ToString());
            }
        }

        public override void Dispose ()
        {
            // A newly created delegate compares equal to the one that was added, so these removals
            // detach the handlers hooked in Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler (ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler (EditValueChanged);
            }

            base.Dispose ();
        }
    }
}
