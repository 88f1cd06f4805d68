/*
 * Supplies a property-grid editor for a DeviceProfileList: the cell shows a read-only button edit
 * whose ellipsis button opens a modal profile-list editor form for the MQTT broker component type.
 * An accepted result is written back, either through the active in-place editor or straight into
 * the focused grid cell, and the change is posted to the container at once. Handlers attached in
 * Initialize are removed in Dispose.
 */
using System;
using System.Runtime.CompilerServices;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;

namespace Sydefen.Editors.MqttBroker
{
    public class ProfilesEditorDescriptor : EditorDescriptor
    {
        public ProfilesEditorDescriptor()
        {}

        protected override void Initialize(Type AType, object value, object AData)
        {
           base.Initialize(AType, value, AData);
           this.ImmediateChange = true;
           this.CreateMultipleTimes = true;

           RepositoryItemButtonEdit repo = new RepositoryItemButtonEdit();
           EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
           // Typing is disabled, so the value changes only through the dialog.
           repo.TextEditStyle = TextEditStyles.DisableTextEditor;
           // The default buttons are cleared so that the ellipsis is the only button.
           repo.Buttons.Clear();
           repo.Buttons.Add(button);
           repo.ButtonClick += this.ButtonPressed;
           Editor = repo;
           Editor.EditValueChanged += this.EditValueChanged;

        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The sender is the in-place editor; a value that is not a DeviceProfileList reaches
            // the form as null.
            DeviceProfileList profiles = ((BaseEdit)sender).EditValue as DeviceProfileList;
            Common.DeviceProfileListEditorForm editor = new Sydefen.Editors.Common.DeviceProfileListEditorForm(ComponentType.MqttBroker);
            editor.EditValue = profiles;
            bool res = editor.ShowDialog() == System.Windows.Forms.DialogResult.OK;

            // On cancel, nothing is written back.
            if (res)
                GetEditValue((BaseEdit)sender, editor.EditValue);

            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            DeviceProfileList profiles = PropertyValue as DeviceProfileList;
            Sydefen.Editors.Common.DeviceProfileListEditorForm editor = new Sydefen.Editors.Common.DeviceProfileListEditorForm(ComponentType.MqttBroker);
            editor.EditValue = profiles;
            bool res = editor.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            // This path writes through SetEditValue instead of a grid cell, because no in-place
            // editor sender is available here.
            if (res)
                this.SetEditValue(editor.EditValue);

            editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
          // Any exception during write-back is traced as an error rather than rethrown.
          try
          {
              VGridControl vgrid = EditorContainer as VGridControl;

              // With an active editor, setting its EditValue raises EditValueChanged, which posts
              // the value; otherwise the value goes directly into the focused row and record.
              if (vgrid.ActiveEditor != null)
              {
                  sender.EditValue = value;
              }
              else
              {
                  vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
              }
           }
           catch(Exception E)
           {
               SimpleTrace.Error(E.ToString());
           }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting happens only while ImmediateChange is set, which Initialize turns on.
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
               
            }
            catch(Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }

        public override void Dispose()
        {
            // The handlers are detached only when Editor is still the button edit that Initialize
            // created.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }


    }
}
