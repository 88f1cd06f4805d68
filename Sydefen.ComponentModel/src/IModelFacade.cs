using System;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// The component model as the editor's commands reach it: the view models of the loaded
    /// pages and their properties.
    /// </summary>
    public interface IModelFacade
    {
        SydefenComponentViewModel GetViewModel(PPCID ID);

        SydefenComponentViewModelList GetViewModels(PPCID PageID, Predicate<SydefenComponentViewModel> filter = null);

        SydefenPageViewModel GetExistingPageViewModel(PPCID PageID);

        object GetPropertyValue(PPCID ID, string sInternalPropertyName);
    }
}
