/*
 * Provides a button editor for EspaAlarmReceiverChannelList values, in which only the ellipsis
 * button can change the value and it opens EspaChannelsAlarmReceiverEditorForm. When that dialog
 * is confirmed, ButtonPressed passes the result to GetEditValue, which writes it into the active
 * in-place editor or else straight into the focused grid cell. Each value change is then posted to
 * the container while ImmediateChange is set. InvokeEditorForm shows the same dialog outside the
 * grid and stores the result through SetEditValue, and Dispose detaches the two handlers that
 * Initialize attached.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Espa444;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Espa444
{
    /// <summary>
    /// Hinterlegung eines Editors
    /// </summary>
    public class EditorDescriptorChannelsAlarmReceiver : EditorDescriptor
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public EditorDescriptorChannelsAlarmReceiver()
            : base() { }

        /// <summary>
        /// Initialisierung des Editor-Typs
        /// </summary>
        /// <remarks>Nur für Inplace-Editoren.</remarks>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged posts to the container only while this flag is true, so every
            // change is committed at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            // Editor für einen Editor
            RepositoryItemButtonEdit Editor = new RepositoryItemButtonEdit();
            EditorButton BtnDevice = new EditorButton(ButtonPredefines.Ellipsis);

            // With text entry disabled, the ellipsis button is the only way to change the value.
            Editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Any default buttons are removed, so the ellipsis whose click ButtonPressed handles
            // is the only button.
            Editor.Buttons.Clear();
            Editor.Buttons.Add(BtnDevice);
        
            Editor.ButtonClick += ButtonPressed;
            this.Editor = Editor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Eingebetteten Editor anzeigen (Button gedrückt)
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast yields null for any other value type, and the form then receives null.
            EspaAlarmReceiverChannelList EditValue = ((BaseEdit)sender).EditValue as EspaAlarmReceiverChannelList;
            EspaChannelsAlarmReceiverEditorForm Form = new EspaChannelsAlarmReceiverEditorForm();
            
            // The form position is read before showing and written back after closing, whatever
            // the dialog result.
            ReadUcPosition(Form);

            Form.EditValue = EditValue;
            // On any other result the value is left unchanged.
            if (Form.ShowDialog() == DialogResult.OK)
                GetEditValue((BaseEdit)sender, Form.EditValue);
            
            WriteUcPosition(Form);
            Form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// EditValue für den Editor eintragen
        /// </summary>
        /// <remarks>Nur für Inplace-Editoren.</remarks>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, Grid is null and the resulting exception
                // is traced as an error below.
                VGridControl Grid = EditorContainer as VGridControl;
                if (Grid.ActiveEditor != null)
                    // InPlaceEdit
                    sender.EditValue = value;
                else
                    // kein InPlaceEdit
                    Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
            }
            catch (Exception E)
            {
                SimpleTrace.Error(E.ToString());
            }
        }

        /// <summary>
        /// Änderung im Editor
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Failures while posting are only logged as warnings and do not reach the caller.
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        /// <summary>
        /// Dialog für den Editor anzeigen
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            EspaAlarmReceiverChannelList Value = PropertyValue as EspaAlarmReceiverChannelList;
            EspaChannelsAlarmReceiverEditorForm Form = new EspaChannelsAlarmReceiverEditorForm();

            Form.EditValue = Value;

            if (Form.ShowDialog() == DialogResult.OK)
                base.SetEditValue(Form.EditValue);
            Form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Aufräumen
        /// </summary>
        public override void Dispose()
        {
            // The type check skips unhooking when Editor is null or not the button editor built in
            // Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
