using System;
using Sydefen.Definitions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.Debugger
{
    /// <summary>
    /// DescriptorKlasse für die Auswahl des Speicherverzeichnisses.
    /// </summary>
    public class StorageEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Contruktor der Editorklasse
        /// </summary>
        public StorageEditorDescriptor() { }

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
            // Base initialisation runs first so EditorContainer is available to the handlers wired
            // below.
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit Edit = new RepositoryItemButtonEdit();
            EditorButton but = new EditorButton(ButtonPredefines.Ellipsis);
            Edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            Edit.Buttons.Clear();
            Edit.Buttons.Add(but);
            Edit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed); ;
            Editor = Edit;
            // With ImmediateChange on, each change is posted to the grid at once through
            // EditValueChanged.
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Event handler. Called by RepositoryItemButtonEdit for click event. Shows a FolderBrowserDialog.
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A non-string or missing value gives null, which passes the empty check below and is
            // assigned as SelectedPath.
            string SourcePath = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as string;

            FolderBrowserDialog FormDlg = new FolderBrowserDialog();

            // Only a non-empty current path preselects a folder; an empty cell opens the dialog at
            // its default location.
            if (SourcePath != "")
            {
                FormDlg.SelectedPath = SourcePath;
            }

            // Only OK writes back; the chosen path replaces the cell value as a plain string.
            if (FormDlg.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, FormDlg.SelectedPath);
            }
            FormDlg.Dispose();
            // Dialog is disposed and a full collection forced after each use.
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Workaround for setting value into property or one level lower for collection. The workaround is needed for VGRID.
        /// </summary>
        /// <param name="sender">return value of ButtonPressedEventArgs of a ButtonEdit, generic use also important for the workaround</param>
        /// <param name="value">return value with type as set on ButtonPressedEventArgs.EditValue from the ButtonEdit </param>
        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // Same write-back rule as the profile editor: an open in-place editor takes the
                // value so its change event posts it, otherwise the focused cell is set directly.
                // A non-VGridControl container makes vg null and the resulting exception is only
                // logged.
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
                // Posts only while attached to a container; exceptions are traced as warnings, not
                // rethrown.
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
            // Removes exactly the handlers added in Initialize before base disposal.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }

}
