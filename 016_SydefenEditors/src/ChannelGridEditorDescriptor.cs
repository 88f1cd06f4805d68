using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// Property-grid editor of a channel list whose dialog is a ChannelGridEditorForm: an ellipsis
    /// button opens the dialog, OK writes the edited list back (as the per-technology channel
    /// list editors do).
    /// </summary>
    public class ChannelGridEditorDescriptor<TList, TChannel, TForm> : EditorDescriptor
        where TList : class, ISharedPropertyCandidateList, new()
        where TChannel : class, ISharedPropertyCandidate, new()
        where TForm : ChannelGridEditorForm<TList, TChannel>, new()
    {

        //###########################################################
        // C O N S T R U C T O R   /   D E S T R U C T O R
        //###########################################################
        public ChannelGridEditorDescriptor() : base() { }




        //###########################################################
        // I N I T I A L I Z E   &   F I N A L I Z E
        //###########################################################


        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange lets EditValueChanged post every new value to the grid at once
            // instead of waiting for the row to be left.
            ImmediateChange = true;
            CreateMultipleTimes = true;


            var rep = new RepositoryItemButtonEdit();


            var button = new EditorButton(ButtonPredefines.Ellipsis);
            // Hiding the text box leaves only the ellipsis button, so the list can be changed only
            // through the dialog.
            rep.TextEditStyle = TextEditStyles.HideTextEditor;
            rep.Buttons.Clear();
            rep.Buttons.Add(button);
            rep.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = rep;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }


        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {

            // A value that is not a channel list of the type reaches the dialog as null.
            TList channelList = (sender as BaseEdit).EditValue as TList;


            TForm editor = new TForm();
            // The dialog's placement is restored before it opens and saved after it closes,
            // whether or not OK was chosen.
            ReadUcPosition(editor);
            editor.EditValue = channelList;
            if (editor.ShowDialog() == DialogResult.OK)
            {
                // Only OK writes back; Cancel leaves the property as it was.
                GetEditValue((BaseEdit)sender, editor.EditValue);
            }
            WriteUcPosition(editor);
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        // -> from PropertyGrid Editor Entry
        public override void InvokeEditorForm(object PropertyValue)
        {
            TList channelList = PropertyValue as TList;


            // This entry point does not restore the dialog placement and writes through
            // SetEditValue rather than into the grid cell.
            TForm editor = new TForm();
            editor.EditValue = channelList;
            if (editor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(editor.EditValue);
            }
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        /// <summary>
        /// Writes into the open in-place editor when there is one, otherwise directly into the
        /// focused cell. Errors are logged, not rethrown.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGrid = EditorContainer as VGridControl;
                if (vGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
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
            // Removes the handlers Initialize added, so the repository item stops calling into
            // this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
