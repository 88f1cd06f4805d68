/*
 * Supplies a property-grid editor for a TTNChannelList. Initialize builds a button edit with a
 * read-only text box and a single ellipsis button, which opens a TTNChannelsEditorForm dialog.
 * When the dialog returns OK, the edited list goes either into the active in-place editor or
 * straight into the focused grid cell. InvokeEditorForm shows the same dialog for an externally
 * triggered browse and stores the result through SetEditValue. While ImmediateChange is set, value
 * changes are posted to the editor container at once, and Dispose detaches both handlers before
 * the base cleanup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Localization;
using Sydefen.Definitions.TTN;
using System;

namespace Sydefen.Editors.TTN
{
    /// <summary>
    /// Editor zur Bearbeitung einer Kanalliste
    /// </summary>
    public class TTNChannelsEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        #region Methods

        #region public

        public TTNChannelsEditorDescriptor() : base() { }

        /// <summary>
        /// wird von base.Create aufgerufen und initialisiert einen Editor
        /// </summary>
        /// <param name="value">Editor-Referezn, wird in der Funktion mit Klassen-Typ überschrieben</param>
        /// <param name="AType">Datentyp</param>
        /// <param name="AData">zusätzlich zu übergebender Wert</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange makes EditValueChanged post every new value to the container right
            // away instead of waiting for the user to leave the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit itemButten = new RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text editor disabled, the list can only be changed through the dialog,
            // never by typing.
            itemButten.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first drops any default buttons so the ellipsis is the only one.
            itemButten.Buttons.Clear();
            itemButten.Buttons.Add(btn);

            itemButten.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = itemButten;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not a TTNChannelList becomes null and is handed to the form as null.
            TTNChannelList val = (((BaseEdit)sender).EditValue as TTNChannelList);
            TTNChannelsEditorForm editorForm = new TTNChannelsEditorForm();
            editorForm.EditValue = val;
            if (editorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // On any result other than OK nothing is written back, so the cell keeps its
                // previous list.
                GetEditValue((BaseEdit)sender, editorForm.EditValue);
            }
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        /// <summary>
        /// Aufruf der Editor-Form, wenn in der PropertyGrid extern der 'browseable' Button
        /// betätigt wird (bzw. wenn im StringCollectionEditor der 'Wertedialog-Button' betätigt wird)
        /// </summary>
        /// <param name="PropertyValue">Referenz auf den zu aktualisierenden Wert</param>
        public override void InvokeEditorForm(Object PropertyValue)
        {
            TTNChannelList val = PropertyValue as TTNChannelList;
         
            TTNChannelsEditorForm editorForm = new TTNChannelsEditorForm();
            editorForm.EditValue = val;
            if (editorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                base.SetEditValue(editorForm.EditValue);
            }
            editorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, _pg is null, and the exception that
                // follows is caught and logged as an error.
                VGridControl _pg = EditorContainer as VGridControl;
                // With an open in-place editor the value is set on that editor; without one it is
                // written directly into the focused row and record.
                if (_pg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    _pg.SetCellValue(_pg.FocusedRow, _pg.FocusedRecord, value);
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
                // Posting is skipped when no container is attached or ImmediateChange is off, and
                // a failing post is only logged as a warning.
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
            // Delegates are removed by equality, so unsubscribing with new delegate instances
            // still detaches the handlers added in Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();

        }
        #endregion

        #endregion
    }
}
