/*
 * Supplies a property-grid editor for an OCPPChannelList. Initialize builds a read-only button
 * edit whose ellipsis button opens OCPPChannelListEditorForm, and InvokeEditorForm opens the same
 * form directly. A value confirmed with OK is written back in one of two ways: through the active
 * in-cell editor, or straight into the focused vertical-grid cell. Because ImmediateChange is set,
 * each edit-value change is posted to the container at once. Dispose detaches both handlers that
 * Initialize attached.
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
   public class OCPPChannelsEditorDescriptor : EditorDescriptor
   {
      public OCPPChannelsEditorDescriptor() : base()
      {
      }

      /// <summary>
      /// This must run before the editor is used, because it creates Editor and wires up the
      /// ButtonPressed and EditValueChanged handlers.
      /// </summary>
      protected override void Initialize(Type AType, object value, object AData)
      {
         base.Initialize(AType, value, AData);

         this.ImmediateChange = true;
         this.CreateMultipleTimes = true;

         RepositoryItemButtonEdit lWindowsEditor = new RepositoryItemButtonEdit();
         EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
         // With DisableTextEditor the text box cannot be typed into, so the ellipsis button is the
         // only way to change the value.
         lWindowsEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
         // Clearing the default buttons leaves the single ellipsis button added next.
         lWindowsEditor.Buttons.Clear();
         lWindowsEditor.Buttons.Add(lButton);
         lWindowsEditor.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
         this.Editor = lWindowsEditor;
         this.Editor.EditValueChanged += EditValueChanged;
      }

      private void ButtonPressed(object sender, ButtonPressedEventArgs e)
      {
         // A null value, or one of another type, reaches the form as null through the as cast.
         OCPPChannelList lValue = ((BaseEdit)sender).EditValue as OCPPChannelList;
         OCPPChannelListEditorForm lForm = new OCPPChannelListEditorForm();
         // ReadUcPosition runs before the dialog opens and WriteUcPosition after it closes,
         // whatever the dialog result.
         this.ReadUcPosition(lForm);
         lForm.EditValue = lValue;
         if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            // Only OK writes a value back; Cancel leaves the cell unchanged.
            GetEditValue((BaseEdit)sender, lForm.EditValue);
         }
         this.WriteUcPosition(lForm);
         lForm.Dispose();

         GC.Collect(GC.MaxGeneration);
      }

      public override void InvokeEditorForm(Object PropertyValue)
      {
         OCPPChannelList lValue = PropertyValue as OCPPChannelList;
         OCPPChannelListEditorForm lForm = new OCPPChannelListEditorForm();
         lForm.EditValue = lValue;
         if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            // Unlike ButtonPressed, this path writes through SetEditValue and neither reads nor
            // writes the form position.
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
            // When an editor is open in the cell, setting sender.EditValue raises
            // EditValueChanged, which posts the value. When none is open, the value goes into the
            // focused row and record directly.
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
            // Exceptions are traced as errors and not rethrown.
            SimpleTrace.Error(lEx.ToString());
         }
      }

      private void EditValueChanged(object sender, EventArgs e)
      {
         try
         {
            // PostEditor is called only when a container is attached and ImmediateChange is on. A
            // failure is traced as a warning instead of being thrown.
            if (EditorContainer != null)
            {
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
         // Removing a new delegate for the same method and target detaches the handler added in
         // Initialize, because delegates compare equal by target and method.
         if (this.Editor is RepositoryItemButtonEdit)
         {
            (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
            (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
         }

         base.Dispose();
      }

   }
}
