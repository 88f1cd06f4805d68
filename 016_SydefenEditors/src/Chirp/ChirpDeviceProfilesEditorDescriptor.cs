/*
 * Supplies a grid editor for a DeviceProfileList value. The cell shows only an ellipsis button,
 * which opens DeviceProfileListEditorForm as a modal dialog. On OK, ButtonPressed hands the edited
 * list to GetEditValue, which stores it in the active editor or the focused VGridControl cell;
 * EditValueChanged then posts it so the grid commits. InvokeEditorForm is the PropertyGrid route
 * and returns its result through SetEditValue. Dispose detaches both handlers that Initialize
 * attached.
 */
using System.Linq;

using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.Forms;
using Sydefen.Editors.Common;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.Chirp
{
    public class ChirpDeviceProfilesEditorDescriptor : EditorDescriptor
    {

        //###########################################################
        // C O N S T R U C T O R   /   D E S T R U C T O R
        //###########################################################
        public ChirpDeviceProfilesEditorDescriptor() : base() { }




        //###########################################################
        // I N I T I A L I Z E   &   F I N A L I Z E
        //###########################################################


        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange is what lets EditValueChanged post each new value to the container
            // at once; when it is false that handler does nothing.
            ImmediateChange = true;
            CreateMultipleTimes = true;


            var rep = new RepositoryItemButtonEdit();


            var button = new EditorButton(ButtonPredefines.Ellipsis);
            // Hiding the text box leaves the ellipsis as the only way to change the value, so
            // every edit goes through the dialog.
            rep.TextEditStyle = TextEditStyles.HideTextEditor;
            rep.Buttons.Clear();
            rep.Buttons.Add(button);
            rep.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = rep;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }


        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {

            // If the cell holds anything other than a DeviceProfileList, or nothing, the as-cast
            // yields null and the form opens with a null EditValue.
            DeviceProfileList DeviceProfileList = (sender as BaseEdit).EditValue as DeviceProfileList;


            // Both entry points open the form with ComponentType.Sydefen.
            DeviceProfileListEditorForm editor  = new DeviceProfileListEditorForm(ComponentType.Sydefen);
            // The stored form position is applied before the dialog shows and saved again after it
            // closes, whether OK or Cancel was chosen.
            ReadUcPosition(editor);
            editor.EditValue = DeviceProfileList;
            if (editor.ShowDialog() == DialogResult.OK)
            {
                // Only OK writes back; Cancel leaves the cell value untouched.
                GetEditValue((BaseEdit)sender, editor.EditValue);
            }
            WriteUcPosition(editor);
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        // -> from PropertyGrid Editor Entry
        public override void InvokeEditorForm(object PropertyValue)
        {
            DeviceProfileList DeviceProfileList = PropertyValue as DeviceProfileList;


            // Unlike the button route, this path reads and writes no saved form position.
            DeviceProfileListEditorForm editor = new DeviceProfileListEditorForm(ComponentType.Sydefen);
            editor.EditValue = DeviceProfileList;
            if (editor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(editor.EditValue);
            }
            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGrid = EditorContainer as VGridControl;
                // With an editor open, setting its EditValue raises EditValueChanged, which posts
                // the value; with none open, the value goes straight into the focused row and
                // record.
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
                // Any exception is only traced as an error and not rethrown, so the dialog result
                // is then dropped without notice.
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
            // New delegates for the same methods on this instance compare equal to the ones added
            // in Initialize, so the removal detaches them.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
