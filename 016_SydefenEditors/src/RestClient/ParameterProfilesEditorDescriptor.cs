using System;
using System.Linq;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.RestClient
{
    /// <summary>
    /// DescriptorKlasse für den DeviceProfileListEditorForm.
    /// </summary>
    public class ParameterProfilesEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Contruktor der Editorklasse
        /// </summary>
        public ParameterProfilesEditorDescriptor() { }

        /// <summary>
        /// Funktion zur Initialisierung eines EditorDescriptors.
        /// </summary>
        /// <param name="AType">Type des EditorDescriptors. Der EditorDescriptor bekommt den Datentyp der Eigenschaft vom grid gesetzt.</param>
        /// <param name="value">Wert der Eigenschaft.</param>
        /// <param name="AData">Autrag vom grid an den EditorDescriptor, welches Steuerelement er erstellen und zurückgeben soll.
        /// In diesem Fall müssen wir einen DevExpress.XtraEditors.Repository.RepositoryItemButonEdit erstellen und initialisieren.
        /// SetEditValue aufrufen bedeuted dem RepositoryItem den vom Grid bereitgestellten Wert zu zu weisen.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            // Base initialisation runs first so EditorContainer and the grid-supplied value are
            // set before the repository item is built.
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            // CreateMultipleTimes is set because the grid may ask for the editor more than once.
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit Edit = new RepositoryItemButtonEdit();
            EditorButton but = new EditorButton(ButtonPredefines.Ellipsis);
            Edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            Edit.Buttons.Clear();
            Edit.Buttons.Add(but);
            // The click handler is attached before the item is handed to the grid as Editor;
            // Dispose detaches both handlers again.
            Edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed); ;
            Editor = Edit;
            // Setting ImmediateChange lets EditValueChanged post every change to the grid at once
            // instead of waiting for focus to leave the cell.
            Editor.EditValueChanged += EditValueChanged;

        }

        /// <summary>
        /// Event handler. Called by RepositoryItemButtonEdit for click event. Shows DeviceProfileListEditorForm.
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not a DeviceProfileList reaches the dialog as null.
            DeviceProfileList dpList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as DeviceProfileList;

            Common.DeviceProfileListEditorForm DLLEdit = new Common.DeviceProfileListEditorForm(ComponentType.RESTClient);
            DLLEdit.EditValue = dpList;
            // Cancel or close leaves the cell unchanged; only OK writes the edited list back.
            if (DLLEdit.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, DLLEdit.EditValue);
            }
            DLLEdit.Dispose();
            // The dialog is disposed explicitly and a full collection forced after every use, on
            // both editing paths.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// function initializing editing without using RepositoryItemButtonEdit.
        /// </summary>
        /// <param name="PropertyValue">current value of the property</param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // Path used when the grid asks for the form without the button editor; the result goes
            // through SetEditValue instead of the focused cell.
            DeviceProfileList dpList = PropertyValue as DeviceProfileList;

            Common.DeviceProfileListEditorForm DRLEdit = new Common.DeviceProfileListEditorForm(ComponentType.RESTClient);
            DRLEdit.EditValue = dpList;
            if (DRLEdit.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(DRLEdit.EditValue);
            }
            DRLEdit.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Workaround for setting value into property or one level lower for collection. The workaround is needed for VGRID.
        /// </summary>
        /// <param name="sender">return value of ButtonPressedEventArgs of a ButtonEdit, generic use also important for the workaround</param>
        /// <param name="value">return value with type as set on ButtonPressedEventArgs.EditValue from the ButtonEdit </param>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // When the grid has an open in-place editor, the value goes through that editor so
                // its own EditValueChanged posts it; otherwise the editor is already closed and
                // the value is written straight into the focused cell. Assumes the container is a
                // VGridControl: any other container makes vg null and the access throws, which the
                // catch below only logs.
                DevExpress.XtraVerticalGrid.VGridControl vg = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (vg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so a failed write-back leaves the old value silently.
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// call of the ChangedEvent for VGRID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting happens only while attached to a container and in immediate mode; a
                // failure is only traced as a warning.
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

        /// <summary>
        /// Called when the descriptor to disposed. Removes/dispose the event used by RepositoryItemButtonEdit.
        /// </summary>
        public override void Dispose()
        {
            // Detaching matches the two subscriptions made in Initialize so the repository item no
            // longer calls back into a disposed descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
