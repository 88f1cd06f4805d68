using System;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.AzureIotHubService
{
   /// <summary>
   /// Property grid editor for a CommandChannelList: a read-only cell with one ellipsis
   /// button that opens the channel list dialog.
   /// </summary>
   public class CommandChannelListEditorDescriptor: EditorDescriptor
   {
      public CommandChannelListEditorDescriptor()
         : base()
      {
      }

      protected override void Initialize(Type AType, object value, object AData)
      {
         base.Initialize(AType, value, AData);
         ImmediateChange = true;
         CreateMultipleTimes = true;

         RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
         EditorButton lButton = new EditorButton(ButtonPredefines.Ellipsis);
         // The text part is disabled, so the value can only be changed through the dialog.
         lEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
         lEditor.Buttons.Clear();
         lEditor.Buttons.Add(lButton);
         lEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
         this.Editor = lEditor;
         this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
      }

      /// <summary>
      /// Writes back only when the dialog returns OK; on cancel the cell keeps its old value.
      /// </summary>
      private void ButtonPressed(object sender, ButtonPressedEventArgs e)
      {
         CommandChannelList lEditValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue
            as CommandChannelList;
         CommandChannelListEditorForm lForm = new CommandChannelListEditorForm();
         // Restores the stored dialog position before showing; WriteUcPosition saves it again
         // after the dialog closes, whatever the result.
         ReadUcPosition(lForm);
         lForm.EditValue = lEditValue;
         if (lForm.ShowDialog() == DialogResult.OK)
            GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, lForm.EditValue);
         WriteUcPosition(lForm);
         lForm.Dispose();
         GC.Collect(GC.MaxGeneration);
      }

      /// <summary>
      /// Variant without a grid cell: the dialog result goes through SetEditValue instead of the
      /// in-place editor.
      /// </summary>
      public override void InvokeEditorForm(object PropertyValue)
      {
         CommandChannelList lEditValue = PropertyValue as CommandChannelList;
         CommandChannelListEditorForm lForm = new CommandChannelListEditorForm();
         lForm.EditValue = lEditValue;
         if (lForm.ShowDialog() == DialogResult.OK)
            SetEditValue(lForm.EditValue);
         lForm.Dispose();
         GC.Collect(GC.MaxGeneration);
      }

      private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
      {
         try
         {
            VGridControl lGrid = EditorContainer as VGridControl;
            // With an open in-place editor the value goes to that editor; otherwise it is written
            // straight into the focused row and record.
            if (lGrid.ActiveEditor != null)
               sender.EditValue = value;
            else
               lGrid.SetCellValue(lGrid.FocusedRow, lGrid.FocusedRecord, value);
         }
         catch (Exception e)
         {
             SimpleTrace.Error(e.ToString());
         }
      }

      private void EditValueChanged(object sender, EventArgs e)
      {
         try
         {
            // Posting on every change commits the value to the grid right away instead of waiting
            // for the cell to lose focus.
            if (EditorContainer != null && ImmediateChange)
               EditorContainer.PostEditor();
         }
         catch (Exception x)
         {
            SimpleTrace.Warning(x.ToString());
         }
      }

      public override void Dispose()
      {
         // Unhooks the same handlers added in Initialize so the repository item no longer calls
         // into this descriptor.
         if (Editor is RepositoryItemButtonEdit)
         {
            (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
            (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
         }
         base.Dispose();
      }

   }
}
