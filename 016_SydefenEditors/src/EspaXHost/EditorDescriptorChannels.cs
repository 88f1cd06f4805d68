using System;
using Sydefen.Definitions.EspaXHost;

namespace Sydefen.Editors.EspaXHost
{
    /// <summary>
    /// Propertyeditor EditorDescriptorChannels für eine Liste von EspaXHostChannels. Beide Attribute, 'Editor' und 'EditorData' des Attributes 'Browsable' sind auszufüllen.
    /// Der 'Editor' enthält die EditorDescriptor Zuordnung (siehe Descriptorbeschreibung).
    ///
    ///     [System.ComponentModel.Browsable(true)]
    ///     [DisplayName("Channels")]
    ///     [System.ComponentModel.Editor(typeof(EditorDescriptorChannels), typeof(System.Drawing.Design.UITypeEditor))]
    ///     [Sydefen.Definitions.BrowsableDefaultValue(Editor = "typeof(EditorDescriptorChannels)", EditorData = (new EspaXHostChannel[] {})]
    /// </summary>
    public class EditorDescriptorChannels : Definitions.EditorDescriptor
    {
        /// <summary>
        /// StandardConstructor
        /// </summary>
        public EditorDescriptorChannels()
        {
        }
        /// <summary>
        /// Wird vom PropertyGridEditorManager während der Initialisierung aufgerufen. 
        /// Ergänzen Sie Ihren eigenen Code, um Ihren Standardeditor beim PropertyGridEditorManager zu registrieren und zu initialisieren.
        /// </summary>
        /// <param name="AType">Vom PropertyGridEditorManager überprüfter Datentyp</param>
        /// <param name="value">Vom PropertyGridEditorManager überprüfter Wert</param>
        /// <param name="AData">Beliebige Daten erforderlich für Suche nach Editor</param>
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange makes EditValueChanged post each new value to the container at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Hides the text box so the list can only be changed through the ellipsis dialog.
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = editor;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        /// <summary>
        /// Behandelt den ButtonClick Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A null or non-list EditValue reaches the dialog as null, so the form must cope with
            // an empty start.
            Sydefen.Definitions.EspaXHost.EspaXHostChannelList o = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as EspaXHostChannelList;
            Sydefen.Editors.EspaXHost.EspaXHostChannelEditorForm f = new EspaXHostChannelEditorForm();
            // Restores the dialog's stored position before showing it; WriteUcPosition saves it
            // again afterwards, on OK and on cancel alike.
            ReadUcPosition(f);
            f.EditValue = o;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only an OK result writes back, so cancelling leaves the grid value untouched.
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, f.EditValue);
            }
            WriteUcPosition(f);
            f.Dispose();
            // Runs a full collection after every dialog, so each button press pays for a blocking
            // GC.
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // Assumes the container is a VGridControl; any other container makes pgc null, and
                // the exception is only traced.
                DevExpress.XtraVerticalGrid.VGridControl pgc = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // With an open in-place editor the value goes through the editor so its
                // EditValueChanged posts it; otherwise it is written straight into the focused
                // cell.
                if (pgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    pgc.SetCellValue(pgc.FocusedRow, pgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting right away pushes each change into the bound property without waiting
                // for the editor to lose focus; it depends on ImmediateChange set in Initialize.
                if ((EditorContainer != null) && (ImmediateChange == true))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // Post failures are only logged as warnings, so the edit stays in the editor
                // without reaching the property.
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Öffnet den Editor für die Kanalliste
        /// </summary>
        /// <param name="PropertyValue"></param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // Entry point outside the grid button: no position restore or save, and the result
            // goes through SetEditValue instead of the grid cell.
            Sydefen.Definitions.EspaXHost.EspaXHostChannelList o = PropertyValue as EspaXHostChannelList;
            Sydefen.Editors.EspaXHost.EspaXHostChannelEditorForm f = new EspaXHostChannelEditorForm();
            f.EditValue = o;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(f.EditValue);
            }
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        #region IDisposable Support

        /// <summary>
        /// Entfernt ggfs. Events, die vom Editor waehrend des Lebenszyklus benutzt werden.
        /// </summary>
        public override void Dispose()
        {
            // Unhooks the same handlers Initialize attached, so the repository item holds no
            // reference to this descriptor after disposal.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
        #endregion IDisposable Support
    }
}
