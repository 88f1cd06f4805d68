using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// A list of view models, as the component model hands out the view models of a page.
    /// </summary>
    [Serializable]
    public class SydefenComponentViewModelList : List<SydefenComponentViewModel>
    {
    }
}
