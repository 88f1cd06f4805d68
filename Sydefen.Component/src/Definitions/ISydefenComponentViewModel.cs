using System.Windows.Controls;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A view model as the page tools see it: the component it shows and the control that shows
    /// it on a page.
    /// </summary>
    public interface ISydefenComponentViewModel
    {
        PPCID ID { get; }

        Control Ctrl { get; }
    }
}
