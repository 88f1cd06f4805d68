using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.ServiceContracts;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// The component model as the editor's commands reach it: the view models of the loaded
    /// pages and their properties, the solution's upload to a server and download from it.
    /// </summary>
    public interface IModelFacade
    {
        SydefenComponentViewModel GetViewModel(PPCID ID);

        SydefenComponentViewModelList GetViewModels(PPCID PageID, Predicate<SydefenComponentViewModel> filter = null);

        SydefenPageViewModel GetExistingPageViewModel(PPCID PageID);

        object GetPropertyValue(PPCID ID, string sInternalPropertyName);

        /// <summary>
        /// Uploads the loaded solution, zipped, to the server of the download service.
        /// </summary>
        bool Upload(ISydefenServerDownloadService facade, bool IncludeRtDb);

        /// <summary>
        /// Downloads the server's solution into sDestDirectory.
        /// </summary>
        bool Download(ISydefenServerDownloadService facade, string sDestDirectory, string sUserPackage);
    }
}
