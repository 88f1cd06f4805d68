namespace Sydefen.Editors.DoorPhone
{
    using System;
    using System.Windows.Forms;
    using Sydefen.Definitions.VoIP;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.Controls;
    using Sydefen.Definitions;
    using DevExpress.XtraVerticalGrid;

	/// <summary>
	/// Editor für Containerobjekt für VoIP-Einstellungen. Die Struktur wird in einem Eigenen Formular definiert.
	/// </summary>
	public class VoipSettingsContainerEditorDescriptor : EditorDescriptor
	{
        /// <summary>
        /// ImmediateChange makes every EditValueChanged post to the container at once, so a value
        /// confirmed in the dialog reaches the data source without the user leaving the cell.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            // Rufe Funktion des parents auf
            base.Initialize(AType, value, AData);

            // Einträge sollen sofort gesendet werden
            ImmediateChange = true;

            // Editor soll mehrmals angezeigt werden
            CreateMultipleTimes = true;

            // Erstellen des Editors
            RepositoryItemButtonEdit iButtonEdit = new RepositoryItemButtonEdit();

            // Erstellen eines Ellipsen-Buttons
            EditorButton iButtonEllipse = new EditorButton(ButtonPredefines.Ellipsis);

            // Wähle Button-Style für Editor
            iButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            // Entferne alle Buttons am Editor
            iButtonEdit.Buttons.Clear();

            // Füge neuen Button hinzu 
            iButtonEdit.Buttons.Add(iButtonEllipse);

            // Falls Button gedrückt wird
            iButtonEdit.ButtonClick += ButtonPressed;

            // Setze Editor
            Editor = iButtonEdit;

            // Übernehme bei Änderung des Wertes
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Aufruf bei Buttonklick. Der Editor wird editiert und übernommen (bei änderung).
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="e">nicht verwendet</param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Hole aktuellen Wert
            VoipConfigurationContainer iValue = ((BaseEdit)sender).EditValue as VoipConfigurationContainer;

            // Instanziere neuen Editor
            VoipSettingsContainerEditorForm iForm = new VoipSettingsContainerEditorForm();

            // Kopiere Wert 
            iForm.EditValue = iValue;

            // Führe Form aus
            if (iForm.ShowDialog() == DialogResult.OK)
            {
                // Übernehme Wert
                GetEditValue((BaseEdit)sender, ((VoipSettingsContainerEditorForm)iForm).EditValue);
            }

            // Zerstöre Form
            iForm.Dispose();

            // Aufräumen
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Wert aus Dialog übernehmen
        /// </summary>
        /// <param name="sender">Editor, auf den der neue Wert angewendet wird</param>
        /// <param name="value">neuer Wert</param>
        private void GetEditValue(BaseEdit sender, object value)
        {
            // Failures when writing back are only traced, so the dialog result is lost without any
            // message to the user.
            try
            {
                // VerticalGrid
                VGridControl itbControl = EditorContainer as VGridControl;

                // Falls ein Editor im Grid aktiv ist
                if (((VGridControlBase)itbControl).ActiveEditor != null)
                {
                    // Setze Wert im Editor
                    sender.EditValue = value;
                }
                else
                {
                    // Setze Wert auf Grid
                    ((VGridControlBase)itbControl).SetCellValue(((VGridControlBase)itbControl).FocusedRow, ((VGridControlBase)itbControl).FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Setze Wert im Editor
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">Eventparameter</param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            // Prüfe ob gültig
            try
            {
                // Falls ein Container vorhanden ist und sofort übernommen werden soll
                if (EditorContainer != null && ImmediateChange)
                {
                    // Sende Eingabe sofort weg
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception e2)
            {
                // Posting errors are logged as warnings and swallowed, so the editor stays open
                // with the unposted value.
                SimpleTrace.Warning(e2.ToString());
            }
        }

        /// <summary>
        /// Handlers are detached so the repository item no longer references this descriptor after
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            // Melde Ereignisse ab, falls Button-Editor vorhanden
            if (Editor is RepositoryItemButtonEdit)
            {
                ((RepositoryItemButtonEdit)Editor).ButtonClick -= ButtonPressed;
                ((RepositoryItemButtonEdit)Editor).EditValueChanged -= EditValueChanged;
            }

            // Rufe Basisklasse auf
            base.Dispose();
        }
    }
}
