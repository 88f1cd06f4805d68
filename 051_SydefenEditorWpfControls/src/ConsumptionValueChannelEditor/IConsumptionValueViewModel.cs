using Sydefen.Definitions.ConsumptionValueStorage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor
{
    /// <summary>
    /// The consumption value control's view model as the channel editor uses it at run time: it imports
    /// and exports a channel's data and gives the texts of the messages.
    /// </summary>
    public interface IConsumptionValueViewModel
    {
        Dictionary<string, string> LanguageDictionary { get; }

        Task HandleChannelDataImportAsync(string FileName, ConsumptionValueStorageChannel Channel);

        Task HandleChannelDataExport(ConsumptionValueStorageChannel Channel);
    }
}
