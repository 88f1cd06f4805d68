/*
 * Supplies a property-grid editor for an OCPPDisableConfigurationList, opened through
 * OCPPDisableConfigurationListEditorForm. Initialize creates a button edit whose text cannot be
 * typed, so its ellipsis button is the only entry point; InvokeEditorForm opens the same form
 * without that editor. A value confirmed with OK either goes through the active in-cell editor or
 * is set directly on the focused vertical-grid cell. Because ImmediateChange is on, every
 * edit-value change is posted to the container immediately. Dispose removes the two handlers
 * attached in Initialize.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;
using System;
using System.Windows.Forms;


namespace Sydefen.Editors.OCPP
{
   public class OCPPDisableConfigEditorDescriptor : EditorDescriptor
   {
      public OCPPDisableConfigEditorDescriptor() : base()
      {
      }

      /// <summary>
      /// Editor does not exist until this runs, and the handlers attached here are the ones Dispose
      /// later detaches.
      /// </summary>
      protected override void Initialize(Type AType, object value, object AData)
      {
         base.Initialize(AType, value, AData);

         this.ImmediateChange = true;
         this.CreateMultipleTimes = true;

         RepositoryItemButtonEdit lWindowsEditor = new RepositoryItemButtonEdit();
         EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
         lWindowsEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
         // The default buttons are cleared so only the ellipsis button remains.
         lWindowsEditor.Buttons.Clear();
         lWindowsEditor.Buttons.Add(lButton);
         lWindowsEditor.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
         this.Editor = lWindowsEditor;
         this.Editor.EditValueChanged += EditValueChanged;
      }


      private void ButtonPressed(object sender, ButtonPressedEventArgs e)
      {
         // Anything that is not an OCPPDisableConfigurationList, including null, is passed to the
         // form as null.
         OCPPDisableConfigurationList lValue = ((BaseEdit)sender).EditValue as OCPPDisableConfigurationList;
         OCPPDisableConfigurationListEditorForm lForm = new OCPPDisableConfigurationListEditorForm();
         // The position is read before ShowDialog and written after it returns, so the write
         // happens on both OK and Cancel.
         this.ReadUcPosition(lForm);
         lForm.EditValue = lValue;
         if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            // Cancel skips this step, so the existing list stays in place.
            GetEditValue((BaseEdit)sender, lForm.EditValue);
         }
         this.WriteUcPosition(lForm);
         lForm.Dispose();
         GC.Collect(GC.MaxGeneration);
      }

      public override void InvokeEditorForm(Object PropertyValue)
      {
         OCPPDisableConfigurationList lValue = PropertyValue as OCPPDisableConfigurationList;
         OCPPDisableConfigurationListEditorForm lForm = new OCPPDisableConfigurationListEditorForm();
         lForm.EditValue = lValue;
         if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         { 
            // This direct path uses SetEditValue and leaves the form position untouched.
            this.SetEditValue(lForm.EditValue);
         }
         lForm.Dispose();
         GC.Collect(GC.MaxGeneration);
      }

      private void GetEditValue(BaseEdit sender, object value)
      {
         try
         {
            var lGridControlEditor = EditorContainer as VGridControl;
            // An active editor takes the value through its own EditValue, whose change event then
            // posts it. Without one, SetCellValue writes the focused row and record.
            if (lGridControlEditor.ActiveEditor != null)
            {
               sender.EditValue = value;
            }
            else
            {
               lGridControlEditor.SetCellValue(lGridControlEditor.FocusedRow, lGridControlEditor.FocusedRecord, value);
            }
         }
         catch (System.Exception lEx)
         {
            // Exceptions are logged as errors and swallowed.
            SimpleTrace.Error(lEx.ToString());
         }
      }

      private void EditValueChanged(object sender, EventArgs e)
      {
         try
         {
            if (EditorContainer != null)
            {
               // Both a container and ImmediateChange are needed before PostEditor is called.
               // Exceptions are logged as warnings.
               if (ImmediateChange)
               {
                  EditorContainer.PostEditor();
               }
            }
         }
         catch (System.Exception lEx)
         {
            SimpleTrace.Warning(lEx.ToString());
         }
      }
      public override void Dispose()
      {
         // The freshly created delegate matches the one added in Initialize by target and method,
         // so the subscription is removed.
         if (this.Editor is RepositoryItemButtonEdit)
         {
            (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
            (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
         }

         base.Dispose();
      }
   }
}   
