using System.Collections.Generic;
using Sydefen.Definitions.Plotter;

namespace Sydefen.Definitions.EditorDescriptorHelper
{
    /// <summary>
    /// The project access of the plotter's channel list editor: the plotters of the project a plotter
    /// can be made a clone of.
    /// </summary>
    public interface IPlotterEditorDescriptorHelper : IEditorDescriptorHelper
    {
        List<PlotterInfo> GetPlotterToClone();
    }
}
