using Sydefen.Definitions.AzureIotHubService;

namespace Sydefen.Editors.AzureIotHubService
{
   /// <summary>
   /// Property grid editor for a CommandChannelList: a read-only cell with one ellipsis
   /// button that opens the command list dialog.
   /// </summary>
   public class CommandChannelListEditorDescriptor : FormEditorDescriptor<CommandChannelListEditorForm, CommandChannelList>
   {
      protected override void SetFormValue(CommandChannelListEditorForm form, CommandChannelList value)
      {
         form.EditValue = value;
      }

      protected override CommandChannelList GetFormValue(CommandChannelListEditorForm form)
      {
         return form.EditValue;
      }
   }
}
